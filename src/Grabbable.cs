using UnityEngine;

/// <summary>
/// Objet que le joueur peut prendre en main.
/// </summary>
public class Grabbable : MonoBehaviour
{
    /// <summary>
    /// Prend l'objet : il suit son porteur à partir de maintenant.
    /// </summary>
    /// <param name="p_holder">Objet qui porte.</param>
    public void Grab(GameObject p_holder)
    {
        // Keeps its place in the world, so the scene sets where it is held.
        transform.SetParent(p_holder.transform);
    }
}
