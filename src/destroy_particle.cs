/*
 * Removes its GameObject one second after it is created.
 */
using UnityEngine;

public class destroy_particle : MonoBehaviour
{
    void Awake()
    {
        Destroy(gameObject, 1);
    }
}
