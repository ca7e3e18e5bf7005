/*
 * Moves the object left at 0.1 units per second, clears the gameovertext label on start, syncs its
 * position over Photon, and destroys it only on a boundary trigger.
 */
using UnityEngine;
using System.Collections.Generic; //work with list

public class canguro_script : MonoBehaviour
{
    public float speed;
    public GameObject gotext;

    void Start()
    {
        // At 0.1 units per second, the object takes about ten seconds to cover one unit.
        speed = 0.1f;
        gotext = GameObject.FindGameObjectWithTag("gameovertext");
        gotext.GetComponent<UnityEngine.UI.Text>().text = string.Empty;
    }

    void Update()
    {
        transform.Translate(-speed * Time.deltaTime, 0, 0);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "boundary")
        {
            Destroy(gameObject);
        }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
            stream.SendNext(transform.position);
        else
            transform.position = (Vector3)stream.ReceiveNext();
    }
}
