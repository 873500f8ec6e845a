/*
 * Runs the start menu. It frees and shows the cursor, loads the game scene when the configured
 * start button is pressed, and refreshes both labels from the current dictionary every frame.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Manager d'interfaces pour le menu.
/// </summary>
public class MenuManager : MonoBehaviour
{
    [SerializeField]
    private DictionaryManager m_dictionaryManager;

    [SerializeField]
    private string m_startGameInput = "Start";
    [SerializeField]
    private string m_gameScene = "Game";

    [SerializeField]
    private TextMeshProUGUI m_text1;
    [SerializeField]
    private TextMeshProUGUI m_text2;

    /// <summary>
    /// The credits scene locks and hides the cursor, so both are restored here.
    /// </summary>
    private void Start()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    private void Update()
    {
        if (Input.GetButtonDown(m_startGameInput))
        {
            // Lance la scene
            UnityEngine.SceneManagement.SceneManager.LoadScene(m_gameScene);
        }

        // Rewritten every frame so that a language switch shows at once.
        m_text1.text = m_dictionaryManager.Current.menu.StartMenuText1;
        m_text2.text = m_dictionaryManager.Current.menu.StartMenuText2;
    }
}
