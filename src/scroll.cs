using UnityEngine;

public class scroll : MonoBehaviour
{
    public float speed;
    
    // Use this for initialization
    void Start()
    {
        speed = 0.1f;
        


    }

    // Update is called once per frame
    void Update()
    {

        // The offset is based on Time.time rather than being accumulated, so it is absolute: 0.1
        // texture widths per second.
        Vector2 offset = new Vector2(Time.time * speed,0);

        GetComponent<Renderer>().material.mainTextureOffset = offset;
        

    }
}
