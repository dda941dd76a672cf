/*
 * Bust or death screen. On Start it fades the background to alpha, and after the same delay it
 * adds newCanvas as a child. SetMessage picks the translated heading from the game state. NewRound
 * fades to fully opaque, ends the round and reloads the active scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DeadMenu : MenuBase
{
    public static DeadMenu Instance;

    [SerializeField]
    private float _fadeTime = 3f;

    [SerializeField]
    private CanvasGroup background;

    [SerializeField]
    private GameObject newCanvas;

    [SerializeField]
    private Text text = null;

    [SerializeField]
    private float alpha = 0.8f;

    [SerializeField]
    private float fadeOutTime = 0.4f;

    private void Awake()
    {
        Instance = this;
    }

    public void SetMessage(GameState message)
    {
        string translationString = string.Empty;

        switch(message)
        {
            case GameState.Busted:
                translationString = "busted";
                break;
            case GameState.Dead:
                translationString = "dead";
                break;
            default:
                // Any other state only logs an error.
                Debug.LogError("Upon death or bust, given gamestate " + message);
                break;
        }

        text.text = LanguageHelper.GetTranslation(translationString);
    }

    IEnumerator Start()
    {
        // Alpha is on the CanvasGroup's 0 to 1 scale, so the default 0.8 fades to a mostly dark background.
        StartCoroutine(UIManager.Instance.FadeIn(background, _fadeTime, alpha));

        // Waits as long as the fade was given before the next canvas appears.
        yield return new WaitForSeconds(_fadeTime);

        GameObject obj = Instantiate<GameObject>(newCanvas);
        // Passing false keeps the canvas's local layout instead of its world position.
        obj.transform.SetParent(transform, false);

    }


    public IEnumerator NewRound()
    {
        StartCoroutine(UIManager.Instance.FadeIn(background, fadeOutTime, 1f));
        // Moving the background to the last sibling draws it above the spawned canvas, so the fade
        // covers everything.
        background.transform.SetAsLastSibling();

        yield return new WaitForSeconds(fadeOutTime);

        // EndRound runs before the reload, while this scene is still loaded.
        GameManager.EndRound();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
