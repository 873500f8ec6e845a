using UnityEngine;

/// <summary>
/// Script d'affichage d'une cheminée.
/// </summary>
public class Chimney : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem m_particleSystem;
    [SerializeField]
    private AudioSource m_audioSource;

    private bool m_isOn = false;

    /// <summary>
    /// Définit l'etat de la cheminée.
    /// </summary>
    /// <param name="p_state">true = Active, false = désactivée.</param>
    public void SetState(bool p_state)
    {
        // Emission is a module handle, so setting enabled on this local still drives the particle
        // system. Particles already emitted live out their lifetime.
        var emission = m_particleSystem.emission;
        emission.enabled = p_state;

        // m_isOn starts false and changes only here, whatever the particle system's initial state.
        m_isOn = p_state;

        if (p_state)
            m_audioSource.Play();
        else
            m_audioSource.Stop();
    }
    /// <summary>
    /// Indique si la cheminée est active.
    /// </summary>
    /// <returns>True = Active, False=désactivée.</returns>
    public bool IsOn()
    {
        return m_isOn;
    }
}
