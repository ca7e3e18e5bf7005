/*
 * Destroys any object whose collider enters this trigger volume.
 */
using UnityEngine;


public class destroyer : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("enter boundary");

        Destroy(other.gameObject);
    }
}
