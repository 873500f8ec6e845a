using TMPro;
using UnityEngine;

/// <summary>
/// Panneau d'information sur la porte de surchauffe.
/// </summary>
public class SurchauffeDoorMessage : MonoBehaviour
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
        // Reread each frame so that the text follows the current language. The TextMeshPro must be
        // on this object.
        m_message.text = m_dictionaryManager.Current.misc.DoorSurchauffeMessage;
    }
}
