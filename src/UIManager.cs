/*
 * Singleton MonoBehaviour that moves between the welcome, settings/pause, store, in-game controls
 * and loss menus by instantiating prefabs on demand and enabling or disabling them, and freezes or
 * restores time for pausing. BeginGame creates the controls menu that OpenPauseMenu and Resume
 * then use. It also keeps a registry of control objects keyed by component, filled by AddControls,
 * which SetControls, EnableControl and DisableControl switch on and off. FadeIn and FadeOut are
 * coroutines for fading a CanvasGroup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance { get; private set; }

    [SerializeField]
    MenuBase pauseMenuPrefab = default;
    [SerializeField]
    MenuBase controlsPrefab = default;
    [SerializeField]
    DeadMenu lostPrefab = default;
    [SerializeField]
    MenuBase settingsMenuPrefab = default;
    [SerializeField]
    MenuBase storePrefab = default;
    [SerializeField]
    MenuBase welcomeMenu = default;
    MenuBase pauseMenu;
    MenuBase controls;
    MenuBase store;
    DeadMenu lost;

    [SerializeField]
    List<ControlsComponent> deadControls = new List<ControlsComponent>();
    protected List<ControlsComponent> ActiveControls = new List<ControlsComponent>();
    Dictionary<ControlsComponent, GameObject> Controls = new Dictionary<ControlsComponent, GameObject>();

    void Awake()
    {
        Instance = this;
        pauseMenu = Instantiate(pauseMenuPrefab);
    }

    public void OpenSettings()
    {
        EnableSettings();
        welcomeMenu.Disable();
    }

    public void OpenMainMenu()
    {
        DisableSettings();
        if (store) store.DisableAndRemove(true);
        welcomeMenu.Enable();
    }

    public void OpenStore()
    {
        if (store == null) store = Instantiate(storePrefab);
        store.Enable();
        welcomeMenu.Disable();
    }

    public void OpenPauseMenu()
    {
        EnableSettings();
        controls.Disable();
        // WaitForSeconds counts scaled time, so the menu fades in before time freezes; Resume does
        // not stop this coroutine.
        StartCoroutine(SetTimeScale(pauseMenu.FadeInTime, 0.0f));
    }

    void EnableSettings()
    {
        if (pauseMenu == null) pauseMenu = Instantiate(pauseMenuPrefab);
        pauseMenu.Enable();
    }

    void DisableSettings()
    {
        if (pauseMenu != null) pauseMenu.DisableAndRemove(false);

    }

    IEnumerator SetTimeScale(float delay, float scale)
    {
        yield return new WaitForSeconds(delay);
        Time.timeScale = scale;
    }

    public void Resume()
    {
        DisableSettings();
        controls.Enable();
        Time.timeScale = 1.0f;
    }

    public void BeginGame()
    {
        if (welcomeMenu) welcomeMenu.DisableAndRemove(true);
        // A fresh controls instance is created each game; EndGame removes it.
        controls = Instantiate(controlsPrefab);
        controls.Enable();
    }

    public void Lose(GameState result)
    {
        // The loss menu is created once and reused for later losses.
        if (lost == null) lost = Instantiate(lostPrefab);
        lost.Enable();
        lost.SetMessage(result);
        EndGame();
    }

    void EndGame()
    {
        // Visible controls switch to the dead set before the in-game controls menu is removed.
        SetControls(deadControls);
        if (controls) controls.DisableAndRemove(true);
    }

    public void UpdatePlayerHealth(float health)
    {
        if (ControlsManager.Instance == null) return;
        ControlsManager.Instance.UpdatePlayerHealth(health);
    }

    public void UpdateRoundScore()
    {
        // Score updates are skipped while CanChase is false.
        if(!GameManager.Instance.CanChase) return;
        ControlsManager.Instance.UpdateRoundScore(GameManager.Instance.RoundMoneyAcquired);
    }

    public void SetControls(List<ControlsComponent> controls)
    {
        // Stores the caller's list itself, so later EnableControl and DisableControl calls edit
        // that list, such as deadControls.
        ActiveControls = controls;

        foreach(var pair in Controls)
        {
            // Each registered control is shown only if it appears in the new list.
            pair.Value.SetActive(controls.Contains(pair.Key));
        }
    }

    public void EnableControl(ControlsComponent component)
    {
        if(ActiveControls.Contains(component)) return;

        ActiveControls.Add(component);
        // The indexer throws if the component was never registered through AddControls.
        Controls[component].SetActive(true);
    }

    public void DisableControl(ControlsComponent component)
    {
        if(!ActiveControls.Contains(component)) return;

        ActiveControls.Remove(component);
        Controls[component].SetActive(false);
    }

    public void AddControls(List<ControlsManager.ControlObject> controlObjects)
    {
        foreach(ControlsManager.ControlObject o in controlObjects)
        {
            // Dictionary.Add throws on a repeated ControlType, so registering the same set twice
            // without RemoveControls fails.
            Controls.Add(o.ControlType, o.ControlGameObject);
        }
    }

    public void RemoveControls()
    {
        Controls.Clear();
    }

    public IEnumerator FadeIn(CanvasGroup group, float time, float alpha = 1)
    {
        group.blocksRaycasts = true;
        while(group.alpha < alpha)
        {
            // Alpha rises by deltaTime/time each frame, so time 0.5 at 60 fps adds about 0.033 and
            // reaches 1 in about 30 frames; this uses scaled time, so it stalls while timeScale is
            // 0.
            group.alpha += Time.deltaTime / time;
            yield return null;
        }

        group.alpha = alpha;
    }

    public IEnumerator FadeOut(CanvasGroup group, float time)
    {
        // Input blocking ends as the fade starts, while FadeIn enables it immediately.
        group.blocksRaycasts = false;
        while(group.alpha > 0)
        {
            group.alpha -= Time.deltaTime / time;
            yield return null;
        }

        group.alpha = 0;
    }
}
