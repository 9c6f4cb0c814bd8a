using UnityEngine;

public class Hitbox_Front : MonoBehaviour 
{
	dynamic p;

	public void Awake()
	{
		p = transform.parent.gameObject.GetComponent("Player");
	}

	public void OnTriggerEnter(Collider asdf)
	{	
	if(asdf.gameObject.tag == "Redcoat")
		p.GetFrontHitboxTarget(asdf.gameObject.GetComponent("Redcoat"));
	}

	public void OnTriggerStay(Collider asdf)
	{
	if(asdf.gameObject.tag == "Redcoat")
		p.GetFrontHitboxTarget(asdf.gameObject.GetComponent("Redcoat"));
	}
	
	public void OnTriggerExit(Collider asdf)
	{
	if (asdf.gameObject.tag == "Redcoat")
		p.RemoveFrontHitboxTarget(asdf.gameObject.GetComponent("Redcoat"));
	}
}
