/*
 * Keeps this object alive across scene loads by marking it in Awake.
 */
using UnityEngine;

public class DDOL : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this);
    }
}
