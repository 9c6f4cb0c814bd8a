/*
 * Any collider entering activates the parent's LOLredcoatKillah child and deactivates an object
 * named wall, if found.
 */
using UnityEngine;

public class carttEnableKillah : MonoBehaviour {
	
	public virtual void OnTriggerEnter(Collider other) {
		transform.parent.transform.Find("LOLredcoatKillah").gameObject.active = true;
		GameObject wall = GameObject.Find("wall");
		if (wall != null) wall.active = false;
	}
}
