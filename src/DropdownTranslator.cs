/*
 * Replaces each dropdown option's text, and the caption, with translations looked up by per-option
 * keys. This runs on every language-update event while the component is enabled, and once at the
 * end of the frame after it is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Dropdown))]
public class DropdownTranslator : MonoBehaviour {

    [SerializeField]
    private string[] keys;

    private Dropdown dropdown;

    void Awake() {
        dropdown = GetComponent<Dropdown>();

        // When the serialized key count differs from the option count, the option texts themselves
        // become the keys.
        if(keys.Length != dropdown.options.Count) {
            keys = GetDefaultValues(dropdown.options);
        }
    }

    void OnEnable() {
        LanguageHelper.OnLanguageUpdate += GetWords;
        StartCoroutine(SetWords());
    }

    void OnDisable() {
        LanguageHelper.OnLanguageUpdate -= GetWords;
    }

    string[] GetDefaultValues(List<Dropdown.OptionData> data) {
        var toReturn = new string[data.Count];

        for(int i = 0; i < data.Count; i++) {
            toReturn[i] = data[i].text;
        }

        return toReturn;
    }

    IEnumerator SetWords() {
        yield return new WaitForEndOfFrame();
        GetWords();
    }

    void GetWords() {
        for (int i = 0; i < keys.Length; i++) {
            string menuWords;
            // A key without a translation leaves that option's text as it was.
            if (!LanguageHelper.TryGetTranslation(keys[i], out menuWords)) {
                continue;
            }

            dropdown.options[i].text = menuWords;
        }

        //Get current wordings of the current text.
        string caption;
        // The caption follows the selected option's key, so keys must line up index for index with
        // the options.
        if (!LanguageHelper.TryGetTranslation(keys[dropdown.value], out caption)) {
            return;
        }

        dropdown.captionText.text = caption;
    }
}
