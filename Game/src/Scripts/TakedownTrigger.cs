/*
 * Marks the Player component, found once in Awake, as able to take down an object named Redcoat
 * inside this trigger, storing that object as the victim.
 */
using UnityEngine;

[System.Serializable]
public class TakedownTrigger : MonoBehaviour
{
	private Player m;
	
	public TakedownTrigger(){}
		
	public virtual void Awake (){
		m = GameObject.Find("Player").GetComponent<Player>();
	}
	
	public virtual void OnTriggerEnter ( Collider other   ){
		if (other.name == "Redcoat"){
			m.canTakedown = true;
			m.takedownVictim = other.gameObject;
		}
	}
	/// <summary>
	/// Resetting the flag every step restores it after one of several overlapping Redcoats leaves.
	/// </summary>
	public virtual void OnTriggerStay ( Collider other   ){
		if (other.name == "Redcoat"){
			m.canTakedown = true;
			m.takedownVictim = other.gameObject;
		}
	}
	public virtual void OnTriggerExit ( Collider other   ){
		// takedownVictim keeps the last Redcoat after exit.
		if (other.name == "Redcoat")
			m.canTakedown = false;
	}
}
