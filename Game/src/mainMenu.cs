/*
 * Drives the title screen: moves a highlight over the options, launches a level or brings a
 * submenu panel forward, and after 30 idle seconds plays a looping trailer until a key is pressed.
 * Update is the single input loop and calls Down, Up, Select, ChangeMenu, PlayTrailer and
 * StopTrailer, which share the selection and activeMenu indices. Panels are shown and hidden only
 * by moving them on z, to 1.5 in front or 5 behind.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class mainMenu : MonoBehaviour{
	/// <summary>
	/// Set after each step so a held stick moves the highlight only once; it is cleared when the
	/// axis comes back within 0.1 of centre.
	/// </summary>
	private bool waitForNeutral=false;
	private bool launching=false;
	
	private float v;
	
	private float idleTime;
	private int selection;
	private int activeMenu;
	
	private AudioManager audioManager;
	private ContinuousAudioManager musicManager;
	
	public Transform[] menus;
	public GameObject[] options;
	public GameObject selectedHighlight;
	public GameObject bg;
	
	public GameObject loadingScreen;

	private MovieTexture trailer;
	
	public virtual void Awake() {
		selection=0;
		activeMenu=0;
		v=0;
		launching=false;
		waitForNeutral=false;
		
		//load menu trailer
		trailer=transform.Find("Trailer").gameObject.renderer.material.mainTexture as MovieTexture;
			trailer.loop=true;
	}
		
	// Use this for initialization
	public virtual void Start () {
		GameObject go=GameObject.FindGameObjectWithTag("MenuAudioManager");
		if(go != null){
			audioManager=(AudioManager)go.gameObject.GetComponentInChildren(typeof(AudioManager));
		}
		go=GameObject.Find("MusicAudioManager");
		musicManager=(ContinuousAudioManager)go.gameObject.GetComponentInChildren(typeof(ContinuousAudioManager));
		if(musicManager != null){
			// The main track is restarted only when the music manager does not already report it,
			// so music already on that track is not cut.
			if(!musicManager.IsListeningForSFX(SFXKey.MusicTrack_Main)){
				musicManager.StopAllSoundEffects();
				musicManager.PlaySoundEffect(SFXKey.MusicTrack_Main);
			}
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		
		//only respond to input if in main menu (e.i. menus[0])
		if (trailer.isPlaying) {
			// While the trailer runs, a key press only stops it and resets the idle timer; it is
			// not also treated as menu input on this frame.
			if (Input.anyKey) {
				if(trailer.isPlaying)
					StopTrailer();
				idleTime=0;
			}
			
		}
		else {
			if (activeMenu==0) {
				if(!launching){
					if(Input.GetButtonDown("Jump")){
						Select();
						return;
					}
					
					// Values beyond ±0.3 step the highlight: negative calls Down (selection + 1)
					// and positive calls Up, kept within 0..3.
					v=Input.GetAxis("Vertical");
					if(Mathf.Abs(v) < 0.1f)
						waitForNeutral = false;
			            
					if(v < -0.3f && selection<3 && !waitForNeutral)
						Down();
			            	
					else if (v > 0.3f && selection>0 && !waitForNeutral)
						Up();
				}
				// Runs every frame in the main menu and sets the current option's sprite animation
				// to 1; Down and Up set the option they leave back to 0.
				UnityRuntimeServices.Invoke(options[selection].GetComponent("PackedSprite"), "DoAnim", new object[]{1}, typeof(MonoBehaviour));
			}
			else if (Input.GetButtonDown("Cancel")){
				ChangeMenu(0);
			}
			
			if (Input.anyKey){
				idleTime=0;
			}
			else {
				idleTime+=Time.deltaTime;
				//if idle for more than 30secs, run trailer
				if(idleTime > 30){
					PlayTrailer ();
				}	
			}
		}
	}
	
	/// <summary>
	/// Sets launching first, so Update ignores main-menu navigation during the wait; with Select's
	/// arguments, build index 2 loads after 2 seconds.
	/// </summary>
	public virtual IEnumerator LaunchLevelAfterDelay(int level, int seconds){
		print("launching in "+seconds);
		launching=true;
		yield return new WaitForSeconds(seconds);
		Application.LoadLevel(level);
	}

	public virtual void Down(){
		UnityRuntimeServices.Invoke(options[selection].GetComponent("PackedSprite"), "DoAnim", new object[]{0}, typeof(MonoBehaviour));
		selection+=1;
		var target=options[selection].transform.position.y;
		var temp=selectedHighlight.transform.position;
		temp.y=target; selectedHighlight.transform.position=temp;
		if(audioManager!=null)
			audioManager.PlaySoundEffect(SFXKey.UI_Menu_Move);
		waitForNeutral=true;
	}

	public virtual void Up(){
		UnityRuntimeServices.Invoke(options[selection].GetComponent("PackedSprite"), "DoAnim", new object[]{0}, typeof(MonoBehaviour));
		selection-=1;
		var target=options[selection].transform.position.y;
		var temp=selectedHighlight.transform.position;
		temp.y=target; selectedHighlight.transform.position=temp;
		if(audioManager!=null)
			audioManager.PlaySoundEffect(SFXKey.UI_Menu_Move);
		waitForNeutral=true;
	}

	public virtual void Select (){
		// Option 0 starts the game, and a separate coroutine stops the music after 4 seconds; any
		// other option brings forward the menu panel with the same index.
		if(selection ==0){
			if(audioManager!=null)
				audioManager.PlaySoundEffect(SFXKey.UI_Menu_Select);
			loadingScreen.active=true;
			StartCoroutine(LaunchLevelAfterDelay(2, 2));
			StartCoroutine(StopMusicAfterDelay(4));
		}
		else
			ChangeMenu(selection);
	}

	public virtual void ChangeMenu (int menu){
		int farAway=5;
		var temp=menus[activeMenu].position;
		temp.z=farAway;
		menus[activeMenu].position=temp;
		
		activeMenu=menu;
		var closeBy=1.5f;
		var temp2=menus[activeMenu].position;
		temp2.z=closeBy;
		menus[activeMenu].position=temp2;
	}
	
	/// <summary>
	/// Sends the active panel back, hides bg and resets both indices to 0, so the later StopTrailer
	/// brings menus[0] forward.
	/// </summary>
	public virtual void PlayTrailer() {
		int farAway=5;
		var trailBg=menus[activeMenu].position;
		trailBg.z=farAway;					//move menu zone way far away
		menus[activeMenu].position=trailBg;
		
		bg.active=false;					//turn off actual bg
		
		activeMenu=0;						//reset menu states
		selection=0;
		
		//play video
		trailer.Play();						//play bg trailer	
	}
	
	public virtual void StopTrailer() {
		trailer.Stop();
		bg.active=true;
		
		//move menu back in place
		float closeBy=1.5f;				
		var moveBack=menus[activeMenu].position;
		moveBack.z=closeBy;
		menus[activeMenu].position=moveBack;
		
	}

	public virtual IEnumerator StopMusicAfterDelay(float s) {
		yield return new WaitForSeconds(s);
		if(musicManager != null)
			musicManager.StopAllSoundEffects();
		
	}
}
