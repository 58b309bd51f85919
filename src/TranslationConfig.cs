/*
 * Picks the TextMeshPro font for the active language: Russian, Simplified Chinese and Japanese
 * each get their own asset, and every other code gets defaultFontAsset. Awake publishes the
 * component as Instance, which TranslateTextmeshPro reads when it translates. The last one to wake
 * replaces any earlier one.
 */
using TMPro;
using UnityEngine;

public class TranslationConfig : MonoBehaviour
{
    [SerializeField] TMP_FontAsset languageRuFontAsset;
    [SerializeField] TMP_FontAsset languageChineseSimplifiedFontAsset;
    [SerializeField] TMP_FontAsset languageJapaneseFontAsset;
    [SerializeField] TMP_FontAsset defaultFontAsset;

    public static TranslationConfig Instance { get; private set; }

    public TMP_FontAsset getFontForActiveLanguage()
    {
        if (Translation.ActiveLanguage == "ru")
        {
            return languageRuFontAsset;
        }
        else if (Translation.ActiveLanguage == "zh-hans")
        {
            return languageChineseSimplifiedFontAsset;
        }
        else if (Translation.ActiveLanguage == "ja")
        {
            return languageJapaneseFontAsset;
        }

        return defaultFontAsset;
    }

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
