/*
 * Registers a seven-slot Vector3 array under "Long Wharf Roof Transition" with the player's
 * PlatformerController when the object named Player enters. Exit removes it by that name. Awake
 * caches the controller and fills the array, so it must run before any trigger.
 */
using UnityEngine;

[System.Serializable]
public class Zone_LongWharfRoofTransition : MonoBehaviour
{
	public object Player;
    public object PlayerController;
    public object PlayerMovement;
    [System.NonSerialized]
    public Vector3[] zoneInfo;
    public Vector3 newPlayerForwardDir;
    public Vector3 newCameraGoalPos;
    public Vector3 newPlayerPosition;
    public Vector3 newRotationFactor;
    public string zoneName;

	public Zone_LongWharfRoofTransition(){
		// Unity deserializes saved field values after the constructor, so an inspector value for
		// this field replaces (1,0,0).
		newPlayerForwardDir = new Vector3(1,0,0);
		newRotationFactor = Vector3.zero;
	}
    public virtual void Awake (){
        Player = GameObject.Find("Player");
        PlayerController = ((GameObject)Player).GetComponent("PlatformerController");
        PlayerMovement = ((PlatformerController)PlayerController).movement;
		zoneName = "Long Wharf Roof Transition";
		// Rounded JosephSprites1 y, at least 3, read only in Awake: 2.4 gives 3 and 6.5 gives 6.
		newCameraGoalPos = new Vector3(0,Mathf.Max(3,Mathf.RoundToInt(GameObject.Find("JosephSprites1").transform.position.y)),-15);
        zoneInfo = new Vector3[7];
        zoneInfo[0] = Vector3.zero;
        zoneInfo[1] = newPlayerForwardDir;
        zoneInfo[2] = newCameraGoalPos;
        // newPlayerPosition is never set here, so index 3 gets its inspector value or zero, and
        // index 5 stays zero.
        zoneInfo[3] = newPlayerPosition;
        zoneInfo[4] = Vector3.one;
        zoneInfo[6] = new Vector3(32,0,0);
}
   public virtual void OnTriggerEnter ( Collider other   ){
            if (other.name == "Player"){
                print(other.name + " collided with " + zoneName);
                ((PlatformerController)PlayerController).AddZone(zoneName, zoneInfo);
             }
        }
    public virtual void OnTriggerExit ( Collider other   ){
            if (other.name == "Player"){
                print(other.name + " uncollided with " + zoneName);
                ((PlatformerController)PlayerController).RemoveZone(zoneName);
            }
        }
}
