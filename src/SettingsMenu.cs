/*
 * Settings screen that applies saved graphics, sensitivity and volume values to Unity and to its
 * controls once save data is found. Each public Set method writes SaveData.CurrentSave and then
 * applies the value, while the On methods only apply it. RefreshItems copies saved values back
 * into the controls. Exit saves, then returns to the main menu or resumes the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MenuBase
{
    [SerializeField]
    private Text settingsText = null;

    [SerializeField]
    private Slider slider = null;

    [SerializeField]
    private Toggle anisotropicFilter = null,
                   antialiasing = null;

    [SerializeField]
    private Dropdown qualityLevel = null;

    [SerializeField]
    private Slider volume = null;

    [SerializeField]
    private Text volumeAmount = null;

    public const int StartingQuality = 1;
    public const bool StartingAnisotropicFilter = false;
    public const bool StartingAntiAliasing = false;
    public const float StartingVolume = 1f;

    void OnEnable()
    {
        // The handler is subscribed only while enabled, and OnDisable removes it, so subscriptions
        // do not pile up across enables.
        GameServicesManager.OnSaveDataDiscovered += Setup;
    }

    void OnDisable()
    {
        GameServicesManager.OnSaveDataDiscovered -= Setup;
    }

    void Setup(SaveData data)
    {
        RefreshItems();
        UpdateValues();

        // Audio starts only after UpdateValues has set the saved volume.
        GameManager.Instance.GetComponent<AudioSource>().Play();
    }

    void UpdateValues()
    {
        // Applies the saved values without writing them back.
        OnAnisoSettingChanged(SaveData.CurrentSave.AnisotropicFilter);
        OnAntialiasingSettingChanged(SaveData.CurrentSave.AntiAliasing);
        OnQualityLevelChanged(SaveData.CurrentSave.QualityLevel);
        OnSensitivityUpdate(SaveData.CurrentSave.Sensitivity);
        OnVolumeChanged(SaveData.CurrentSave.Volume);
    }

    public void SetHighPerformance()
    {
        SetQualityLevel(0);
        SetAnisotropicFilter(false);
        SetAntialiasing(false);
        // The presets change the save directly, so the controls are refreshed to match.
        RefreshItems();
    }

    public void SetHighQuality()
    {
        // The last dropdown option is used as the highest quality.
        SetQualityLevel(qualityLevel.options.Count - 1);
        SetAnisotropicFilter(true);
        SetAntialiasing(true);
        RefreshItems();
    }

    private void RefreshItems()
    {
        UpdateDropdown(qualityLevel, SaveData.CurrentSave.QualityLevel);
        UpdateSlider(volume, volumeAmount, SaveData.CurrentSave.Volume);
        UpdateSlider(slider, settingsText, SaveData.CurrentSave.Sensitivity);

        UpdateToggle(antialiasing, SaveData.CurrentSave.AntiAliasing);
        UpdateToggle(anisotropicFilter, SaveData.CurrentSave.AnisotropicFilter);
    }

    private void UpdateDropdown(Dropdown drop, int value)
    {
        drop.value = value;
        // value must be a valid index into options; the caption is set to that option's label.
        drop.captionText.text = drop.options[value].text;
    }

    private void UpdateToggle(Toggle t, bool value)
    {
        t.isOn = value;
    }

    private void UpdateSliderText(Text text, float value)
    {
        // One decimal place, so 1 shows as 1.0.
        text.text = value.ToString("F1");
    }

    private void UpdateSlider(Slider slider, Text text, float value)
    {
        slider.value = value;
        UpdateSliderText(text, value);
    }

    public void SetAnisotropicFilter(bool aniso)
    {
        SaveData.CurrentSave.AnisotropicFilter = aniso;

        OnAnisoSettingChanged(aniso);
    }

    public void SetAntialiasing(bool anti)
    {
        SaveData.CurrentSave.AntiAliasing = anti;

        OnAntialiasingSettingChanged(anti);
    }

    public void SetQualityLevel(int newLevel)
    {
        SaveData.CurrentSave.QualityLevel = newLevel;

        OnQualityLevelChanged(newLevel);
    }

    public void SetVolume(float newVolume)
    {
        SaveData.CurrentSave.Volume = newVolume;

        OnVolumeChanged(newVolume);
    }

    public void SetSensitivity(float sensitivity)
    {
        SaveData.CurrentSave.Sensitivity = sensitivity;

        OnSensitivityUpdate(sensitivity);
    }

    void OnAnisoSettingChanged(bool aniso)
    {
        QualitySettings.anisotropicFiltering = aniso ? AnisotropicFiltering.ForceEnable : AnisotropicFiltering.Disable;
    }

    void OnAntialiasingSettingChanged(bool anti)
    {
        // 2 means 2x multisampling; 0 turns it off.
        QualitySettings.antiAliasing = anti ? 2 : 0;
    }

    void OnVolumeChanged(float newVolume)
    {
        AudioListener.volume = newVolume;
        // A volume of 0 or less also pauses the listener, so 0 pauses all audio and 0.5 plays at
        // half volume.
        AudioListener.pause = newVolume <= 0;

        UpdateSliderText(volumeAmount, newVolume);
    }

    void OnQualityLevelChanged(int newLevel)
    {
        QualitySettings.SetQualityLevel(newLevel);

        // Changing the quality level loads that level's own filtering and antialiasing, so the
        // saved choices are applied again afterwards.
        OnAnisoSettingChanged(SaveData.CurrentSave.AnisotropicFilter);
        OnAntialiasingSettingChanged(SaveData.CurrentSave.AntiAliasing);
    }

    void OnSensitivityUpdate(float sensitivity)
    {
        // Sensitivity is only shown here; this class only stores it in the save.
        UpdateSliderText(settingsText, sensitivity);
    }


    public void Exit()
    {

        DataSaver.Save();

        // In any other game state the game is resumed instead.
        if (GameStateManager.Instance.CurrentGameState == GameState.MainMenu)
        {
            UIManager.Instance.OpenMainMenu();
        }
        else
        {
            GameManager.Instance.Resume();
        }
    }
}
