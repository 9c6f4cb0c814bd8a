// The scenes the game loads, built as Unity builds them from its scene files: the objects the scripts look up (by
// name, tag, child path or component), with their components and inspector values. Art is blank: textures are
// named placeholders, sprites are named animations with a frame count. Level indices and names as the scripts load
// them: 0 intro, 1 main menu, 2 character select, 3 warehouse (track level), 4 Long Wharf (zone level), 5 end.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UArray = UnityScript.Lang.Array;
using S = EnemyBase.EnemyState;

public static class Scenes
{
	/// <summary>
	/// The index in this array is the level index that Build switches on.
	/// </summary>
	public static readonly string[] Names = { "Intro", "Main Menu", "Character Select", "Warehouse", "Long Wharf", "End" };

	// The Player's inspector characterID (0 Joseph, 1 Ally, 2 Doug, 3 Sarah); a kept CharacterID object overrides it.
	public static int CharacterID;

	public static void Register()
	{
		// Program replaces SceneBuilder afterwards with a wrapper that still calls Build.
		Host.SceneBuilder = Build;
		Host.LevelNames = Names;
		Host.LevelCount = Names.Length;
		Host.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
	}

	public static void Build(int level)
	{
		// Any other index builds nothing, leaving an empty scene.
		switch (level)
		{
			case 0: Intro(); break;
			case 1: Menu(); break;
			case 2: CharacterSelect(); break;
			case 3: Warehouse(); break;
			case 4: LongWharf(); break;
			case 5: End(); break;
		}
	}

	static readonly Vector3 X = Vector3.right, Z = Vector3.forward;
	/// <summary>
	/// One spawn list per entry. Stage turns each into a UArray, so AISpawnLocations[0] holds (13,
	/// 0, 0) and (15.5, 0, 0).
	/// </summary>
	static readonly Vector3[][] Spawns = { new[] { V(13), V(15.5f) }, new[] { V(4) } }; // the redcoats' of levels 3 and 4
	static readonly string[] Moves = "Idle Run Jump Falling Landing Flip Crouch CrouchIdle Crawl Hang Shimmy Pullup Cover CoverIdle Shuffle Swipe Kick Slide Charge Tackle Slam1 Slam2 Takedown YoyoPull Hit".Split(' ');
	/// <summary>
	/// Every prefix letter is paired with every move: 4 × 25 = 100 names, in prefix order then move
	/// order.
	/// </summary>
	static readonly string[] PlayerAnims = "JADS".SelectMany(c => Moves.Select(m => c + m)).ToArray();
	static readonly string[] RedcoatAnims = "Idle Sideface Patrol Run Startled Punch Kick Stunned HeldUp Takedown KO WakeUp".Split(' ');

	// 0: fade in and out over the black texture, then the menu; the movie loaders play their movie and load after it.
	static void Intro()
	{
		var f = Add<fadeToBlack>(Obj("FadeToBlack"));
		f.fadeOutTexture = Tex("black");
		f.fadeTime = 1;
		Add<sceneLoader>(Obj("SceneLoader"));
		Add<standaloneloader>(Movie(Obj("StandaloneLoader"), "IntroMovie", 5));
		Add<webloader>(Movie(Obj("WebLoader"), "WebIntroMovie", 5));
	}

	// 1: the menu (four options in menu 0, one menu each), its highlight, trailer, loading screen and the two audio managers.
	static void Menu()
	{
		var go = Obj("MainMenu");
		Movie(Obj("Trailer", go), "MenuTrailer", 60);
		string[] n = { "Start", "Options", "Credits", "Controls" };
		var m = Add<mainMenu>(go);
		// Menu i is a root object. The first sits at z 1.5, the others at z 5.
		m.menus = n.Select((s, i) => Obj(s + "Menu", null, 0, 0, i == 0 ? 1.5f : 5).transform).ToArray();
		// All four options hang under the first menu, with option i at y = -i.
		m.options = n.Select((s, i) => Sprite(Obj(s, m.menus[0].gameObject, 0, -i), 2, "Off", "On").gameObject).ToArray();
		m.selectedHighlight = Sprite(Obj("Highlight"), 4, "Glow").gameObject;
		m.bg = Obj("Background");
		(m.loadingScreen = Obj("LoadingScreen")).active = false;
		Audio<AudioManager>(Obj("MenuAudioManager", null, 0, 0, 0, "MenuAudioManager"), SFXActorType.GAME, SFXActor.IN_GAME_FEEDBACK);
		Music();
	}

