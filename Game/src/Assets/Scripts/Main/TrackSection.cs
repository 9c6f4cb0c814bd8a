/*
 * A base track that runs straight along world x, where the parameter t equals x and zoom and
 * forward direction stay fixed. Its children stay disabled until the player registers. Each
 * Redcoat that registers is given a depth from its place in the list. Trigger entry and exit pass
 * this object to the Player or Redcoat component, found by the collider object's name.
 */
using System;
using UnityEngine;

// TRACK BASE CLASS

[Serializable]
public class TrackSection : MonoBehaviour {
	
	public bool isActive;
	public int trackID;
	public Vector3 forwardDir;
	public Vector3 trackOrigin;
	public Vector3 camTrackOrigin;
	public Vector3[] checkPoints;
	public float zoom;
	public float coverZoom;

	public UnityScript.Lang.Array characters;

	public Vector3 spawnPoint;
	
	
	public virtual float GetCoverZoom () {
		return coverZoom;
	}
	
	public virtual Vector3 GetSpawnPoint () {
		return spawnPoint;
	}
	
	public virtual float GetZoomAtT (float t) {
		return zoom;
	}

	
	public virtual Vector3 GetForwardDir () {
		return forwardDir;
	}

	public virtual int GetTrackID () {
		return trackID;
	}
	
	/// <summary>
	/// The base mapping uses x alone as t, so the y and z of the input are ignored.
	/// </summary>
	public virtual float GetTAtCoords (Vector3 coords) {
		return coords.x;
	}
	
	public virtual Vector3 GetCoordsAtT (float t) {
		return new Vector3(t, 0, trackOrigin.z);
	}
	
	/// <summary>
	/// Projects a point onto the track and keeps its height. For example, (3,2,7) with
	/// trackOrigin.z of 5 gives t 3 and track point (3,0,5), then adds y 2 to give (3,2,5).
	/// </summary>
	public virtual Vector3 ToTrack (Vector3 coords) {
		return Vector3.Scale(GetCoordsAtT(GetTAtCoords(coords)), new Vector3(1,0,1)) + new Vector3(0, coords.y,0);
	}
	
	public virtual Vector3 GetCamCoordsAtT (float t) {
		return new Vector3(t, 0, 0) + camTrackOrigin;
	}

	
	/// <summary>
	/// Children start disabled, so a track shows nothing until OnActivation runs.
	/// </summary>
	public virtual void Awake () {
		characters = new UnityScript.Lang.Array();
		
		if(transform.childCount > 0) {
			foreach(Transform child in transform)	{
				child.gameObject.active = false;
			}
		}
	}

	public virtual void Update () {
	}

	//Track Change logic
	public virtual void OnTriggerEnter ( Collider other  ) {
		if(other.gameObject.name == "Player" || other.gameObject.name == "Redcoat")	{
			((dynamic)other.gameObject.GetComponent(other.gameObject.name)).EnterOtherTrack(gameObject);
		}
	}
	
	public virtual void OnTriggerExit ( Collider other  ) {
		if(other.gameObject.name == "Player" || other.gameObject.name == "Redcoat")	{
			((dynamic)other.gameObject.GetComponent(other.gameObject.name)).ExitOtherTrack();
		}
	}
	

	public virtual void OnActivation () {
		isActive = true;
		
		if(transform.childCount > 0) {
			foreach(Transform child in transform)	{
				child.gameObject.active = true;
			}
		}
	}
	
	public virtual void OnDeactivation () {
		isActive = false;
		
		if(transform.childCount > 0) {
			foreach(Transform child in transform)	{
				child.gameObject.active = false;
			}
		}
	}
	
	public virtual void Register ( GameObject  character  ) {
		if(character.tag == "Player")
			OnActivation();
		else if(character.tag == "Redcoat") {
			// Depth follows the list length, so the first Redcoat gets 1/50 = 0.02 and the second
			// gets 0.04.
			characters.Push(character);
			((dynamic)character.GetComponent("Redcoat")).SetDepth(characters.length/50.0f);
		}
	}
	
	public virtual void Unregister ( GameObject  character  ) {
		if(character.tag == "Player")
			OnDeactivation();
		else if(character.tag == "Redcoat")	{
			for(int i=0; i<characters.length; i++) {
				// Decrementing i after RemoveAt rechecks the index the next item shifted into, so
				// every duplicate entry is removed.
				if(character == (GameObject)characters[i])
					characters.RemoveAt(i--);
			}
			
			// Depths are renumbered as (j+1)/50, so the remaining Redcoats keep the spacing that
			// Register gives.
			for(int j=0; j<characters.length; j++) {
				((dynamic)((GameObject)characters[j]).GetComponent("Redcoat")).SetDepth((j+1)/50.0f);
			}
		}
	}
	
}
