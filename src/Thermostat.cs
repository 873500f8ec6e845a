/*
 * Simulates the room temperature. It falls by m_chimneyTempDecrement per second while the linked
 * chimney is on and otherwise rises by m_defaultTempIncrement per second, stays within -10 to 25,
 * and is shown with one decimal.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Script d'affichage de la tempteure de l'appartement.
/// </summary>
public class Thermostat : MonoBehaviour
{
    [SerializeField]
    private Chimney m_chimney;
    [SerializeField]
    private TextMeshPro m_text;

    [SerializeField]
    private float m_currentTemperature = 23;
    [SerializeField]
    private float m_chimneyTempDecrement = 1;
    [SerializeField]
    private float m_defaultTempIncrement = 0.01f;

    public UnityEvent NegativeTemperatureEvent;

    private void Update()
    {
        float lastTemperature = m_currentTemperature;

        // With no chimney assigned, the temperature only rises.
        if (m_chimney && m_chimney.IsOn())
            m_currentTemperature -= m_chimneyTempDecrement * Time.deltaTime;
        else
            m_currentTemperature += m_defaultTempIncrement * Time.deltaTime;

        m_currentTemperature = Mathf.Clamp(m_currentTemperature, -10, 25);

        // Fires only on the frame the temperature crosses from above 0 to 0 or below. With the
        // defaults, starting at 23 with the chimney on, that takes about 23 seconds.
        if (lastTemperature > 0 && m_currentTemperature <= 0)
            NegativeTemperatureEvent.Invoke();

        if (m_text)
            m_text.text = m_currentTemperature.ToString("0.0") + "°C";
    }
}