	// 2: the kept CharacterID; the Player whose characterID charaSelectScript sets.
	static void CharacterSelect()
	{
		Add<charaSelectID>(Obj("CharacterID"));
		Stage(0, 0);
		Add<charaSelectScript>(Obj("CharaSelect"));
	}

	// 3: the warehouse, a track level. Track 0 runs along x; at x = -9 track 1 turns off along z, at z = 18 track 2 runs
	// back along -x to the end of the warehouse. Along track 0: the grapple point over the spawn, hanging points at x = 3
	// and 7.2, the cover (stealth triggers) at x = 8 with the takedown trigger in front, "Redcoat" patrolling from 13 to
	// 7.15, "Redcoat00" (Cutscene1's actor) looking left from 15.5; to the left the crate, Cutscene1 and the junction.
	static void Warehouse()
	{
		Stage(0, 0, Spawns);
		Music();
		// Arguments are n, id, forward, origin, camera origin, trigger centre (cx, cz) and size
		// (sx, sz). Track 0's trigger spans x -12 to 30 and z -1.5 to 1.5.
		var t0 = Track<XAxisTrack>(0, 2, X, V(0), V(0, 3, -10), 9, 0, 42, 3);
		Obj("Crates", t0.gameObject);
		Track<ZAxisTrack>(1, 3, Z, V(-9), V(-19, 3, 0), -9, 9, 3, 20);
		Track<ReverseXAxisTrack>(2, 4, -X, V(-9, 0, 18), V(-9, 3, 28), -24, 18, 32, 3);
		var roof = Obj("Roof", null, -28, 4, 22);
		Obj("RoofBeams", roof);
		// Roof has no PackedSprite, so activating track 3 hides only its child RoofBeams and the
		// roof object stays active.
		Track<ZAxisTrackWithHiddenObjects>(3, 5, Z, V(-28), V(-38, 3, 0), -28, 22, 3, 12).objectsToHide = new[] { roof };
		Track<TrackSection>(4, 6, X, V(0), V(0, 3, -10), -21, 0, 16, 3);
		Track<TrackSwitch>(5, 7, Z, V(-20), V(-30, 3, 0), -20, -6, 3, 12);
		Track<TrackMarker>(6, 8, X, V(0), V(0, 3, -10), 45, 0, 10, 3);
		Track<XAxisTrack2>(7, 9, X, V(0), V(0, 3, -10), 55, 0, 10, 3);
		// An empty array rather than none, since this track's OnActivation and OnDeactivation read
		// objectsToHide.Length.
		Track<ZAxisTrack2>(8, 10, Z, V(-36), V(-46, 3, 0), -36, 22, 3, 12).objectsToHide = new GameObject[0];

		// The behaviour set is (state, seconds) pairs, e.g. idle right for 4 s, then patrol left
		// for 3.9 s.
		Redcoat("Redcoat", 13, 0, SFXActor.REDCOAT2, (S.IdleRight, 4), (S.PatrolLeft, 3.9f), (S.IdleLeft, 4), (S.Patrol, 3.9f));
		var a = Redcoat("Redcoat00", 15.5f, 0, SFXActor.REDCOAT1, (S.IdleLeft, 10), (S.PatrolLeft, 2), (S.IdleLeft, 5), (S.Patrol, 2));

		foreach (var x in new[] { 3, 7.2f })
		{
			var hanger = Obj("PointHanger", null, x, 3);
			Box(Obj("Box", hanger), 1, 0.3f, 1);
			Box(Obj("Hanger", hanger), 3, 0.6f, 1);
		}
		Add<GrapplePoint>(Box(Obj("GrapplePoint", null, 0.5f, 4.5f), 0.5f, 0.5f, 0.5f));
		Add<StealthTriggerLeft>(Box(Obj("StealthTriggerLeft", null, 7.6f, 1, 1), 1.5f, 2, 3));
		Add<StealthTriggerRight>(Box(Obj("StealthTriggerRight", null, 8.4f, 1, 1), 1.5f, 2, 3));
		Add<TakedownTrigger>(Box(Obj("TakedownTrigger", null, 8.5f, 1), 4, 2, 2));
		Add<ShadowZone>(Box(Obj("ShadowZone", null, 8, 1, 1.5f), 3, 2, 1));
		var c1 = Add<Cutscene1>(Box(Obj("Cutscene1", null, -4.5f, 1), 1, 2, 3));
		c1.actors = new[] { a };
		c1.dur = 4;
		Add<Cutscene2>(Box(Obj("Cutscene2", null, -9, 1, 10), 3, 2, 1)).dur = 3;
		Add<EndOfWarehouse>(Box(Obj("EndOfWarehouse", null, -39, 1, 18), 2, 2, 3));
		Add<Rigidbody>(Box(Obj("Crate", null, -1, 0.5f), 1, 1, 1, false));
		Add<GameStateController>(Obj("GameState")).framerate = 60;
	}

