/*
 * HUD menu that registers its control objects with UIManager while enabled, removes them when
 * disabled, and writes health and cash into its text fields.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ControlsManager : MenuBase
{
    private const string FloatFormat = "F1";
    private const string SpeedText = "\n<size=20>MPH</size>";

    public static ControlsManager Instance;

    [SerializeField]
    private List<ControlObject> _controlObjects = null;

    [SerializeField]
    private Text playerHealth = null,
                 cash = null;

    private StringBuilder builder;

    [System.Serializable]
    public class ControlObject
    {
        public ControlsComponent ControlType;
        public GameObject ControlGameObject;
    }

    void Awake()
    {
        builder = new StringBuilder();
    }

    private void OnEnable()
    {
        // Instance points at whichever copy was enabled most recently.
        Instance = this;

        UIManager.Instance.AddControls(_controlObjects);
    }

    private void OnDisable()
    {
        UIManager.Instance.RemoveControls();
    }

    public void UpdatePlayerHealth(float newHealth)
    {
        // Health is floored, so 99.7 shows as 99.
        playerHealth.text = Mathf.FloorToInt(newHealth).ToString();
    }

    private string GetSpeedText(float speed)
    {
        // Setting Length to 0 clears the text, so one builder serves every call.
        builder.Length = 0;
        return builder.Append((int)speed).Append(SpeedText).ToString();
    }

    public void UpdateRoundScore(int newCash)
    {
        cash.text = newCash.ToCash();
    }

    public void Pause()
    {
        GameManager.Instance.Pause();
    }
}
