using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The game's texts by key, read from the "Translations" resource: a JSON object of key to text.
/// </summary>
public class TranslationBase
{
    private static TranslationBase s_instance;

    private readonly Dictionary<string, JSONNode> m_texts;

    private TranslationBase()
    {
        m_texts = JSONNode.Parse(((TextAsset)Resources.Load("Translations")).text).ChildrenDict;
    }

    public static TranslationBase Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new TranslationBase();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// The text of the key, or the key itself when there is none.
    /// </summary>
    public string GetTranslationFor(string key)
    {
        JSONNode text;
        return key != null && m_texts.TryGetValue(key, out text) ? text.Value : key;
    }
}
