/*
 * The a and d keys step an index between 0 and 3, which is logged every frame. Return writes the
 * index to the player's controller and loads scene 3.
 */
using System;
using UnityEngine;

[Serializable]
public class charaSelectScript : MonoBehaviour {

	int i;
	public Component platformerController;
	
	public virtual void Awake () {
		i = 0;
		platformerController = GameObject.Find("Player").GetComponent("PlatformerController");
	}

	public virtual void Update () {
		print(i);
		if(Input.GetKeyDown("d") && (i < 3))
			i = i + 1;
		else if(Input.GetKeyDown("a") && (i > 0))
			i = i - 1;
		else if(Input.GetKeyDown("return"))
		{
			((dynamic)platformerController).characterID = i;
			Application.LoadLevel(3);
		}
	}
	
}
