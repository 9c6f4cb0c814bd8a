/*
 * Pressing Return reloads the scene at build index 0.
 */
using UnityEngine;

public class endscreen : MonoBehaviour {
	
	public virtual void Update(){
        if(Input.GetKeyDown("return")){
			Application.LoadLevel(0);
		}
	}
}
