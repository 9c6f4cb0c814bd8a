using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// A track running along world Z. Here t is measured from trackOrigin.z. The class also keeps the
/// Redcoats registered on it so it can assign them depths.
/// </summary>
public class TrackSwitch : MonoBehaviour
{
	
	public bool isActive = false;
	public int trackID;
	public Vector3 forwardDir = Vector3.zero;	// direction characters will run on this track - a really quickndirty way in lieu of including spline functionality	
	public Vector3 trackOrigin = Vector3.zero;	// origin point for character map (usually the center point of this track)
	public Vector3 camTrackOrigin = Vector3.zero; // origin point for cam map (usually the center point of this track)
	public Vector3[] checkPoints; // set of playerRespawnPosition points on this track
	
	public float zoom = 0;
	public float coverZoom = 0;

	public Array characters;

	public virtual float GetCoverZoom()
	{
		return coverZoom;
	}
	
	public virtual Vector3 GetForwardDir()
	{
		return forwardDir;
	}

	public virtual float GetZoomAtT(float t) 
	{
		return zoom;
	}	

	public virtual int GetTrackID()
	{
		return trackID;
	}
	
	public virtual float GetTAtCoords(Vector3 a) 
	{
		// For example, a.z = 20 with origin z 14 gives t = 6, and GetCoordsAtT(6) = origin + (0,
		// 0, 6).
		return a.z - trackOrigin.z;
	}
	
	public virtual Vector3 GetCoordsAtT(float t)
	{
		return new Vector3(0,0, t) + trackOrigin;
	}

	public virtual Vector3 ToTrack(Vector3 a)
	{
		// Keeps the origin's x and the input's y. For example, origin (90, 4, 14) and a = (80, 2,
		// 20) give (90, 2, 20).
		return Vector3.Scale(GetCoordsAtT(GetTAtCoords(a)), new Vector3(1,0,1)) + new Vector3(0,a.y,0);
	}

	public virtual Vector3 GetCamCoordsAtT(float t)
	{
		return new Vector3(0,0, t) + camTrackOrigin;
	}
	
	// Initialize variables
	public virtual void Awake()
	{
		// Children start hidden until the player registers.
		characters = new Array();
		
		if (transform.childCount > 0)
		{
			foreach(Transform w in transform)
			{
				w.gameObject.active = false;
			}
		}
	}
	
	// Update is called once per frame
	 public virtual void Update () 
	 {
	 }
	
	public virtual void OnTriggerEnter(Collider a) 
	{
		if (a.gameObject.name == "Player" || a.gameObject.name == "Redcoat")
			a.gameObject.GetComponent(a.gameObject.name).SendMessage("EnterOtherTrack", gameObject);		
	}
	
	public virtual void OnTriggerExit(Collider a) 
	{
		if (a.gameObject.name == "Player" || a.gameObject.name == "Redcoat")
			a.gameObject.GetComponent(a.gameObject.name).SendMessage("ExitOtherTrack");			
	}
	
	// called when the player is registered on this track
	public virtual void OnActivation() 
	{
		isActive = true;		
		
		if (transform.childCount > 0)
		{
			foreach(Transform w in transform)
			{
				w.gameObject.active = true;
			}
		}
	}	
	
	public virtual void OnDeactivation() 
	{
		isActive = false;		
		
		if (transform.childCount > 0)
		{
			foreach(Transform w in transform)
			{
				w.gameObject.active = false;
			}
		}
	}

	/// <summary>
	/// The Player tag toggles the children and Redcoats get a depth. Other tags are ignored.
	/// </summary>
	public virtual void Register(GameObject g)
	{
		if (g.tag == "Player")
			OnActivation();
		else if (g.tag == "Redcoat")
		{
			// Depth comes from the list count, so the first Redcoat gets 1/50 = 0.02 and the
			// second gets 0.04.
			characters.Push(g);
			g.GetComponent("Redcoat").SendMessage("SetDepth",characters.length/50f);
		}
	}
	
	public virtual void Unregister(GameObject g)
	{
		if (g.tag == "Player")
			OnDeactivation();
		else if (g.tag == "Redcoat")
		{
			// i-- rechecks the element shifted into slot i, so every copy of g is removed.
			for (var i = 0; i < characters.length; i++)
			{
				if (g == (GameObject)characters[i])
					characters.RemoveAt(i--);
			}
			
			// Renumbers the remaining Redcoats so their depths stay at (index + 1)/50 with no
			// gaps.
			for (var i = 0; i < characters.length; i++)
			{
				((GameObject)characters[i]).GetComponent("Redcoat").SendMessage("SetDepth",(i+1)/50f);
			}
			
		}
	}
	
}
