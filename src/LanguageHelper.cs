using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The words of the game's language, read once from the Translations data file. A key without a
/// translation gives the key itself.
/// </summary>
public static class LanguageHelper
{
    private const string TranslationsFile = "Translations";

    public static Action OnLanguageUpdate;

    private static Dictionary<string, string> translations;

    private static Dictionary<string, string> Translations
    {
        get
        {
            if (translations == null)
            {
                Load();
            }

            return translations;
        }
    }

    private static void Load()
    {
        translations = new Dictionary<string, string>();

        // Each line is key=text.
        foreach (string line in Resources.Load<TextAsset>(TranslationsFile).text.Split('\n'))
        {
            int split = line.IndexOf('=');

            if (split > 0)
            {
                translations[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
            }
        }

        if (OnLanguageUpdate != null)
        {
            OnLanguageUpdate();
        }
    }

    public static bool TryGetTranslation(string key, out string text)
    {
        return Translations.TryGetValue(key, out text);
    }

    public static string GetTranslation(string key)
    {
        string text;
        return TryGetTranslation(key, out text) ? text : key;
    }
}
