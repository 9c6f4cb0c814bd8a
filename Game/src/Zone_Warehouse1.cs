using UnityEngine;

[System.Serializable]
public class Zone_Warehouse1 : MonoBehaviour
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
    public Vector3 snapToFactor;
    public Vector3 snapToAdditive;
    public string zoneName;
    public Vector3 joint1;
    public Vector3 joint2;
    public Vector3 fov;
	
	public Zone_Warehouse1(){}

    /* Called when the project is started or the scene is loaded. */
    public virtual void Awake (){
        Player = GameObject.Find("Player");
        PlayerController = ((GameObject)Player).GetComponent("PlatformerController");
        PlayerMovement = ((PlatformerController)PlayerController).movement;

        newPlayerForwardDir = new Vector3(1,0,0); //this is the direction the player will be facing.
        
        // Camera goal sits 4 below the Sprites height but not under 1.5; y 7 gives 3, y 4 gives
        // 1.5.
        newCameraGoalPos = new Vector3(0,Mathf.Max(1.5f,GameObject.Find("Sprites").transform.position.y - 4),-10);
        newPlayerPosition = new Vector3(103.0179f,1.452658f,.32f); //with the exception of z, unless there's another way to 'shift' your player's focus to a transitional state. This is the change for the player.

        //The camera currently keeps track of the player's y-position

        newRotationFactor = new Vector3(0,0,0); //X,Y,Z

        snapToFactor = new Vector3(1,1,0); //defines what axis NOT to snap
        // The z of .32 matches the z of newPlayerPosition, as .193 does in Long Wharf.
        snapToAdditive = new Vector3(0,0,.32f);//structural integrity of wall
		fov = new Vector3(50, 0, 0);
        zoneName = "Warehouse1";
        zoneInfo = new Vector3[7];
        //This means that there are seven values that you need to fill out, and each index corresponds to the Vector3 position.
        //i.e. the array is empty at this point.
        zoneInfo[0] = Vector3.zero;
        zoneInfo[1] = newPlayerForwardDir;
        zoneInfo[2] = newCameraGoalPos;
        zoneInfo[3] = newPlayerPosition;
        zoneInfo[4] = snapToFactor;
        zoneInfo[5] = snapToAdditive;
        zoneInfo[6] = fov;
        // Same value as newPlayerPosition.
        joint1 = new Vector3(103.0179f,1.452658f,.32f);
    }
    /// <summary>
    /// Names must match exactly; the same zoneName is used to remove the zone on exit.
    /// </summary>
    public virtual void OnTriggerEnter ( Collider other   ){
            if (other.name == "Player")
                ((PlatformerController)PlayerController).AddZone(zoneName, zoneInfo);
			else if (other.name == "Redcoat")
				other.gameObject.GetComponent<AIController>().AddZone(zoneName, zoneInfo);
    }
    public virtual void OnTriggerExit ( Collider other   ){
            if (other.name == "Player")
                ((PlatformerController)PlayerController).RemoveZone(zoneName);
            else if (other.name == "Redcoat")
                other.gameObject.GetComponent<AIController>().RemoveZone(zoneName);
    }
}
