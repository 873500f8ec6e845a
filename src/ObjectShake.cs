using UnityEngine;

/// <summary>
/// Fait trembler un objet autour de sa position de repos.
/// </summary>
public class ObjectShake : MonoBehaviour
{
    [SerializeField]
    private float m_duration = 0.5f;
    [SerializeField]
    private float m_amplitude = 0.05f;
    [SerializeField]
    private float m_frequency = 40;

    private float m_timeLeft = 0;

    /// <summary>
    /// Lance le tremblement pour la durée définie.
    /// </summary>
    public void Shake()
    {
        // A shake during another one restarts its time, keeping the first rest position.
        bool shaking = m_timeLeft > 0;
        m_timeLeft = m_duration;
        if (!shaking)
            StartCoroutine(ShakeAnimation(transform.localPosition));
    }

    private System.Collections.IEnumerator ShakeAnimation(Vector3 p_rest)
    {
        while (m_timeLeft > 0)
        {
            m_timeLeft -= Time.deltaTime;
            transform.localPosition = p_rest + Mathf.Sin(m_timeLeft * m_frequency) * m_amplitude * Vector3.up;
            yield return null;
        }

        transform.localPosition = p_rest;
    }
}
