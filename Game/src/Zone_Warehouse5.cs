/*
 * Registers the trigger volume "Warehouse5" with the player's PlatformerController and with a
 * Redcoat's AIController on entry, and unregisters it by name on exit. Awake caches the player
 * lookups and fills the seven-slot zoneInfo array. On player entry it logs the collision, then
 * sets slot 3 to joint1 if the controller reports the player in Warehouse4, or to joint2 if it
 * reports Warehouse8, before calling AddZone.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class Zone_Warehouse5 : MonoBehaviour
{
	public object PlayerObject;

	public object PlayerController;

	public object Movement;

	[NonSerialized]
	public Vector3[] zoneInfo;

	public Vector3 newPlayerForwardDir;

	public Vector3 newCameraGoalPos;

	public Vector3 newPlayerPosition;

	public Vector3 newRotationFactor;

	public Vector3 joint1;

	public Vector3 joint2;

	public Vector3 snapToFactor;

	public Vector3 snapToAdditive;

	public string zoneName;

	public Vector3 fov;

	public Zone_Warehouse5()
	{
	}

	public virtual void Awake()
	{
		this.PlayerObject = GameObject.Find("Player");
		this.PlayerController = UnityRuntimeServices.Invoke(this.PlayerObject, "GetComponent", new object[1]
		{
			"PlatformerController"
		}, typeof(MonoBehaviour));
		this.Movement = UnityRuntimeServices.GetProperty(this.PlayerController, "movement");
		this.newPlayerForwardDir = new Vector3(1f, 0f, 0f);
		// The goal's z is -6, and its height is the Sprites child's y at Awake floored at 1.5,
		// while the forward direction is +x.
		this.newCameraGoalPos = new Vector3(0f, Mathf.Max(1.5f, RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(RuntimeServices.Invoke(this.PlayerObject, "Find", new object[1]
		{
			"Sprites"
		}), "transform"), "position"), "y"))), -6f);
		this.newRotationFactor = Vector3.zero;
		this.snapToFactor = new Vector3(1f, 1f, 0f);
		// snapToFactor is 0 only on z, and -8.014475 is the z value of both joints.
		this.snapToAdditive = new Vector3(0f, 0f, -8.014475f);
		this.fov = new Vector3(55f, 0f, 0f);
		this.zoneName = "Warehouse5";
		this.zoneInfo = new Vector3[7];
		// Slot 0 is all zeros here, where the other zones in this group put -90, -180 or -270 in
		// y.
		this.zoneInfo[0] = Vector3.zero;
		this.zoneInfo[1] = this.newPlayerForwardDir;
		this.zoneInfo[2] = this.newCameraGoalPos;
		this.zoneInfo[4] = this.snapToFactor;
		this.zoneInfo[5] = this.snapToAdditive;
		this.zoneInfo[6] = this.fov;
		// joint1's x of 10.3 equals Zone_Warehouse4's snapToAdditive x.
		this.joint1 = new Vector3(10.3f, -12f, -8.014475f);
		this.joint2 = new Vector3(20.88351f, -12f, -8.014475f);
		this.zoneInfo[3] = this.joint1;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.name == "Player")
		{
			// Logs "Player collided with Warehouse5" through Unity's print on every player entry.
			MonoBehaviour.print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(other.name, " collided with "), this.zoneName));
			if (RuntimeServices.ToBool(RuntimeServices.Invoke(this.PlayerController, "IsInZone", new object[1]
			{
				"Warehouse4"
			})))
			{
				this.zoneInfo[3] = this.joint1;
			}
			else if (RuntimeServices.ToBool(RuntimeServices.Invoke(this.PlayerController, "IsInZone", new object[1]
			{
				"Warehouse8"
			})))
			{
				this.zoneInfo[3] = this.joint2;
			}
			// This call runs whatever the neighbour checks return. With no match, slot 3 keeps its
			// last joint, for example joint2 after an entry from Warehouse8, and a Redcoat
			// entering later also receives that value.
			UnityRuntimeServices.Invoke(this.PlayerController, "AddZone", new object[2]
			{
				this.zoneName,
				this.zoneInfo
			}, typeof(MonoBehaviour));
		}
		else if (other.name == "Redcoat")
			UnityRuntimeServices.Invoke(other.gameObject.GetComponent("AIController"), "AddZone", new object[2]
			{
				this.zoneName,
				this.zoneInfo
			}, typeof(MonoBehaviour));
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if (other.name == "Player")
			UnityRuntimeServices.Invoke(this.PlayerController, "RemoveZone", new object[1]
		{
			this.zoneName
		}, typeof(MonoBehaviour));
		else if (other.name == "Redcoat")
			UnityRuntimeServices.Invoke(other.gameObject.GetComponent("AIController"), "RemoveZone", new object[1]
		{
			this.zoneName
		}, typeof(MonoBehaviour));
	}

	public virtual void Main()
	{
	}
}
