/*
 * Keeps per-level state and drives death, respawn, pause, cutscene and checkpoint flow. Awake
 * caches the Player, the camera controller and every AIController present at load. When the player
 * dies, enemies freeze; once the camera has faded to black, Jump respawns and Cancel loads scene
 * 0. Entering a checkpoint clears the lists of enemies and switches to reset, so a respawn resets
 * only what registered through RespawnMeLater after the latest checkpoint.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
public class LevelStateController : MonoBehaviour
{
	int levelID;
	string levelName;
    int i=0;
    Transform clone;
    dynamic p;
    dynamic cam;

    public float gravity=200;
	public float playerWonAt;
	public float playerDiedAt;
	public bool playerIsDead=false;
	public bool paused=false;

	public object checkpointTrack;
	public Vector3 checkpoint;
	public bool enteredCheckpoint=false;
	public float enteredCheckpointAt;

	public bool cutscene=false;
	public Hashtable cutsceneCamInfo;
	public Hashtable cutscenePlayerInfo;
	public Array cutsceneActorInfo;

	public Array switches;                            //array of switches to signal
	public Array enemiesToReset;                      //array of enemies to return to original state

	public Transform noisePrefab;                     //loud noise prefab for transform instantiation
	dynamic ln;                                       //loud noise instance

	public Array[] AISpawnLocations;                  //per gameplay level from level 3: that level's enemy spawn points
	public Array AIEnemyList;                         //the level's AIControllers

	public void Awake(){
		p = GameObject.Find("Player").GetComponent("Player");
		this.levelID = Application.loadedLevel;
		this.levelName = Application.loadedLevelName;
		cam = Camera.main.GetComponent("CameraController");

		cutsceneCamInfo=new Hashtable();
		cutscenePlayerInfo=new Hashtable();
		cutsceneActorInfo = new Array();

		switches = new Array();
		enemiesToReset = new Array();

		// (-100,-100,-100) marks that no checkpoint has been entered yet.
		checkpoint = Vector3.one*-100;

		AIEnemyList = new Array();
		// Gathered once, so AIControllers created later are not listed.
		foreach(AIController ai in FindObjectsOfType(typeof(AIController)))
			AIEnemyList.Push(ai);
	}

	public void Update(){
		// The flag stays true for two real-time seconds after EnterCheckpoint; real time is used,
		// so a zero timeScale does not stretch it.
		if(enteredCheckpoint&&Time.realtimeSinceStartup-enteredCheckpointAt<=2){}
		else enteredCheckpoint=false;

		if(playerIsDead&&cam.fadedToBlack){
			if(Input.GetButtonDown("Jump")){
				cam.ShowLoadingScreen();
				Respawn();
			}else if(Input.GetButtonDown("Cancel")){
				cam.ShowLoadingScreen();
				Application.LoadLevel(0);
			}
		}else if(p.doneDying==true&&!cam.fadingToBlack){
			cam.StartFadeToBlack(1);
		}
	}

	public void PlayerDied(){
		playerDiedAt=Time.realtimeSinceStartup;
		playerIsDead=true;
		p.OnDeath();
		StopEverythingButPlayer();
	}

	public void SetLevelID(int x){
		levelID=x;
	}

	public void SetStatus(int x){
	}
	
	public int GetLevelID(){
		return levelID;
	}
	
	public string GetLevelName(){
		return levelName;
	}

	public void TimeScale(float f){
		Time.timeScale=f;
	}

	public void TogglePause(){
		// Pausing only happens at full speed, so while TimeScale has set a slower rate this does
		// nothing.
		if(paused || Time.timeScale>=1){
			Redcoat[] reds = FindObjectsOfType(typeof(Redcoat)) as Redcoat[];

			if(paused){
				Time.timeScale=1;
				for(int i=0;i<reds.Length;i++)
					((dynamic)reds[i].GetComponent("SuperSprite")).UnpauseAnim();
				p.GetComponent("SuperSprite").UnpauseAnim();
				paused=false;
			}else{
				Time.timeScale=0;
				for(int i=0;i<reds.Length;i++)
					((dynamic)reds[i].GetComponent("SuperSprite")).PauseAnim();
				p.GetComponent("SuperSprite").PauseAnim();
				paused=true;
			}
		}
	}

	public void StartCutscene(Hashtable cam,Hashtable player,Array actor){
		SetCutsceneCamInfo(cam);
		SetCutscenePlayerInfo(player);
		SetCutsceneActorInfo(actor);

		p.playerControl=false;

		cutscene=true;
	}

	public void StopCutscene(){
		cutscene=false;

		p.playerControl=true;
	}

	public Hashtable GetCutsceneCamInfo(){
		return cutsceneCamInfo;
	}

	public void SetCutsceneCamInfo(Hashtable h){
		cutsceneCamInfo=h;
	}
	
	public void SetCutsceneCamInfo(string key,object value){
		// Writes into the current table, which StartCutscene may have replaced with the caller's
		// own Hashtable.
		cutsceneCamInfo[key]=value;
	}

	public Hashtable GetCutscenePlayerInfo(){
		return cutscenePlayerInfo;
	}
	
	public void SetCutscenePlayerInfo(Hashtable h){
		cutscenePlayerInfo=h;
	}
	
	public void SetCutscenePlayerInfo(string key,object value){
		cutscenePlayerInfo[key]=value;
	}

	public Array GetCutsceneActorInfo(){
		return cutsceneActorInfo;
	}
	
	public void SetCutsceneActorInfo(Array a){
		cutsceneActorInfo=a;
	}

	public void SpawnLoudNoise(Vector3 position,float magnitude){
		ln=((Transform)Instantiate(noisePrefab,position,Quaternion.identity)).GetComponent("LoudNoise");
		ln.magnitude=magnitude;
		// The field holds the noise only during this call.
		ln=null;
	}
	
        /// <summary>
        /// Every Redcoat in the scene is unregistered from its track and unpaused, and respawned
        /// unless downed. Enemies queued by RespawnMeLater respawn even when downed. Then the
        /// player respawns and each queued switch gets a "Respawn" message.
        /// </summary>
        public void Respawn()
        {
            Redcoat[] reds = FindObjectsOfType(typeof(Redcoat)) as Redcoat[];

	   		for(int i=0;i<reds.Length;i++)
	   		{
				((dynamic)reds[i].myTrack).Unregister(reds[i].gameObject);
				((dynamic)reds[i].GetComponent("SuperSprite")).UnpauseAnim();
				if(!reds[i].isDowned)
					reds[i].Spawn();
			}

			for(int i=0;i<enemiesToReset.length;i++){
				((dynamic)enemiesToReset[i]).myTrack.Unregister(((dynamic)enemiesToReset[i]).gameObject);
				((dynamic)enemiesToReset[i]).GetComponent("SuperSprite").UnpauseAnim();
				((dynamic)enemiesToReset[i]).Spawn();
			}

			p.myTrack.Unregister(p.gameObject);
			p.Spawn();
			cam.OnRespawn();
			
			for(int i=0;i<switches.length;i++)
				((dynamic)switches[i]).SendMessage("Respawn",SendMessageOptions.DontRequireReceiver);
			
			playerIsDead=false;
			
			cam.HideLoadingScreen();
			
		}
	
	/// <summary>
	/// A Redcoat joins the enemies to reset and a GameObject joins the switches; both lists last
	/// until the next checkpoint.
	/// </summary>
	public void RespawnMeLater(Redcoat redcoat){
		enemiesToReset.Push(redcoat);
	}
	
	public void RespawnMeLater(GameObject g){
		switches.Push(g);
	}
	
	public void EnterCheckpoint(Vector3 v){
		switches.Clear();
		enemiesToReset.Clear();
		checkpoint=v;
		checkpointTrack = p.myTrack;
		enteredCheckpoint=true;
		enteredCheckpointAt=Time.realtimeSinceStartup;
	}
	
	public void StopEverythingButPlayer(){
		// Halts all iTween animations before freezing every Redcoat.
		iTween.Stop();

		Redcoat[] reds = FindObjectsOfType(typeof(Redcoat)) as Redcoat[];
		
		for(int i=0;i<reds.Length;i++)
			reds[i].Freeze();
	}
	
	public void PlayerWon(){
            p.Win();
			StopEverythingButPlayer();
			cam.ShowVictorySplash();
			playerWonAt=Time.realtimeSinceStartup;
        }
}
