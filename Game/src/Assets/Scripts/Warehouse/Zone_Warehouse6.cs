/*
 * Builds a seven-slot zone record on Awake and hands it to the player's controller or a Redcoat's
 * AIController on trigger entry, then removes it by name on exit. Slot 3 holds one of two joint
 * points, and for the player the choice depends on the neighbouring zone the controller reports.
 */
using System;
using UnityEngine;

// ZONE CLASS
// A zone classes contains data to pass to the player or AI if it enters the zone.
// Each different area needs a unique zone configuration, but some level designers
// might be able to reuse a generic zone.

[Serializable]
public class Zone_Warehouse6 : MonoBehaviour {
	
	public object player;
	public object controller;
	public object movement;
	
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

	public virtual void Awake () {
		player = GameObject.Find("Player");
		controller = ((GameObject)player).GetComponent("PlatformerController");
		movement = ((dynamic)controller).movement;
		newPlayerForwardDir = new Vector3(0,0,1);
		// Camera height sits 1.2 below the Sprites object but never under 1.5, so a y of 4 gives
		// 2.8 and a y of 2 gives 1.5.
		newCameraGoalPos = new Vector3(2, Mathf.Max(1.5f, GameObject.Find("Sprites").transform.position.y - 1.2f), 0);
		newRotationFactor = Vector3.zero;
		snapToFactor = new Vector3(0,1,1);
		snapToAdditive = new Vector3(82.8837f, 0, 0);
		fov = new Vector3(85, 0, 0);
		zoneName = "Warehouse6";
		
		// Slot order is 0 the fixed (0,270,0), 1 forward direction, 2 camera goal, 3 joint, 4 snap
		// factor, 5 snap additive, 6 field of view in x.
		zoneInfo = new Vector3[7];
		zoneInfo[0] = 	new Vector3(0,270,0);
		zoneInfo[1] =	newPlayerForwardDir;
		zoneInfo[2] = 	newCameraGoalPos;
		zoneInfo[4] = 	snapToFactor;
		zoneInfo[5] = 	snapToAdditive;
		zoneInfo[6] =	fov;
		
		joint1 = new Vector3(82.8837f, 0.452658f, 21.13382f);
		joint2 = new Vector3(82.8837f, 2.4f, 2.923147f);
		
		zoneInfo[3] = joint1;
		
	}

	
	//ENTERING A ZONE
	public virtual void OnTriggerEnter ( Collider other  ) {
		// Slot 3 is only changed here, so a Redcoat receives whichever joint the last player entry
		// left there, which is joint1 at first.
		if(other.name == "Player") {
			// A player arriving from neither Warehouse7 nor Warehouse3 gets no zone added.
			if(((dynamic)controller).IsInZone("Warehouse7"))	{
				zoneInfo[3] = joint2;
				((dynamic)controller).AddZone(zoneName, zoneInfo);
			}
			else if(((dynamic)controller).IsInZone("Warehouse3"))	{
				zoneInfo[3] = joint1;
				((dynamic)controller).AddZone(zoneName, zoneInfo);
			}
		}
		else if (other.name == "Redcoat")
			((dynamic)other.gameObject.GetComponent("AIController")).AddZone(zoneName, zoneInfo);
		
	}
	
	public virtual void OnTriggerExit ( Collider other  ) {
		if(other.name == "Player")
			((dynamic)controller).RemoveZone(zoneName);
		else if (other.name == "Redcoat")
			((dynamic)other.gameObject.GetComponent("AIController")).RemoveZone(zoneName);
	}
	
}
