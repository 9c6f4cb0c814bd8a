/*
 * Reports Redcoat-tagged objects in this trigger to the parent's Player as front hitbox targets,
 * and removes them on exit.
 */
using UnityEngine;

public class Hitbox_Front : MonoBehaviour 
{
	dynamic p;

	public void Awake()
	{
		p = transform.parent.gameObject.GetComponent("Player");
	}

	public void OnTriggerEnter(Collider other)
	{	
	if(other.gameObject.tag == "Redcoat")
		p.GetFrontHitboxTarget(other.gameObject.GetComponent("Redcoat"));
	}

	/// <summary>
	/// Stay fires every physics step, so the same Redcoat is reported repeatedly.
	/// </summary>
	public void OnTriggerStay(Collider other)
	{
	if(other.gameObject.tag == "Redcoat")
		p.GetFrontHitboxTarget(other.gameObject.GetComponent("Redcoat"));
	}
	
	public void OnTriggerExit(Collider other)
	{
	if (other.gameObject.tag == "Redcoat")
		p.RemoveFrontHitboxTarget(other.gameObject.GetComponent("Redcoat"));
	}
}
