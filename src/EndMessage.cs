/*
 * Shows the end message on the attached TextMeshPro, re-reading it from the active dictionary
 * every frame so a language change appears at once.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Panneau affichant le message de fin.
/// </summary>
public class EndMessage : MonoBehaviour
{
    [SerializeField]
    private DictionaryManager m_dictionaryManager;

    private TextMeshPro m_message;

    private void Awake()
    {
        m_message = GetComponent<TextMeshPro>();
    }

    private void Update()
    {
        m_message.text = m_dictionaryManager.Current.misc.EndMessage;
    }
}