	// 4: Long Wharf, a zone level. The Long Wharf runs along x, its alley turns off along z at x = 34 and leads to the
	// roof; the zone-era warehouse (Zone_Warehouse1-11) lies at its own coordinates from x = 37 on. One redcoat with
	// its AI, the cart that lets the killer in and removes the wall, the room checkpoint.
	static void LongWharf()
	{
		// Stage at x 26, z 0.2: the camera starts at (26, 3, -9.8) and the spawn point at (26, 0,
		// 0.2).
		var p = Stage(26, 0.2f, Spawns);
		Track<XAxisTrack>(0, 0, X, V(0), V(0, 3, -10), 14, 0, 52, 3);
		var r = Redcoat("Redcoat", 4, 0, SFXActor.REDCOAT3, (S.Patrol, 3), (S.IdleRight, 2), (S.PatrolLeft, 3), (S.IdleLeft, 2));
		Add<superAIcode>(r);

		Zone<Zone_LongWharf>(14, 0.2f, 48, 3);
		Zone<Zone_LongWharfAlley>(34, 8.5f, 4, 19);
		Zone<Zone_LongWharfRoof>(34, 20, 8, 4);
		Zone<Zone_LongWharfRoofTransition>(41, 20, 6, 4);
		Zone<Zone_Warehouse1>(70.75f, 0.3f, 67.5f, 3);
		Zone<Zone_Warehouse2>(103, 10.5f, 3, 23);
		Zone<Zone_Warehouse3>(92.25f, 21, 24.5f, 3);
		Zone<Zone_Warehouse4>(10.3f, -5.75f, 3, 6.5f);
		Zone<Zone_Warehouse5>(67.5f, -8, 117, 3);
		Zone<Zone_Warehouse6>(82.9f, 12, 3, 20);
		Zone<Zone_Warehouse7>(74, 2.95f, 28, 2.1f);
		Zone<Zone_Warehouse8>(20.9f, -5.75f, 3, 6.5f);
		Zone<Zone_Warehouse9>(125, 10.5f, 3, 39);
		Zone<Zone_Warehouse10>(89.75f, 29, 73.5f, 3);
		Zone<Zone_Warehouse11>(53.6f, 27, 3, 7);

		var room = Add<Room_LongWharf>(Box(Obj("Room_LongWharf", null, 26, 1, 0.2f), 12, 2, 3));
		// The room checkpoint is the same Transform as the Player's spawn point.
		room.checkpoint = p.GetComponent<Player>().spawnPoint;
		room.enemies = new[] { r };
		room.objectList = new GameObject[0];
		var cart = Obj("Cart", null, 18, 0, 0.2f);
		Add<carttEnableKillah>(Box(Obj("CartTrigger", cart, 0, 1), 1, 2, 3));
		Obj("LOLredcoatKillah", cart).active = false;
		Box(Obj("wall", null, 15, 1, 0.2f), 0.5f, 2, 3, false);
		Add<warehouse2longWharf>(Box(Obj("warehouse2longWharf", null, 43, 1, 20), 2, 2, 4));
		var held = Obj("HeldUpRedcoat", null, 0, 0, 4);
		Sprite(held, 8, RedcoatAnims);
		Add<RedcoatHoldup>(held);
	}

