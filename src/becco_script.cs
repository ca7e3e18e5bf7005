/*
 * Logs a message whenever a collider tagged denaro enters this object's trigger.
 */
using UnityEngine;
using System.Collections.Generic; //work with list
public class becco_script : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "denaro")
        {
            Debug.Log("denaro is collidingggggggggggggg");
        }

    }
}
