/*
 * Keeps a character index from 0 to 2 across scene loads. Each Horizontal press steps it once left
 * or right, and it stops at either end.
 */
using System;
using UnityEngine;

[Serializable]
public class charaSelectID : MonoBehaviour {

	public int characterID;
	
	public virtual void Awake () {
		DontDestroyOnLoad(transform.gameObject);
		characterID = 0;
	}

	public virtual void Update () {
		if(Input.GetButtonDown("Horizontal") && Input.GetAxisRaw("Horizontal") < 0 && characterID > 0)
			characterID--;
		else if(Input.GetButtonDown("Horizontal") && Input.GetAxisRaw("Horizontal") > 0 && characterID < 2)
			characterID++;
	}
	
}