	// 5: the demo trailer (back to level 0 when it ends), the end screen, the panning camera, the correction script.
	static void End()
	{
		var cam = Obj("Main Camera", null, 0, 3, -10, "MainCamera");
		Add<Camera>(cam);
		Add<TrailerCameraController>(cam);
		var end = Obj("EndScreen");
		Add<endscreen>(end);
		Add<EndDemoTrailer2013>(Movie(Obj("DemoTrailer"), "DemoTrailer2013", 10)).endScreen = end;
		Add<TrailerCorrectionScript>(Obj("TrailerCorrection", null, 0, 2));
	}

	// The gameplay stage: "Main Camera" (camera, level state with its loud-noise prefab and the enemy spawn points of
	// levels 3 and 4, camera control with its loading screen and victory splash), the spawn point and the Player.
	static GameObject Stage(float x, float z, params Vector3[][] spawns)
	{
		// The camera starts 3 above and 10 behind the stage point on z.
		var cam = Obj("Main Camera", null, x, 3, z - 10, "MainCamera");
		Add<Camera>(cam);
		var level = Add<LevelStateController>(cam);
		var noise = Obj("LoudNoise");
		Add<LoudNoise>(noise);
		// LoudNoise is added before MakePrefab, so the object it receives already has the
		// component.
		Host.MakePrefab(noise);
		level.noisePrefab = noise.transform;
		// One UArray per spawn list. The character select stage passes none, so its array is
		// empty.
		level.AISpawnLocations = spawns.Select(s =>
		{
			var a = new UArray();
			foreach (var v in s) a.Push(v);
			return a;
		}).ToArray();
		Add<CameraController>(cam).fadeTexture = Tex("black");
		Obj("LoadingScreen", cam);
		Obj("VictorySplash", cam);
		var spawn = Obj("SpawnPoint", null, x, 0, z);
		Add<SpawnPoint>(spawn);
		return Player(x, z, spawn.transform);
	}

