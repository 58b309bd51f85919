/*
 * Loads translations from the translations text resource and answers key lookups for the active
 * language. Lines of the form $key;language;text are grouped into entries. On the first Translate
 * call, LazyLoad folds these entries into a case-insensitive map from key to language to text.
 * setActiveLanguage accepts only the listed language codes and notifies languageChangedCallback
 * subscribers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Reflection;

public static class Translation
{
    [Serializable]
    public class TranslationEntry
    {
        [SerializeField] private string key;
        [SerializeField] private List<LocalizedString> value;

        // Parameterless constructor for serialization
        public TranslationEntry() { }

        public TranslationEntry(string key)
        {
            this.key = key;
            this.value = new List<LocalizedString>();
        }

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public List<LocalizedString> Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable]
    public class LocalizedString
    {
        [SerializeField]
        private string language;

        [SerializeField]
        private string value;

        public LocalizedString() { }

        public LocalizedString(string language, string value)
        {
            this.language = language;
            this.value = value;
        }

        public string Language
        {
            get { return language; }
            set { language = value; }
        }
        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    public static string[] Keys
    {
        // Built once by reflection over the public static fields of Translations, each cast to
        // string, and then cached.
        get { return cached_keys ?? (cached_keys = typeof(Translations).GetFields(BindingFlags.Public | BindingFlags.Static).Select(field => (string)field.GetValue(null)).ToArray()); }
    }

    private static string[] cached_keys; // Cache for the keys

    /// <summary>
    /// Stays null until the first Translate call with a $-key, which triggers LazyLoad.
    /// </summary>
    private static Dictionary<string, Dictionary<string, string>> keyToLanguageTranslationsDict;
    private static List<TranslationEntry> entries;

    public static string ActiveLanguage => _activeLanguage;
    private static string _activeLanguage = "en";

    public static NoArgumentCallback languageChangedCallback { get; } = new();

    private static readonly List<string> languages = new() {
        "en",
        "de",
        "pt",
        "ja",
        "zh-hans",
        "ru",
    };

    public static IReadOnlyList<string> Languages => languages;

    private static void LazyLoad()
    {
        keyToLanguageTranslationsDict = new Dictionary<string, Dictionary<string, string>>();

        readFromFile();

        foreach (var entry in entries)
        {
            var keyLower = entry.Key.ToLowerInvariant();
            // Reuses the inner map when the same key appears in another entry, for example in a
            // separate block or with other casing, so the two merge.
            keyToLanguageTranslationsDict[keyLower] = keyToLanguageTranslationsDict.GetValueOrDefault(keyLower)
                ?? new Dictionary<string, string>();

            foreach (var ls in entry.Value)
            {
                // Use TryAdd which doesn't throw on duplicates
                if (!keyToLanguageTranslationsDict[keyLower].TryAdd(ls.Language, ls.Value))
                {
                    Debug.LogError(keyLower + ";" + ls.Language + " already exists!");
                }
            }
        }
    }

    public static void setActiveLanguage(string language)
    {
        // Unknown language codes are ignored without notifying anyone.
        if (!languages.Contains(language))
        {
            return;
        }

        _activeLanguage = language;
        try
        {
            // A subscriber exception is logged instead of reaching the caller; the new language is
            // already set by then.
            languageChangedCallback.notify();
        }
        catch (Exception e)
        {
            Debug.LogError($"Error notifying language change: {e.Message}");
        }
    }

    /// <summary>
    /// Refills entries from the file; on its own this does not rebuild the lookup that LazyLoad
    /// builds.
    /// </summary>
    public static void readFromFile()
    {
        // Read in lines
        var readLines = Resources.Load<TextAsset>("translations").text.Replace("\r", "\n").Split("\n");

        entries = new List<TranslationEntry>();

        TranslationEntry currentEntry = null;

        foreach (var line in readLines)
        {
            var value = line?.TrimStart();

            if (value == null)
            {
                break;
            }

            // skip comments
            if (value.StartsWith('$'))
            {
                // split by ; into key, language and text; the text may hold ';' itself
                var splitValue = value.Split(";", 3);

                // Lines with fewer than two ';' are dropped: for example, '$a;en' yields only two
                // parts.
                if (splitValue.Length == 3)
                {
                    // Only consecutive lines with the exact same key share an entry; a key that
                    // reappears later starts a new entry, which LazyLoad merges.
                    if (currentEntry == null || currentEntry.Key != splitValue[0])
                    {
                        currentEntry = new TranslationEntry(splitValue[0]);
                    }
                    currentEntry.Value.Add(new LocalizedString(splitValue[1], ReplaceEscapedChars(splitValue[2])));
                    // The check compares references, so each entry object is added once even
                    // though it gains one value per line.
                    if (!entries.Contains(currentEntry))
                    {
                        entries.Add(currentEntry);
                    }
                }
            }
        }
    }

    private static string ReplaceEscapedChars(string value)
    {
        // Turns the two-character sequences \n and \t written in the file into a real newline and
        // tab.
        return value.Replace("\\n", "\n").Replace("\\t", "\t");
    }

    public static string Translate(string key)
    {
        if (key == null)
        {
            return "NULL";
        }

        // Text without a leading $ is passed through unchanged, so plain labels need no entry.
        if (!key.StartsWith("$"))
        {
            return key;
        }

        if (keyToLanguageTranslationsDict == null)
        {
            LazyLoad();
        }

        // The lookup ignores case because all stored keys are lowercased.
        if (!keyToLanguageTranslationsDict.TryGetValue(key.ToLowerInvariant(), out var localizedStrings))
        {
            // Error texts drop the '$', so callers that rescan for keys do not match them again.
            return $"KEY '{key.Replace("$", "")}' FOR LANGUAGE {_activeLanguage} UNKNOWN";
        }

        if (!localizedStrings.TryGetValue(_activeLanguage, out var value))
        {
            return $"NO VALUE FOR LANGUAGE {_activeLanguage} and KEY {key.Replace("$", "")} found";
        }

        return value;
    }
}
