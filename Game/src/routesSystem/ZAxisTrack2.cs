/*
 * Describes a straight route along world z, with t measured from trackOrigin.z, and shows or hides
 * scenery as the player joins or leaves it. The triggers pass entering characters to their own
 * component. Register and Unregister then switch the track on for the player and keep a depth
 * order for Redcoats in characters. Activation turns its children on and switches objectsToHide
 * off, and deactivation reverses both.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ZAxisTrack2 : MonoBehaviour{
	
	public bool isActive=false;
	public int trackID;
	//------sets up track parameters
	public Vector3 forwardDir;
	public Vector3 trackOrigin;
	public Vector3 camTrackOrigin;
	public float zoom;
	public float coverZoom;
	
	//-----------set up objects to hide/show on activation
	public Array characters;
	public GameObject[] objectsToHide;
	
	public virtual float GetCoverZoom(){ return coverZoom; }
	public virtual Vector3 GetForwardDir(){ return forwardDir; }
	public virtual float GetZoomAtT(float t){ return zoom; }
	public virtual int GetTrackID(){ return trackID; }
	public virtual float GetTAtCoords(Vector3 a){ return a.z-trackOrigin.z; }
	public virtual Vector3 GetCoordsAtT(float t){ return trackOrigin+new Vector3(0, 0, t); }
	/// <summary>
	/// Keeps a's y and z and takes x from trackOrigin: with an origin of (1,0,4) and a=(3,2,7), t
	/// is 3 and the result is (1,2,7).
	/// </summary>
	public virtual Vector3 ToTrack(Vector3 a){ return Vector3.Scale(GetCoordsAtT(GetTAtCoords(a)), new Vector3(1, 0, 1))+new Vector3(0, a.y, 0); }
	public virtual Vector3 GetCamCoordsAtT(float t){ return camTrackOrigin+new Vector3(0, 0, t); }

	public virtual void Awake(){
		characters=new Array();
		// The children start hidden until OnActivation.
		if(transform.childCount>0){
			foreach(Transform child in transform){
				child.gameObject.active=false;
			}
		}
	}
	public virtual void Update(){
	}
	
	public virtual void OnTriggerEnter(Collider a){
		if(a.gameObject.name=="Player" || a.gameObject.name=="Redcoat")
			UnityRuntimeServices.Invoke(a.gameObject.GetComponent(a.gameObject.name), "EnterOtherTrack", new object[]{gameObject}, typeof(MonoBehaviour));
	}
	public virtual void OnTriggerExit(Collider a){
		if(a.gameObject.name=="Player" || a.gameObject.name=="Redcoat")
			UnityRuntimeServices.Invoke(a.gameObject.GetComponent(a.gameObject.name), "ExitOtherTrack", new object[0], typeof(MonoBehaviour));
	}
	
	public virtual void OnActivation(){
		isActive=true;
		if(transform.childCount>0){
			foreach(Transform child in transform){
				child.gameObject.active=true;
			}
		}
		if(objectsToHide.Length>0){
			for(var i=0; i<objectsToHide.Length; i++){
				// An object with a PackedSprite component is switched off whole; any other object
				// has only its direct children switched off and stays active itself.
				if(objectsToHide[i].GetComponent("PackedSprite") != null){
					objectsToHide[i].active=false;
				}
				else{
					foreach(Transform child in objectsToHide[i].transform){
						child.gameObject.active=false;
					}
				}
				
			}
		}
		
	}
	
	public virtual void OnDeactivation(){
		isActive=false;
		if(transform.childCount>0){
			foreach(Transform child in transform){
				child.gameObject.active=false;
			}
		}
		
		if(objectsToHide.Length>0){
			for(var i=0; i<objectsToHide.Length; i++){
				if(objectsToHide[i].GetComponent("PackedSprite") != null){
					objectsToHide[i].active=true;
				}
				else{
					foreach(Transform child in objectsToHide[i].transform){
						child.gameObject.active=true;
					}
				}
			}
		}
	}
	
	
	public virtual void Register(GameObject g){
		// Matches by tag, unlike the triggers, which match by object name.
		if(g.tag=="Player"){
			OnActivation();
		}
		else if(g.tag=="Redcoat"){
			characters.Push(g);
			// Each new Redcoat gets a depth of count/50, so the first is 0.02 and the second 0.04.
			UnityRuntimeServices.Invoke(g.GetComponent("Redcoat"), "SetDepth", new object[]{characters.length/50f}, typeof(MonoBehaviour));
		}
	}
	
	public virtual void Unregister(GameObject g){
		if(g.tag=="Player"){
			OnDeactivation();
		}
		else if(g.tag=="Redcoat"){
			// The i-- re-checks the index the list shifted into, so every entry equal to g is
			// removed, not only the first.
			for(var i=0; i<characters.length; i++)
				if(g==(GameObject)characters[i])
					characters.RemoveAt(i--);
			// Renumbers the remaining Redcoats to (i+1)/50, the same 0.02, 0.04, ... sequence that
			// Register produces.
			for(var i=0; i<characters.length; i++)
				UnityRuntimeServices.Invoke(((GameObject)characters[i]).GetComponent("Redcoat"), "SetDepth", new object[]{(i+1)/50f}, typeof(MonoBehaviour));
		}
	}
}
