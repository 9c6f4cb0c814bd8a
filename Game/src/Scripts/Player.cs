/*
 * Adds track-based movement and player state on top of PlatformerController. It keeps the track
 * the player stands on and one it can switch to, recomputes the position along the track every
 * frame, and reduces many movement flags to one state number. It also handles spawning at the
 * level's checkpoint, dying, being caught, winning and cutscene control; each of these stops input
 * and motion through Halt. Many properties only read, or write through to, the movement and jump
 * objects.
 */
using System.Collections;
using UnityEngine;

// The "Player" component: PlatformerController under its newer name, with the members the newer scripts use.
public class Player : PlatformerController
{
	public object myTrack;
	public float trackPos;
	public object otherTrack;
	public myOverride curOverride;
	public bool justSpawned, doneDying, gotCaught;
	public Redcoat frontHitboxTarget;

	// HUD-only: nothing sets these.
	public bool turnObstacle;
	public float peekDir;
	public object interactTarget, coverPointUpTar, coverPointLeftTar, coverPointRightTar;

	private LevelStateController level;
	private CharacterController cc;

	public bool isHanging => movement.isHanging;
	public bool isSlamming => movement.isSlamming;
	public float v => movement.verticalSpeed;
	public int jumpCount => jump.numberOfJumps;
	public bool canTakedown { get => movement.canTakedown; set => movement.canTakedown = value; }
	public GameObject takedownVictim { get => movement.takedownVictim; set => movement.takedownVictim = value; }
	public bool turnEnabled => movement.turnEnable;
	public bool isCovered => movement.isInStealth;
	public bool canUncover => movement.isInStealth;
	public bool inCoverPoint => movement.isInStealth;
	public Vector3 coverGoalVector => movement.stealthVector;
	public bool isDoingCoverTakedown => movement.takingDown;
	public bool canCoverTakedown => movement.canTakedown && movement.isInStealth;
	public bool canSideTakedown => movement.canTakedown && !movement.isInStealth;
	public bool isUncovering => movement.isCovering;
	public bool frontAbility => characterID < 3;
	/// <summary>
	/// Setting true only turns input back on; setting false also zeroes speed and air velocity
	/// through Halt.
	/// </summary>
	public bool playerControl { get => canControl; set { if (value) canControl = true; else Halt(); } }

	public int curState
	{
		// Checks run in priority order, so the first match wins. A player hanging in the air
		// reports hanging, not falling, and a player in cover reports covered even while
		// crouching.
		get
		{
			string animName = ((AnimationController) anim).animName ?? string.Empty;
			if (curOverride == myOverride.dead) return (int) myState.dead;
			if (curOverride == myOverride.cutscene) return (int) myState.cutscene;
			if (movement.isBeingHit) return (int) myState.hitstun;
			if (movement.takingDown) return (int) myState.doing_coverTakedown;
			if (movement.isCovering) return (int) myState.covering;
			if (movement.isInStealth) return (int) myState.covered;
			if (movement.isSwiping) return (int) myState.swiping;
			if (movement.isKicking) return (int) myState.kicking;
			if (movement.isSlamming) return (int) myState.slamming;
			if (movement.isTackling) return (int) myState.tackling;
			if (movement.isCharging) return (int) myState.charging;
			if (movement.isPullingUp) return (int) myState.hanging_pullup;
			if (movement.isGrappling) return (int) myState.grappling;
			if (movement.isHanging) return (int) myState.hanging;
			// While airborne, a positive vertical speed means jumping; zero or negative means
			// falling.
			if (!cc.isGrounded) return (int) (movement.verticalSpeed > 0 ? myState.jumping : myState.falling);
			if (animName.EndsWith("Landing")) return (int) myState.landing;
			if (movement.isCrawling) return (int) myState.crawling;
			if (animName.EndsWith("CrouchIdle")) return (int) myState.crouching_idle;
			if (movement.isCrouching) return (int) myState.crouching;
			if (movement.isMoving && movement.speed != 0) return (int) myState.running;
			return (int) myState.idle;
		}
	}

	public override void Awake()
	{
		level = (LevelStateController) Camera.main.GetComponent("LevelStateController");
		cc = (CharacterController) GetComponent(typeof(CharacterController));
		base.Awake();
	}

