/*
 * Sets a GrapplePoint's front flag while it overlaps this trigger and clears it on exit.
 */
using UnityEngine;

public class GrappleTrigger2 : MonoBehaviour 
{
	dynamic c;
	dynamic m;
	
	public void Awake()
	{
		c = GameObject.Find("Player").GetComponent("PlatformerController");
		m = c.movement;
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// The match is on the exact object name, not a tag.
		if(other.name == "GrapplePoint")
		{
			((dynamic)other.gameObject.GetComponent("GrapplePoint")).front = true;
		}

	}
	
	public void OnTriggerExit(Collider other)
	{
		if(other.name == "GrapplePoint")
		{
			((dynamic)other.gameObject.GetComponent("GrapplePoint")).front = false;
		}
	}
}
