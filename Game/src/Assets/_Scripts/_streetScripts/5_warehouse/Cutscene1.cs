using UnityEngine;
using System.Collections;
using UnityScript.Lang;

/// <summary>
/// A trigger-started cutscene that runs once per respawn. Each cue counter fires its case once and
/// then moves on, so the later cases do nothing.
/// </summary>
public class Cutscene1 : MonoBehaviour
{
/////////////////////////////
// Plot Class -- cutscene1 //
/////////////////////////////

	public bool started = false;
	public bool finished = false;
	
	public float dur; // cutscene duration
	
	public GameObject[] actors; // find in editor what actors you want to direct in this act
	
	public float DelayInSeconds = 5; // start with a delay to wait until player reach collider.

	public float cutsceneTime; // will go from 0 to dur
	
	public Hashtable camInfo;
	public Hashtable playerInfo;
	public Array actorInfo;
	
	public float cameraCueCount;
	public float playerCueCount;
	public float[] actorCueCount;
	public float soundCueCount;
	
	private LevelStateController level;
	private Camera c;
	private Player p;
	/// <summary>
	/// StartCutsceneWithDelay changes dur and DelayInSeconds, so the values set in the editor are
	/// kept here and restored by Respawn.
	/// </summary>
	private float baseDur, baseDelay; // dur and DelayInSeconds as set in the editor, back at each respawn
	
	// Use this for initialization
	 public virtual void Awake () 
	{
		p = (Player)GameObject.Find("Player").GetComponent("Player");
		c = Camera.main;
		level = (LevelStateController)Camera.main.GetComponent("LevelStateController");
		
		camInfo = new Hashtable();
		playerInfo = new Hashtable();
		actorInfo = new Array();
		
		// There is one counter per actor, so actors must be assigned in the editor before Awake
		// runs. Only actor 0 has cues.
		actorCueCount = new float[actors.Length];
		baseDur = dur;
		baseDelay = DelayInSeconds;
	}
	
	// Use this for initialization
	 public virtual void Start () 
	{
		InitCamInfo();
		InitPlayerInfo();
		InitActorInfo();
	}
	
	/// <summary>
	/// Either drops the delay or adds it to dur, so the directed part keeps its length. For
	/// example, dur 4 and delay 5 give dur 9, with cues at 5, 6.5, 7.25 and 8 s.
	/// </summary>
	public virtual void StartCutsceneWithDelay()
	{
		// prevent DelayInSeconds if player already in combat mode
		if ( (int)((Redcoat)GameObject.Find("Redcoat00").GetComponent("Redcoat")).curState == 1 )
			DelayInSeconds = 0;
		else
			dur += DelayInSeconds;
		
		// StartCutscene sets started, so the next OnTriggerStay does not start the cutscene again.
		StartCutscene(); // includes DelayinSeconds.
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
		camInfo.Add("tar", p.gameObject); // cinematically adjust camera dir
		camInfo.Add("pos", "tarTrack");
		camInfo.Add("zoom", 55); // cinematically adjust zoom
		
	}
	
	// plans out what the player should be doing
	public virtual void InitPlayerInfo()
	{
		if (playerInfo.Count > 0)
			playerInfo.Clear();
		
		playerInfo.Add("state","Idle"); // direct him into a state AND that state should update the animator too.
	}
	
	/// <summary>
	/// The entries must line up with the actors array, because StartCutscene sends actorInfo[i] to
	/// actors[i].
	/// </summary>
	public virtual void InitActorInfo()
	{
		
		if (actorInfo.length > 0)
			actorInfo.Clear();
		
		
		////////////////////////////////////////////////////////////////
		// In intended order the actors appear in the editor actor array
		
		// Redcoat00
		actorInfo.Push (new Hashtable 
			{
			{ "anim", "Idle" }, 
			{ "hSpeed", 0 }, 
			{ "ySpeed", 0 }, 
			{ "facing", -1 }
		} 
		);
	}
	
	// when player walks in, start cutscene processes
	public virtual void OnTriggerStay(Collider o)
	{		
		// OnTriggerStay keeps retrying while the player is inside, so a player who entered during
		// a cover takedown or uncover still starts the cutscene once it ends.
		if (!started && o.gameObject.tag == "Player")
		{
			// necessary conditions so cutscene doesnt overlap with other actions
			if (!p.isDoingCoverTakedown && !p.isUncovering)
				StartCutsceneWithDelay();
		}
	}
	
