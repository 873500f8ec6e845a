/*
 * Forwards language changes to a DictionaryManager, either from public calls or from keypad
 * presses polled each frame.
 */
using UnityEngine;

public class LanguageSwitcher : MonoBehaviour
{
    [SerializeField] private DictionaryManager m_dictionaryManager = null;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            SetFrench();
        }
        // Not an else, so pressing both keys in one frame ends on English.
        if(Input.GetKeyDown(KeyCode.Keypad2))
        {
            SetEnglish();
        }
    }

    public void SetFrench()
    {
        m_dictionaryManager.SetFrench();
    }

    public void SetEnglish()
    {
        m_dictionaryManager.SetEnglish();
    }
}
