/*
 * Shows translated text in a TextMeshPro label. The label's initial text is kept as a key
 * template, keys in it and in any parameters are resolved through Translation, and the result is
 * formatted and written back. Initialization runs once, from Start or from the first setText, and
 * subscribes Translate to language changes so the text and font are refreshed. OnDestroy
 * unsubscribes.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class TranslateTextmeshPro : MonoBehaviour
{
    private string _originalText; // The original translation key
    private TMP_Text m_text;
    private bool initialized = false;

    public TMP_Text TextComponent { get => m_text ?? (m_text = GetComponent<TextMeshProUGUI>()); }

    /// <summary>
    /// Sets the number of resolution passes per string, so translations that contain further keys
    /// can be expanded up to this many levels.
    /// </summary>
    const int maxTranslationResolveDepth = 20;
    private string[] _parameters = new string[0];

    void Start()
    {
        initialize();
    }

    void initialize()
    {
        if (initialized)
        {
            return;
        }

        // Store the original text
        var textComponent = this.TextComponent; // Get component reference

        if (textComponent != null)
        {
            this._originalText = textComponent.text;
        }
        else
        {
            // Component is missing, initialization constraint violated
            Debug.LogError($"TranslateTextmeshPro on GameObject '{gameObject.name}' is missing its TextMeshProUGUI component during initialization. Initial text may not be set correctly.", gameObject);
            _originalText = "";
        }

        this.Translate();

        Translation.languageChangedCallback.registerCallback(this.Translate);

        initialized = true;
    }

    void OnDestroy()
    {
        Translation.languageChangedCallback.unregisterCallback(this.Translate);
    }

    private void Translate()
    {
        // Unity's overloaded equality makes this true once the component is destroyed, so a
        // destroyed object is not touched.
        if (this == null)
        {
            return;
        }

        if (TranslationConfig.Instance != null)
        {
            m_text.font = TranslationConfig.Instance.getFontForActiveLanguage();
        }

        var translatedTemplate = TranslateSubstring(this._originalText);
        // Each parameter is resolved like the template, and a null parameter array counts as
        // empty.
        var translatedParameters = (this._parameters ?? Array.Empty<string>()).Select(param => TranslateSubstring(param)).ToArray();

        string finalText;
        try
        {
            // For example, template 'Hi {0}' with parameter 'Sam' gives 'Hi Sam'; a null template
            // gives an empty string.
            finalText = translatedTemplate != null
                ? string.Format(translatedTemplate, translatedParameters)
                : "";
        }
        catch (FormatException ex)
        {
            Debug.LogError($"Error formatting translated text for '{this._originalText}': {ex.Message}\nFormat: {translatedTemplate}\nParameters: {string.Join(", ", translatedParameters)}", gameObject);
            // A template with bad or unmatched placeholders is shown unformatted instead of
            // failing.
            finalText = translatedTemplate ?? ""; // Fallback
        }

        var component = this.TextComponent;

        if (component == null)
        {
            Debug.LogWarning($"TranslateTextmeshPro on GameObject '{gameObject.name}' is missing its TextMeshProUGUI component. Cannot set translated text.", gameObject);
            return;
        }

        component.text = finalText;
    }

    private string TranslateSubstring(string text)
    {
        if (text == null)
        {
            return null;
        }

        // Every pass replaces each $-key match with its translation, for example '$a' to 'Hi $b'
        // and then to 'Hi Ann'. Unknown-key messages carry no '$', so they are not matched again.
        for (int depth = 0; depth < maxTranslationResolveDepth; depth++)
        {
            text = Regex.Replace(text, @"\$[\w|/]+", m =>
            {
                return m.Value != null ? Translation.Translate(m.Value).Replace("<br>", "\n") : "NULL";
            });
        }
        return text;
    }

    /// <summary>
    /// Sets and translates parameters into {0},{1},{2} in the existing translated string.
    /// Also sets this as the new translation key.
    /// </summary>
    /// <param name="text">The new translation key.</param>
    /// <param name="parameters">The parameters to translate and insert.</param>
    public void setText(string text, params string[] parameters)
    {
        // Runs first so that a later Start does not overwrite the key set here with the label's
        // current text.
        initialize();

        this._originalText = text;
        this._parameters = parameters;
        this.Translate();
    }

    public void setText(string text)
    {
        this.setText(text, Array.Empty<string>());
    }
}
