/*
 * Watches the player each frame: falling below m_creditsTriggerHeight loads the credits scene, and
 * pressing R loads the menu scene.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Manager de jeu.
/// </summary>
public class GameManager : MonoBehaviour
{
    [SerializeField]
    private string m_creditsScene = "Credits";
    [SerializeField]
    private string m_menuScene = "Menu";

    [SerializeField]
    private float m_creditsTriggerHeight = -100f;

    [SerializeField]
    private GameObject m_player;

    private void Update()
    {
        // The test is strict: with the default of -100, y = -100.5 triggers it and y = -100 does
        // not.
        if (m_player.transform.position.y < m_creditsTriggerHeight)
            UnityEngine.SceneManagement.SceneManager.LoadScene(m_creditsScene);

        if (Input.GetKeyDown(KeyCode.R))
            UnityEngine.SceneManagement.SceneManager.LoadScene(m_menuScene);
    }
}
