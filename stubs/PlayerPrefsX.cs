// Stand-in for the outside PlayerPrefsX helper: bool and string-array preferences kept in
// PlayerPrefs (a bool as 0 or 1, an array as a JSON string).
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string name, bool defaultValue = false)
    {
        return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string name, bool value) { PlayerPrefs.SetInt(name, value ? 1 : 0); }

    public static string[] GetStringArray(string key)
    {
        return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString(key)) : new string[0];
    }

    public static void SetStringArray(string key, string[] value) { PlayerPrefs.SetString(key, JsonSerializer.Serialize(value)); }
}
