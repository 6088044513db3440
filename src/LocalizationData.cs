using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by key, one text per language; texts[i] of an entry is in languages[i].
/// </summary>
public class LocalizationData : ScriptableObject
{
    [SerializeField] private List<string> languages;
    [SerializeField] private List<LocalizedText> listText;

    private Dictionary<string, LocalizedText> textByKey;

    /// <summary>
    /// The text of key in language; the key itself when the data has no such key.
    /// </summary>
    public string GetText(string key, string language)
    {
        if (textByKey == null)
        {
            textByKey = new Dictionary<string, LocalizedText>();
            foreach (var text in listText)
            {
                textByKey[text.key] = text;
            }
        }

        int languageIndex = languages.IndexOf(language);
        LocalizedText localizedText;
        if (!textByKey.TryGetValue(key, out localizedText))
        {
            return key;
        }
        return localizedText.texts[languageIndex];
    }
}

[Serializable]
public class LocalizedText
{
    public string key;
    public List<string> texts;
}
