using UnityEngine;
using System.Collections;

// The main camera ("Main Camera", beside LevelStateController): follows the player along its track
// (or its zone), takes the cutscene's camera cues, zooms in for cover, fades to black when the player
// dies and shows the loading screen and victory splash (its children "LoadingScreen", "VictorySplash").
// Nothing is rendered: zoom is the field of view it would use, lookTarget the point it would look at.
public class CameraController : MonoBehaviour
{
	public bool fadedToBlack=false;
	public bool fadingToBlack=false;
	public float fade=0;                              //0 clear .. 1 black
	public float fadeSeconds=1;
	public Texture2D fadeTexture;                     //drawn over the screen while fading (optional)

	public float zoom=60;
	public bool stealthZoom=false;                    //the player is in cover: the track's cover zoom
	public Vector3 lookTarget;
	public float followSpeed=5;                       //fraction of the way to the goal per second
	bool snap=true;                                   //jump to the goal on the next frame

	Player p;
	LevelStateController level;
	GameObject loadingScreen;
	GameObject victorySplash;

	public void Awake(){
		// Throws in Awake if "Player" or either child object is missing.
		p = (Player)GameObject.Find("Player").GetComponent("Player");
		level = (LevelStateController)GetComponent("LevelStateController");
		loadingScreen = transform.Find("LoadingScreen").gameObject;
		victorySplash = transform.Find("VictorySplash").gameObject;
		loadingScreen.active=false;
		victorySplash.active=false;
	}

	public void Update(){
		if(fadingToBlack&&!fadedToBlack){
			// fadeSeconds 0 or below finishes in one frame. With 2 s at 60 fps, each frame adds
			// about 0.0083.
			fade+=fadeSeconds>0 ? Time.deltaTime/fadeSeconds : 1;
			if(fade>=1){
				fade=1;
				fadedToBlack=true;
			}
		}
	}

	public void LateUpdate(){
		// Clamped to 1 so a long frame cannot overshoot. followSpeed 5 at 0.02 s moves 10% of the
		// way.
		Follow(snap ? 1 : Mathf.Min(1,followSpeed*Time.deltaTime));
		snap=false;
	}

	//moves k of the way to where the camera should be
	void Follow(float k){
		Vector3 goal=transform.position;
		float goalZoom=zoom;
		// Track members are resolved at run time.
		dynamic track=p.myTrack;

		// Priority is cutscene, then zone, then track. With none of these, the position goal stays
		// where it is.
		if(level.cutscene){
			Hashtable h=level.GetCutsceneCamInfo();
			if(h.ContainsKey("tar"))
				lookTarget = h["tar"] is GameObject ? ((GameObject)h["tar"]).transform.position : (Vector3)h["tar"];
			if(h.ContainsKey("pos")){
				// Only "tarTrack" is recognised, and only when a track exists; otherwise the goal
				// is unchanged.
				if(h["pos"] is string){
					if((string)h["pos"]=="tarTrack"&&track!=null)
						goal=track.GetCamCoordsAtT(track.GetTAtCoords(lookTarget));
				}else goal=(Vector3)h["pos"];
			}
			if(h.ContainsKey("zoom"))
				goalZoom=System.Convert.ToSingle(h["zoom"]);
			if(h.ContainsKey("xzl")&&(bool)h["xzl"])
				lookTarget.y=goal.y;                  //look level: turn in the x-z plane only
		}else if(p.GetPrimaryZoneName()!=string.Empty){
			Vector3 c=p.GetPrimaryZoneInfo(2);       //x,z beside the player, y the height
			goal=new Vector3(p.transform.position.x+c.x,c.y,p.transform.position.z+c.z);
			goalZoom=p.GetPrimaryZoneInfo(6).x;
			lookTarget=p.transform.position;
		}else if(track!=null){
			goal=track.GetCamCoordsAtT(p.trackPos);
			goalZoom=stealthZoom ? track.GetCoverZoom() : track.GetZoomAtT(p.trackPos);
			lookTarget=p.transform.position;
		}

		// Approaches the goal geometrically: with k 0.1 from 10 units away, the gap is 9, then
		// 8.1.
		transform.position+=(goal-transform.position)*k;
		zoom+=(goalZoom-zoom)*k;
	}

	public void OnGUI(){
		// Without a texture the fade still advances and sets fadedToBlack; nothing is drawn.
		if(fade>0&&fadeTexture!=null){
			Color old=GUI.color;
			Color c=old;
			c.a=fade;
			GUI.color=c;
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),fadeTexture);
			// Restored so later GUI drawing is not tinted.
			GUI.color=old;
		}
	}

	/// <summary>
	/// Toggles, so two calls cancel out.
	/// </summary>
	public void StealthZoom(){
		stealthZoom=!stealthZoom;
	}

	public void StartFadeToBlack(float seconds){
		fadeSeconds=seconds;
		fade=0;
		fadedToBlack=false;
		fadingToBlack=true;
	}

	public void ShowLoadingScreen(){
		loadingScreen.active=true;
	}

	public void HideLoadingScreen(){
		loadingScreen.active=false;
	}

	public void ShowVictorySplash(){
		victorySplash.active=true;
	}

	public void OnRespawn(){
		fade=0;
		fadingToBlack=false;
		fadedToBlack=false;
		stealthZoom=false;
		// Jumps now, and again on the next LateUpdate, so positions set after respawn are caught.
		Follow(1);
		snap=true;
	}
}
