/*
 * Plays the credits sequence and then returns to the menu. Start hides and locks the cursor and
 * runs one coroutine in three phases: a rewind scroll with its own clip and a pulsing black
 * overlay, a normal scroll with a second clip until the text passes m_normalEndHeight, and a
 * volume fade before loading m_menuScene.
 */
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CreditsManager : MonoBehaviour
{
    [TabGroup("GLOBAL SETTINGS")]
    [SerializeField]
    private AudioSource m_audioSource;
    [TabGroup("GLOBAL SETTINGS")]
    [SerializeField]
    private RectTransform m_text;
    [TabGroup("GLOBAL SETTINGS")]
    [SerializeField]
    private Image m_image;
    [TabGroup("GLOBAL SETTINGS")]
    [SerializeField]
    private string m_menuScene = "Menu";

    [TabGroup("REWIND SETTINGS")]
    [SerializeField]
    private AudioClip m_rewindSound;

    [TabGroup("NORMAL SETTINGS")]
    [SerializeField]
    private AudioClip m_normalSound;

    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        StartCoroutine(Animation());
    }

    [TabGroup("REWIND SETTINGS")]
    [SerializeField]
    private float m_rewindScrollSpeed = 1.0f;
    [TabGroup("REWIND SETTINGS")]
    [SerializeField]
    private float m_rewindEndHeight = 300;

    [TabGroup("NORMAL SETTINGS")]
    [SerializeField]
    private float m_normalScrollSpeed = 1.0f;
    [TabGroup("NORMAL SETTINGS")]
    [SerializeField]
    private float m_normalEndHeight = 300;

    private System.Collections.IEnumerator Animation()
    {
        m_audioSource.PlayOneShot(m_rewindSound);
        
        // The loop exits only once y falls below m_rewindEndHeight, so text starting above it
        // needs a negative m_rewindScrollSpeed to ever leave this phase.
        while (m_text.localPosition.y >= m_rewindEndHeight)
        {
            m_text.localPosition += m_rewindScrollSpeed * Time.deltaTime * Vector3.up;
            Color c = Color.black;
            // Sine mapped from -1..1 to 0..1, so the overlay pulses fully in and out about every
            // 1.26 seconds (2π / 5).
            c.a = (Mathf.Sin(Time.time * 5.0F) + 1) / 2;
            m_image.color = c;
            yield return null;
        }

        m_image.enabled = false;
        m_audioSource.PlayOneShot(m_normalSound);

        while (m_text.localPosition.y <= m_normalEndHeight)
        {
            m_text.localPosition += m_normalScrollSpeed * Time.deltaTime * Vector3.up;
            yield return null;
        }

        // Each frame closes 10 * deltaTime of the gap to silence. At 60 fps that keeps about 83%
        // of the volume per frame, so going from 1.0 to below 0.05 takes roughly 17 frames.
        while (m_audioSource.volume >= 0.05f)
        {
            m_audioSource.volume = Mathf.Lerp(m_audioSource.volume, 0.0f, 10 * Time.deltaTime);
            yield return null;
        }

        UnityEngine.SceneManagement.SceneManager.LoadScene(m_menuScene);
    }
}
