/*
 * Drives an on-screen action prompt made of a text label and a button image. A CAN message shows
 * the button and yellow text. A CANNOT message hides the button and shows red text, or clears the
 * prompt when m_displayCannotMessages is off. DisplayNoInteractionMessage picks the localized
 * refusal from the current dictionary, depending on whether this is the use layout.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script qui affiche l'interface d'action.
/// </summary>
public class InteractionActionLayout : MonoBehaviour
{
    public enum InteractionType
    {
        CAN,
        CANNOT,
    }

    [SerializeField]
    private DictionaryManager m_dictionaryManager;

    [SerializeField]
    private bool m_displayCannotMessages = true;

    [SerializeField]
    private TextMeshProUGUI m_textMesh;
    [SerializeField]
    private Image m_button;
    [SerializeField]
    private bool m_isUseLayout;

    public Image GetButtonImage()
    {
        return m_button;
    }

    /// <summary>
    /// Affiche un text dans l'interface sans l'image du bouton.
    /// </summary>
    public void DisplayNoInteractionMessage()
    {
        Dictionary dictionary = m_dictionaryManager.Current;
        // The use layout shows usages.CannotUse and any other layout shows
        // interactions.CannotInteract, both taken from the active language.
        string message = m_isUseLayout ? dictionary.usages.CannotUse : dictionary.interactions.CannotInteract;

        DisplayCustomMessage(InteractionType.CANNOT, message);
    }

    /// <summary>
    /// Affiche un message customisé.
    /// </summary>
    /// <param name="p_message">Message à afficher.</param>
    public void DisplayCustomMessage(InteractionType p_interactionType, string p_message)
    {
        // When refusal messages are turned off for this layout, the prompt is hidden instead of
        // showing red text.
        if (p_interactionType == InteractionType.CANNOT && !m_displayCannotMessages)
        {
            DisplayNothing();
            return;
        }

        m_textMesh.text = p_message;

        switch (p_interactionType)
        {
            case InteractionType.CAN:
                m_button.gameObject.SetActive(true);
                m_textMesh.color = Color.yellow;
                break;

            case InteractionType.CANNOT:
                m_button.gameObject.SetActive(false);
                m_textMesh.color = Color.red;
                break;
        }

        m_textMesh.gameObject.SetActive(true);

        // The text has just changed, so the canvases are refreshed and each horizontal layout
        // group is turned off and on again to make it lay out its children around the new text
        // size.
        Canvas.ForceUpdateCanvases();
        foreach(var layout in GetComponentsInChildren<HorizontalLayoutGroup>())
        {
            layout.enabled = false;
            layout.enabled = true;
        }
    }

    /// <summary>
    /// N'affiche rien dans l'interface.
    /// </summary>
    public void DisplayNothing()
    {
        m_button.gameObject.SetActive(false);
        m_textMesh.gameObject.SetActive(false);
    }
}
