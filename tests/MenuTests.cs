/*
 * Checks the menus: settings changed by the controls reach the engine and the save, the quality
 * presets, pausing, translated texts, and the stored option classes. Setting a control's value
 * stands in for a drag, which fires its listeners. Reloading the scene after resetting the engine
 * settings shows that the save restores them. The option classes are built again with null
 * listeners to prove that their values come from storage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TheTitleAppliesTheSaveAndTheSettingsMenuChangesEachSetting()
    {
        Player.Start();
        Assert.Equal(GameState.MainMenu, Play.State);
        Assert.Equal("Start State", GameManager.CurrentPlayerObject.name);
        Assert.True(GameManager.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        // The default sensitivity of 2 shows with one decimal.
        Assert.Equal("2.0", Player.Text("Sensitivity Amount"));

        Player.Tap("Settings");
        Player.Find<Slider>("Volume").value = 0.4f;
        Player.Find<Slider>("Sensitivity").value = 4f;
        Player.Find<Toggle>("Anisotropic Filter").isOn = true;
        Player.Find<Toggle>("Antialiasing").isOn = true;
        Player.Find<Dropdown>("Quality").value = 2;
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.Equal(AnisotropicFiltering.ForceEnable, QualitySettings.anisotropicFiltering);
        Assert.Equal(2, QualitySettings.antiAliasing);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal("High", Player.Text("Quality Label"));
        Player.Tap("Exit");
        Assert.Equal(GameState.MainMenu, Play.State);
        Assert.NotNull(GameObject.Find("Play"));

        // The engine's quality and volume are reset before the reload, so their return can come
        // only from the save.
        QualitySettings.SetQualityLevel(0);
        AudioListener.volume = 1f;
        Engine.LoadScene(GameScene.Name);
        Engine.Run(0.5f);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.Equal(4f, GameManager.Instance.Sensitivity);
        Assert.Equal("4.0", Player.Text("Sensitivity Amount"));
    }

    [Fact]
    public void ThePresetsSetQualityFilterAndAntialiasingTogetherAndASilentVolumePauses()
    {
        Player.Start();
        Player.Tap("Settings");
        // The High Quality preset sets level 3 ("Ultra"), turns the filter toggle on and sets
        // antialiasing to 2, all at once.
        Player.Tap("High Quality");
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.True(Player.Find<Toggle>("Anisotropic Filter").isOn);
        Assert.Equal(2, QualitySettings.antiAliasing);
        Assert.Equal("Ultra", Player.Text("Quality Label"));

        // The High Performance preset goes back to level 0, with the filter off in both the save
        // and the engine, and antialiasing off.
        Player.Tap("High Performance");
        Assert.Equal(0, SaveData.CurrentSave.QualityLevel);
        Assert.False(SaveData.CurrentSave.AnisotropicFilter);
        Assert.Equal(AnisotropicFiltering.Disable, QualitySettings.anisotropicFiltering);
        Assert.False(Player.Find<Toggle>("Antialiasing").isOn);

        // A volume of 0 pauses the audio instead of only muting it.
        Player.Find<Slider>("Volume").value = 0f;
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void PauseSavesAndStopsTimeAndResumeBringsBackTheHud()
    {
        var car = Play.Begin();
        Engine.Run(1f);
        // Pausing sets the time scale to 0, shows the settings menu, hides the HUD and writes the
        // save; the car must not move during the next second.
        Player.Tap("Pause");
        Engine.Run(0.5f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1f, Player.Find<CanvasGroup>("Settings Menu(Clone)").alpha);
        Assert.Equal(0f, Player.Find<CanvasGroup>("HUD(Clone)").alpha);
        Assert.Equal("sedan", DataSaver.Load().LastUsedCar);
        float z = car.transform.position.z;
        Engine.Run(1f);
        Assert.Equal(z, car.transform.position.z);

        // Exit resumes time and the Undetected state, and the car moves on more than 5 units in
        // the second that was frozen before.
        Player.Tap("Exit");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameState.Undetected, Play.State);
        Assert.Equal(1f, Player.Find<CanvasGroup>("HUD(Clone)").alpha);
        Assert.True(car.transform.position.z > z + 5f);
    }

    [Fact]
    public void TextsAndDropdownOptionsShowTheWordsOfTheLanguage()
    {
        Player.Start();
        Assert.Equal(new[] { "Low", "Medium", "High", "Ultra" }, Player.Find<Dropdown>("Quality").options.Select(o => o.text));
        Assert.Equal("Medium", Player.Text("Quality Label"));
        Assert.Equal("Busted!", LanguageHelper.GetTranslation("busted"));

        string text;
        // "Ultra" is a translated word, not a key, so lookup fails. GetTranslation falls back to
        // returning the key itself.
        Assert.False(LanguageHelper.TryGetTranslation("Ultra", out text));
        Assert.Equal("not a key", LanguageHelper.GetTranslation("not a key"));
    }

    [Fact]
    public void StoredOptionsKeepTheirValuesAcrossRunsAndTellTheirListeners()
    {
        Player.Start();
        var heard = new List<object>();
        var volume = new SliderOption(Player.Find<Slider>("Volume"), Player.Find<Text>("Volume Amount"), v => heard.Add(v), 0.5f, "volume");
        var filter = new ToggleOption(Player.Find<Toggle>("Antialiasing"), v => heard.Add(v), false, "filter");
        var quality = new DropdownOption(Player.Find<Dropdown>("Quality"), v => heard.Add(v), 1, "quality");
        var names = new StringArrayKey(v => heard.Add(v), new[] { "default" }, "names");
        Assert.Equal(new object[] { 0.5f }, heard);
        Assert.Equal(new[] { "default" }, names.Get());

        // Each Update tells its listener once, with the new value, in call order; the volume text
        // shows one decimal.
        volume.Update(0.4f);
        filter.Update(true);
        quality.Update(2);
        names.Update(new[] { "a", "b" });
        Assert.Equal(new object[] { 0.5f, 0.4f, true, 2, new[] { "a", "b" } }, heard);
        Assert.Equal("0.4", Player.Text("Volume Amount"));

        // The keys built below are new objects with defaults that differ from what was stored, so
        // matching the earlier updates proves that the values come from storage.
        Application.persistentDataPath = Application.persistentDataPath;
        Assert.Equal(0.4f, new FloatKey(null, 0.5f, "volume").Get());
        Assert.True(new BoolKey(null, false, "filter").Get());
        var dropdown = new DropdownOption(Player.Find<Dropdown>("Quality"), null, 1, "quality");
        // SetupUI pushes the stored quality of 2 into the dropdown, whose caption then reads
        // "High".
        dropdown.SetupUI();
        Assert.Equal("High", Player.Text("Quality Label"));
        Assert.Equal(new[] { "a", "b" }, new StringArrayKey(null, null, "names").Get());
        // A key that was never stored returns its default.
        Assert.Equal("none", new StringKey(null, "none", "unset").Get());
    }
}
