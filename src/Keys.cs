/*
 * Stores settings in PlayerPrefs as typed keys, one class per value type, each sharing the name
 * and type held by KeyBase. Get reads the stored value, or the given default, once. It then caches
 * it in Value, so later calls skip PlayerPrefs. Update writes the cache and storage together and
 * then calls OnChanged if one is assigned. Bool and string-array keys go through PlayerPrefsX
 * instead of PlayerPrefs.
 */
using System;
using UnityEngine;

public class KeyBase
{
    public readonly string Name;
    public readonly Type KeyType;

    public KeyBase(string name, Type type)
    {
        Name = name;
        KeyType = type;
    }
}

public class FloatKey : KeyBase
{
    private readonly float DefaultValue;
    public Action<float> OnChanged;
    
    /// <summary>
    /// Null means not read yet; Get fills it on first use and returns the cached value afterwards.
    /// </summary>
    protected float? Value;

    public FloatKey(Action<float> onChanged, float defaultValue, string name)
            : base(name, typeof(float))
    {
        OnChanged = onChanged;
        DefaultValue = defaultValue;

        // Reads the stored or default value and writes it straight back, so the key is saved and
        // OnChanged fires once during construction. The other key types skip this and wait for the
        // first Get or Update.
        Update(Get());
    }

    public float Get()
    {
        if (Value == null)
            Value = PlayerPrefs.GetFloat(Name, DefaultValue);

        return Value.Value;

    }

    public void Update(float value)
    {
        PlayerPrefs.SetFloat(Name, value);
        Value = value;
        if (OnChanged != null)
            OnChanged(value);
    }
}

public class StringKey : KeyBase
{
    private readonly string DefaultValue;
    public Action<string> OnChanged;
    
    protected string Value;

    public StringKey(Action<string> onChanged, string defaultValue, string name)
            : base(name, typeof(string))
    {
        OnChanged = onChanged;
        DefaultValue = defaultValue;
    }

    public string Get()
    {
        if (Value == null)
            Value = PlayerPrefs.GetString(Name, DefaultValue);

        return Value;

    }

    public void Update(string value)
    {
        // The cache is set before storage, so a Get from inside OnChanged sees the new value.
        Value = value;
        PlayerPrefs.SetString(Name, value);
        if (OnChanged != null)
            OnChanged(value);
    }
}

public class BoolKey : KeyBase
{
    private readonly bool DefaultValue;
    public Action<bool> OnChanged;
    
    protected bool? Value;

    public BoolKey(Action<bool> onChanged, bool defaultValue, string name)
            : base(name, typeof(bool))
    {
        OnChanged = onChanged;
        DefaultValue = defaultValue;
    }

    /// <summary>
    /// PlayerPrefsX is used because PlayerPrefs has no bool accessor; the default only applies
    /// while Value is still null.
    /// </summary>
    public bool Get()
    {
        if (Value == null)
            Value = PlayerPrefsX.GetBool(Name, DefaultValue);

        return Value.Value;

    }

    public void Update(bool value)
    {
        Value = value;
        PlayerPrefsX.SetBool(Name, value);
        if (OnChanged != null)
            OnChanged(value);
    }
}

public class IntKey : KeyBase
{
    private readonly int DefaultValue;
    public Action<int> OnChanged;
    
    protected int? Value;

    public IntKey(Action<int> onChanged, int defaultValue, string name)
            : base(name, typeof(int))
    {
        OnChanged = onChanged;
        DefaultValue = defaultValue;
    }

    public int Get()
    {
        if (Value == null)
            Value = PlayerPrefs.GetInt(Name, DefaultValue);

        return Value.Value;
    }

    public void Update(int value)
    {
        Value = value;
        PlayerPrefs.SetInt(Name, value);
        if (OnChanged != null)
            OnChanged(value);
    }
}


public class StringArrayKey : KeyBase
{
    private readonly string[] DefaultValue;
    public Action<string[]> OnChanged;
    
    protected string[] Value;

    public StringArrayKey(Action<string[]> onChanged, string[] defaultValue, string name)
            : base(name, typeof(Array))
    {
        OnChanged = onChanged;
        DefaultValue = defaultValue;
    }

    public string[] Get()
    {
        if (Value == null)
        {
            // The HasKey check is needed because this GetStringArray call passes no default; a
            // missing key falls back to DefaultValue instead.
            if (PlayerPrefs.HasKey(Name))
            {
                Value = PlayerPrefsX.GetStringArray(Name);
            }
            else
            {
                // Value then refers to the same array as DefaultValue, so editing the returned
                // array also changes the default.
                Value = DefaultValue;
            }
        }

        return Value;
    }

    public void Update(string[] value)
    {
        // The caller's array reference is cached as given, so later edits to it show up in Get
        // without calling Update.
        Value = value;
        PlayerPrefsX.SetStringArray(Name, value);
        if (OnChanged != null)
            OnChanged(value);
    }
}
