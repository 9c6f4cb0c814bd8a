/*
 * Drives a player character each frame from input, timed actions and zone data. Update first has
 * UpdateSmoothedMovementDirection read input and run at most one active action, which sets speed,
 * direction, inAirVelocity and an animation name in theAnim. Update then plays that animation,
 * applies gravity, moves the CharacterController and snaps the position to the current zone. Timed
 * actions share movement.actionTime and canControl: each Perform method runs once per frame while
 * its flag is set, adds deltaTime, and hands control back and zeroes the timer when its duration
 * passes. Awake must run before Spawn, because Spawn uses the player state and size data that
 * Awake sets up.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("2D Platformer/Platformer Controller")]
public class PlatformerController : MonoBehaviour
{
	/// <summary>
	/// When false, horizontal input is forced to zero and the item, action, jump and walk branches
	/// are skipped; each timed action clears it while running and sets it again when its timer
	/// ends.
	/// </summary>
	public bool canControl = true;

	public Transform spawnPoint;

	/// <summary>
	/// Indexes hitstunTime and controllerBaseSize, which have four entries each, so it must be 0 to
	/// 3; it also chooses the Action ability, the landing animation name and the hitbox enabled in
	/// Start.
	/// </summary>
	public int characterID;

	[HideInInspector]
	public AudioManager audioManager;

	public PlatformerControllerMovement movement;

	public PlatformerControllerJumping jump;

	private CharacterController controller;

	/// <summary>
	/// Typed dynamic because the component is fetched by string name, so calls such as GetCurAnim
	/// bind at run time and fail only when they run.
	/// </summary>
	private dynamic sprite;

	private object sprites;

	private object myCamera;

	private dynamic myPlayerState;

	private dynamic myCameraC;

	/// <summary>
	/// Animation chosen during the current frame; cleared at the start of
	/// UpdateSmoothedMovementDirection and applied by Update only when not empty.
	/// </summary>
	private string theAnim;

	/// <summary>
	/// Fetched in Awake from the main camera's "LevelStateController" component; SlamNearbyAI and
	/// PerformSlide read the enemy list through it.
	/// </summary>
	private dynamic l;

	public Rigidbody ball;

	public object anim;

	public virtual void Awake()
	{
		print(characterID + " Success");

		// A "CharacterID" object in the scene overrides the inspector value; without one, the
		// serialized characterID is kept.
		if (GameObject.Find("CharacterID") != null)
		{
			characterID = (int) ((dynamic) GameObject.Find("CharacterID").GetComponent("charaSelectID")).characterID;
		}
		else
		{
			print("failed to load selected character - loading from inspector");
		}

		movement.direction = transform.TransformDirection(Vector3.forward);
		controller = (CharacterController) GetComponent(typeof(CharacterController));
		sprite = GetComponent("SuperSprite");
		myPlayerState = ((dynamic) GetComponent("PlayerStateController")).myPlayer;
		myCamera = Camera.main;
		myCameraC = (Camera.main.GetComponent("CameraController"));
		// The zone arrays are sized before any zone is entered so that SnapToZone and the zone
		// checks can index them; the empty primary name lets AddZone treat the first zone as
		// primary.
		movement.primaryZoneInfo = new Vector3[10];
		movement.primaryZoneName = string.Empty;
		movement.secondaryZoneInfo = new Vector3[10];
		movement.secondaryZoneName = string.Empty;
		anim = GetComponent("AnimationController");
		// Seconds of hitstun for each characterID, compared against actionTime in Hitstun.
		movement.hitstunTime = new float[4];
		movement.hitstunTime[0] = 0.75f;
		movement.hitstunTime[1] = 0.75f;
		movement.hitstunTime[2] = 0.5f;
		movement.hitstunTime[3] = 1.0f;
		movement.blinkInterval = 0.4f;
		movement.blinkFlag = 1;
		// One entry per characterID; SetControllerSize uses x as the capsule center height, y as
		// the radius and z as the height.
		movement.controllerBaseSize = new Vector3[4];
		movement.controllerBaseSize[0] = new Vector3(0.72695994f, 0.38531446f, 1.4770387f);
		movement.controllerBaseSize[1] = new Vector3(0.72695994f, 0.35962683f, 1.4770387f);
		movement.controllerBaseSize[2] = new Vector3(0.93246096f, 0.5137526f, 1.7981341f);
		movement.controllerBaseSize[3] = new Vector3(0.65503454f, 0.30825156f, 1.2843815f);
		movement.controllerCrouchSize = new Vector3(0.39815825f, 0.36772484f, 0.9170484f);
		l = ((myCamera as Component).GetComponent("LevelStateController"));
		// The AudioManager is optional; when none exists among the children, audioManager stays
		// null and the landing sound is skipped.
		AudioManager audio = (AudioManager) gameObject.GetComponentInChildren(typeof(AudioManager));
		if (audio != null)
		{
			audioManager = audio;
			audioManager.SetPlayerCharacterActorByCharacterID(this.characterID);
			audioManager.Init();
		}
		// The standing capsule size is set before Spawn places the character at the spawn point.
		SetControllerSize(false);
		Spawn();
	}

	/// <summary>
	/// Enables one ability hitbox child for characters 1 to 3; character 0 enables none, and a
	/// missing child makes the gameObject access throw.
	/// </summary>
	public virtual void Start()
	{
		if (characterID == 1)
		{
			(transform.Find("Hitbox_Slide")).gameObject.active = true;
		}
		else if (characterID == 2)
		{
			(transform.Find("Hitbox_Charge")).gameObject.active = true;
		}
		else if (characterID == 3)
		{
			(transform.Find("InvTakedownTrigger")).gameObject.active = true;
		}
	}

	/// <summary>
	/// Zeroes motion, restores HP through the player state, moves the character to spawnPoint,
	/// faces it along +X and clears the stance and stealth flags.
	/// </summary>
	public virtual void Spawn()
	{
		movement.verticalSpeed = 0;
		movement.speed = 0;
		myPlayerState.ResetHP();
		transform.position = spawnPoint.position;
		movement.curDir = new Vector3(1, 0, 0);
		movement.isIdle = true;
		movement.isCrouching = false;
		movement.isCrawling = false;
		movement.isHanging = false;
		movement.canDropThrough = false;
		movement.canSidle = false;
		movement.isInStealth = false;
		movement.stealthEnable1 = false;
		movement.stealthEnable2 = false;
		movement.turnEnable = false;
		movement.turnFlag = false;
		canControl = true;
	}

	public virtual void OnDeath()
	{
		print("Spawning...");
		canControl = false;
		Spawn();
	}

	/// <summary>
	/// Stores a cover offset only when one stealth trigger fires while the flag for the other is
	/// already set. The offset is the negated projection, onto local forward, of the vector from
	/// pos to the "Sprites" object, times 1.05. For example, Sprites at z=2, pos at z=0 and forward
	/// +Z give (0,0,-2.1).
	/// </summary>
	public virtual void TryStealthUpdate(int stealthTrigger, Vector3 pos)
	{
		if (!movement.isInStealth)
		{
			if ((stealthTrigger == 1 && movement.stealthEnable2) || (stealthTrigger == 2 && movement.stealthEnable1))
			{
				movement.stealthVector = -Vector3.Project(GameObject.Find("Sprites").transform.position - pos, transform.TransformDirection(Vector3.forward)) * 1.05f;
			}
		}
	}

	/// <summary>
	/// Starts cover for one frame here; later frames continue it through the isCovering branch of
	/// UpdateSmoothedMovementDirection. The same StealthZoom call is made on entering and on
	/// leaving stealth.
	/// </summary>
	public virtual void Stealth()
	{
		movement.isInStealth = true;
		myCameraC.StealthZoom();
		theAnim = "Cover";
		PerformCover();
	}

	public virtual void Unstealth()
	{
		movement.isInStealth = false;
		myCameraC.StealthZoom();
	}

	/// <summary>
	/// Each crouched call also raises the transform by 0.096 units, and the crouch branch of
	/// UpdateSmoothedMovementDirection calls it every frame while crouching; the standing sizes
	/// come from the current characterID entry.
	/// </summary>
	public virtual void SetControllerSize(bool crouched)
	{
		if (crouched)
		{
			Vector3 newCenter = controller.center;
			newCenter.y = movement.controllerCrouchSize.x;
			controller.center = newCenter;
			controller.radius = movement.controllerCrouchSize.y;
			controller.height = movement.controllerCrouchSize.z;

			Vector3 newPosition = transform.position;
			newPosition.y = transform.position.y + 0.096f;
			transform.position = newPosition;
		}
		else
		{
			Vector3 newCenter = controller.center;
			newCenter.y = movement.controllerBaseSize[characterID].x;
			controller.center = newCenter;
			controller.radius = movement.controllerBaseSize[characterID].y;
			controller.height = movement.controllerBaseSize[characterID].z;
		}
	}

	/// <summary>
	/// Each frame moves by stealthVector times deltaTime/0.4, so about 0.4 s of frames adds up to
	/// the whole vector; at 60 fps that is about 24 steps of one twenty-fourth each. Update skips
	/// SnapToZone while isCovering, so this motion is not snapped away.
	/// </summary>
	public virtual void PerformCover()
	{
		theAnim = "Cover";
		canControl = false;
		movement.actionTime += Time.deltaTime;
		movement.isCovering = true;
		movement.speed = 0;
		transform.position += movement.stealthVector * (Time.deltaTime / 0.4f);

		if (movement.actionTime > 0.4f)
		{
			movement.actionTime = 0;
			canControl = true;
			movement.isCovering = false;
		}
	}

	/// <summary>
	/// Skips the call when that animation is already current, so it is not restarted, and while the
	/// sprite is hidden during the blink.
	/// </summary>
	public virtual void SetAnim(string animName)
	{
		if ((sprite.GetCurAnim().name != animName) && (!sprite.IsHidden()))
		{
			((dynamic) anim).SetAnim(animName);
		}
	}

	/// <summary>
	/// Shakes the camera for 0.75 s through iTween's hashtable arguments. The loop bound comes from
	/// the AISpawnLocations entry at level id minus 3, and the same index is used on AIEnemyList;
	/// for example, level id 3 reads AISpawnLocations[0]. Setting slammed stops PerformSlam from
	/// calling this again before the landing finishes.
	/// </summary>
	public virtual void SlamNearbyAI()
	{
		GameObject cam = GameObject.Find("Main Camera");
		Hashtable shakeParams = new Hashtable();
		shakeParams.Add("amount", new Vector3(0.75f, 0.75f, 0.75f));
		shakeParams.Add("time", 0.75f);
		iTween.ShakePosition(cam, shakeParams);

		for (int i = 0; i < l.AISpawnLocations[l.GetLevelID() - 3].length; i++)
		{
			print(l.AIEnemyList[i].gameObject.GetComponent("AIController").inSlamRange);
			if (l.AIEnemyList[i].gameObject.GetComponent("AIController").inSlamRange)
			{
				l.AIEnemyList[i].gameObject.GetComponent("AIController").GetSlammed();
			}
		}

		movement.slammed = true;
	}

	/// <summary>
	/// Runs in two phases: in the air, horizontal motion stops and gravity rises to 150 for a fast
	/// drop; once grounded, nearby AI is slammed once, gravity returns to 50, and a 0.6 s recovery
	/// follows.
	/// </summary>
	public virtual void PerformSlam()
	{
		if (!controller.isGrounded)
		{
			movement.isSlamming = true;
			theAnim = "Slam1";
			movement.speed = 0;
			movement.inAirVelocity = Vector3.zero;
			movement.gravity = 150f;
			canControl = false;
		}
		else
		{
			if (!movement.slammed)
			{
				SlamNearbyAI();
			}
			movement.isSlamming = true;
			movement.gravity = 50f;
			canControl = false;
			movement.speed = 0;
			theAnim = "Slam2";
			movement.actionTime += Time.deltaTime;

			if (movement.actionTime > 0.6f)
			{
				canControl = true;
				movement.isSlamming = false;
				movement.slammed = false;
				movement.actionTime = 0;
			}
		}
	}

	public virtual void PerformTackle()
	{
		movement.isTackling = true;
		canControl = false;
		theAnim = "Tackle";
		movement.speed = 0;
		movement.actionTime += Time.deltaTime;

		if (movement.actionTime > 0.6f)
		{
			movement.isTackling = false;
			canControl = true;
			movement.actionTime = 0;
		}
	}

	/// <summary>
	/// Holds speed 12 along the current direction for 0.7 s, then drops it to 6.
	/// </summary>
	public virtual void PerformCharge()
	{
		movement.speed = 12;
		movement.isCharging = true;
		canControl = false;
		theAnim = "Charge";
		movement.actionTime += Time.deltaTime;

		if ((movement.actionTime > 0.7f) && movement.isCharging)
		{
			movement.isCharging = false;
			movement.actionTime = 0;
			canControl = true;
			movement.speed = 6;
		}
	}

	/// <summary>
	/// Keeps the character crouched for 0.533 s; at the end, crouching continues only if Crouch is
	/// still held.
	/// </summary>
	public virtual void PerformKick()
	{
		movement.isCrouching = true;
		movement.isKicking = true;
		canControl = false;
		theAnim = "Kick";
		movement.speed = 0;
		movement.actionTime += Time.deltaTime;

		if (movement.actionTime >= 0.533f)
		{
			movement.isKicking = false;
			movement.hasKicked = false;
			if (!(Input.GetButton("Crouch")))
			{
				movement.isCrouching = false;
			}
			movement.actionTime = 0;
			theAnim = "CrouchIdle";
			canControl = true;
		}
	}

	/// <summary>
	/// Does not change speed, so the slide keeps the running speed for 1 s; at the end it clears
	/// hasBeenSlid on each listed enemy so they can be slid into again.
	/// </summary>
	public virtual void PerformSlide()
	{
		movement.isSliding = true;
		canControl = false;
		theAnim = "Slide";
		movement.actionTime += Time.deltaTime;

		if (movement.actionTime >= 1)
		{
			canControl = true;
			movement.isSliding = false;
			movement.actionTime = 0;

			for (int i = 0; i < l.AISpawnLocations[l.GetLevelID() - 3].length; i++)
			{
				if (l.AIEnemyList[i].gameObject.GetComponent("AIController").hasBeenSlid)
				{
					l.AIEnemyList[i].gameObject.GetComponent("AIController").hasBeenSlid = false;
				}
			}
		}
	}

	public virtual void PerformTakedown()
	{
		canControl = false;
		theAnim = "Takedown";
		movement.actionTime += Time.deltaTime;

		if (movement.actionTime > 1.25f)
		{
			movement.takingDown = false;
			movement.actionTime = 0;
			canControl = true;
		}
	}

	public virtual void PerformSwipe()
	{
		theAnim = "Swipe";
		movement.actionTime += Time.deltaTime;
		movement.isSwiping = true;
		movement.speed = 0;
		canControl = false;

		if (movement.actionTime > 0.5f)
		{
			movement.actionTime = 0;
			movement.isSwiping = false;
			movement.hasSwiped = false;
			canControl = true;
		}
	}

	/// <summary>
	/// For the first 0.3 s, each frame moves down by the vertical gap to the victim times
	/// deltaTime; for example, a 2-unit gap at dt 0.02 moves 0.04. The action ends after 1 s.
	/// </summary>
	public virtual void PerformInvTakedown()
	{
		theAnim = "Takedown";
		movement.actionTime += Time.deltaTime;
		movement.takingDown = true;
		movement.speed = 0;
		canControl = false;

		if (movement.actionTime < 0.3f)
		{
			Vector3 newPos = transform.position;
			newPos.y = transform.position.y - Mathf.Abs(transform.position.y - movement.takedownVictim.transform.position.y) * Time.deltaTime;

			transform.position = newPos;
		}
		if (movement.actionTime > 1f)
		{
			movement.takingDown = false;
			movement.actionTime = 0;
			canControl = true;
		}

	}

	/// <summary>
	/// For the first 0.35 s, each frame closes 0.35×deltaTime of the remaining gap to grapplePoint;
	/// for example, a 10-unit gap at dt 0.02 moves 0.07. It then holds until 0.7 s before ending.
	/// </summary>
	public virtual void PerformGrapple()
	{
		theAnim = "YoyoPull";
		movement.actionTime += Time.deltaTime;
		movement.isGrappling = true;
		movement.speed = 0;
		canControl = false;
		if (movement.actionTime <= 0.35f)
		{
			transform.position += (((dynamic) movement.grapplePoint).transform.position - transform.position) * Time.deltaTime * 0.35f;
		}
		else if (movement.actionTime > 0.7f)
		{
			movement.isGrappling = false;
			movement.actionTime = 0;
			canControl = true;
		}
	}

	/// <summary>
	/// Raises the body by four capsule heights per second and lowers HangingTrigger by the same
	/// amount, so the trigger stays where it is in the world. Over 0.25 s the total rise is about
	/// one capsule height, for example about 1.28 for a height of 1.28.
	/// </summary>
	public virtual void PerformPullup()
	{
		theAnim = "Pullup";
		movement.actionTime += Time.deltaTime;
		canControl = false;
		movement.speed = 0;
		movement.isPullingUp = true;
		Vector3 newPos = transform.position;
		newPos.y = transform.position.y + controller.height * 4 * Time.deltaTime;
		transform.position = newPos;
		Vector3 newPos2 = transform.Find("HangingTrigger").position;
		newPos2.y = transform.Find("HangingTrigger").position.y - controller.height * 4 * Time.deltaTime;
		transform.Find("HangingTrigger").position = newPos2;

		if (movement.actionTime > 0.25f)
		{
			canControl = true;
			movement.actionTime = 0;
			movement.isPullingUp = false;
			theAnim = "CrouchIdle";
			sprite.DoAnim(theAnim);
		}
	}

	/// <summary>
	/// Shifts the body by hangerY minus triggerY so the trigger lines up with the hanger, stops all
	/// motion and resets the jump count. Character 3 starts a pull-up at once, and the isPullingUp
	/// branch continues it on later frames.
	/// </summary>
	public virtual void StartHanging(float hangerY, float triggerY)
	{
		print(hangerY + " " + triggerY);
		movement.isHanging = true;
		movement.verticalSpeed = 0;
		movement.inAirVelocity = new Vector3(0, 0, 0);
		movement.speed = 0;
		jump.numberOfJumps = 0;

		Vector3 newPos = transform.position;
		newPos.y = transform.position.y + (hangerY - triggerY);
		transform.position = newPos;

		if (characterID == 3)
		{
			PerformPullup();
		}
	}

	/// <summary>
	/// Restores gravity to 50, which also undoes the slam's 150.
	/// </summary>
	public virtual void StopHanging()
	{
		movement.isHanging = false;
		movement.gravity = 50;
		theAnim = "Falling";

		if (characterID == 3)
		{
			((dynamic) (transform.Find("HangingTrigger")).GetComponent("HangingTrigger")).SetDefaultPos();
		}
	}

	/// <summary>
	/// Zeroes actionTime so Hitstun times from the hit. In the dispatcher, isBeingHit comes after
	/// takedown, cover and swipe, so hitstun waits until those end.
	/// </summary>
	public virtual void ApplyDamage(int damage)
	{
		if (movement.isHanging)
		{
			StopHanging();
		}
		movement.isBeingHit = true;
		movement.actionTime = 0;
		myPlayerState.UpdateHP(-damage);
		canControl = false;
	}

	/// <summary>
	/// After the per-character duration, it hands control back and starts the 1.5 s invulnerability
	/// tracked in UpdateSmoothedMovementDirection.
	/// </summary>
	public virtual void Hitstun()
	{
		movement.speed = 0;
		movement.actionTime += Time.deltaTime;

		if (movement.actionTime < movement.hitstunTime[characterID])
		{
			theAnim = "Hit";
		}
		else
		{
			movement.isBeingHit = false;
			canControl = true;
			movement.tempInvuln = true;
			movement.invulnTime = 0;
			movement.actionTime = 0;
		}
	}

	public virtual void ThrowBall()
	{
		print("pew");
	}

	public virtual void UpdateSmoothedMovementDirection()
	{
		theAnim = string.Empty;
		float h = Input.GetAxisRaw("Horizontal");

		if (!canControl || movement.isCovering)
		{
			h = 0;
		}

		// blinkTimer keeps growing while blinkInterval moves ahead by 0.1 after each hide and 0.2
		// after each show. With an interval of 0.4, the sprite hides at 0.4, shows at 0.5, hides
		// at 0.7 and shows at 0.8, so it is hidden 0.1 s and visible 0.2 s. The interval is reset
		// to 0.1 at 1.5 s.
		if (movement.tempInvuln)
		{
			movement.invulnTime += Time.deltaTime;
			movement.blinkTimer += Time.deltaTime;

			if (movement.invulnTime >= 1.5f)
			{
				sprite.UnpauseAnim();
				sprite.Hide(false);
				movement.tempInvuln = false;
				movement.invulnTime = 0;
				movement.blinkInterval = 0.1f;
				movement.blinkFlag = 1;
				movement.blinkTimer = 0;
			}
			else
			{
				if (movement.blinkTimer - movement.blinkInterval > 0)
				{
					if (movement.blinkFlag == 1)
					{
						sprite.Hide(true);
						movement.blinkInterval += 0.1f;
					}
					else
					{
						sprite.UnpauseAnim();
						sprite.Hide(false);
						movement.blinkInterval += 0.2f;
					}
					movement.blinkFlag *= -1;
				}

			}
		}

		// The order of this chain is the priority: only the first active action runs each frame,
		// and while any action runs, the input branches below are skipped.
		if (movement.takingDown)
		{
			PerformTakedown();
		}
		else if (movement.isCovering)
		{
			PerformCover();
		}
		else if (movement.takingDown)
		{
			PerformTakedown();
		}
		else if (movement.isSwiping)
		{
			PerformSwipe();
		}
		else if (movement.isBeingHit)
		{
			Hitstun();
		}
		else if (movement.isKicking)
		{
			PerformKick();
		}
		else if (movement.isSliding)
		{
			PerformSlide();
		}
		else if (movement.isCharging)
		{
			PerformCharge();
		}
		else if (movement.isSlamming)
		{
			PerformSlam();
		}
		else if (movement.isTackling)
		{
			PerformTackle();
		}
		else if (movement.isGrappling)
		{
			PerformGrapple();
		}
		else if (movement.isPullingUp)
		{
			PerformPullup();
		}
		else if (!canControl)
		{
			h = 0;
		}
		else
		{
			// Facing is the sign of localScale.x; it flips when input points the other way.
			if (((transform.localScale.x > 0) && (h < 0)) || ((transform.localScale.x < 0) && (h > 0)))
			{
				Vector3 flippedScale = transform.localScale;
				flippedScale.x *= -1;
				transform.localScale = flippedScale;
			}

			if (movement.secondaryZoneName != string.Empty)
			{
				movement.turnEnable = true;
			}
			else
			{
				movement.turnEnable = false;
			}

			movement.isMoving = Mathf.Abs(h) > 0;

			// primaryZoneInfo[1] is the travel axis and [0] the rotation applied when that axis
			// changes.
			if (movement.curDir != movement.primaryZoneInfo[1])
			{
				movement.curDir = movement.primaryZoneInfo[1];
				transform.eulerAngles = movement.primaryZoneInfo[0];
			}

			// direction is only updated while there is input, so it keeps the last heading when
			// idle and speed alone stops the character.
			if (movement.isMoving)
			{
				movement.direction = movement.curDir * h;
			}

			// Because of the else-if chain, at most one of these buttons is handled per frame, and
			// handling one skips the grounded movement for that frame.
			if (Input.GetButtonDown("ItemSelect1"))
			{
				myPlayerState.SelectItem(1);
			}
			else if (Input.GetButtonDown("ItemSelect2"))
			{
				myPlayerState.SelectItem(2);
			}
			else if (Input.GetButtonDown("ItemSelect3"))
			{
				myPlayerState.SelectItem(3);
			}
			else if (Input.GetButtonDown("ItemSelect4"))
			{
				myPlayerState.SelectItem(4);
			}
			else if (Input.GetButtonDown("ItemSelect5"))
			{
				myPlayerState.SelectItem(5);
			}
			else if (Input.GetButtonDown("UseItem"))
			{
				myPlayerState.InvUse(myPlayerState.GetSelectedItem());
			}
			else if (Input.GetKeyDown("p"))
			{
				OnDeath();
			}
			else if (Input.GetButtonDown("Action"))
			{
				// Takedowns come first: from stealth, or for character 3 while hanging, and both
				// need a victim and canTakedown; otherwise the character's own ability runs.
				if (movement.canTakedown && movement.isInStealth && !movement.takingDown && movement.takedownVictim != null)
				{
					movement.takingDown = true;
					movement.isInStealth = false;
					movement.speed = 0;
					canControl = false;
					Unstealth();
					((dynamic) movement.takedownVictim.GetComponent("AIController")).GetTakenDown();
					PerformTakedown();
				}
				else if (movement.canTakedown && characterID == 3 && movement.isHanging && !movement.takingDown && movement.takedownVictim != null)
				{
					movement.takingDown = true;
					movement.isHanging = false;
					movement.speed = 0;
					canControl = false;
					((dynamic) movement.takedownVictim.GetComponent("AIController")).GetTakenDown();
					PerformInvTakedown();
				}
				else
				{
					switch (this.characterID)
					{
						case 0:
							if (!movement.isSwiping && !movement.isInStealth)
							{
								movement.isSwiping = true;
								movement.speed = 0;
								canControl = false;
								PerformSwipe();
							}
							break;
						// A kick needs crouching; a slide needs accel of at least 1. Running from
						// 0.4, accel grows by 0.36 per second, so this takes about 1.67 s.
						case 1:
							if (movement.isCrouching && characterID == 1 && !movement.isKicking)
							{
								PerformKick();
							}
							else if (movement.isMoving && !movement.isSliding && controller.isGrounded && movement.accel >= 1)
							{
								PerformSlide();
							}
							break;
						// On the ground this starts a charge; in the air or while hanging it
						// starts a slam.
						case 2:
							if (controller.isGrounded && !movement.isCharging)
							{
								movement.isCharging = true;
								PerformCharge();
							}
							else
							{
								if (movement.isHanging)
								{
									StopHanging();
								}
								movement.isSlamming = true;
								PerformSlam();
							}
							break;
						// While hanging with a victim this starts the inverted takedown; otherwise
						// it starts a grapple toward grapplePoint.
						case 3:
							if (movement.isHanging) { if (movement.takedownVictim != null) PerformInvTakedown(); }
							else if (canControl)
							{
								PerformGrapple();
							}
							break;
					}
				}
			}
			else if (controller.isGrounded)
			{
				// Input strength is clamped to 1 before it is scaled by runSpeed or crawlSpeed.
				float playerSpeed = Mathf.Min(Mathf.Abs(h), 1.0f);
				movement.inAirVelocity = Vector3.zero;
				movement.hangTime = 0;

				if (!(movement.isInStealth))
					if (Input.GetButtonDown("Crouch") || Input.GetButton("Crouch"))
					{
						movement.isCrouching = true;
					}

				// jumping still being true once grounded marks the landing frame; it resets the
				// jump count and turns direction toward the combined motion.
				if (jump.jumping)
				{
					jump.jumping = false;
					jump.numberOfJumps = 0;
					Vector3 curMovement = movement.direction * movement.speed + movement.inAirVelocity;
					if (curMovement.sqrMagnitude > 0.01f)
						movement.direction = curMovement.normalized;
					theAnim = "Landing";
					if (audioManager != null)
						audioManager.PlaySoundEffect(SFXKey.landing);
				}
				if (Input.GetButtonDown("Interact"))
				{
					// Cover needs both stealth enable flags; pressing again leaves cover, and
					// outside stealth the button switches zones when a secondary zone exists.
					if (movement.stealthEnable1 && movement.stealthEnable2 && !movement.isInStealth)
					{
						Stealth();
					}
					else if (movement.isInStealth)
					{
						Unstealth();
					}
					else if (movement.turnEnable)
					{
						StartCoroutine(ChangeZones());
					}
				}
				else if (Input.GetButtonDown("Jump") && !(movement.isInStealth))
				{
					theAnim = "Jump";
					doJump();
				}
				else if (movement.isCrouching && Input.GetButtonUp("Crouch"))
				{
					SetControllerSize(false);
					movement.isCrouching = false;
					movement.isCrawling = false;
					playerSpeed *= movement.runSpeed;

					if (movement.isMoving)
					{
						movement.speed = playerSpeed;
					}
					else
					{
						movement.speed = 0;
					}
				}
				else if (movement.isCrouching)
				{
					playerSpeed *= movement.crawlSpeed;
					SetControllerSize(true);

					if (movement.isMoving)
					{
						movement.isCrawling = true;
						theAnim = "Crawl";
						movement.speed = playerSpeed;
					}
					else
					{
						movement.isCrawling = false;
						theAnim = "Crouch";
						movement.speed = 0;
					}
				}
				else if (movement.isMoving && !(movement.isCrouching))
				{
					movement.isCrawling = false;
					movement.isCrouching = false;

					if (!(movement.isInStealth))
					{
						playerSpeed *= movement.runSpeed;
					}

					if (characterID == 1)
					{
						// For character 1, speed scales with accel, which is capped at 1.75. For
						// example, h=1, runSpeed 6 and accel 1 give speed 6 and an animation
						// framerate of 8.8+4=12.8.
						playerSpeed *= movement.accel;
						movement.accel += Time.deltaTime * 0.36f;
						movement.accel = Mathf.Min(movement.accel, 1.75f);
					}
					if (!(movement.isInStealth))
					{
						theAnim = "Run";
						if (characterID == 1)
							sprite.GetCurAnim().spriteAnims[0].sprite.SetFramerate(8.8f + 4 * movement.accel);
					}
					else
					{
						theAnim = "Shuffle";
					}

					movement.speed = playerSpeed;
				}
				else if (h == 0)
				{
					movement.isCrawling = false;
					movement.isCrouching = false;

					if (movement.isInStealth)
					{
						theAnim = "CoverIdle";
					}
					else if (theAnim == string.Empty && sprite.GetCurAnim().name != "ThrowBall" && sprite.GetCurAnim().name != "Landing")
					{
						theAnim = "Idle";
					}
					movement.speed = 0;
					movement.accel = 0.4f;
				}
			}
			else if (movement.isHanging)
			{
				if (Input.GetButtonDown("Jump"))
				{
					StopHanging();
					theAnim = "Jump";
					doJump();
				}
				else if (Input.GetButtonDown("Crouch"))
				{
					StopHanging();
				}
				else if (h != 0)
				{
					theAnim = "Shimmy";
					// Shimmying moves along the zone axis at 1.5 units per second for full input.
					movement.inAirVelocity = movement.curDir * h * 1.5f;
				}
				else
				{
					movement.inAirVelocity = Vector3.zero;
					if (characterID == 3)
					{
						theAnim = "CrouchIdle";
					}
					else
					{
						theAnim = "Hang";
					}
				}
			}
			else if (Input.GetButtonDown("Jump"))
			{
				// Character 0 can jump while numberOfJumps is below 2; the ground jump counts as
				// 1, so one extra jump is allowed in the air.
				if (jump.numberOfJumps < 2 && characterID == 0)
				{
					theAnim = "Flip";
					doJump();
				}
				else if (characterID == 2)
				{
					if (movement.isHanging)
					{
						StopHanging();
					}
					movement.isSlamming = true;
					PerformSlam();
				}
			}
			else
			{
				// The falling animation is set once, at the first frame when verticalSpeed is no
				// longer positive.
				if (!(jump.reachedApex) && !(movement.verticalSpeed > 0))
				{
					jump.reachedApex = true;
					theAnim = "Falling";
				}

				movement.hangTime += Time.deltaTime;
				movement.inAirVelocity = movement.curDir.normalized * h;
				// Horizontal air motion is scaled by runSpeed only when ground speed is 0;
				// otherwise the speed carried from the ground adds to it.
				if (movement.speed == 0)
				{
					movement.inAirVelocity *= movement.runSpeed;
				}

				// Releasing Jump before the apex zeroes vertical speed, which makes a shorter
				// jump.
				if (!(jump.reachedApex) && Input.GetButtonUp("Jump"))
				{
					movement.verticalSpeed = 0;
				}
			}
		}
	}

	public virtual void doJump()
	{
		// The launch speed that peaks at jump.height is sqrt(2·h·g); for h 2 and gravity 50 this
		// is sqrt(200), about 14.14.
		movement.verticalSpeed = Mathf.Sqrt(2 * jump.height * movement.gravity);
		jump.jumping = true;
		jump.reachedApex = false;
		jump.numberOfJumps += 1;
	}

	public virtual void Update()
	{
		// While HP is 0 or less, OnDeath is sent every frame, and its Spawn restores HP.
		if (myPlayerState.GetHP() <= 0)
		{
			this.SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
		}

		UpdateSmoothedMovementDirection();

		if (theAnim != string.Empty)
		{
			// While the character's own landing animation plays, no other animation is started.
			if (sprite.GetCurAnim().name != (characterID != 0 ? (characterID != 1 ? (characterID != 2 ? "SLanding" : "DLanding") : "ALanding") : "JLanding"))
			{
				SetAnim(theAnim);
			}
		}

		if (!movement.isHanging)
		{
			// No gravity is applied while hanging; vertical speed is then capped downward at
			// maxFallSpeed.
			movement.verticalSpeed -= movement.gravity * Time.deltaTime;
		}
		movement.verticalSpeed = Mathf.Max(movement.verticalSpeed, -movement.maxFallSpeed);

		Vector3 oldPosition = transform.position;

		Vector3 currentMovementOffset = movement.direction * movement.speed + new Vector3(0, movement.verticalSpeed,0) + movement.inAirVelocity;
		currentMovementOffset *= Time.deltaTime;

		movement.collisionFlags = controller.Move(currentMovementOffset);

		// Hitting a wall sets accel to 0.8, below the 1 that a slide needs.
		if ((movement.collisionFlags & CollisionFlags.Sides) != 0)
		{
			movement.accel = 0.8f;
		}

		if (!(movement.isCovering))
		{
			SnapToZone();
		}

		// Velocity is measured after snapping, so it reflects the final position change this
		// frame.
		movement.velocity = (transform.position - oldPosition) / Time.deltaTime;
	}

	public virtual void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if (hit.moveDirection.y > 0.01f) return;
		if (hit.moveDirection.y < -0.9f && hit.normal.y > 0.9f)
		{
			Transform hitTransform = hit.collider.transform;
		}
	}

	/// <summary>
	/// Multiplies the position by primaryZoneInfo[4] component by component and adds [5]; for
	/// example, [4]=(1,1,0) and [5]=(0,0,3) lock z to 3. In stealth, the cover offset is added
	/// after snapping.
	/// </summary>
	public virtual void SnapToZone()
	{
		transform.position = new Vector3(transform.position.x * movement.primaryZoneInfo[4].x,
		transform.position.y * movement.primaryZoneInfo[4].y,
		transform.position.z * movement.primaryZoneInfo[4].z) + movement.primaryZoneInfo[5];

		if (movement.isInStealth && !movement.isCovering)
		{
			transform.position += movement.stealthVector;
		}
	}

	public virtual void AddZone(string zoneName, Vector3[] info)
	{
		// The first zone becomes primary. A different zone becomes secondary, and its [3] is
		// copied into the primary's [3]. Arrays are kept by reference, so that write also changes
		// the caller's array.
		if (movement.primaryZoneName == string.Empty)
		{
			movement.primaryZoneName = zoneName;
			movement.primaryZoneInfo = info;
			for (int i = 0; i < 5; i++)
			{
				movement.primaryZoneInfo[i] = info[i];
			}
		}
		else if (zoneName != movement.primaryZoneName)
		{
			movement.secondaryZoneName = zoneName;
			movement.secondaryZoneInfo = info;
			movement.primaryZoneInfo[3] = movement.secondaryZoneInfo[3];
		}
	}

	public virtual void RemoveZone(string zoneName)
	{
		// StartCoroutine runs ChangeZones up to its first yield at once, so the swap happens
		// before the next line clears the secondary name, which is by then the zone just left.
		if (movement.primaryZoneName == zoneName)
		{
			StartCoroutine(ChangeZones());
		}

		movement.secondaryZoneName = string.Empty;
	}

	public virtual void ClearZones()
	{
		// Zeroes the arrays in place, keeping their lengths, and empties both names.
		for (int i = 0; i < movement.primaryZoneInfo.Length; i++)
		{
			movement.primaryZoneInfo[i] = Vector3.zero;
		}

		movement.primaryZoneName = string.Empty;

		for (int i = 0; i < movement.secondaryZoneInfo.Length; i++)
		{
			movement.secondaryZoneInfo[i] = Vector3.zero;
		}

		movement.secondaryZoneName = string.Empty;
	}

	public virtual IEnumerator ChangeZones()
	{
		print("changing primary zone");
		// Swaps the primary and secondary slots, then moves spawnPoint to the new primary's [2].
		Vector3[] temp = movement.primaryZoneInfo;
		string tmp = movement.primaryZoneName;
		movement.primaryZoneInfo = movement.secondaryZoneInfo;
		movement.primaryZoneName = movement.secondaryZoneName;
		movement.secondaryZoneInfo = temp;
		movement.secondaryZoneName = tmp;
		spawnPoint.transform.position = movement.primaryZoneInfo[2];

		// When the new primary has a teleport target in [3], control is off for one frame, the
		// character is placed there, and control returns after one more frame.
		if (movement.primaryZoneInfo[3] != Vector3.zero)
		{
			canControl = false;
			yield return null;
			transform.position = movement.primaryZoneInfo[3];
			yield return null;
			canControl = true;
		}
	}

	public virtual bool IsInZone(string zoneName)
	{
		var result = GetPrimaryZoneName() == zoneName;
		if (!result)
		{
			result = GetSecondaryZoneName() == zoneName;
		}
		return result;
	}

	/// <summary>
	/// True only when the two names fill the primary and secondary slots, in either order.
	/// </summary>
	public virtual bool IsAlsoInZone(string curZone, string otherZone)
	{
		var result = GetPrimaryZoneName() == curZone;
		if (result)
		{
			result = GetSecondaryZoneName() == otherZone;
		}
		if (!result)
		{
			result = GetPrimaryZoneName() == otherZone;
			if (result)
			{
				result = GetSecondaryZoneName() == curZone;
			}
		}
		return result;
	}

	public virtual Vector3 GetPrimaryZoneInfo(int i) => movement.primaryZoneInfo[i];

	public virtual Vector3 GetSecondaryZoneInfo(int i) => movement.secondaryZoneInfo[i];

	public virtual string GetPrimaryZoneName() => movement.primaryZoneName;

	public virtual string GetSecondaryZoneName() => movement.secondaryZoneName;

	public virtual float GetSpeed() => movement.speed;

	public virtual Vector3 GetVelocity() => movement.velocity;

	public virtual bool IsMoving() => movement.isMoving;

	public virtual bool IsJumping() => jump.jumping;

	/// <summary>
	/// Reads the flags from the last Move in Update.
	/// </summary>
	public virtual bool IsTouchingCeiling() => (movement.collisionFlags & CollisionFlags.CollidedAbove) != 0;

	public virtual Vector3 GetDirection() => movement.direction;

	public virtual float GetHangTime() => movement.hangTime;

	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor; here it tags the
	/// object "Player".
	/// </summary>
	public virtual void Reset() => gameObject.tag = "Player";

	public virtual void SetControllable(bool controllable) => canControl = controllable;
}

/// <summary>
/// Per-character motion state shared by PlatformerController's methods; the first five fields are
/// tunable defaults, and the others are set while running.
/// </summary>
[Serializable]
public class PlatformerControllerMovement
{
	public float runSpeed = 6;
	public float crawlSpeed = 0.5f;
	public float accel = 0.4f;
	public float gravity = 50;
	public float maxFallSpeed = 20;

	/// <summary>
	/// curDir is the zone's travel axis; direction is curDir scaled by input and keeps its last
	/// value when input stops.
	/// </summary>
	public Vector3 direction, curDir, inAirVelocity, velocity, stealthVector, controllerCrouchSize;
	/// <summary>
	/// actionTime is one timer shared by all timed actions, so only one can run at a time without
	/// them clashing.
	/// </summary>
	public float speed, verticalSpeed, actionTime, hangTime, invulnTime, blinkInterval, blinkTimer;
	public int blinkFlag;
	public float[] hitstunTime;
	public Vector3[] controllerBaseSize;
	public CollisionFlags collisionFlags;

	public bool isMoving, isIdle, isCrouching, isCrawling, isHanging, isPullingUp, isGrappling, isBeingHit, tempInvuln;
	public bool isSwiping, hasSwiped, isKicking, hasKicked, isSliding, isCharging, isSlamming, slammed, isTackling;
	public bool isInStealth, isCovering, stealthEnable1, stealthEnable2, turnEnable, turnFlag, canDropThrough, canSidle;
	public bool canTakedown, takingDown, canHoldup;
	public GameObject takedownVictim, grapplePoint;

	public Vector3[] primaryZoneInfo, secondaryZoneInfo;
	public string primaryZoneName, secondaryZoneName;
}

/// <summary>
/// Jump tuning and state; numberOfJumps is reset on landing and when hanging starts, and checked
/// for character 0's extra jump.
/// </summary>
[Serializable]
public class PlatformerControllerJumping
{
	public float height = 2;
	public bool jumping, reachedApex;
	public int numberOfJumps;
}
