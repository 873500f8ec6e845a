/*
 * Tracks how many of the scene's point lights are switched off and shows that share as a
 * percentage after a localized prefix. When all of them are off, it locks every LightSwitch and
 * fires SurchauffeEvent a single time.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Script qui affiche le pourcentage de génération de surchauffe du niveau suivant.
/// </summary>
public class SurchauffeIndicator : MonoBehaviour
{
    [SerializeField]
    private DictionaryManager m_dictionaryManager;
    [SerializeField]
    private TextMeshPro m_text;

    private List<Light> m_lights = new List<Light>();
    private bool m_surchauffeOccured = false;

    public UnityEvent SurchauffeEvent;

    private void Awake()
    {
        // Only active point lights found at Awake are counted; lights added later are ignored.
        foreach (var light in FindObjectsOfType<Light>())
        {
            if (light.type == LightType.Point)
                m_lights.Add(light);
        }
    }

    private void Update()
    {
        float lightOff = 0;

        foreach (var light in m_lights)
        {
            if (!light.enabled)
                lightOff++;
        }

        // With 4 lights of which 3 are disabled, 3 / 4 * 100 = 75, shown as "75%". With no lights,
        // 0 / 0 gives NaN, which never equals 100.
        float percentage = lightOff / m_lights.Count * 100;

        if (m_text)
            m_text.text = m_dictionaryManager.Current.misc.DoorSurchauffePercentageMessage + percentage.ToString("0") + "%";

        // The flag keeps the lock and the event to the first frame that reaches 100%.
        if (percentage == 100 && !m_surchauffeOccured)
        {
            foreach (var lightSwitch in FindObjectsOfType<LightSwitch>())
                lightSwitch.Lock();

            m_surchauffeOccured = true;
            SurchauffeEvent.Invoke();
        }
    }
}
