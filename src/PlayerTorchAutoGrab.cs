using UnityEngine;

/// <summary>
/// Script de prise direct d'une torche avec le joueur.
/// </summary>
public class PlayerTorchAutoGrab : MonoBehaviour
{
    [SerializeField]
    private Grabbable m_torchInstance;

    private void Start()
    {
        // Done in Start, after every Awake has run, with this object as the holder.
        m_torchInstance.Grab(gameObject);
    }
}
