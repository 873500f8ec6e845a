using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manager de récupération de texte en fonction de la langue chosie.
/// </summary>
[ShowOdinSerializedPropertiesInInspector]
[CreateAssetMenu(fileName = "DictionaryManager", menuName = "DictionaryManager", order = 1)]
public class DictionaryManager : SerializedScriptableObject
{
    public enum Language
    {
        FRENCH,
        ENGLISH
    }

    /// <summary>
    /// Read by every text script each frame. Being a shared asset, a change made during editor play
    /// mode stays in the asset afterwards.
    /// </summary>
    [TabGroup("SETTINGS")]
    public Dictionary Current;
    [TabGroup("LANGUAGES")]
    [SerializeField]
    private Dictionary<Language, Dictionary> m_languages = null;


    /// <summary>
    /// Définit la langue pour le jeu.
    /// </summary>
    /// <param name="p_language">Langue utilisée.</param>
    public void SetLanguage(Language p_language)
    {
        // A language with no entry leaves Current unchanged.
        if (m_languages.ContainsKey(p_language))
            Current = m_languages[p_language];
    }

    /// <summary>
    /// Définit la langue française pour le jeu.
    /// </summary>
    [TabGroup("SETTINGS")]
    [Button(ButtonSizes.Large, Name = "Set language to french")]
    public void SetFrench()
    {
        SetLanguage(Language.FRENCH);
    }

    /// <summary>
    /// Définit la langue anglaise pour le jeu.
    /// </summary>
    [TabGroup("SETTINGS")]
    [Button(ButtonSizes.Large, Name = "Set language to english")]
    public void SetEnglish()
    {
        SetLanguage(Language.ENGLISH);
    }

    /// <summary>
    /// Donne la langue en cours d'utilisation du jeu.
    /// </summary>
    public Language GetLanguage()
    {
        // Reverse lookup by reference. If one asset is mapped to two languages, the first
        // enumerated key wins.
        foreach (var entry in m_languages)
        {
            if (entry.Value == Current)
            {
                return entry.Key;
            }
        }

        // Also returned when Current is none of the mapped dictionaries.
        return Language.ENGLISH;
    }
}
