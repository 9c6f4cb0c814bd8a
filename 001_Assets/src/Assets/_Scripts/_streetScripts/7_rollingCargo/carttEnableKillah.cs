using UnityEngine;

public class carttEnableKillah : MonoBehaviour {
	
	public virtual void OnTriggerEnter(Collider other) {
		transform.parent.transform.Find("LOLredcoatKillah").gameObject.active = true;
		GameObject.Find("wall").gameObject.active = false;
	}
}
