using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Builds its text from keys placed into a format string and hands the result on for translation.
/// </summary>
[RequireComponent(typeof(TranslateTextmeshPro))]
public class TranslatedLabel : MonoBehaviour
{
    [TranslationKey]
    public List<string> translationKeys = new List<string>() { "" };
    [TextArea] public string format = "{0}";

    private TranslateTextmeshPro cached_translate_tmp;
    private TranslateTextmeshPro TranslateTextmeshPro => this.cached_translate_tmp ?? (this.cached_translate_tmp = GetComponent<TranslateTextmeshPro>());

    private void OnEnable()
    {
        // Important, since the game is often deactivating and re-enabling objects, filling up the finished tutorial UI for example
        this.TranslateTextmeshPro.setText(string.Format(this.format, this.translationKeys.ToArray()));
    }
}
