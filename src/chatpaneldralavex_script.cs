using UnityEngine;
using System.Collections.Generic; //work with list
using UnityEngine.UI; //chat panel
using UnityEngine.EventSystems; //endinput by Enter
public class chatpaneldralavex_script : Photon.PunBehaviour
{

    /// <summary>
    /// Static, so one value is shared by every instance and read without a reference.
    /// </summary>
    public static int openchatpanel;
    GameObject inputfield;
    GameObject messaggiotesto;

    void Awake()
    {

    }

    void Start()
    {
        Debug.Log("start chatpaneldralavex");
    }

}
