using UnityEngine;

/// <summary>
/// A track running along world X. Its parameter t is the raw world x, not an offset from
/// trackOrigin.
/// </summary>
public class TrackMarker : MonoBehaviour
{
	
	public bool isActive = false;
	public int trackID;
	public Vector3 forwardDir = Vector3.zero;	// direction characters will run on this track - a really quickndirty way in lieu of including spline functionality	
	public Vector3 trackOrigin = Vector3.zero;	// origin point for character map (usually the center point of this track)
	public Vector3 camTrackOrigin = Vector3.zero; // origin point for cam map (usually the center point of this track)
	public Vector3[] checkPoints; // set of playerRespawnPosition points on this track
	
	public float zoom = 0;
	public float coverZoom = 0;
	
	public Vector3 spawnPoint = Vector3.zero;
	
	public virtual float GetCoverZoom()
	{
		return coverZoom;
	}

	public virtual Vector3 GetSpawnPoint()
	{
		return spawnPoint;
	}
		
	/// <summary>
	/// Zoom is constant along this track, so t is ignored.
	/// </summary>
	public virtual float GetZoomAtT(float t) 
	{
		return zoom;
	}	
	
	public virtual Vector3 GetForwardDir()
	{
		return forwardDir;
	}
	
	public virtual int GetTrackID()
	{
		return trackID;
	}
	
	public virtual float GetTAtCoords(Vector3 a) 
	{
		return a.x;
	}
	
	public virtual Vector3 GetCoordsAtT(float t)
	{
		// For example, t = 12 with trackOrigin.z = 3 gives (12, 0, 3).
		return new Vector3(t,0, trackOrigin.z);
	}
	
	/// <summary>
	/// Keeps the height and snaps z onto the track. For example, (12, 5, 7) with origin z 3 gives
	/// (12, 5, 3).
	/// </summary>
	public virtual Vector3 ToTrack(Vector3 a)
	{
		return Vector3.Scale(GetCoordsAtT(GetTAtCoords(a)), new Vector3(1,0,1)) + new Vector3(0,a.y,0);
	}
	
	public virtual Vector3 GetCamCoordsAtT(float t)
	{
		return new Vector3(t, 0, 0) + camTrackOrigin;
	}
		
	// Update is called once per frame
	 public virtual void Update () 
	 {
	 }
	
	public virtual void OnTriggerEnter(Collider a) 
	{
		// Only objects named exactly "Player" or "Redcoat" are forwarded. The component is fetched
		// by that name, so the name must match the component type.
		if (a.gameObject.name == "Player" || a.gameObject.name == "Redcoat")
			a.gameObject.GetComponent(a.gameObject.name).SendMessage("EnterOtherTrack", gameObject);		
		else
			print(a.gameObject.name);
	}
	
	public virtual void OnTriggerExit(Collider a) 
	{
		if (a.gameObject.name == "Player" || a.gameObject.name == "Redcoat")
			a.gameObject.GetComponent(a.gameObject.name).SendMessage("ExitOtherTrack");	
		else
			print(a.gameObject.name);		
	}
	
	// called when the player is registered on this track
	public virtual void OnActivation() 
	{
		isActive = true;		
		// Children are shown only while this track is active.
		foreach(Transform t in transform)
		{
			t.gameObject.SetActive(true);
		}
	}	
	
	public virtual void OnDeactivation() 
	{
		isActive = false;		
		foreach(Transform t in transform)
		{
			t.gameObject.SetActive(false);
		}
	}
	
}
