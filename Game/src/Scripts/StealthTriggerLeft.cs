/*
 * While the object named Player is inside this trigger, its stealthEnable1 flag is true. On entry
 * the flag is set first, then TryStealthUpdate gets 1 and this trigger's position. Exit clears the
 * flag.
 */
using UnityEngine;

[System.Serializable]
public class StealthTriggerLeft : MonoBehaviour
{
	public StealthTriggerLeft(){}

	public virtual void OnTriggerEnter ( Collider other   ){
		if (other.name == "Player"){
			PlatformerController p = other.gameObject.GetComponent<PlatformerController>();
			p.movement.stealthEnable1 = true;
			p.TryStealthUpdate(1, transform.position);
		}
	}
	public virtual void OnTriggerExit ( Collider other   ){
		if (other.name == "Player")
			other.gameObject.GetComponent<PlatformerController>().movement.stealthEnable1 = false;
	}
}
