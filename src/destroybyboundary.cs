/*
 * Destroys objects tagged dog when they leave this trigger volume.
 */
using UnityEngine;

public class destroybyboundary : MonoBehaviour
{
    void OnTriggerExit(Collider other)
    {

        if (other.tag == "dog")
        {
            Destroy(other.gameObject);
        }



    }
    
}