	// START SCAFFOLD - when player hits trigger, start cutscene process - send plans to appropriate objects
	public virtual void StartCutscene()
	{
		started = true;
		
		level.StartCutscene(camInfo, playerInfo, actorInfo); // tell level we are starting a cutscene. also give plan
		
		level.SendMessage("RespawnMeLater", gameObject);
		
		// Tell all involved actors what to do.
		for (var i = 0; i < actors.Length; i++)
		{
			actors[i].SendMessage("StartActing", actorInfo[i]);
		}
		
	}
	
	// cutscene in progress. direct everybody involved
	public virtual void DirectCutscene() 
	{		
		//////////////
		// Player cues
		switch ((int)playerCueCount) 
		{
			case 0 :
			
				// Besides waiting out the delay, this cue waits for uncovering or a takedown to
				// end, so it can fire later than DelayInSeconds.
				if ( cutsceneTime >= DelayInSeconds 
					&& p.curState != (int)myState.uncovering 
					&& p.curState != (int)myState.doing_coverTakedown ) 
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
			
				// All cue times are measured from the end of the delay.
				if ( cutsceneTime >= 1.5f + DelayInSeconds ) 
				{
					level.SetCutsceneCamInfo("pos", c.transform.position);
					level.SetCutsceneCamInfo("tar", p.transform.position + Vector3.right * 3.5f);
					cameraCueCount += 1;
				}
			
				break;
		
			case 1 :
				break;

			default : 
				break;
		}
		
		///////////////
		// Actor cues
		
		
		switch ((int)actorCueCount[0])
		{
			// Hashtable.Add throws if "vision" already exists. Respawn calls Start, which rebuilds
			// actorInfo, so a rerun starts without the key.
			case 0 :
				
				// Spook and Alert Brotein
				if ( cutsceneTime >= 2.25f + DelayInSeconds ) 
				{
					((Hashtable)actorInfo[0]).Add("vision", transform.position + Vector3.up - transform.right - transform.forward * 0.05f);
					actorCueCount[0] += 1;
				}
			
				break;
				
			// The Redcoat component is looked up by the actor's tag name, so actors[0] needs that
			// tag. idleBehaviorSet and idleBehaviorTimers need at least two entries.
			case 1 :
				
				// patrol a bit
				if ( cutsceneTime >= 3 + DelayInSeconds ) 
				{
					((Hashtable)actorInfo[0])["anim"] = "Patrol";
					((Hashtable)actorInfo[0])["hSpeed"] = 1.5f;
					
					((Redcoat)actors[0].GetComponent(actors[0].tag)).behaviorTime = 1.5f;
					
					((Redcoat)actors[0].GetComponent(actors[0].tag)).idleBehaviorInterval = 0;	
					
					((Redcoat)actors[0].GetComponent(actors[0].tag)).idleBehaviorSet[0] = EnemyBase.EnemyState.Patrol;
					((Redcoat)actors[0].GetComponent(actors[0].tag)).idleBehaviorSet[1] = EnemyBase.EnemyState.PatrolLeft;
					
					((Redcoat)actors[0].GetComponent(actors[0].tag)).idleBehaviorTimers[0] = 8;
					((Redcoat)actors[0].GetComponent(actors[0].tag)).idleBehaviorTimers[1] = 8;
					
					actorCueCount[0] += 1;
				}
		
				break;
				
			default :
				break;				
		}
		
		// Time advances after the cues, so a cue at time T fires on the first frame where the
		// accumulated time is at least T.
		cutsceneTime += Time.deltaTime;
		if ( cutsceneTime >= dur ) 
		{
			// Reset here so the next run starts at 0.
			cutsceneTime = 0;

			p.SendMessage("StopActing", 0);
			
			for (var i = 0; i < actors.Length; i++)
				actors[i].SendMessage("StopActing"); // end directing
			
			level.SendMessage("StopCutscene");
			
			finished = true;
			
			// deactivate this trigger so it doesn't plays again
			gameObject.GetComponent<Collider>().enabled = false;
		}
	}
	
	//resets this script back to initial state so that the sequence could restart again
	public virtual void Respawn()
	{
		gameObject.GetComponent<Collider>().enabled = true; // disabled when cutscene finishes
		started = false;
		finished = false;
		dur = baseDur;
		DelayInSeconds = baseDelay;
		cameraCueCount = 0;
		playerCueCount = 0;
		for (var i = 0; i < actorCueCount.Length; i++)
			actorCueCount[i] = 0;
		
		// Start rebuilds the plan tables, which drops the "vision" key and the Patrol values
		// written by the cues.
		Start();
	}
}
