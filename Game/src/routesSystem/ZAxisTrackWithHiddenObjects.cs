/*
 * Works like a Z-axis track, mapping world positions to t = z − trackOrigin.z and back for
 * characters and the camera. Activating the track also hides a chosen set of outside objects, and
 * deactivating it shows them again. The trigger callbacks notify a Player or Redcoat that crosses
 * the trigger. Register and Unregister switch the track on or off for the Player, or keep a list
 * of Redcoats whose depth follows their order in the list. Awake creates that list, so it must run
 * before Register.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class ZAxisTrackWithHiddenObjects : MonoBehaviour
{
	public bool isActive;

	public int trackID;

	public Vector3 forwardDir;

	public Vector3 trackOrigin;

	public Vector3 camTrackOrigin;

	public float zoom;

	public float coverZoom;

	public UnityScript.Lang.Array characters;

	/// <summary>
	/// Must be assigned before activation, because both activation methods read its Length; an
	/// empty array skips the hiding step.
	/// </summary>
	public GameObject[] objectsToHide;

	public ZAxisTrackWithHiddenObjects()
	{
	}

	public virtual float GetCoverZoom()
	{
		return coverZoom;
	}

	public virtual Vector3 GetForwardDir()
	{
		return forwardDir;
	}

	/// <summary>
	/// The t argument is ignored, so the zoom is the same along the whole track.
	/// </summary>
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
		return a.z - trackOrigin.z;
	}

	public virtual Vector3 GetCoordsAtT(float t)
	{
		return trackOrigin + new Vector3(0, 0, t);
	}

	public virtual Vector3 ToTrack(Vector3 a)
	{
		// Gives (trackOrigin.x, a.y, a.z): origin (3,0,10) and a = (7,2,15) give (3,2,15).
		return Vector3.Scale(GetCoordsAtT(GetTAtCoords(a)), new Vector3(1, 0, 1)) + new Vector3(0, a.y, 0);
	}

	public virtual Vector3 GetCamCoordsAtT(float t)
	{
		return camTrackOrigin + new Vector3(0, 0, t);
	}

	public virtual void  Awake()
	{
		characters = new UnityScript.Lang.Array();
		if (transform.childCount > 0)
		{
			foreach (Transform child in transform)
			{
				child.gameObject.active = false;
			}
		}
	}

	public virtual void  Update()
	{
	}

	public virtual void  OnTriggerEnter(Collider a)
	{
		if (a.gameObject.name == "Player" || a.gameObject.name == "Redcoat")
		{
			// Looks up the component whose type name matches the object's name and calls
			// EnterOtherTrack on it, passing this track's GameObject.
			UnityRuntimeServices.Invoke(a.gameObject.GetComponent(a.gameObject.name), "EnterOtherTrack", new object[]{gameObject}, typeof(MonoBehaviour));
		}
	}

	public virtual void  OnTriggerExit(Collider a)
	{
		if (a.gameObject.name == "Player" || a.gameObject.name == "Redcoat")
		{
			UnityRuntimeServices.Invoke(a.gameObject.GetComponent(a.gameObject.name), "ExitOtherTrack", new object[0], typeof(MonoBehaviour));
		}
	}

	public virtual void  OnActivation()
	{
		isActive = true;
		if (transform.childCount > 0)
		{
			foreach (Transform child in transform)
			{
				child.gameObject.active = true;
			}
		}
		if (objectsToHide.Length > 0)
		{
			int i = 0;
			for (; i < objectsToHide.Length; i++)
			{
				// An object with a PackedSprite component is switched off as a whole. Any other
				// object stays active, and only its direct children are switched off.
				if (objectsToHide[i].GetComponent("PackedSprite") != null)
				{
					objectsToHide[i].active = false;
				}
				else
				{
					foreach (Transform child in objectsToHide[i].transform)
					{
						child.gameObject.active = false;
					}
				}
			}
		}
	}

	public virtual void  OnDeactivation()
	{
		isActive = false;
		if (transform.childCount > 0)
		{
			foreach (Transform child in transform)
			{
				child.gameObject.active = false;
			}
		}
		if (objectsToHide.Length > 0)
		{
			int i = 0;
			for (; i < objectsToHide.Length; i++)
			{
				// Undoes the OnActivation rule: an object with PackedSprite is switched back on as
				// a whole, otherwise only its direct children are. Children that were inactive
				// before activation are also turned on here.
				if (objectsToHide[i].GetComponent("PackedSprite") != null)
				{
					objectsToHide[i].active = true;
				}
				else
				{
					foreach (Transform child in objectsToHide[i].transform)
					{
						child.gameObject.active = true;
					}
				}
			}
		}
	}

	public virtual void  Register(GameObject g)
	{
		if (g.tag == "Player")
		{
			OnActivation();
		}
		else
		{
			if (g.tag == "Redcoat")
			{
				characters.Push(g);
				// Depth is the new list length divided by 50, so the fourth Redcoat gets 0.08;
				// registering twice adds a second entry.
				UnityRuntimeServices.Invoke(g.GetComponent("Redcoat"), "SetDepth", new object[]{characters.length / 50.0f}, typeof(MonoBehaviour));
			}
		}
	}

	public virtual void  Unregister(GameObject g)
	{
		if (g.tag == "Player")
		{
			OnDeactivation();
		}
		else
		{
			if (g.tag == "Redcoat")
			{
				int i = 0;
				for (; i < characters.length; i++)
				{
					if (RuntimeServices.EqualityOperator(g, characters[i]))
					{
						// The i-- makes the loop check the slot that the next element has shifted
						// into, so every copy of g is removed.
						characters.RemoveAt(i--);
					}
				}
				i = 0;
				// Renumbers the remaining entries to (i+1)/50, so depths stay contiguous after a
				// removal.
				for (; i < characters.length; i++)
				{
					UnityRuntimeServices.Invoke(RuntimeServices.Invoke(characters[i], "GetComponent", new object[]{"Redcoat"}), "SetDepth", new object[]{(i + 1) / 50.0f}, typeof(MonoBehaviour));
				}
			}
		}
	}

	public virtual void  Main()
	{
	}
}
