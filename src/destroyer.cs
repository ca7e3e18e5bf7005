using UnityEngine;


public class destroyer : MonoBehaviour
{
    void onTriggerEnter(Collider other)
    {
        Debug.Log("enter boundary");

        Destroy(other.gameObject);
    }
}
