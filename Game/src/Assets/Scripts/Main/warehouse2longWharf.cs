/*
 * Loads scene 4 as soon as any collider enters this trigger.
 */
using System;
using UnityEngine;

[Serializable]
public class warehouse2longWharf : MonoBehaviour {

	public virtual void OnTriggerEnter ( Collider other  ) {
		Application.LoadLevel(4);
	}
	
}
