/*
 * Runs one guard enemy that walks along a track object, watches through a vision cone, reacts to
 * the player, to loud noises and to downed comrades, and can be stunned, held up, frozen, knocked
 * down or driven by a cutscene. Each frame Update first handles curOverride, a command set by
 * outside calls such as GetHeldUp, Freeze, GetStunned or StartActing, and then calls the handler
 * for curState. Handlers write hSpeed, theAnim, theVision and facing, and may switch curState or
 * queue an override for the next frame. Move turns hSpeed into a step along the track plus
 * gravity, SetVision aims and tints the vision object through iTween, and the sprite plays
 * theAnim. Awake must run before Spawn, because Spawn uses the components Awake caches.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

/// <summary>
/// Most of the per-frame state lives in public fields that several methods share. The state handler
/// that runs this frame rewrites hSpeed, theAnim, theVision and facingRight, and the end of Update
/// then reads them in Move, SetVision and the sprite call.
/// </summary>
[Serializable]
public class Redcoat : EnemyBase
{
    /// <summary>
    /// Commands checked at the start of Update, before the normal state machine. Update resets the
    /// value to Off after its dispatch. CatchPlayer and Cutscene are the exception: they return
    /// early, so they stay in force until something else changes them.
    /// </summary>
    [Serializable]
    public enum AIOverride
    {
        /// <summary>
        /// No command; Update goes straight to DefaultBehavior and the curState handler.
        /// </summary>
        Off,
        Knockback,
        Knockdown,
        Hitstun,
        HeldUp,
        KO,
        InvKO,
        InvTakedown,
        Takedown,
        Startled,
        Stunned,
        Frozen,
        /// <summary>
        /// Set by StartActing. Update hands the frame to Act and skips the normal state machine
        /// until StopActing sets Off.
        /// </summary>
        Cutscene,
        /// <summary>
        /// Set by Chase when it reaches a covered player. From then on Update runs only CatchPlayer
        /// each frame.
        /// </summary>
        CatchPlayer
    }

    /// <summary>
    /// Number appended to the track object's name in Spawn; the track looked up is "Track
    /// &lt;loaded level name&gt; &lt;spawnTrack&gt;".
    /// </summary>
    public int spawnTrack;

    /// <summary>
    /// Where Spawn places the enemy. Its track parameter is read from this point, so it should lie
    /// on the spawn track.
    /// </summary>
    public Vector3 spawnCoord;

    /// <summary>
    /// Template cycle of states used while idle; Spawn copies it into idleBehaviorSet.
    /// defaultBehaviorTimers needs at least as many entries, because the copy loop indexes both
    /// arrays with one counter.
    /// </summary>
    public EnemyBase.EnemyState[] defaultBehaviorSet;

    /// <summary>
    /// Seconds each entry of the behavior cycle lasts, parallel to defaultBehaviorSet.
    /// </summary>
    public float[] defaultBehaviorTimers;

    /// <summary>
    /// Live copy of the cycle read by DefaultBehavior; Awake sizes it and Spawn fills it.
    /// </summary>
    [HideInInspector] public EnemyBase.EnemyState[] idleBehaviorSet;

    [HideInInspector] public float[] idleBehaviorTimers;

    /// <summary>
    /// Written by outside reaction calls and by some state handlers; see AIOverride for how Update
    /// consumes it.
    /// </summary>
    public Redcoat.AIOverride curOverride;

    /// <summary>
    /// Cutscene commands read by Act each frame. The keys it reads are "state", "anim", "hSpeed",
    /// "ySpeed", "facing" and "vision".
    /// </summary>
    public Hashtable cutsceneActorInfo;

    /// <summary>
    /// Seconds accumulated in Stunned; the stun ends once this exceeds 2.
    /// </summary>
    public float stunTime;

    public float startledTime;

    public float knockbackTime;

    /// <summary>
    /// realtimeSinceStartup when GetKnockedDown ran; Knockdown queues KO 0.75 real seconds later.
    /// </summary>
    public float knockdownTime;

    /// <summary>
    /// realtimeSinceStartup when GetHeldUp ran, and the base of the HeldUp timeline; HeldUp sets it
    /// to -1 once it queues KO.
    /// </summary>
    public float heldUpTime;

    /// <summary>
    /// Seconds into the current entry of the idle cycle; DefaultBehavior subtracts the entry's
    /// length when it advances.
    /// </summary>
    public float behaviorTime;

    /// <summary>
    /// Cycle index that Spawn restarts from.
    /// </summary>
    public int defaultBehaviorInterval;

    /// <summary>
    /// Index of the current idle-cycle entry; it wraps to 0 after the last one.
    /// </summary>
    public int idleBehaviorInterval;

    public float airtime;

    /// <summary>
    /// Seconds spent looking around in Search; StartRetreating resets it to 0.
    /// </summary>
    public float searchTime;

    /// <summary>
    /// Seconds into the punch timeline that Punch steps through.
    /// </summary>
    public float punchTime;

    /// <summary>
    /// Seconds spent kicking a downed comrade; the comrade is revived at 4.
    /// </summary>
    public float revivingTime;

    /// <summary>
    /// Seconds since the last GetAlert; Update lets the alert fade at 30.
    /// </summary>
    public float alertTime;

    /// <summary>
    /// Seconds into WakeUp; the wake-up ends at 1.2.
    /// </summary>
    public float wakeTime;

    /// <summary>
    /// realtimeSinceStartup when Freeze ran. Frozen ends after one real second, whatever the time
    /// scale.
    /// </summary>
    public float freezeTime;

    /// <summary>
    /// realtimeSinceStartup when Chase caught a covered player.
    /// </summary>
    public float caughtAt;

    /// <summary>
    /// Enemy position at the catch; CatchPlayer lunges along the vector from here to the player.
    /// </summary>
    public Vector3 caughtFrom;

    /// <summary>
    /// Raised by GetAlert and lowered by OnAlertFade. While it is set the vision tween is faster,
    /// the search tint shows, the talk flags are on, and the alert spreads to redcoats this one
    /// sees.
    /// </summary>
    public bool alert;

    public bool punched;

    /// <summary>
    /// True between SeePlayer and UnseePlayer; SetVision then aims straight at the player.
    /// </summary>
    public bool seePlayer;

    /// <summary>
    /// Set when the player enters the punch trigger while no punch is running; cleared by
    /// PlayerOutPunchRange and GetHeldUp.
    /// </summary>
    public bool playerInPunchRange;

    public bool inSlamRange;

    public bool inPokeRange;

    /// <summary>
    /// True from KO until GetRevived; other redcoats read it through IsDowned to decide whether to
    /// revive this one.
    /// </summary>
    public bool isDowned;

    /// <summary>
    /// Cleared at the start of every Update and set by Punch, so PlayerInPunchRange kills only
    /// while a punch is in progress.
    /// </summary>
    public bool isAttacking;

    public bool isGrounded;

    public bool turnEnabled;

    /// <summary>
    /// Direction along the track. When true, a positive hSpeed moves toward a larger track
    /// parameter; when false, Move mirrors both the step and the sprites.
    /// </summary>
    public bool facingRight;

    /// <summary>
    /// Set only when a handler actually flips facing this frame, and cleared each Update; Search
    /// uses it to re-pick yOffset.
    /// </summary>
    public bool facingChanged;

    /// <summary>
    /// Child objects shown while alert or downed; Spawn and StartRetreating hide them.
    /// </summary>
    [HideInInspector] public GameObject talkFlagL;

    [HideInInspector] public GameObject talkFlagR;

    public int distractionProcess;

    /// <summary>
    /// When set, Update prints thePrintout at the end of any frame in which it is not empty.
    /// </summary>
    public bool debug;

    public bool isFrozen;

    /// <summary>
    /// Vision tint colours chosen by SetVision; Awake sets them.
    /// </summary>
    [HideInInspector] public Color visionColorIdleOn;

    [HideInInspector] public Color visionColorSearchOn;

    [HideInInspector] public Color visionColorChaseOn;

    [HideInInspector] public Color visionColorOff;

    /// <summary>
    /// Displacement handed to CharacterController.Move this frame; rebuilt from zero each Update.
    /// </summary>
    public Vector3 theMove;

    /// <summary>
    /// Speed in track-parameter units per second, relative to facing. Negative values step
    /// backward, as in the start of a punch and in Knockback.
    /// </summary>
    public float hSpeed;

    /// <summary>
    /// Vertical speed; Move integrates gravity into it and zeroes it whenever the controller is
    /// grounded.
    /// </summary>
    public float ySpeed;

    public float maxFallSpeed;

    public float patrolSpeed;

    public float runSpeed;

    /// <summary>
    /// Where the player was last seen; Chase and Search head for its track parameter. ForgetPlayer
    /// sets it to -100 on every axis.
    /// </summary>
    public Vector3 lastGoodPos;

    /// <summary>
    /// Track the player was on when last seen. Null means no sighting, which makes Search fall back
    /// to the noise memory.
    /// </summary>
    public object lastGoodTrack;

    /// <summary>
    /// Position of the last loud noise heard, used by Search when there is no player sighting.
    /// </summary>
    public Vector3 noiseOriginPos;

    public object noiseOriginTrack;

    /// <summary>
    /// Stack of downed Redcoat components waiting to be revived. The last one pushed is served
    /// first, and StopReviving pops it.
    /// </summary>
    public UnityScript.Lang.Array reviveTargets;

    /// <summary>
    /// Track parameter where the current incident began; Retreat runs back to it. ForgetEvent sets
    /// it to -100.
    /// </summary>
    public float eventOriginPos;

    public object eventOriginTrack;

    /// <summary>
    /// Scratch argument table for iTween.LookTo, filled and then cleared in every SetVision call.
    /// </summary>
    public Hashtable ht;

    /// <summary>
    /// Point the vision object should look at. Update resets it each frame to just above the body,
    /// and handlers then offset it or replace it.
    /// </summary>
    public Vector3 theVision;

    /// <summary>
    /// theVision from the last SetVision; Act falls back to it when the cutscene gives no "vision".
    /// </summary>
    public Vector3 lastVision;

    /// <summary>
    /// Extra look height of 0 or 1 while searching; it is re-rolled each time facing flips.
    /// </summary>
    public float yOffset;

    /// <summary>
    /// Track component this enemy is registered with. Its methods are called by name at run time:
    /// Register, GetTAtCoords, GetCoordsAtT, GetForwardDir and GetTrackID.
    /// </summary>
    public object myTrack;

    /// <summary>
    /// Track stored by EnterOtherTrack while turnEnabled is set.
    /// </summary>
    public object otherTrack;

    public Vector3 forwardDir;

    /// <summary>
    /// Position along myTrack. The end of every Move re-reads it from the actual world position.
    /// </summary>
    public float trackPos;

    public int trackRegister;

    public Vector3 lastPos;

    public Vector3 errorDif;

    public float depth;

    /// <summary>
    /// Player reference cached in Awake; read for its track, position, trackPos and cover state.
    /// </summary>
    private Player p;

    private CharacterController cc;

    private LevelStateController level;

    private AnimationController anim;

    private GameObject vision;

    /// <summary>
    /// Punch trigger component. Several reactions switch it with Activate and Deactivate so a
    /// downed or scripted enemy cannot punch.
    /// </summary>
    private object pt;

    /// <summary>
    /// Component fetched by the name SuperSprite; it is driven through DoAnim, PauseAnim and
    /// UnpauseAnim.
    /// </summary>
    private object sprite;

    /// <summary>
    /// Sprite children whose local x scale is mirrored to show facing.
    /// </summary>
    private Transform spr1;

    private Transform spr2;

    private RaycastHit hit;

    /// <summary>
    /// Debug text built up during a frame.
    /// </summary>
    private string thePrintout;

    /// <summary>
    /// Animation name for this frame. The value "nnn" tells Update not to call DoAnim, so the
    /// sprite keeps its current frame.
    /// </summary>
    public string theAnim;

    private AudioManager audioManager;

    private DialogAudioManager dialogManager;

    /// <summary>
    /// Makes the knockback sound play only once per knockback.
    /// </summary>
    private bool knockbackPlayed;

    private bool spottedPlayed;

    /// <summary>
    /// Makes the knockout sound start only once per KO; WakeUp and Spawn clear it.
    /// </summary>
    private bool knockoutBirdsPlayed;

    private float knockoutBirdsPlayedTime;

    public override void Awake()
    {
        // Prepares iTween on this object before SetVision starts tweens.
        iTween.Init(this.gameObject);
        // Needs a scene object named Player that carries a Player component.
        p = (Player)GameObject.Find("Player").GetComponent("Player");
        cc = (CharacterController)GetComponent("CharacterController");
        sprite = GetComponent("SuperSprite");
        // Level controller on the main camera; it supplies gravity, playerIsDead, PlayerDied and
        // RespawnMeLater.
        level = (LevelStateController)Camera.main.GetComponent("LevelStateController");
        anim = (AnimationController)GetComponent("AnimationController");
        // These child names must exist; if one is missing, Find returns null and the member access
        // that follows throws.
        vision = transform.Find("Vision").gameObject;
        pt = transform.Find("PunchTrigger")
                .GetComponent("PunchTrigger");
        spr1 = transform.Find("RedcoatSprites1");
        spr2 = transform.Find("RedcoatSprites2");
        reviveTargets = new UnityScript.Lang.Array();
        cutsceneActorInfo = new Hashtable();
        ht = new Hashtable();
        talkFlagL = transform.Find("RedcoatTalkFlagL").gameObject;
        talkFlagR = transform.Find("RedcoatTalkFlagR").gameObject;
        // The idle arrays match the template lengths so Spawn can copy them element by element.
        idleBehaviorSet = new EnemyBase.EnemyState[
            Extensions.get_length(defaultBehaviorSet)];
        idleBehaviorTimers = new float[Extensions.get_length(defaultBehaviorTimers)];
        // Channel values are written on a 0–255 scale and divided by 255 into Unity's 0–1 range,
        // so an alpha of 128 gives about half opacity.
        visionColorIdleOn = new Color(5, 5, 5, 128) / 255;
        visionColorSearchOn = new Color(9, 9, 3, 128) / 255;
        visionColorChaseOn = new Color(15, 0, 0, 128) / 255;
        visionColorOff = new Color(0, 0, 0, 0);
        // Both audio managers are optional, and every use checks them for null.
        AudioManager newAudioManager = (AudioManager)gameObject.GetComponentInChildren(
            typeof(AudioManager));
        if (newAudioManager != null)
        {
            audioManager = newAudioManager;
        }
		
		DialogAudioManager newDialogManager = (DialogAudioManager)gameObject.GetComponentInChildren(
			typeof(DialogAudioManager));
		if (newDialogManager != null)
		{
			dialogManager = newDialogManager;
		}
    }

    public override void Start()
    {
        Spawn();
    }

    public override void Spawn()
    {
        // Puts the enemy at its spawn point and resets all behaviour state.
        transform.position = spawnCoord;
        // The track is found by name; if no such object exists, go is null and the next line
        // throws.
        GameObject go = GameObject.Find(
            "Track " + Application.loadedLevelName + " " + spawnTrack);
        myTrack = go.GetComponent(typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(
            myTrack, "Register", new object[]{gameObject}, typeof(MonoBehaviour));
        // Turns the spawn coordinate into a track parameter so the first Move steps from the right
        // place.
        trackPos = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(
                myTrack, "GetTAtCoords", new object[]{spawnCoord},
                typeof(MonoBehaviour)));
        curOverride = Redcoat.AIOverride.Off;
        curState = EnemyBase.EnemyState.Idle;
        // Refills the live cycle from the template, so any change to it during play is discarded
        // on each spawn.
        int num = 0;
        while (num < Extensions.get_length(defaultBehaviorSet))
        {
            idleBehaviorSet[num] = defaultBehaviorSet[num];
            idleBehaviorTimers[num] = defaultBehaviorTimers[num];
            num++;
        }
        idleBehaviorInterval = defaultBehaviorInterval;
        // Re-enables the controller that GetHeldUp and Freeze turn off.
        cc.enabled = true;
        alert = false;
        talkFlagL.active = false;
        talkFlagR.active = false;
        seePlayer = false;
        isGrounded = false;
        isDowned = false;
        isFrozen = false;
        isAttacking = false;
        knockbackPlayed = false;
        spottedPlayed = false;
        knockoutBirdsPlayed = false;
        playerInPunchRange = false;
        turnEnabled = false;
        facingRight = true;
        facingChanged = false;
        startledTime = 0;
        knockoutBirdsPlayedTime = 0;
        revivingTime = 0;
        punchTime = 0;
        stunTime = 0;
        heldUpTime = 0;
        searchTime = 0;
        alertTime = 0;
        wakeTime = 0;
        yOffset = 0;
        cutsceneActorInfo.Clear();
        // Clears the event, noise, player and revive memories, and the next line re-arms the punch
        // trigger that many reactions deactivate.
        ForgetAll();
        UnityRuntimeServices.Invoke(pt, "Activate", new object[0], typeof(MonoBehaviour));
    }

    public override void Update()
    {
        // Once the level reports the player dead, the whole frame is skipped, so every redcoat
        // stops where it is.
        if (!level.playerIsDead)
        {
            // Per-frame outputs start from neutral values, and this frame's handlers rebuild them.
            theMove = Vector3.zero;
            thePrintout = string.Empty;
            facingChanged = false;
            isAttacking = false;
            // Default look point: one unit along transform.up, pulled back slightly along forward;
            // handlers add their offsets to it.
            theVision = transform.position + transform.up - transform.forward *
                0.05f;
            if (alert || isDowned)
            {
                talkFlagL.active = true;
                talkFlagR.active = true;
            }
            // The alert lapses 30 seconds after the last GetAlert, and each new GetAlert restarts
            // the count.
            if (alert)
            {
                alertTime += Time.deltaTime;
                if (!(alertTime < 30))
                {
                    OnAlertFade();
                }
            }
			// Override dispatch. CatchPlayer and Cutscene return at once: they skip the override
			// reset, the state machine, Move, SetVision and the sprite call, and do their own
			// movement and animation.
			AIOverride redcoatCurOverride = curOverride;
			if (redcoatCurOverride == Redcoat.AIOverride.CatchPlayer)
            {
                CatchPlayer();
                return;
            }
			else
            {
                if (redcoatCurOverride == 
							Redcoat.AIOverride.Cutscene)
                {
                    Act();
                    return;
                }
                else
                {
                    // The remaining overrides run their entry action and then fall through to the
                    // normal state machine in the same frame.
                    if (redcoatCurOverride == 
								Redcoat.AIOverride.Knockback)
                    {
                        Knockback();
                    }
                    else
                    {
                        if (redcoatCurOverride == 
									Redcoat.AIOverride.Knockdown)
                        {
                            GetKnockedDown();
                        }
                        else
                        {
                            if (redcoatCurOverride == 
										Redcoat.AIOverride.HeldUp)
                            {
                                HeldUp();
                            }
                            else
                            {
                                if (redcoatCurOverride == 
											Redcoat.AIOverride.KO)
                                {
                                    KO();
                                }
                                else
                                {
                                    if (redcoatCurOverride == 
												Redcoat.AIOverride.Startled)
                                    {
                                        print("startled wat??");
                                    }
                                    else
                                    {
                                        if (redcoatCurOverride == 
													Redcoat.AIOverride.Stunned)
                                        {
                                            // Stunned and Frozen only switch curState; the
                                            // matching state handler below runs in this same
                                            // frame.
                                            curState =
                                            EnemyBase.EnemyState.Stunned;
                                        }
                                        else
                                        {
                                            if (redcoatCurOverride == 
														Redcoat.AIOverride.Frozen)
                                            {
                                                curState =
                                                EnemyBase.EnemyState.Frozen;
                                            }
                                            else
                                            {
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Overrides are consumed here, so a state handler below that sets curOverride queues a
            // command for the next frame. For example: Frozen sets Knockdown after 1 s, the next
            // frame GetKnockedDown enters the Knockdown state, and 0.75 s later Knockdown sets KO,
            // which downs the enemy on the frame after.
            curOverride = Redcoat.AIOverride.Off;
			// DefaultBehavior runs only for states ordered before Retreat, and it may replace
			// curState with the idle cycle's entry before the dispatch below.
			if (curState < EnemyBase.EnemyState.Retreat)
                DefaultBehavior();
			// Exactly one handler runs per frame. Patrol and Idle receive a direction: 1 means
			// right, -1 means left and 0 means none.
			EnemyBase.EnemyState currentState = curState;
			if (currentState == EnemyBase.EnemyState.Retreat)
            {
                Retreat();
            }
			else
            {
                if (currentState == EnemyBase.EnemyState.HeldUp)
                {
                    HeldUp();
                }
                else
                {
                    if (currentState == EnemyBase.EnemyState.KO)
                    {
                        KO();
                    }
                    else
                    {
                        if (currentState == EnemyBase.EnemyState.Frozen)
                        {
                            Frozen();
                        }
                        else
                        {
                            if (currentState == 
										EnemyBase.EnemyState.Knockback)
                            {
                                Knockback();
                            }
                            else
                            {
                                if (currentState == 
											EnemyBase.EnemyState.Knockdown)
                                {
                                    Knockdown();
                                }
                                else
                                {
                                    if (currentState == 
												EnemyBase.EnemyState.Stunned)
                                    {
                                        Stunned();
                                    }
                                    else
                                    {
                                        if (currentState == 
													EnemyBase.EnemyState.WakeUp)
                                        {
                                            WakeUp();
                                        }
                                        else
                                        {
                                            if (currentState == 
														EnemyBase.EnemyState.StartledAtPlayer)
                                            {
                                                StartledAtPlayer();
                                            }
                                            else
                                            {
                                                if (currentState == 
															EnemyBase.EnemyState.StartledAtRedcoat)
                                                {
                                                    StartledAtRedcoat();
                                                }
                                                else
                                                {
                                                    if (currentState == 
																EnemyBase.EnemyState.StartledAtNoise)
                                                    {
                                                        StartledAtNoise();
                                                    }
                                                    else
                                                    {
                                                        if (currentState == 
																	EnemyBase.EnemyState.Search)
                                                        {
                                                            Search();
                                                        }
                                                        else
                                                        {
                                                            if (currentState == 
																		EnemyBase.EnemyState.Chase)
                                                            {
                                                                Chase();
                                                            }
                                                            else
                                                            {
                                                                if (currentState == 
																			EnemyBase.EnemyState.Punch)
                                                                {
                                                                    Punch();
                                                                }
                                                                else
                                                                {
                                                                    if (currentState == 
																				EnemyBase.EnemyState.Reviving)
                                                                    {
                                                                        Reviving();
                                                                    }
                                                                    else
                                                                    {
                                                                        if (currentState == 
																					EnemyBase.EnemyState.Patrol)
                                                                        {
                                                                            Patrol(1);
                                                                        }
                                                                        else
                                                                        {
                                                                            if (currentState == 
																						EnemyBase.EnemyState.PatrolLeft)
                                                                            {
                                                                                Patrol(-1);
                                                                            }
                                                                            else
                                                                            {
                                                                                if (currentState == 
																							EnemyBase.EnemyState.Idle)
                                                                                {
                                                                                    Idle(0);
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (currentState == 
																								EnemyBase.EnemyState.IdleLeft)
                                                                                    {
                                                                                        Idle(-1);
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if (currentState == 
																									EnemyBase.EnemyState.IdleRight)
                                                                                        {
                                                                                            Idle(1);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            print("redcoat wat?");
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // idling
            if (((curState == EnemyBase.EnemyState.Idle)
                || (curState == EnemyBase.EnemyState.IdleRight))
                || (curState == EnemyBase.EnemyState.IdleLeft))
            {
                // While idle, the muffled dialog is requested on every frame in which the player
                // is within 19 units and the player's track reports ID 2.
                if (dialogManager
                    != null && dialogManager.SoundEffects.ContainsKey(SFXKey.MuffledRedcoatDialog))
                {
                    // calculate player and  ai distance
                    float distance = Vector3.Distance(p.gameObject.transform.position, this.gameObject.transform.position);
                    const int maxhearingdistance = 19;
                    if (distance < maxhearingdistance && RuntimeServices.EqualityOperator(
                            RuntimeServices.Invoke(p.myTrack, "GetTrackID", new object[0]), 2))
                    {
                        dialogManager.PlaySoundEffect(SFXKey.MuffledRedcoatDialog);
                    }
                }
            }
			// need to be moving to move!
			if (curState < EnemyBase.EnemyState.StartledAtNoise || 
						curState == EnemyBase.EnemyState.Knockback ||
						curState == EnemyBase.EnemyState.Chase || 
						curState == EnemyBase.EnemyState.Punch)
                Move();
            // "nnn" skips DoAnim, so the sprite holds whatever it was showing.
            if (theAnim != "nnn")
                UnityRuntimeServices.Invoke(sprite, "DoAnim", new object[]
                            {anim.SetAnim(theAnim)}, typeof(MonoBehaviour));
            // Vision is updated every frame, even for downed or frozen states; the tint comes from
            // curState.
            SetVision();
            if (debug && (thePrintout != string.Empty))
                print(thePrintout);
        }
    }

    public override void Move()
    {
        // Steps along the track parameter. The horizontal move is the difference of the track
        // points at the new and old parameter, so it follows curves. For example, trackPos 10,
        // hSpeed 2 and dt 0.05 give a target of 10.1.
        float newTrackPos = trackPos + (hSpeed * Time.deltaTime);
        theMove = (Vector3)RuntimeServices.InvokeBinaryOperator(
            "op_Subtraction", RuntimeServices.Invoke(
                        myTrack, "GetCoordsAtT", new object[]{newTrackPos}),
            RuntimeServices.Invoke(
                        myTrack, "GetCoordsAtT", new object[]{trackPos}));
        // Gravity builds ySpeed only while airborne; grounding zeroes it.
        if (!cc.isGrounded)
        {
            ySpeed -= level.gravity * Time.deltaTime;
        }
        else
        {
            ySpeed = 0;
        }
        // Vertical step is ySpeed·dt minus ½·g·dt². With g 20 and dt 0.02 the second term is
        // 0.004.
        theMove += new Vector3(0, ((ySpeed * Time.deltaTime) - (
                    ((level.gravity * Time.deltaTime) * Time.deltaTime) * 0.5f)), 0);
        // Facing left mirrors the x and z of the step, turning the forward step into a backward
        // one on a locally straight track; y is left alone.
        if (!facingRight)
        {
            theMove.x *= -1;
            theMove.z *= -1;
        }
        cc.Move(theMove);
        // Yaw is 360 minus atan2(z, x) of the track's forward direction in degrees, rounded to two
        // decimals. A forward of (1,0,0) gives 360 and (0,0,1) gives 270.
        object myFwd = UnityRuntimeServices.Invoke(
            myTrack, "GetForwardDir", new object[0], typeof(MonoBehaviour));
        float myAngle = Mathf.Round(100 * (360 - (Mathf.Atan2((float)
            UnityRuntimeServices.GetProperty(myFwd, "z"), (float)
            UnityRuntimeServices.GetProperty(myFwd, "x")) * Mathf.Rad2Deg))) /
                     100;
        Vector3 newRot = transform.eulerAngles;
        Vector3 tempVec;
        Vector3 tempVec2;
        Vector3 tempVec3;
        Vector3 tempVec4;
        newRot.y = myAngle;
        transform.eulerAngles = newRot;
        // Flips the sprites by setting x scale to plus or minus the y scale, which assumes x and y
        // have the same magnitude.
        if (!facingRight)
        {
            tempVec = spr1.localScale;
            tempVec.x = -spr1.localScale.y;
            spr1.localScale = tempVec;
            tempVec2 = spr2.localScale;
            tempVec2.x = -spr2.localScale.y;
            spr2.localScale = tempVec2;
        }
        else
        {
            tempVec3 = spr1.localScale;
            tempVec3.x = spr1.localScale.y;
            spr1.localScale = tempVec3;
            tempVec4 = spr2.localScale;
            tempVec4.x = spr2.localScale.y;
            spr2.localScale = tempVec4;
        }
        // Re-reads trackPos from where the controller actually ended up, so blocked moves and
        // gravity do not leave it out of step with the world position.
        trackPos = RuntimeServices.UnboxSingle(
            UnityRuntimeServices.Invoke(
                myTrack, "GetTAtCoords", new object[]
                {transform.position}, typeof(MonoBehaviour)));
    }

    public override void WakeUp()
    {
        // Stands still in the wake-up animation for 1.2 s. It then returns to Idle already alert,
        // re-arms the punch trigger and allows the knockout sound to play again.
        theAnim = "WakeUp";
        hSpeed = 0;
        if (!(wakeTime < 1.2f))
        {
            wakeTime = 0;
            curState = EnemyBase.EnemyState.Idle;
            GetAlert();
            UnityRuntimeServices.Invoke(pt, "Activate", new object[0], typeof(MonoBehaviour));
            knockoutBirdsPlayed = false;
        }
        else
        {
            wakeTime += Time.deltaTime;
        }
    }
    
    public override void GetRevived()
    {
        // Called on a downed redcoat by its reviver; it turns the controller back on and hands
        // over to WakeUp.
        cc.enabled = true;
        isDowned = false;
        curState = EnemyBase.EnemyState.WakeUp;
		if (dialogManager != null)
		{
			dialogManager.PlaySoundEffect(SFXKey.MinorPickupA);
		}
    }
    
    public override void Reviving()
    {
        // Serves the newest target on the stack: it runs toward it while more than 0.4 track units
        // away, otherwise it stands and kicks it.
        if (reviveTargets.length > 0)
        {
            theVision = (Vector3)
                RuntimeServices.GetProperty(
                    RuntimeServices.GetProperty(
                        reviveTargets[reviveTargets.length - 1], "transform"),
                    "position");
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator(
                        "op_GreaterThan", 
						RuntimeServices.Invoke(
							typeof(Mathf), "Abs", new object[]{RuntimeServices.InvokeBinaryOperator(
								"op_Subtraction", trackPos, RuntimeServices.GetProperty(
									reviveTargets[reviveTargets.length - 1],
                            		"trackPos"))}),
									 0.4f)))
            {
                theAnim = "Run";
                hSpeed = runSpeed;
                // Turns toward the target by comparing track parameters; facingChanged is set only
                // on an actual flip.
                if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator(
                        "op_GreaterThan", trackPos, RuntimeServices.GetProperty(
                        reviveTargets[reviveTargets.length - 1], "trackPos"))))
                {
                    if (facingRight)
                    {
                        facingChanged = true;
                    }
                    else
                    {
                    }
                    facingRight = false;
                }
                else
                {
                    if (!facingRight)
                    {
                        facingChanged = true;
                    }
                    else
                    {
                    }
                    facingRight = true;
                }
            }
            else
            {
                hSpeed = 0;
                theAnim = "Kick";
                // From 2 s of kicking on, the MinorPickupB effect is requested on each frame.
                if (!(revivingTime < 2) && dialogManager != null)
				{
					dialogManager.PlaySoundEffect(SFXKey.MinorPickupB);
				}
                // At 4 s the target's Redcoat component receives GetRevived, and StopReviving pops
                // it.
                if (!(revivingTime < 4))
                {
                    UnityRuntimeServices.Invoke(
                        RuntimeServices.Invoke(reviveTargets[
                            reviveTargets.length - 1], "GetComponent", new object[]
                            {"Redcoat"}), "GetRevived", new object[0], typeof(MonoBehaviour));
                    StopReviving();
                }
                else
                {
                    revivingTime += Time.deltaTime;
                }
            }
        }
        else
        {
            // An empty stack sends the enemy straight into retreat.
            print("reviving w/o targets??");
            StartRetreating();
        }
    }
    
    public override void StopReviving()
    {
        // Removes the target just served and sends the enemy back to its event origin. Any other
        // queued targets are cleared by ForgetAll when Retreat arrives.
        reviveTargets.Pop();
        revivingTime = 0;
        curState = EnemyBase.EnemyState.Retreat;
    }
    
    public override void GetAlert()
    {
        // Restarts the 30-second alert window that Update counts down.
        alert = true;
        alertTime = 0;
    }
    
    public override void OnAlertFade()
    {
        alertTime = 0;
        alert = false;
    }
    
    public override void SeeRedcoat(GameObject r)
    {
        // A downed comrade draws this enemy in; an upright one only receives this enemy's alert.
        if (RuntimeServices.ToBool(RuntimeServices.Invoke(
                    r.GetComponent("Redcoat"), "IsDowned", new object[0])))
        {
            // Only states ordered up to Search react; busier states ignore the downed comrade.
            if (curState > EnemyBase.EnemyState.Search)
            {
                return;
            }
            // Queues the comrade and sets the event origin to the current spot so Retreat comes
            // back here. The noise memory is replaced by sentinels.
            reviveTargets.Push(r.GetComponent("Redcoat"));
            startledTime = 0;
            eventOriginTrack = myTrack;
            eventOriginPos = trackPos;
            noiseOriginTrack = null;
            noiseOriginPos = Vector3.one * -100;
            GetAlert();
            curState = EnemyBase.EnemyState.StartledAtRedcoat;
			if (dialogManager != null)
			{
				dialogManager.PlaySoundEffect(SFXKey.RedcoatHelp);
			}
        }
        else
        {
            // Spreads alertness: an alert redcoat alerts any non-alert comrade it sees.
            if (alert && !RuntimeServices.ToBool(
                        RuntimeServices.GetProperty(
                        r.GetComponent("Redcoat"), "alert")))
            {
                UnityRuntimeServices.Invoke(r.GetComponent("Redcoat"), "GetAlert",
                            new object[0], typeof(MonoBehaviour));
            }
        }
    }
    
    public override void SeePlayer()
    {
        // Sightings count only when the player's track ID matches this enemy's.
        if (RuntimeServices.EqualityOperator(RuntimeServices.Invoke(
                    p.myTrack, "GetTrackID", new object[0]), 
						RuntimeServices.Invoke(myTrack, "GetTrackID", 
						new object[0])))
        {
            seePlayer = true;
            lastGoodTrack = p.myTrack;
            lastGoodPos = p.transform.position;
            // States ordered before StartledAtPlayer become startled. An event origin already set
            // is kept, so Retreat returns to where the first incident began.
            if (curState < EnemyBase.EnemyState.StartledAtPlayer)
            {
				if (dialogManager != null)
				{
					dialogManager.PlaySoundEffect(SFXKey.SpottedDialog);
				}
                startledTime = 0;
                noiseOriginTrack = null;
                noiseOriginPos = Vector3.one * -100;
                if (RuntimeServices.EqualityOperator(
                        eventOriginTrack, null))
                {
                    eventOriginTrack = myTrack;
                    eventOriginPos = trackPos;
                }
                GetAlert();
                curState = EnemyBase.EnemyState.StartledAtPlayer;
            }
            else
            {
                if (curState > EnemyBase.EnemyState.Knockback)
                {
                    print("uh oh - seePlayer w/o vision?");
                }
            }
        }
        else
        {
            print("see player on other track - implement this");
        }
    }
    
    public override void HearLoudNoise(Vector3 noisePos, object noiseTrack)
    {
        // A noise counts only on the same track, and only for states ordered before
        // StartledAtRedcoat.
        if (RuntimeServices.EqualityOperator(
                RuntimeServices.Invoke(myTrack, "GetTrackID", new object[0]),
                RuntimeServices.Invoke(noiseTrack, "GetTrackID", new object[0])))
        {
            if (curState < EnemyBase.EnemyState.StartledAtRedcoat)
            {
                noiseOriginTrack = noiseTrack;
                noiseOriginPos = noisePos;
                eventOriginTrack = myTrack;
                eventOriginPos = trackPos;
                GetAlert();
                curState = EnemyBase.EnemyState.StartledAtNoise;
            }
            else
            {
                print("heard a noise but i don't care");
            }
        }
        else
        {
            print("heard a noise on another track - implement this!");
        }
    }
    
    public override void StartledAtNoise()
    {
        // Stands facing the noise until more than 1 s has passed, since the test is strictly
        // greater, then moves to Search.
        theAnim = "Startled";
        theVision = noiseOriginPos;
        hSpeed = 0;
        startledTime += Time.deltaTime;
        if (!(startledTime <= 1))
        {
            curState = EnemyBase.EnemyState.Search;
            startledTime = 0;
        }
    }
    
    public override void StartledAtRedcoat()
    {
        theAnim = "Startled";
        // Looks at the newest downed comrade. It re-anchors the event origin to its current spot
        // every frame, and after more than 1 s it starts Reviving.
        theVision = (Vector3)RuntimeServices.GetProperty(
            RuntimeServices.GetProperty(
            reviveTargets[reviveTargets.length - 1], "transform"), "position");
        hSpeed = 0;
        eventOriginPos = trackPos;
        eventOriginTrack = myTrack;
        startledTime += Time.deltaTime;
        if (!(startledTime <= 1))
        {
            curState = EnemyBase.EnemyState.Reviving;
            startledTime = 0;
        }
    }
    
    public override void StartledAtPlayer()
    {
        // Pauses 1 s looking at the last sighting. If the player is still seen it refreshes that
        // sighting, then moves to Chase.
        theAnim = "Startled";
        theVision = lastGoodPos;
        hSpeed = 0;
        if (RuntimeServices.EqualityOperator(eventOriginTrack, null))
        {
            eventOriginPos = trackPos;
            eventOriginTrack = myTrack;
        }
        startledTime += Time.deltaTime;
        if (!(startledTime < 1))
        {
            if (seePlayer)
            {
                lastGoodTrack = p.myTrack;
                lastGoodPos = p.transform.position;
            }
            curState = EnemyBase.EnemyState.Chase;
            startledTime = 0;
        }
    }
    
    public override void UnseePlayer()
    {
        // Only clears the flag; Chase notices the loss and falls back to Search.
        seePlayer = false;
        if (curState < EnemyBase.EnemyState.Retreat)
        {
            print("uh oh - lost player w/o search mode?");
        }
    }
    
    public override void Search()
    {
        // A remembered player takes priority over a remembered noise; with neither, the enemy
        // retreats.
        if (!RuntimeServices.EqualityOperator(lastGoodTrack, null))
        {
            // Runs toward the sighting only when it is on this track and more than 2 track units
            // away. Otherwise, including when the sighting is on another track, it looks around.
            if (RuntimeServices.EqualityOperator(RuntimeServices.Invoke(
                        lastGoodTrack, "GetTrackID", new object[0]),
                        RuntimeServices.Invoke(myTrack, "GetTrackID",
                        new object[0])) &&
                RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator(
                            "op_GreaterThan", RuntimeServices.Invoke(
                                typeof(Mathf), "Abs",
                                new object[]{RuntimeServices.InvokeBinaryOperator(
                        "op_Subtraction", trackPos, RuntimeServices.Invoke(
                            lastGoodTrack, "GetTAtCoords", new object[]{lastGoodPos}))}),
                                2)))
            {
                theAnim = "Run";
                hSpeed = runSpeed;
                if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator(
                            "op_GreaterThan", trackPos, RuntimeServices.Invoke(
                            lastGoodTrack, "GetTAtCoords", new object[]{lastGoodPos}))) && facingRight)
                {
                    facingChanged = true;
                    facingRight = false;
                }
                else
                {
                    if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator(
                                "op_LessThan", trackPos, RuntimeServices.Invoke(
                                lastGoodTrack, "GetTAtCoords", new object[]{lastGoodPos}))) &&
                        !facingRight)
                    {
                        facingChanged = true;
                        facingRight = true;
                    }
                    else
                    {
                    }
                }
                if (facingRight)
                {
                    theVision += transform.right;
                }
                else
                {
                    theVision -= transform.right;
                }
            }
            else
            {
                // Looks around for 5 s. searchTime mod 3 above 1.5 faces left, otherwise right:
                // 0–1.5 right, 1.5–3 left, 3–4.5 right and 4.5–5 left.
                if (!(searchTime >= 5))
                {
                    theAnim = "Sideface";
                    hSpeed = 0;
                    searchTime += Time.deltaTime;
                    if (!(searchTime % 3 <= 1.5f))
                    {
                        if (facingRight)
                        {
                            facingChanged = true;
                        }
                        else
                        {
                        }
                        facingRight = false;
                    }
                    else
                    {
                        if (!facingRight)
                        {
                            facingChanged = true;
                        }
                        else
                        {
                        }
                        facingRight = true;
                    }
                    if (facingRight)
                    {
                        theVision += transform.right;
                    }
                    else
                    {
                        theVision -= transform.right;
                    }
                    if (facingChanged)
                    {
                        // Rounding Random.value gives 0 or 1, so each flip looks either level or
                        // one unit higher.
                        yOffset = Mathf.Round(UnityEngine.Random.value);
                    }
                    theVision += Vector3.up * yOffset;
                }
                else
                {
                    StartRetreating();
                }
            }
        }
        else
        {
            if (!RuntimeServices.EqualityOperator(noiseOriginTrack, null))
            {
                // Walks toward the noise at patrol speed while more than 1 track unit away, then
                // looks around with the same 5-second timing.
                if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator(
                            "op_GreaterThan", RuntimeServices.Invoke(
                                typeof(Mathf), "Abs", new object[]
                            {RuntimeServices.InvokeBinaryOperator(
                        "op_Subtraction", trackPos, RuntimeServices.Invoke(
                            noiseOriginTrack, "GetTAtCoords", new object[]{
                                noiseOriginPos}))}),
								1)))
                {
                    theAnim = "Patrol";
                    hSpeed = patrolSpeed;
                    if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator(
                                "op_GreaterThan", trackPos, RuntimeServices.Invoke(
                        noiseOriginTrack, "GetTAtCoords", new object[]{noiseOriginPos}))))
                    {
                        if (facingRight)
                        {
                            facingChanged = true;
                        }
                        else
                        {
                        }
                        facingRight = false;
                    }
                    else
                    {
                        if (!facingRight)
                        {
                            facingChanged = true;
                        }
                        else
                        {
                        }
                        facingRight = true;
                    }
                    if (facingRight)
                    {
                        theVision += transform.right;
                    }
                    else
                    {
                        theVision -= transform.right;
                    }
                }
                else
                {
                    if (!(searchTime >= 5))
                    {
                        hSpeed = 0;
                        searchTime += Time.deltaTime;
                        theAnim = "Sideface";
                        if (!(searchTime % 3 <= 1.5f))
                        {
                            if (facingRight)
                            {
                                facingChanged = true;
                            }
                            else
                            {
                            }
                            facingRight = false;
                        }
                        else
                        {
                            if (!facingRight)
                            {
                                facingChanged = true;
                            }
                            else
                            {
                            }
                            facingRight = true;
                        }
                        if (facingRight)
                        {
                            theVision += transform.right;
                        }
                        else
                        {
                            theVision -= transform.right;
                        }
                        if (facingChanged)
                        {
                            yOffset = Mathf.Round(UnityEngine.Random.value);
                        }
                        theVision += Vector3.up * yOffset;
                    }
                    else
                    {
                        StartRetreating();
                    }
                }
            }
            else
            {
                StartRetreating();
            }
        }
        // Appends the state name to the debug text.
        thePrintout = RuntimeServices.op_Addition(thePrintout, curState);
    }
    
    public override void Chase()
    {
        theAnim = "Run";
        theVision = lastGoodPos;
        hSpeed = runSpeed;
		// Losing the player's track drops the chase into Search.
		if (RuntimeServices.EqualityOperator(RuntimeServices.Invoke(myTrack, "GetTrackID",
                    new object[0]), RuntimeServices.Invoke(p.myTrack, "GetTrackID",
                    new object[0])))
        {
            // While more than 2 track units from the last sighting, it keeps running and turns
            // toward it. lastGoodPos is not refreshed here, only by SeePlayer and
            // StartledAtPlayer.
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator(
                        "op_GreaterThan", RuntimeServices.Invoke(
                            typeof(Mathf), "Abs", new object[]
                        {RuntimeServices.InvokeBinaryOperator(
                        "op_Subtraction", trackPos, RuntimeServices.Invoke(
                            lastGoodTrack, "GetTAtCoords",
                            new object[]{lastGoodPos}))}),
							2)))
            {
                if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator(
                        "op_GreaterThan", trackPos, RuntimeServices.Invoke(
                        lastGoodTrack, "GetTAtCoords", new object[]{lastGoodPos}))))
                {
                    if (facingRight)
                    {
                        facingChanged = true;
                    }
                    else
                    {
                    }
                    facingRight = false;
                }
                else
                {
                    if (!facingRight)
                    {
                        facingChanged = true;
                    }
                    else
                    {
                    }
                    facingRight = true;
                }
            }
			else
            {
                // Once within range, a seen player is either caught if covered or punched; an
                // unseen one sends the enemy to Search.
                if (seePlayer)
                {
                    if (p.isCovered)
                    {
						if (dialogManager != null)
						{
							dialogManager.PlaySoundEffect(SFXKey.SeeBushDialog);
						}
                        // Set during the state dispatch, after the override reset, so CatchPlayer
                        // takes over from the next frame.
                        curOverride = Redcoat.AIOverride.CatchPlayer;
                        caughtAt = Time.realtimeSinceStartup;
                        caughtFrom = this.transform.position;
                        // face the correct direction
                        if (p.trackPos >= this.trackPos)
                        {
                            facingRight = true;
                        }
                        else
                        {
                            facingRight = false;
                        }
                        
                        if (!facingRight)
                        {
                            Vector3 tempVec;
                            Vector3 tempVec2;
                            tempVec = spr1.localScale;
                            tempVec.x = -spr1.localScale.y;
                            spr1.localScale = tempVec;
                            tempVec2 = spr2.localScale;
                            tempVec2.x = -spr2.localScale.y;
                            spr2.localScale = tempVec2;
                        }
                        else
                        {
                            Vector3 tempVec3;
                            Vector3 tempVec4;
                            tempVec3 = spr1.localScale;
                            tempVec3.x = spr1.localScale.y;
                            spr1.localScale = tempVec3;
                            tempVec4 = spr2.localScale;
                            tempVec4.x = spr2.localScale.y;
                            spr2.localScale = tempVec4;
                        }
                        
                        p.GotCaught();
                    }
                    else
                    {
						StartPunch();
					}
                }
                else
                {
                    curState = EnemyBase.EnemyState.Search;
                }
            }
        }
        else
        {
            curState = EnemyBase.EnemyState.Search;
        }
        // Debug ray toward the sighting, drawn only when it is on this track.
        if (!RuntimeServices.EqualityOperator(lastGoodTrack, null) && 
                RuntimeServices.EqualityOperator(
                    RuntimeServices.Invoke(lastGoodTrack, "GetTrackID", new object[0]),
                    RuntimeServices.Invoke(myTrack, "GetTrackID", new object[0])))
        {
            Debug.DrawRay(transform.position, (Vector3) 
                RuntimeServices.InvokeBinaryOperator("op_Subtraction",
                RuntimeServices.Invoke(lastGoodTrack, "ToTrack", 
                new object[]{lastGoodPos}), transform.position), Color.white);
        }
    }

    public override void CatchPlayer()
    {
        UnityRuntimeServices.Invoke(sprite, "DoAnim", new object[]
                    {anim.SetAnim("Punch")}, typeof(MonoBehaviour));
        // Lunges by (player − caughtFrom)·dt/animDuration each frame, covering the whole vector
        // over one animation length. For example, 3 units over 0.6 s is 5 units per second.
        cc.Move((p.transform.position - caughtFrom) * Time.deltaTime / anim.animDuration);
        // The player dies when the Punch animation reaches frame 6.
        if (anim.animName == "Punch" && anim.frameNum == 6)
        {
            level.PlayerDied();
            if (curState < EnemyBase.EnemyState.StartledAtPlayer && audioManager != null)
            {
                audioManager.PlaySoundEffect(SFXKey.EnemyPunch);
            }
        }
    }
    
    public override void StartRetreating()
    {
        // Hides the talk flags and resets the search timer and look height before returning to the
        // event origin.
        talkFlagL.active = false;
        talkFlagR.active = false;
        thePrintout = RuntimeServices.op_Addition(thePrintout, "1 ");
        curState = EnemyBase.EnemyState.Retreat;
        searchTime = 0;
        yOffset = 0;
    }
    
    public override void Retreat()
    {
        // Runs toward eventOriginPos until within 0.05 track units, looking the way it runs.
        if (!(Mathf.Abs(trackPos - eventOriginPos) <= 0.05f))
        {
            theAnim = "Run";
            hSpeed = runSpeed;
            if (!(trackPos <= eventOriginPos))
            {
                if (facingRight)
                {
                    facingChanged = true;
                }
                else
                {
                }
                facingRight = false;
                theVision -= transform.right;
            }
            else
            {
                if (!facingRight)
                {
                    facingChanged = true;
                }
                else
                {
                }
                facingRight = true;
                theVision += transform.right;
            }
        }
        else
        {
            // On arrival it snaps onto the track point, goes Idle and forgets every memory.
            transform.position = (Vector3) UnityRuntimeServices.Invoke(myTrack, "GetCoordsAtT",
                        new object[]{eventOriginPos}, typeof(MonoBehaviour));
            curState = EnemyBase.EnemyState.Idle;
            ForgetAll();
        }
    }
    
    public override void StartPunch()
    {
        curState = EnemyBase.EnemyState.Punch;
        punchTime = 0;
        // Calls Punch at once so the first punch frame already drives speed and animation.
        Punch();
    }
    
    public override void Punch()
    {
        theAnim = "Punch";
        theVision = lastGoodPos;
        isAttacking = true;
        // Punch timeline: −1 speed until 0.3 s, still until 0.45 s, a lunge at 7.5 until 1 s,
        // still until 1.1 s, then back to Chase.
        if (!(punchTime >= 0.3f))
        {
            hSpeed = -1;
        }
        else if (!(punchTime >= 0.45f))
        {
            hSpeed = 0;
        }
        else if (!(punchTime >= 1))
        {
            hSpeed = 7.5f;
        }
        else if (!(punchTime >= 1.1f))
        {
            hSpeed = 0;
        }
        else
        {
            punchTime = 0;
            isAttacking = false;
            curState = EnemyBase.EnemyState.Chase;
        }
        // The timer advances after the check, so each band is tested against the time at the start
        // of the frame.
        punchTime += Time.deltaTime;
    }
    
    public override void Stunned()
    {
        // Stands stunned for just over 2 s, then re-arms the punch trigger and searches.
        stunTime += Time.deltaTime;
        theAnim = "Stunned";
        hSpeed = 0;
        if (!(stunTime <= 2))
        {
            stunTime = 0;
            UnityRuntimeServices.Invoke(pt, "Activate", new object[0], typeof(MonoBehaviour));
            curState = EnemyBase.EnemyState.Search;
        }
    }
    
    public override void GetHeldUp()
    {
        // Wipes memories, disables the controller and punch trigger, and records real time; HeldUp
        // then runs its timeline from the next Update.
        ForgetAll();
        curOverride = Redcoat.AIOverride.HeldUp;
        if (cc.enabled)
        {
            cc.enabled = false;
        }
        playerInPunchRange = false;
        UnityRuntimeServices.Invoke(pt, "Deactivate", new object[0], typeof(MonoBehaviour));
        theAnim = "HeldUp";
        heldUpTime = Time.realtimeSinceStartup;
    }

    public override void HeldUp()
    {
        // Timeline in real seconds: HeldUp animation until 1 s, the frame held until 1.5 s, then
        // Takedown with its dialog, and KO queued after 2.25 s.
        curState = EnemyBase.EnemyState.HeldUp;
        hSpeed = 0;
        if (Time.realtimeSinceStartup - heldUpTime < 1) 
			theAnim = "HeldUp";
		else 
		{
	        // "nnn" makes Update skip DoAnim, holding the sprite on its current frame.
	        if (Time.realtimeSinceStartup - heldUpTime < 1.5f) 
				theAnim = "nnn";
			else
			{
		        theAnim = "Takedown";
				if (!(Time.realtimeSinceStartup - heldUpTime < 0.75f) && dialogManager != null)
				{
					dialogManager.PlaySoundEffect(SFXKey.TakedownDialog);
				}
		        if (Time.realtimeSinceStartup - heldUpTime > 2.25f)
	            {
	                curOverride = Redcoat.AIOverride.KO;
	                // After heldUpTime becomes -1 the elapsed time stays large, so later frames
	                // keep queuing KO until KO takes over.
	                heldUpTime = -1;
	            }
	        }
        }
    }
    
    public override void DefaultBehavior()
    {
        // Advances the cycle. For example, timers [2, 3] at index 0 with behaviorTime 1.9 and dt
        // 0.2 give 2.1, which becomes 0.1 at index 1, and the state becomes entry 1.
        behaviorTime += Time.deltaTime;
        if (!(behaviorTime < idleBehaviorTimers[idleBehaviorInterval]))
        {
            behaviorTime -= idleBehaviorTimers[idleBehaviorInterval];
            if (idleBehaviorInterval < Extensions.get_length(
                    idleBehaviorTimers) - 1)
            {
                idleBehaviorInterval++;
            }
            else
            {
                idleBehaviorInterval = 0;
            }
        }
        // If a long frame leaves behaviorTime past the new entry's length as well, the state is
        // not changed this frame; the next frame advances again.
        if (!(behaviorTime >= idleBehaviorTimers[idleBehaviorInterval]))
        {
            curState = idleBehaviorSet[idleBehaviorInterval];
        }
    }
    
    public override void Idle(int d)
    {
        // d of 0 stands facing forward; a negative or positive d looks left or right and faces
        // that way, with the look point shifted one unit sideways.
        hSpeed = 0;
        theVision += transform.right * d;
        if (d == 0)
        {
            theAnim = "Idle";
        }
        else
        {
            theAnim = "Sideface";
            if (d < 0)
            {
                if (facingRight)
                {
                    facingChanged = true;
                }
                else
                {
                }
                facingRight = false;
            }
            else
            {
                if (!facingRight)
                {
                    facingChanged = true;
                }
                else
                {
                }
                facingRight = true;
            }
        }
    }
    
    public override void Patrol(float dir)
    {
        // Walks at patrol speed; dir above 0 faces right, and anything else faces left.
        theAnim = "Patrol";
        hSpeed = patrolSpeed;
        theVision += transform.right * dir;
        if (!(dir <= 0))
        {
            if (!facingRight)
            {
                facingChanged = true;
            }
            else
            {
            }
            facingRight = true;
        }
        else
        {
            if (facingRight)
            {
                facingChanged = true;
            }
            else
            {
            }
            facingRight = false;
        }
    }
    
    public override void KO()
    {
        // Runs on every KO frame: it keeps the state, asks the level to respawn this redcoat
        // later, and marks it downed for comrades.
        curState = EnemyBase.EnemyState.KO;
        theAnim = "KO";
        isDowned = true;
        level.RespawnMeLater((Redcoat)GetComponent("Redcoat"));
        knockoutBirdsPlayedTime += Time.deltaTime;		
        if (!knockoutBirdsPlayed) 
		{
			// The knockout sound starts 0.2 s later through a coroutine, once per KO.
			StartCoroutine(PlaySFXAfterDelay(SFXKey.KnockoutBirds, 0.2f));
            knockoutBirdsPlayed = true;
		}
    }
    
    public override void Knockback()
    {
        // Slides backward. At 0.1 s it plays one sound and disarms the punch trigger; at 2 s it
        // re-arms the trigger and resumes Chase.
        hSpeed = -6f;
        knockbackTime += Time.deltaTime;
        if (!knockbackPlayed && !(knockbackTime < 0.1f))
        {
            if (audioManager != null)
            {
                audioManager.PlaySoundEffect(SFXKey.KnockbackA);
            }
            knockbackPlayed = true;
            UnityRuntimeServices.Invoke(pt, "Deactivate", new object[0], typeof(MonoBehaviour));
        }
        if (!(knockbackTime < 2f))
        {
            knockbackTime = 0;
            curState = EnemyBase.EnemyState.Chase;
            knockbackPlayed = false;
            UnityRuntimeServices.Invoke(pt, "Activate", new object[0], typeof(MonoBehaviour));
        }
    }
    
    public override void SetSpawnInfo(int i, float t)
    {
        // Only the track parameter is stored; i is not read.
        trackPos = t;
    }
    
    public override void EnterOtherTrack(object trackObject)
    {
        // Records a track other than its own and enables turning; the same track is ignored.
        if (!RuntimeServices.EqualityOperator(myTrack, 
                    RuntimeServices.Invoke(trackObject, "GetComponent",
                    new object[]{typeof(MonoBehaviour)})))
        {
            otherTrack = UnityRuntimeServices.Invoke(trackObject, "GetComponent", new object[]
                {typeof(MonoBehaviour)}, typeof(MonoBehaviour));
            turnEnabled = true;
        }
    }
    
    public override void ExitOtherTrack()
    {
        otherTrack = null;
        turnEnabled = false;
    }
    
    public override float GetTrackPos()
    {
        return trackPos;
    }
    
    public override void GetStunned()
    {
        // Keeps any existing event origin, otherwise anchors it here; the Stunned override then
        // switches the state on the next Update.
        if (RuntimeServices.EqualityOperator(eventOriginTrack, null))
        {
            eventOriginTrack = myTrack;
            eventOriginPos = trackPos;
        }
        curOverride = Redcoat.AIOverride.Stunned;
        UnityRuntimeServices.Invoke(pt, "Deactivate", new object[0], typeof(MonoBehaviour));
    }
    
    public override void SetVision()
    {
        vision.active = true;
		// Tint priority: the chase colour for states between StartledAtRedcoat and Stunned or
		// whenever the player is seen, then the search colour, then the idle colour for states
		// before Retreat, otherwise invisible.
		if ((curState > EnemyBase.EnemyState.StartledAtRedcoat && curState < EnemyBase.EnemyState.Stunned) || seePlayer)
        {
            vision.renderer.material.SetColor("_TintColor", visionColorChaseOn);
        }
		else
        {
			if ((curState >= EnemyBase.EnemyState.Search && curState < EnemyBase.EnemyState.StartledAtPlayer) || (alert && curState < EnemyBase.EnemyState.KO))
            {
                vision.renderer.material.SetColor("_TintColor", visionColorSearchOn);
            }
			else
            {
				if (curState < EnemyBase.EnemyState.Retreat)
                {
                    vision.renderer.material.SetColor("_TintColor", visionColorIdleOn);
                }
                else
                {
                    vision.renderer.material.SetColor("_TintColor", visionColorOff);
                }
            }
        }
        
        // Hashtable.Add throws on a key that is already present, so the table is filled fresh here
        // and cleared at the end.
        ht.Add("looptype", "none");
        if (seePlayer)
        {
            // While the player is seen, it looks at the player's position raised by half the
            // controller height.
            theVision = p.transform.position + (Vector3.up * (cc.height / 2));
        }
        // Tween time is 0 (instant) while seeing, 0.375 s linear while alert, and otherwise 1 s
        // eased.
        if (seePlayer)
        {
            ht.Add("time", 0);
            ht.Add("easetype", "linear");
        }
        else if (alert)
        {
            ht.Add("time", 0.375f);
            ht.Add("easetype", "linear");
        }
        else
        {
            ht.Add("time", 1);
            ht.Add("easetype", "easeInOutQuad");
        }
        // The tween is named after the state. A new LookTo starts only if none is running or the
        // running one has another name, so within one state the current tween finishes before a
        // new target is picked up.
        ht.Add("name", curState.ToString());
        ht.Add("looktarget", theVision);
        lastVision = theVision;
        thePrintout = RuntimeServices.op_Addition(thePrintout, 
            RuntimeServices.op_Addition(RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(RuntimeServices.op_Addition(
                    RuntimeServices.op_Addition(":", theVision.x), " "), 
                    theVision.y), " "), theVision.z));
        if (iTween.Count(vision) == 0)
        {
            iTween.LookTo(vision, ht);
        }
        else
        {
            if (!RuntimeServices.EqualityOperator(
                    RuntimeServices.GetProperty(vision.GetComponent("iTween"), "_name"),
                    ht["name"]))
            {
                iTween.LookTo(vision, ht);
            }
        }
        ht.Clear();
    }
    
    public override void StartActing(Hashtable sc)
    {
        // Cutscene control disarms the punch; StopActing restores normal control and re-arms it.
        curOverride = Redcoat.AIOverride.Cutscene;
        cutsceneActorInfo = sc;
        UnityRuntimeServices.Invoke(pt, "Deactivate", new object[0], typeof(MonoBehaviour));
    }
    
    public override void StopActing()
    {
        curOverride = Redcoat.AIOverride.Off;
        UnityRuntimeServices.Invoke(pt, "Activate", new object[0], typeof(MonoBehaviour));
    }
    
    public override void Act()
    {
        // A "state" entry is sent with SendMessage as a method name to this object's components,
        // and the other keys are then ignored.
        if (cutsceneActorInfo.ContainsKey("state"))
        {
            object stateName = cutsceneActorInfo["state"];
            if (!(stateName is string))
                stateName = RuntimeServices.Coerce(stateName, typeof(string));
            SendMessage((string) stateName);
        }
        else
        {
            if (cutsceneActorInfo.ContainsKey("anim"))
            {
                object newAnim = cutsceneActorInfo["anim"];
                if (!(newAnim is string))
                    newAnim = RuntimeServices.Coerce(newAnim, typeof(string));
                theAnim = (string) newAnim;
            }
            if (cutsceneActorInfo.ContainsKey("hSpeed"))
                hSpeed = RuntimeServices.UnboxSingle(cutsceneActorInfo["hSpeed"]);
            if (cutsceneActorInfo.ContainsKey("ySpeed"))
                ySpeed = RuntimeServices.UnboxSingle(cutsceneActorInfo["ySpeed"]);
            if (cutsceneActorInfo.ContainsKey("facing"))
            {
                // A facing value below 0 faces left; anything else faces right.
                if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator(
                            "op_LessThan", cutsceneActorInfo["facing"], 0)))
                {
                    if (facingRight)
                    {
                        facingChanged = true;
                    }
                    else
                    {
                    }
                    facingRight = false;
                }
                else
                {
                    if (!facingRight)
                    {
                        facingChanged = true;
                    }
                    else
                    {
                    }
                    facingRight = true;
                }
            }
            if (cutsceneActorInfo.ContainsKey("vision"))
                theVision = (Vector3) cutsceneActorInfo["vision"];
            else
            {
                theVision = lastVision;
            }
        }
        // Act does its own Move, SetVision and animation because Update returns early during a
        // cutscene.
        Move();
        SetVision();
        UnityRuntimeServices.Invoke(sprite, "DoAnim", new object[]{anim.SetAnim(theAnim)},
                    typeof(MonoBehaviour));
    }
    
    public override void SetState(int state)
    {
        // Casts the integer straight to the enemy state enum.
        curState = (EnemyState)state;
    }
    
    public override bool SamePos(Vector3 a, Vector3 b)
    {
        // Compares component by component with Mathf.Approximately rather than exact equality.
        return Mathf.Approximately(a.x, b.x) 
			&& Mathf.Approximately(a.y, b.y) 
			&& Mathf.Approximately(a.z, b.z);
    }
    
    public override bool IsDowned()
    {
        return isDowned;
    }
    
    public override void ForgetEvent()
    {
        // Sentinels: a null track and a parameter of -100 mark that no memory is held.
        eventOriginTrack = null;
        eventOriginPos = -100;
    }
    
    public override void ForgetNoise()
    {
        noiseOriginPos = Vector3.one * -100;
        noiseOriginTrack = null;
    }
    
    public override void ForgetPlayer()
    {
        lastGoodPos = Vector3.one * -100;
        lastGoodTrack = null;
    }
    
    public override void ForgetRedcoats()
    {
        reviveTargets.Clear();
    }
    
    public override void ForgetAll()
    {
        ForgetEvent();
        ForgetNoise();
        ForgetPlayer();
        ForgetRedcoats();
    }
    
    /// <summary>
    /// Sets the local z of both sprite children to f.
    /// </summary>
    public override void SetDepth(float f)
    {
        Vector3 tempVec = transform.Find("RedcoatSprites1").localPosition;
        Vector3 tempVec2;
        tempVec.z = f;
        transform.Find("RedcoatSprites1").localPosition = tempVec;
        tempVec2 = transform.Find("RedcoatSprites2").localPosition;
        tempVec2.z = f;
        transform.Find("RedcoatSprites2").localPosition = tempVec2;
    }
    
    public override void PlayerInPunchRange()
    {
        // Touching the player during a punch kills them; otherwise it only records that the player
        // is in range.
        if (isAttacking)
        {
            if (!level.playerIsDead && audioManager != null)
            {
                audioManager.PlaySoundEffect(SFXKey.EnemyPunch);
            }
            level.PlayerDied();
        }
        else
        {
            playerInPunchRange = true;
        }
    }
    
    public override void PlayerOutPunchRange()
    {
        if (playerInPunchRange)
        {
            playerInPunchRange = false;
        }
        else
        {
            print("wtf pOutRange false?");
        }
    }
    
    public override void Freeze()
    {
        // Stops iTweens on this object and its children, pauses the sprite, disables the
        // controller, wipes memories and disarms the punch.
        iTween.Stop(gameObject, true);
        UnityRuntimeServices.Invoke(sprite, "PauseAnim", new object[0], typeof(MonoBehaviour));
        freezeTime = Time.realtimeSinceStartup;
        curState = EnemyBase.EnemyState.Frozen;
        curOverride = Redcoat.AIOverride.Frozen;
        if (cc.enabled)
        {
            cc.enabled = false;
        }
        ForgetAll();
        isFrozen = true;
        UnityRuntimeServices.Invoke(pt, "Deactivate", new object[0], typeof(MonoBehaviour));
    }
    
    public override void Frozen()
    {
        // Holds the sprite paused; after one real second it unpauses it and queues the knockdown.
        hSpeed = 0;
        UnityRuntimeServices.Invoke(sprite, "PauseAnim", new object[0], typeof(MonoBehaviour));
        if (!(Time.realtimeSinceStartup - freezeTime < 1))
        {
            UnityRuntimeServices.Invoke(sprite, "UnpauseAnim", new object[0], 
                typeof(MonoBehaviour));
            curOverride = Redcoat.AIOverride.Knockdown;
        }
    }
    
    public override void GetKnockedDown()
    {
        // Plays Takedown and records real time; Knockdown queues KO 0.75 s later.
        ForgetAll();
        curState = EnemyBase.EnemyState.Knockdown;
        theAnim = "Takedown";
        knockdownTime = Time.realtimeSinceStartup;
        UnityRuntimeServices.Invoke(pt, "Deactivate", new object[0], typeof(MonoBehaviour));
    }
    
    public override void Knockdown()
    {
        theAnim = "Takedown";
        curState = EnemyBase.EnemyState.Knockdown;
        hSpeed = 0;
        if (!(Time.realtimeSinceStartup - knockdownTime < 0.75f))
        {
            curOverride = Redcoat.AIOverride.KO;
        }
    }
	
	public override IEnumerator PlaySFXAfterDelay(SFXKey sfxKey, float s)
    {
        // Waits s seconds of scaled time before playing the effect, if an audio manager exists.
        yield return new WaitForSeconds(s);
		if (audioManager != null)
		{
			audioManager.PlaySoundEffect(sfxKey);
		}
    }
}
