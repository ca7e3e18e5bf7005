/*
 * Empty component with no fields or methods; it adds no behaviour.
 */
using UnityEngine;

public class notifica_player_script : MonoBehaviour
{

	
}
