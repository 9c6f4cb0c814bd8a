using UnityEngine;
using System.Collections;
using UnityScript.Lang;

/// <summary>
/// Same scheme as Cutscene1, but with no actors and no delay. It starts on trigger entry.
/// </summary>
public class Cutscene2 : MonoBehaviour
{
/////////////////////////////
// Plot Class -- cutscene2 //
/////////////////////////////

	public bool started = false;
	public bool finished = false;
	
	public float dur; // cutscene duration
	public float cutsceneTime; // will go from 0 to dur
	
	public Hashtable camInfo;
	public Hashtable playerInfo;
	public Array actorInfo;
	
	public float cameraCueCount;
	public float playerCueCount;
	
	private LevelStateController level;
	private Camera c;
	private Player p;
	
	// Use this for initialization
	 public virtual void Awake () 
	{
		p = (Player)GameObject.Find("Player").GetComponent("Player");
		c = Camera.main;
		level = (LevelStateController)Camera.main.GetComponent("LevelStateController");
		
		camInfo = new Hashtable();
		playerInfo = new Hashtable();
		actorInfo = new Array();
	}
	
	// Use this for initialization
	 public virtual void Start () 
	{
		InitCamInfo();
		InitPlayerInfo();
	}

	// Update is called once per frame
	 public virtual void Update () 
	{
		if (started && !finished)		
			DirectCutscene();
	}

	// plans out what the camera should be doing
	public virtual void InitCamInfo()
	{
		if (camInfo.Count > 0)
			camInfo.Clear();
		
		camInfo.Add("xzl",true); //tells camera to follow the z coordinate. x coordinate set at an offset.
		camInfo.Add("zoom", 45); // cinematically adjust zoom
		
	}
	
	// plans out what the player should be doing
	public virtual void InitPlayerInfo()
	{
		if (playerInfo.Count > 0)
			playerInfo.Clear();
		
		playerInfo.Add("state","Idle");
	}
	
	// when player walks in, start cutscene processes
	public virtual void OnTriggerEnter(Collider o)
	{
		if (!started && o.gameObject.tag == "Player")
			StartCutscene();
	}
	
	// START SCAFFOLD - when player hits trigger, start cutscene process - send plans to appropriate objects
	public virtual void StartCutscene()
	{
		started = true;
		
			// Added at start time so the camera begins from where it currently is. Respawn calls
			// InitCamInfo through Start, which clears the table, so Add does not hit duplicate
			// keys on a rerun.
			camInfo.Add("pos", c.transform.position);
			camInfo.Add("tar", new Vector3(90,4,14.25647f));
		
		level.StartCutscene(camInfo, playerInfo, actorInfo); // tell level we are starting a cutscene. also give plan
		
		level.SendMessage("RespawnMeLater", gameObject);		
	}
	
	// cutscene in progress. direct everybody involved
	public virtual void DirectCutscene() 
	{		
		//////////////
		// Player cues
		switch ((int)playerCueCount) 
		{
			case 0 :
			
				// Fires on the first directed frame, since cutsceneTime starts at 0 and only
				// grows.
				if (cutsceneTime >= 0) 
				{
					p.SendMessage("StartActing", playerInfo);
					playerCueCount += 1;
				}
				
				break;
				
			case 1 :
				break;
				
			default :
				break;
		}
		
		//////////////
		// Camera cues
		switch ((int)cameraCueCount)
		{
			case 0 : 
			
				if (cutsceneTime >= 0.5f) 
				{
					level.SetCutsceneCamInfo("tar", new Vector3(77.564f, 4, 25.14f));
					cameraCueCount += 1;
				}
			
				break;
		
			case 1 :

				break;

			default : 
				break;
		}
		
		
		cutsceneTime += Time.deltaTime;
		// The collider stays enabled here. started stays true after the finish, which blocks a
		// restart until Respawn.
		if ( cutsceneTime >= dur ) 
		{
			cutsceneTime = 0;

			p.SendMessage("StopActing", 0); // end player directing
			level.SendMessage("StopCutscene");
			
			finished = true;
		}
	}
	
	//resets this script back to initial state so that the sequence could restart again
	public virtual void Respawn()
	{
		// dur is never changed in this class, so it is not restored.
		started = false;
		finished = false;
		cameraCueCount = 0;
		playerCueCount = 0;
		
		Start();
	}
}
