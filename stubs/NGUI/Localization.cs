// Stand-in for (old) NGUI's Localization: a singleton holding the texts of the current language, read from the
// text asset named like the language (Resources/<Language>.txt, "key = value" lines) and remembered in
// PlayerPrefs "Language".
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
    static Localization mInstance;

    readonly Dictionary<string, string> mTexts = new Dictionary<string, string>();
    string mLanguage;

    /// <summary>The Localization of the scene, or a new one on a kept object "_Localization".</summary>
    public static Localization instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<Localization>();
                if (mInstance == null)
                {
                    var go = new GameObject("_Localization");
                    DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<Localization>();
                }
            }
            return mInstance;
        }
    }

    /// <summary>The language of the texts: on first use the one saved in PlayerPrefs "Language", else English.</summary>
    public string currentLanguage
    {
        get
        {
            if (mLanguage == null) Load(PlayerPrefs.GetString("Language", "English"));
            return mLanguage;
        }
        set
        {
            Load(value);
            PlayerPrefs.SetString("Language", value);
        }
    }

    /// <summary>The text of key in the current language, or the key itself when there is none.</summary>
    public string Get(string key)
    {
        if (mLanguage == null) Load(PlayerPrefs.GetString("Language", "English"));
        string value;
        return mTexts.TryGetValue(key, out value) ? value : key;
    }

    public static string Localize(string key) { return instance.Get(key); }

    void Load(string language)
    {
        mLanguage = language;
        mTexts.Clear();
        TextAsset asset = Resources.Load(language, typeof(TextAsset)) as TextAsset;
        if (asset == null)
        {
            Debug.LogWarning("Localization: no text asset for the language '" + language + "'");
            return;
        }
        foreach (string raw in asset.text.Split('\n'))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("//")) continue;
            int eq = line.IndexOf('=');
            if (eq < 0) continue;
            // As NGUI's ByteReader: a written "\n" in a value is a line break.
            mTexts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
        }
    }
}
