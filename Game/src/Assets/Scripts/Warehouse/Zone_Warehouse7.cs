using System;
using UnityEngine;

// ZONE CLASS
// A zone classes contains data to pass to the player or AI if it enters the zone.
// Each different area needs a unique zone configuration, but some level designers
// might be able to reuse a generic zone.

[Serializable]
public class Zone_Warehouse7 : MonoBehaviour {
	
	public object player;
	public object controller;
	public object movement;
	
	[NonSerialized]
	public Vector3[] zoneInfo;
	
	public Vector3 newPlayerForwardDir;
	public Vector3 newCameraGoalPos;
	public Vector3 newPlayerPosition;
	
	public Vector3 newRotationFactor;
	public Vector3 snapToFactor;
	public Vector3 snapToAdditive;
	public string zoneName;
	
	public Vector3 fov;

	public virtual void Awake () {
		player = GameObject.Find("Player");
		controller = ((GameObject)player).GetComponent("PlatformerController");
		movement = ((dynamic)controller).movement;
		newPlayerForwardDir = new Vector3(-1,0,0);
		// Max applies before the minus 1, so the height floors at 0.5. Sprites y 3 gives 2, and y
		// 1 gives 0.5.
		newCameraGoalPos = new Vector3(0, Mathf.Max(1.5f, GameObject.Find("Sprites").transform.position.y) - 1, 5);
		newPlayerPosition = new Vector3 (86.83423f, 2.4f, 2.923147f );
		newRotationFactor = Vector3.zero;
		snapToFactor = new Vector3(1,1,0);
		// Additive z equals newPlayerPosition z, 2.923147, the same z as Warehouse6's joint2.
		snapToAdditive = new Vector3(0, 0, 2.923147f);
		fov = new Vector3(55, 0, 0);
		zoneName = "Warehouse7";

		// Same slot layout as the other warehouse zones, but slot 3 is fixed here.
		zoneInfo = new Vector3[7];
		zoneInfo[0] = 	new Vector3(0,-180,0);
		zoneInfo[1] =	newPlayerForwardDir;
		zoneInfo[2] = 	newCameraGoalPos;
		zoneInfo[3] = 	newPlayerPosition;
		zoneInfo[4] = 	snapToFactor;
		zoneInfo[5] = 	snapToAdditive;
		zoneInfo[6] =	fov;
	}

	
	//ENTERING A ZONE
	public virtual void OnTriggerEnter ( Collider other  ) {
		// Unlike the neighbouring zones, the player is added whichever zone it came from.
		if(other.name == "Player")
			((dynamic)controller).AddZone(zoneName, zoneInfo);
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