	public override void Update()
	{
		// Pausing is refused once the player is dead.
		if (Input.GetButtonDown("Cancel") && !level.playerIsDead)
		{
			level.TogglePause();
		}
		// Any override turns input off for the frame, so the track switch below cannot happen
		// during death, cutscenes or victory.
		if (curOverride != myOverride.none)
		{
			canControl = false;
		}
		else if (Input.GetButtonDown("Interact") && otherTrack != null && canControl && cc.isGrounded && !movement.isInStealth && !(movement.stealthEnable1 && movement.stealthEnable2))
		{
			// Swaps the two tracks, unregistering from the old one and registering on the new, so
			// pressing Interact again switches back.
			object t = myTrack;
			((dynamic) myTrack).Unregister(gameObject);
			myTrack = otherTrack;
			otherTrack = t;
			((dynamic) myTrack).Register(gameObject);
		}

		base.Update();

		// Runs after base.Update, so trackPos reflects this frame's movement.
		if (myTrack != null)
		{
			trackPos = ((dynamic) myTrack).GetTAtCoords(transform.position);
		}
		if (canControl && movement.isMoving)
		{
			justSpawned = false;
		}
	}

	public override void SnapToZone()
	{
		if (movement.primaryZoneName != string.Empty)
		{
			base.SnapToZone();
		}
		else if (myTrack != null)
		{
			Vector3 f = ((dynamic) myTrack).GetForwardDir();
			// Turns the player to face along the track: a forward direction of (1, 0, 0) gives a y
			// angle of 360, and (0, 0, 1) gives 270.
			movement.primaryZoneInfo[0] = new Vector3(0, 360 - Mathf.Atan2(f.z, f.x) * Mathf.Rad2Deg, 0);
			movement.primaryZoneInfo[1] = f;
			transform.position = ((dynamic) myTrack).ToTrack(transform.position);

			// In settled cover, the cover offset is added after snapping, keeping the player off
			// the track line.
			if (movement.isInStealth && !movement.isCovering)
			{
				transform.position += movement.stealthVector;
			}
		}
	}

	public virtual void EnterOtherTrack(GameObject g)
	{
		// Uses the first MonoBehaviour on the object as the track.
		object t = g.GetComponent(typeof(MonoBehaviour));
		if (myTrack == null)
		{
			myTrack = t;
			((dynamic) myTrack).Register(gameObject);
		}
		else if (t != myTrack)
		{
			otherTrack = t;
		}
	}

	public virtual void ExitOtherTrack() => otherTrack = null;

	public override void Spawn()
	{
		base.Spawn();
		// A checkpoint at the origin or at (-100, -100, -100) counts as none, so the player keeps
		// its base spawn position and track.
		if (level != null && !SamePos(level.checkpoint, Vector3.zero) && !SamePos(level.checkpoint, Vector3.one * -100))
		{
			transform.position = level.checkpoint;
			myTrack = level.checkpointTrack;
		}
		if (myTrack != null)
		{
			((dynamic) myTrack).Register(gameObject);
		}
		curOverride = myOverride.none;
		doneDying = false;
		gotCaught = false;
		justSpawned = true;
		movement.isMoving = false;
	}

	public override void OnDeath()
	{
		if (curOverride == myOverride.dead) return;
		curOverride = myOverride.dead;
		Halt();
		SetAnim("Hit");
		// The level is told only if it does not already know, so PlayerDied is not called twice.
		if (!level.playerIsDead)
		{
			level.PlayerDied();
		}
		StartCoroutine(Dying());
	}

	private IEnumerator Dying()
	{
		float t = ((AnimationController) anim).animDuration;
		// Waits for the animation's duration, or 1.5 s if that is zero or less, then sets
		// doneDying.
		yield return new WaitForSeconds(t > 0 ? t : 1.5f);
		doneDying = true;
	}

	public virtual void GotCaught()
	{
		gotCaught = true;
		Halt();
	}

	public virtual void Win()
	{
		curOverride = myOverride.victory;
		Halt();
	}

	public virtual void StartHanging(GameObject hanger) => StartHanging(hanger.transform.position.y, transform.Find("HangingTrigger").position.y);

	public virtual void GetFrontHitboxTarget(Component r)
	{
		frontHitboxTarget = (Redcoat) r;
		frontHitboxTarget.inSlamRange = true;
	}

	public virtual void RemoveFrontHitboxTarget(Component r)
	{
		((Redcoat) r).inSlamRange = false;
		// The slam range is cleared on every Redcoat that leaves, but the front target is cleared
		// only when that Redcoat leaves.
		if (frontHitboxTarget == r)
		{
			frontHitboxTarget = null;
		}
	}

	public virtual bool SamePos(Vector3 a, Vector3 b) => Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y) && Mathf.Approximately(a.z, b.z);

	public virtual void StartActing(Hashtable h)
	{
		curOverride = myOverride.cutscene;
		Halt();
		// Plays the cue's "state" entry, falling back to "anim" when "state" is missing or null.
		SetAnim((string) (h["state"] ?? h["anim"]));
	}

	public virtual void StopActing()
	{
		curOverride = myOverride.none;
		canControl = true;
	}

	private void Halt()
	{
		canControl = false;
		movement.speed = 0;
		movement.inAirVelocity = Vector3.zero;
	}
}
