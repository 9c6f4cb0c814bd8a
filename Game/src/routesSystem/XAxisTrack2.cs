/*
 * Describes a straight route along world x that maps positions to a scalar t and back, and
 * notifies player and Redcoat objects when they enter or leave its trigger. Here t is simply the
 * world x coordinate, and the zoom is the same at every t.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class XAxisTrack2 : MonoBehaviour{
	
	public bool isActive=false;
	public int trackID;
	//------sets up track parameters
	public Vector3 forwardDir;
	public Vector3 trackOrigin;
	public Vector3 camTrackOrigin;
	public Vector3[] checkPoints;
	public float zoom;
	public float coverZoom;
	
	public virtual float GetCoverZoom(){ return coverZoom; }
	public virtual Vector3 GetForwardDir(){ return forwardDir; }
	public virtual float GetZoomAtT(float t){ return zoom; }
	public virtual int GetTrackID(){ return trackID; }
	public virtual float GetTAtCoords(Vector3 a){ return a.x; }
	public virtual Vector3 GetCoordsAtT(float t){ return new Vector3(t, 0, trackOrigin.z); }
	/// <summary>
	/// Projects a onto the track: x is kept, z is set to trackOrigin.z and y is kept, so a=(3,2,7)
	/// with an origin z of 4 gives (3,2,4).
	/// </summary>
	public virtual Vector3 ToTrack(Vector3 a){ return Vector3.Scale(GetCoordsAtT(GetTAtCoords(a)), new Vector3(1, 0, 1))+new Vector3(0, a.y, 0); }
	public virtual Vector3 GetCamCoordsAtT(float t){ return new Vector3(t, 0, 0)+camTrackOrigin; }

	public virtual void Update(){
	}
	
	public virtual void OnTriggerEnter(Collider a){
		// The component looked up has the same name as the object, so only objects named exactly
		// Player or Redcoat get EnterOtherTrack, with this track passed in.
		if(a.gameObject.name=="Player" || a.gameObject.name=="Redcoat")
			UnityRuntimeServices.Invoke(a.gameObject.GetComponent(a.gameObject.name), "EnterOtherTrack", new object[]{gameObject}, typeof(MonoBehaviour));
	}
	public virtual void OnTriggerExit(Collider a){
		if(a.gameObject.name=="Player" || a.gameObject.name=="Redcoat")
			UnityRuntimeServices.Invoke(a.gameObject.GetComponent(a.gameObject.name), "ExitOtherTrack", new object[0], typeof(MonoBehaviour));
	}
	
	public virtual void OnActivation(){
		isActive=true;
		foreach(Transform child in transform){
			child.gameObject.SetActive(true);
		}
	}
	
	public virtual void OnDeactivation(){
		isActive=false;
		foreach(Transform child in transform){
			child.gameObject.SetActive(false);
		}
	}
}
