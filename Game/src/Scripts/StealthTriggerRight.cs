/*
 * While the object named Player is inside this trigger, its stealthEnable2 flag is true. On entry
 * the flag is set first, then TryStealthUpdate gets 2 and this trigger's position. Exit clears the
 * flag.
 */
using UnityEngine;

[System.Serializable]
public class StealthTriggerRight : MonoBehaviour
{
	public StealthTriggerRight(){}

	public virtual void OnTriggerEnter ( Collider other   ){
		if (other.name == "Player"){
			PlatformerController p = other.gameObject.GetComponent<PlatformerController>();
			p.movement.stealthEnable2 = true;
			p.TryStealthUpdate(2, transform.position);
		}
	}
	public virtual void OnTriggerExit ( Collider other   ){
		if (other.name == "Player")
			other.gameObject.GetComponent<PlatformerController>().movement.stealthEnable2 = false;
	}
}
