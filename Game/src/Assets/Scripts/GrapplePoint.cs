/*
 * Sets this object as the player's grapple point while tracked and front are both set. Otherwise
 * it clears the grapple point, but only if the point is still this object.
 */
using UnityEngine;

public class GrapplePoint : MonoBehaviour 
{
	public bool tracked;
	public bool front;
	PlatformerControllerMovement m;
	
	public void Awake()
	{
		m = ((PlatformerController) GameObject.Find("Player").GetComponent("PlatformerController")).movement;
	}
	
	public void Update()
	{
		if(tracked && front)
			m.grapplePoint = gameObject;
		else if(m.grapplePoint == gameObject)
			m.grapplePoint = null;
	}
}
