using UnityEngine;

/// <summary>
/// Interrupteur d'une lumière.
/// </summary>
public class LightSwitch : MonoBehaviour
{
    [SerializeField]
    private Light m_light;

    private bool m_locked = false;

    /// <summary>
    /// Allume ou éteint la lumière, sauf si l'interrupteur est verrouillé.
    /// </summary>
    public void Switch()
    {
        if (!m_locked)
            m_light.enabled = !m_light.enabled;
    }

    /// <summary>
    /// Verrouille l'interrupteur : la lumière garde son état.
    /// </summary>
    public void Lock()
    {
        m_locked = true;
    }
}
