/*
 * Plays the movie on this object's material when the scene starts. Once the clip's length in real
 * time has passed, or Cancel is pressed, it stops the movie, shows the end screen and loads scene
 * 0.
 */
using System;
using UnityEngine;

[Serializable]
public class EndDemoTrailer2013 : MonoBehaviour {
	
	[HideInInspector]
	public MovieTexture trailerTexture;
	public GameObject endScreen;
	[HideInInspector]
	public float startTime;
	
	public virtual void Awake () {
		trailerTexture = (MovieTexture)gameObject.renderer.material.mainTexture;
	}
	
	public virtual void Start () {
		trailerTexture.Play();
		startTime = Time.realtimeSinceStartup;
	}
	
	public virtual void Update () {
		if(Time.realtimeSinceStartup - startTime > trailerTexture.duration || Input.GetButtonDown("Cancel"))	{
			trailerTexture.Stop();
			endScreen.active = true;
			
			Application.LoadLevel(0);
		}
	}
	
}