	// The Player: its audio manager first (the one its scripts find), the controller, state, sprites and HUD, and the
	// children its scripts look up: hitboxes, takedown, hanging and grapple triggers, the candle with its audio.
	static GameObject Player(float x, float z, Transform spawn)
	{
		var go = Obj("Player", null, x, 0, z, "Player");
		// Order matters: this audio manager is created before the candle's, so it comes first
		// among the Player's children.
		Audio<AudioManager>(Obj("PlayerAudio", go), SFXActorType.CHARACTERS, SFXActor.PLAYER_CHARACTER);
		var p = Add<Player>(go);
		p.characterID = CharacterID;
		p.spawnPoint = spawn;
		Add<PlayerStateController>(go).myPlayer = new PlayerState();
		var sprites = Obj("Sprites", go, 0, 1);
		Obj("JosephSprites1", sprites);
		Animate(go, sprites, PlayerAnims);
		var hud = Add<GUI_DrawHUD>(go);
		// 13 labels, in this order.
		hud.textLabels = "cover turn crouch shuffle crawl walk run use takedown drop coverTurn dash jump".Split(' ').Select(s => Tex("text_" + s, 128, 32)).ToArray();
		hud.bigIcons = Enumerable.Range(0, 6).Select(i => Tex("bigIcon" + i, 96, 96)).ToArray();
		hud.capturedTextures = "Joseph Ally Doug Sarah".Split(' ').Select(s => Tex("captured" + s, 512, 512)).ToArray();
		hud.iconAnalog = Tex("iconAnalog", 96, 96);
		hud.iconAnalogNoUp = Tex("iconAnalogNoUp", 96, 96);
		hud.iconButtons = Tex("iconButtons", 128, 96);
		Add<PlatformerPushBodies>(go);
		Add<Hitbox_Front>(Box(Obj("Hitbox_Front", go, 0.35f, 0.7f), 0.3f, 1.4f, 0.5f));
		// The slide and charge hitboxes and the inverse takedown trigger start inactive.
		Box(Obj("Hitbox_Slide", go, 0.5f, 0.3f), 1, 0.6f, 1).active = false;
		Box(Obj("Hitbox_Charge", go, 0.7f, 0.7f), 1, 1.4f, 1).active = false;
		Add<TakedownTrigger>(Box(Obj("InvTakedownTrigger", go, 0, -0.6f), 1, 1.2f, 1)).gameObject.active = false;
		Add<HangingTrigger>(Box(Obj("HangingTrigger", go, 0, 1.6f), 0.5f, 0.4f, 1));
		Add<GrappleTrigger1>(Box(Obj("GrappleTrigger1", go, 0, 3.5f), 1, 5, 0.5f));
		Add<GrappleTrigger2>(Box(Obj("GrappleTrigger2", go, 0.5f, 3.5f), 0.5f, 5, 0.5f));
		var candle = Obj("Candle", go, 0.3f, 1, -1);
		Add<Light>(candle);
		Add<CandleController>(candle);
		Audio<AudioManager>(Obj("CandleAudio", candle), SFXActorType.OBJECTS, SFXActor.NON_PLAYER_CHARACTER);
		return go;
	}

	// A redcoat (tag "Redcoat") spawning on track 0 at x: its audio managers (sounds first, then dialog), controller,
	// AI, behaviour set (state, seconds) and the children Redcoat looks up; the vision cone is a trigger 6 ahead of it.
	static GameObject Redcoat(string name, float x, float z, SFXActor voice, params (S state, float time)[] set)
	{
		var go = Obj(name, null, x, 0, z, "Redcoat");
		Audio<AudioManager>(Obj("RedcoatAudio", go), SFXActorType.CHARACTERS, SFXActor.REDCOAT);
		Audio<DialogAudioManager>(Obj("RedcoatDialog", go), SFXActorType.CHARACTERS, voice);
		Add<CharacterController>(go).center = V(0, 1);
		var r = Add<Redcoat>(go);
		r.spawnCoord = V(x, 0, z);
		r.defaultBehaviorSet = set.Select(b => b.state).ToArray();
		r.defaultBehaviorTimers = set.Select(b => b.time).ToArray();
		r.patrolSpeed = 1.5f;
		r.runSpeed = 5;
		r.maxFallSpeed = 20;
		Add<AIController>(go);
		// A 1 × 1 × 6 trigger centred 3 ahead on local z, so it covers 0 to 6 in front of the
		// redcoat, 1 up.
		var vision = Box(Obj("Vision", go, 0, 1), 1, 1, 6, true, 0, 0, 3);
		Add<Renderer>(vision);
		Add<VisionTrigger>(vision);
		Add<PunchTrigger>(Box(Obj("PunchTrigger", go, 0, 1), 3, 2, 1));
		var sprites = Box(Obj("RedcoatSprites1", go, 0, 1), 1, 2, 0.5f);
		Obj("RedcoatSprites2", go, 0, 1);
		Obj("RedcoatTalkFlagL", go, -0.5f, 2.2f);
		Obj("RedcoatTalkFlagR", go, 0.5f, 2.2f);
		Animate(go, sprites, RedcoatAnims);
		return go;
	}

