/*
 * Unity component exposing one static flag; its Awake and Start are empty.
 */
using UnityEngine;

public class parameter_script : MonoBehaviour
{
    /// <summary>
    /// Static, so one value is shared by every instance.
    /// </summary>
    public static bool usemusic_param;
    
    private void Awake()
    {
    }

    private void Start()
    {

    }
}
