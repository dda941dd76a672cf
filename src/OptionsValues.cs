/*
 * Wraps Unity UI sliders, toggles and dropdowns, each paired with a preference key object that
 * holds its value. The secondary constructors build that key from a change callback, a starting
 * value and a preference name. SetupUI first pushes the stored value back through the key's
 * Update. It then copies that value onto the widget so the control shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderOption
{
    public readonly FloatKey PrefValue;
    public Slider Slider;
    public Text Amount;

    public SliderOption(Slider slider, Text amount, FloatKey pref)
    {
        Slider = slider;
        Amount = amount;
        PrefValue = pref;
    }

    public SliderOption(Slider slider, Text amount, System.Action<float> onChanged, 
        float startingValue, string prefName)
        : this(slider, amount, new FloatKey(onChanged, startingValue, prefName))
    { }

    public void SetupUI()
    {
        // Update runs before the slider value is set, so the label and the key see the stored
        // value first.
        Update();
        Slider.value = PrefValue.Get();
    }

    private void SetAmount(float newAmount)
    {
        // The label shows one decimal place, so 2.34 reads as 2.3.
        Amount.text = newAmount.ToString("F1");
    }

    public float Get()
    {
        return PrefValue.Get();
    }

    /// <summary>
    /// The text label is kept in step with each value handed to the key.
    /// </summary>
    public void Update(float newValue)
    {
        SetAmount(newValue);
        PrefValue.Update(newValue);
    }

    public void Update()
    {
        Update(PrefValue.Get());
    }
}

public class ToggleOption
{
    public readonly BoolKey PrefValue;
    public Toggle Toggle;

    public ToggleOption(Toggle toggle, BoolKey pref)
    {
        Toggle = toggle;
        PrefValue = pref;
    }

    public ToggleOption(Toggle toggle, System.Action<bool> onChanged, 
        bool startingValue, string prefName)
        : this(toggle, new BoolKey(onChanged, startingValue, prefName))
    { }

    public void SetupUI()
    {
        Update();
        Toggle.isOn = Get();
    }

    public bool Get()
    {
        // When the key is null, this logs an error and reports false instead of throwing.
        if (PrefValue == null) { Debug.LogError("PrefValue null for " + ToString()); return false; }
        return PrefValue.Get();
    }

    public void Update(bool newValue)
    {
        if (PrefValue == null) { Debug.LogError("PrefValue null!"); return; }
        PrefValue.Update(newValue);
    }

    public void Update()
    {
        Update(Get());
    }
}

public class DropdownOption
{
    public readonly IntKey PrefValue;
    public Dropdown Dropdown;

    public DropdownOption(Dropdown dropdown, IntKey pref)
    {
        Dropdown = dropdown;
        PrefValue = pref;
    }

    public DropdownOption(Dropdown dropdown, System.Action<int> onChanged, int startingValue, string prefName)
        : this(dropdown, new IntKey(onChanged, startingValue, prefName))
    { }

    public void SetupUI()
    {
        Update();
        Dropdown.value = PrefValue.Get();
        // The stored value indexes the options list, so it must lie between zero and the option
        // count minus one, or this line throws.
        Dropdown.captionText.text = Dropdown.options[PrefValue.Get()].text;
    }

    public int Get()
    {
        return PrefValue.Get();
    }

    public void Update(int newIndex)
    {
        PrefValue.Update(newIndex);
    }

    public void Update()
    {
        Update(PrefValue.Get());
    }
}