	// Track n of the loaded level: a GameObject "Track <level name> <n>" with the track script T and a trigger box over
	// its stretch (centre cx, cz; size sx, sz).
	static T Track<T>(int n, int id, Vector3 forward, Vector3 origin, Vector3 cam, float cx, float cz, float sx, float sz) where T : Component
	{
		// The trigger box is 6 high and centred at y 2, reaching from y -1 to 5.
		var t = Add<T>(Box(Obj("Track " + Application.loadedLevelName + " " + n, null, cx, 2, cz), sx, 6, sz));
		// The track types share these field names but no base type. dynamic binds them at run
		// time, so a T missing one throws there.
		dynamic d = t;
		d.trackID = id;
		d.forwardDir = forward;
		d.trackOrigin = origin;
		d.camTrackOrigin = cam;
		d.zoom = 50f;
		d.coverZoom = 35f;
		return t;
	}

	/// <summary>
	/// Zone triggers are 8 high and centred at y 2, reaching from y -2 to 6.
	/// </summary>
	static void Zone<T>(float cx, float cz, float sx, float sz) where T : Component => Add<T>(Box(Obj(typeof(T).Name, null, cx, 2, cz), sx, 8, sz));

	static void Music()
	{
		// The audio manager sits on the child "Music" of "MusicAudioManager", not on that root.
		Audio<ContinuousAudioManager>(Obj("Music", Obj("MusicAudioManager")), SFXActorType.MUSIC, SFXActor.DEFAULT_OBJECT);
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
	{
		var go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		// Position is local, so a child's x, y, z are offsets from its parent. For roots they are
		// world coordinates.
		go.transform.localPosition = V(x, y, z);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component => (T)go.AddComponent(typeof(T));

	static Vector3 V(float x, float y = 0, float z = 0) => new Vector3(x, y, z);

	// A box collider of that size and centre: a trigger unless solid.
	static GameObject Box(GameObject go, float sx, float sy, float sz, bool trigger = true, float cx = 0, float cy = 0, float cz = 0)
	{
		var b = Add<BoxCollider>(go);
		b.size = V(sx, sy, sz);
		b.center = V(cx, cy, cz);
		b.isTrigger = trigger;
		return go;
	}

	static Texture2D Tex(string name, int w = 64, int h = 64) => new Texture2D(w, h) { name = name };

	// A renderer whose material shows a movie of that length.
	static GameObject Movie(GameObject go, string name, float seconds)
	{
		Add<Renderer>(go).material.mainTexture = new MovieTexture { name = name, duration = seconds };
		return go;
	}

	static T Audio<T>(GameObject go, SFXActorType type, SFXActor actor) where T : AudioManager
	{
		var a = Add<T>(go);
		a.SoundEffectsActorType = type;
		a.SoundEffectsActor = actor;
		a.AudioConfigXMLFile = "AudioConfig";
		return a;
	}

	// A PackedSprite with these animations, each `frames` frames at 10 fps; a landing plays once.
	static PackedSprite Sprite(GameObject go, int frames, params string[] names)
	{
		var s = Add<PackedSprite>(go);
		// Only names ending in "Landing" play once, e.g. "JLanding". Everything else loops.
		s.animations = names.Select(n => new UVAnimation { name = n, frameCount = frames, framerate = 10, loop = !n.EndsWith("Landing") }).ToArray();
		return s;
	}

	// A SuperSprite on owner playing each animation on the PackedSprite of `sprite`, and the AnimationController naming them.
	static void Animate(GameObject owner, GameObject sprite, string[] names)
	{
		var s = Sprite(sprite, 8, names);
		// Every SuperSprite animation has one element, and all of them point at the same
		// PackedSprite.
		Add<SuperSprite>(owner).animations = names.Select(n => new SuperSpriteAnim { name = n, spriteAnims = new[] { new SuperSpriteAnimElement { sprite = s } } }).ToArray();
		Add<AnimationController>(owner).anim = names;
	}
}
