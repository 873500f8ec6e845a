/*
 * Grows a plant in three stages as distinct trigger items reach it. Grow records each item once,
 * shakes the pot, and fires GrowCompletionEvent when both are recorded. Update eases the herb's
 * scale and height toward the stage that matches the count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Script d'affichage de l'état d'une plante.
/// </summary>
public class Plant : MonoBehaviour
{
    public enum TriggerItem
    {
        PIANO,
        GUITAR
    }

    [SerializeField]
    private Transform m_herb;
    [SerializeField]
    private float m_growSpeed = 5;
    [SerializeField]
    private ObjectShake m_pot;

    /// <summary>
    /// Each item is added at most once, so the count only runs 0, 1, 2.
    /// </summary>
    private List<TriggerItem> m_alreadyTriggered = new List<TriggerItem>();
    public UnityEvent GrowCompletionEvent;

    /// <summary>
    /// Agrandi la plante avec le piano.
    /// </summary>
    public void GrowFromPiano()
    {
        Grow(TriggerItem.PIANO);
    }
    /// <summary>
    /// Agrandi la plante avec la guitare.
    /// </summary>
    public void GrowFromGuitar()
    {
        Grow(TriggerItem.GUITAR);
    }

    /// <summary>
    /// Agrandi la plante pour une méthode.
    /// </summary>
    /// <param name="p_triggerItem">Méthode à ajouter.</param>
    public void Grow(TriggerItem p_triggerItem)
    {
        if(!m_alreadyTriggered.Contains(p_triggerItem))
        {
            m_pot.Shake();
            m_alreadyTriggered.Add(p_triggerItem);

            // Fires only once, because any later call finds its item already in the list and does
            // nothing.
            if (m_alreadyTriggered.Count == 2)
                GrowCompletionEvent.Invoke();
        }
    }

    private void Update()
    {
        Vector3 scale = Vector3.one;
        Vector3 position = m_herb.localPosition;

        // Stages: no items gives scale 0.2 at height 1.0, one item gives 0.5 at 1.5, and both
        // items give full size at 2.0.
        switch (m_alreadyTriggered.Count)
        {
            case 0:
                scale = 0.2f * Vector3.one;
                position.y = 1.0f;
                break;

            case 1:
                scale = 0.5f * Vector3.one;
                position.y = 1.5f;
                break;

            case 2:
                scale = 1.0f * Vector3.one;
                position.y = 2.0f;
                break;
        }

        // The lerp factor is m_growSpeed * deltaTime. At the default of 5 and 60 fps, each frame
        // closes about 8% of the remaining gap, so the herb eases toward its stage instead of
        // jumping.
        m_herb.localScale = Vector3.Lerp(m_herb.localScale, scale, m_growSpeed * Time.deltaTime);
        m_herb.localPosition = Vector3.Lerp(m_herb.localPosition, position, m_growSpeed * Time.deltaTime);
    }
}
