// One test a job: the example's scene, the example's typed commands, the game's own result.
using System.Linq;
using UnityEngine;
using Xunit;
using static World;
using S = EnemyBase.EnemyState;

/// <summary>
/// Most tests load a level by index, optionally with a character id, drive it with typed commands,
/// and end by asserting that World.Exceptions stayed empty.
/// </summary>
public class JobTests
{
	/// <summary>
	/// The name of the animation playing on the named object's SuperSprite; the default character
	/// runs as JRun, character 1 as ARun.
	/// </summary>
	static string Anim(string name) => World.Get<SuperSprite>(name).GetCurAnim().name;

	[Fact]
	public void IntroFadesThenLoadsTheMenuAndPlaysTheMovie()
	{
		World.Load(0);
		World.Run("wait 0.5");
		// Half a second in, the fade is about half done, with alpha between 0.4 and 0.6.
		Assert.InRange(World.Get<fadeToBlack>("FadeToBlack").alpha, 0.4f, 0.6f);
		Assert.Contains("movie IntroMovie plays", World.Log);
		// 3.1 s after loading, level 1 has taken over.
		World.Run("wait 2.6");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void MenuMovesTheHighlightWithItsSoundAndStartLaunchesCharacterSelect()
	{
		World.Load(1);
		var highlight = GameObject.Find("Highlight").transform;
		// Holding down for 0.2 s moves the highlight to y −1 with its move sound. Up brings it
		// back to 0, and Jump then selects, shows the loading screen, and 2.2 s later loads level
		// 2.
		World.Run("hold Vertical -1\nwait 0.2\nrelease Vertical\nwait 0.1");
		Assert.Equal(-1, highlight.position.y);
		Assert.True(World.Played("ui_menu_move"));
		Assert.True(World.Played("music_main"));
		World.Run("hold Vertical 1\nwait 0.2\nrelease Vertical\nwait 0.1\npress Jump");
		Assert.Equal(0, highlight.position.y);
		Assert.True(World.Played("ui_menu_select"));
		Assert.NotNull(GameObject.Find("LoadingScreen"));
		World.Run("wait 2.2");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void IdleMenuPlaysTheTrailerAndAnyKeyStopsIt()
	{
		World.Load(1);
		var trailer = (MovieTexture)GameObject.Find("Trailer").renderer.material.mainTexture;
		// After 31 idle seconds the trailer movie plays, and any key (here Jump) stops it.
		World.Run("wait 31");
		Assert.True(trailer.isPlaying);
		World.Run("press Jump");
		Assert.False(trailer.isPlaying);
		// Down then Jump moves StartMenu to z 5, and Cancel puts it back at 1.5.
		World.Run("hold Vertical -1\nwait 0.2\nrelease Vertical\nwait 0.1\npress Jump");
		Assert.Equal(5, GameObject.Find("StartMenu").transform.position.z);
		World.Run("press Cancel");
		Assert.Equal(1.5f, GameObject.Find("StartMenu").transform.position.z);
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void TheChosenCharacterReachesThePlayerInTheWarehouse()
	{
		World.Load(2);
		// Holding Horizontal for five frames is expected to move the choice to character 1, and
		// return loads level 3 with it.
		World.Run("hold Horizontal\nframes 5\nrelease Horizontal\npress return");
		Assert.Equal(3, Application.loadedLevel);
		World.Run("frames 2");
		Assert.Equal(1, P.characterID);
		Assert.StartsWith("A", Anim("Player"));
		World.Run("press Jump\nwait 1");
		Assert.True(World.Played("landing_ally"));
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void PlayerRunsJumpsCrouchesCrawlsAndDies()
	{
		World.Load(3);
		// After running left for 0.4 s, the player is in the running state with JRun and is
		// mirrored by a negative x scale; after release it stands between x −2.6 and −2.2.
		World.Run("hold Horizontal -1\nwait 0.4");
		Assert.Equal((int)myState.running, P.curState);
		Assert.Equal("JRun", Anim("Player"));
		Assert.True(P.transform.localScale.x < 0);
		World.Run("release Horizontal\nframes 1");
		Assert.InRange(P.transform.position.x, -2.6f, -2.2f);
		// A jump, a release and a second press in the air count two jumps.
		World.Run("hold Jump\nwait 0.2\nrelease Jump\nframes 1\nhold Jump\nframes 2");
		Assert.Equal(2, P.jumpCount);
		World.Run("release Jump\nwait 1.2");
		Assert.True(World.Played("landing_joseph"));
		// Holding Crouch while walking gives the crawl; "press p" afterwards kills the player.
		World.Run("hold Crouch\nhold Horizontal 1\nwait 0.5");
		Assert.Equal((int)myState.crawling, P.curState);
		World.Run("release Horizontal\nrelease Crouch\nwait 0.3\npress p\nframes 2");
		Assert.Equal((int)myState.dead, P.curState);
		Assert.True(Level.playerIsDead);
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void EachCharacterActionRunsItsSequenceAndReturnsControl()
	{
		// Each tuple holds the character id, the state its Action should produce, and any input
		// needed first; character 1 kicks only from a crouch.
		foreach (var (id, state, script) in new[] { (0, myState.swiping, ""), (1, myState.kicking, "hold Crouch\nframes 3"), (2, myState.charging, "") })
		{
			World.Load(3, id);
			World.Run("frames 5\n" + script + "\npress Action");
			Assert.Equal((int)state, P.curState);
			Assert.False(P.playerControl);
			// Control is taken away during the action and given back within a second.
			World.Run("release Crouch\nwait 1");
			Assert.True(P.playerControl);
		}
		World.Load(3, 1);
		// While character 1 runs, an early Action leaves ARun, and one pressed 1.5 s later starts
		// the slide.
		World.Run("hold Horizontal 1\nwait 0.5\npress Action\nframes 3");
		Assert.Equal("ARun", Anim("Player"));
		World.Run("wait 1.5\npress Action\nframes 3");
		Assert.Equal("ASlide", Anim("Player"));
		Assert.False(P.playerControl);
		World.Run("release Horizontal\nwait 1");
		Assert.True(P.playerControl);
		World.Load(3, 2);
		// Character 2 jumps and presses Action in the air to slam.
		World.Run("hold Horizontal 1\nwait 1.8\nrelease Horizontal\nhold Jump\nwait 0.3\npress Action\nrelease Jump\nframes 3");
		Assert.Equal((int)myState.slamming, P.curState);
		World.Run("frames 20");
		// The slam adds exactly one iTween to the main camera and knocks Redcoat down, but not
		// Redcoat00.
		Assert.Equal(1, iTween.Count(GameObject.Find("Main Camera")));
		Assert.Contains(R("Redcoat").curState, new[] { S.Knockdown, S.KO });
		Assert.NotEqual(S.Knockdown, R("Redcoat00").curState);
		World.Run("wait 0.4");
		Assert.True(P.playerControl);
		World.Load(3, 3);
		// Character 3's Action grapples.
		World.Run("frames 5\npress Action\nframes 10");
		Assert.Equal((int)myState.grappling, P.curState);
		World.Run("wait 1");
		Assert.True(P.playerControl);
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void TouchingAHangingPointGrabsItAndCrouchDrops()
	{
		World.Load(3);
		// Walking right and jumping grabs the hanging point with the graving clip, moving while
		// hanging shimmies, and Crouch drops the player to the ground near y 0.
		World.Run("hold Horizontal 1\nwait 0.5\nrelease Horizontal\nhold Jump\nwait 0.3\nrelease Jump");
		Assert.Equal((int)myState.hanging, P.curState);
		Assert.True(World.Played("graving"));
		World.Run("hold Horizontal 1\nwait 0.3\nrelease Horizontal");
		Assert.Equal("JShimmy", Anim("Player"));
		World.Run("press Crouch\nwait 0.8");
		Assert.False(P.isHanging);
		Assert.InRange(P.transform.position.y, -0.1f, 0.1f);
		World.Load(3, 3);
		// The same climb by character 3, with a longer walk.
		World.Run("hold Horizontal 1\nwait 1.2\nrelease Horizontal\nhold Jump\nwait 0.3\nrelease Jump\nwait 0.5\npress Action\nframes 3");
		Assert.True(P.isHanging); // Sarah's Action with no redcoat below takes nobody down
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void CoverBetweenTheStealthTriggersThenTakedownHoldsUpAndKnocksOut()
	{
		World.Load(3, 3);
		// Interact between the stealth triggers takes cover and zooms the camera. After 5.5 s a
		// takedown is possible: Action holds the Redcoat up, and two seconds later it is KO with
		// the birds clip and the zoom off.
		World.Run("hold Horizontal 1\nwait 1.3\nrelease Horizontal\npress Interact\nwait 1");
		Assert.True(P.isCovered);
		Assert.True(Cam.stealthZoom);
		World.Run("wait 5.5");
		Assert.True(P.canCoverTakedown);
		World.Run("press Action\nwait 0.5");
		Assert.Equal(S.HeldUp, R("Redcoat").curState);
		World.Run("wait 2");
		Assert.Equal(S.KO, R("Redcoat").curState);
		Assert.True(World.Played("knockout_birds"));
		Assert.False(Cam.stealthZoom);
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void EnteringAZoneTurnsAndSnapsThePlayerAndInteractChangesZone()
	{
		World.Load(4);
		// The player starts in Long Wharf, snapped to z 0.193. Walking into the alley and pressing
		// Interact switches the primary zone, after which walking right moves it by more than 3 in
		// z.
		World.Run("frames 2");
		Assert.Equal("Long Wharf", P.GetPrimaryZoneName());
		Assert.Equal(0.193f, P.transform.position.z, 3);
		World.Run("hold Horizontal 1\nwait 1.3\nrelease Horizontal");
		Assert.True(P.IsInZone("Long Wharf Alley"));
		World.Run("press Interact\nframes 3");
		Assert.Equal("Long Wharf Alley", P.GetPrimaryZoneName());
		var z = P.transform.position.z;
		World.Run("hold Horizontal 1\nwait 1\nrelease Horizontal");
		Assert.True(P.transform.position.z > z + 3);
		// The Redcoat keeps its own zone when the player changes zone.
		Assert.Equal("Long Wharf", World.Get<AIController>("Redcoat").primaryZoneName);
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void TracksRegisterActivateAndTurnThePlayer()
	{
		World.Load(3);
		World.Run("frames 2");
		// At the start, the player sits on track 0, which is active, with its crates shown and two
		// characters registered.
		var t0 = World.Get<XAxisTrack>("Track Warehouse 0");
		Assert.Same(t0, P.myTrack);
		Assert.True(t0.isActive);
		Assert.True(GameObject.Find("Crates").activeSelf);
		Assert.Equal(2, t0.characters.length);
		// Left for 5.8 s, Interact, then right for 1 s moves the player to the z-axis track 1 at x
		// −9, with trackPos following z; a second later the camera is at x −19 and level with the
		// player on z.
		World.Run("hold Horizontal -1\nwait 5.8\nrelease Horizontal\npress Interact\nhold Horizontal 1\nwait 1\nrelease Horizontal");
		var t1 = World.Get<ZAxisTrack>("Track Warehouse 1");
		Assert.Same(t1, P.myTrack);
		Assert.False(t0.isActive);
		Assert.Equal(-9, P.transform.position.x, 1);
		Assert.Equal(P.transform.position.z, P.trackPos, 3);
		World.Run("wait 1");
		Assert.Equal(-19, Cam.transform.position.x, 1);
		Assert.Equal(P.transform.position.z, Cam.transform.position.z, 0);
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void RedcoatSpotsChasesPunchesAndCatchesThePlayer()
	{
		World.Load(3);
		// Walking right into Redcoat00's view has it startled, chasing or punching, with its
		// dialog clip; four seconds later a punch clip has played, the player is dead, and
		// Redcoat00 is frozen.
		World.Run("hold Horizontal 1\nwait 1\nrelease Horizontal\nhold Horizontal 1\nwait 0.6\nrelease Horizontal\nwait 0.2");
		Assert.Contains(R("Redcoat00").curState, new[] { S.StartledAtPlayer, S.Chase, S.Punch });
		Assert.True(World.Played("dialog_redcoat1"));
		World.Run("wait 4");
		Assert.True(World.Played("enemypunch_a") || World.Played("enemypunch_b"));
		Assert.True(Level.playerIsDead);
		Assert.Equal(S.Frozen, R("Redcoat00").curState);
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void DeathFadesTheCameraAndJumpRespawnsEverything()
	{
		World.Load(3);
		// Once the player is killed with p, the camera is fading a second later and is black 1.2 s
		// after that, with capturedJoseph drawn. Jump then respawns the player at x 0, unfreezes
		// the Redcoat and shows no loading screen.
		World.Run("hold Horizontal 1\nwait 1\nrelease Horizontal\npress p\nframes 2");
		Assert.False(Cam.fadingToBlack);
		World.Run("wait 1");
		Assert.True(Cam.fadingToBlack);
		World.Run("wait 1.2");
		Assert.True(Cam.fadedToBlack);
		Assert.Contains(Host.Drawn, d => d.StartsWith("DrawTexture capturedJoseph"));
		Assert.Equal(S.Frozen, R("Redcoat").curState);
		World.Run("press Jump\nframes 2");
		Assert.False(Level.playerIsDead);
		Assert.False(Cam.fadedToBlack);
		Assert.Equal(0, P.transform.position.x, 1);
		Assert.NotEqual(S.Frozen, R("Redcoat").curState);
		Assert.False(GameObject.Find("LoadingScreen") != null);
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void CancelAfterDeathReturnsToTheMenuAndPauseFreezesTime()
	{
		World.Load(3);
		// Cancel pauses with timeScale 0, and a second of waiting leaves the Redcoat where it was.
		World.Run("press Cancel");
		Assert.True(Level.paused);
		Assert.Equal(0, Time.timeScale);
		var x = R("Redcoat").transform.position;
		World.Run("wait 1");
		Assert.Equal(x, R("Redcoat").transform.position);
		// Cancel again resumes, p kills, and Cancel after death loads level 0, so the recorded
		// levels begin with 3, 0.
		World.Run("press Cancel\npress p\nwait 2.5\npress Cancel");
		Assert.Equal(new[] { 3, 0 }, World.Levels.Take(2));
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void Cutscene1DirectsCameraPlayerAndActorThenGivesControlBack()
	{
		World.Load(3);
		// Walking left triggers the first cutscene, with the cutscene state and a camera zoom
		// between 52 and 55. Control returns after 4 s, and Redcoat00's first behaviour is then
		// Patrol.
		World.Run("hold Horizontal -1\nwait 1\nrelease Horizontal\nwait 0.5");
		Assert.True(Level.cutscene);
		Assert.Equal((int)myState.cutscene, P.curState);
		Assert.InRange(Cam.zoom, 52, 55);
		World.Run("wait 4");
		Assert.False(Level.cutscene);
		Assert.True(P.playerControl);
		Assert.True(World.Get<Cutscene1>("Cutscene1").finished);
		Assert.Equal(S.Patrol, R("Redcoat00").idleBehaviorSet[0]);
		// Going through the door and right again starts the second cutscene with a zoom of 45 to
		// 48, and it ends with the player beyond z 12.
		World.Run("hold Horizontal -1\nwait 0.8\nrelease Horizontal\npress Interact\nhold Horizontal 1\nwait 2");
		Assert.True(World.Get<Cutscene2>("Cutscene2").started);
		Assert.True(Level.cutscene);
		Assert.InRange(Cam.zoom, 45, 48);
		World.Run("wait 4");
		Assert.False(Level.cutscene);
		Assert.True(P.transform.position.z > 12);
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void EndOfWarehouseWinsAndLoadsLongWharfWhoseCartRemovesTheWall()
	{
		World.Load(3);
		// The whole warehouse route: the victory splash and the alarm follow, 8.5 s later level 4
		// loads, and there walking left leaves no object named wall.
		World.Run("hold Horizontal -1\nwait 5.8\nrelease Horizontal\npress Interact\nhold Horizontal 1\nwait 6\nrelease Horizontal\npress Interact\nhold Horizontal 1\nwait 5.5\nrelease Horizontal");
		Assert.NotNull(GameObject.Find("VictorySplash"));
		Assert.True(World.Played("alarm_follicorn"));
		World.Run("wait 8.5");
		Assert.Equal(4, Application.loadedLevel);
		World.Run("hold Horizontal -1\nwait 1.2\nrelease Horizontal");
		Assert.Null(GameObject.Find("wall"));
		Assert.NotNull(GameObject.Find("LOLredcoatKillah"));
		World.Load(3);
		GameObject.Find("MusicAudioManager").active = false; // with no music, the end loads the next level at once
		World.Run("hold Horizontal -1\nwait 5.8\nrelease Horizontal\npress Interact\nhold Horizontal 1\nwait 6\nrelease Horizontal\npress Interact\nhold Horizontal 1\nwait 5.5\nrelease Horizontal\nframes 2");
		Assert.Equal(4, Application.loadedLevel);
	}

	[Fact]
	public void HudDrawsThePromptThatFitsAndUTogglesIt()
	{
		World.Load(3);
		// The prompts drawn as labels depend on input: walk and crouch at rest, run with Run held,
		// and crawl while crouch-walking; u hides every label.
		World.Run("frames 5");
		Assert.Contains(Host.Drawn, d => d.StartsWith("Label text_walk"));
		Assert.Contains(Host.Drawn, d => d.StartsWith("Label text_crouch"));
		World.Run("hold Run\nframes 2");
		Assert.Contains(Host.Drawn, d => d.StartsWith("Label text_run"));
		World.Run("release Run\nhold Crouch\nhold Horizontal 1\nwait 0.3");
		Assert.Contains(Host.Drawn, d => d.StartsWith("Label text_crawl"));
		World.Run("release Horizontal\nrelease Crouch\npress u");
		Assert.DoesNotContain(Host.Drawn, d => d.StartsWith("Label"));
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void EachManagerPlaysItsActorsClipsAndTheVoiceFollowsTheCharacter()
	{
		World.Load(3, 2);
		// Character 2's landing plays landing_doug and not Joseph's clip, and o sounds the torch
		// from another manager.
		World.Run("frames 5\nhold Jump\nwait 0.2\nrelease Jump\nwait 1");
		Assert.True(World.Played("landing_doug"));
		Assert.False(World.Played("landing_joseph"));
		World.Run("press o");
		Assert.True(World.Played("torch_off"));
		World.Load(1);
		// In the menu, music_main is logged as playing on Music.
		World.Run("wait 0.1");
		Assert.Contains(World.Log, l => l.StartsWith("play music_main on Music"));
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void AnimationControllerMapsPrefixedNamesAndTracksTheFrame()
	{
		World.Load(3, 1);
		var a = World.Get<AnimationController>("Player");
		// After 0.45 s of running as character 1, the controller names ARun, its animID is that
		// name's index in anim, and the frame is between 2 and 6 of 8.
		World.Run("hold Horizontal 1\nwait 0.45");
		Assert.Equal("ARun", a.animName);
		Assert.Equal(a.anim.ToList().IndexOf("ARun"), a.animID);
		Assert.InRange(a.frameNum, 2, 6);
		Assert.Equal(8, a.animLength);
		var r = World.Get<AnimationController>("Redcoat");
		// SetAnim returns the index of the name it is given.
		Assert.Equal(r.anim.ToList().IndexOf("Kick"), r.SetAnim("Kick"));
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void CandleTogglesItsLightWithItsSoundAndFlickers()
	{
		World.Load(3);
		var light = World.Get<Light>("Candle");
		// o turns the candle light off with torch_off, and a second o turns it on with torch_on; a
		// second later its intensity has moved away from 1.
		World.Run("press o");
		Assert.False(light.enabled);
		Assert.True(World.Played("torch_off"));
		World.Run("press o\nwait 1");
		Assert.True(light.enabled);
		Assert.True(World.Played("torch_on"));
		Assert.NotEqual(1, light.intensity);
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void TrailerPlaysWhileTheCameraPansAndCancelReturnsToTheIntro()
	{
		World.Load(5);
		// Level 5 plays its trailer movie, and after 1 s the camera is near x 6.
		World.Run("wait 1");
		Assert.Contains("movie DemoTrailer2013 plays", World.Log);
		Assert.InRange(GameObject.Find("Main Camera").transform.position.x, 5.9f, 6.1f);
		var correction = World.Get<TrailerCorrectionScript>("TrailerCorrection");
		// Correction is called directly, and the result is compared to four decimals.
		correction.Correction();
		Assert.Equal(2 - 0.307406f, correction.transform.position.y, 4);
		World.Run("press Cancel");
		Assert.Equal(new[] { 5, 0 }, World.Levels);
		World.Load(5);
		World.Run("press return");
		Assert.Equal(new[] { 5, 0 }, World.Levels);
		Assert.Empty(World.Exceptions);
	}

	[Fact]
	public void SmallPiecesDoWhatTheirCodeSays()
	{
		World.Load(3);
		// A short run left followed by a jump is expected to push the crate leftwards.
		World.Run("hold Horizontal -1\nwait 0.1\nrelease Horizontal\nhold Jump\nwait 0.2\nrelease Jump\nwait 0.3");
		Assert.True(World.Get<Rigidbody>("Crate").velocity.x < 0);
		World.Load(4);
		World.Run("frames 2");
		// In Long Wharf, the superAIcode on Redcoat starts with 100 health and 17 brains.
		Assert.Equal(100, World.Get<superAIcode>("Redcoat").AIhealth);
		Assert.Equal(17, World.Get<superAIcode>("Redcoat").myBrains.Length);
		var held = GameObject.Find("HeldUpRedcoat").transform;
		var x = held.position.x;
		// Over 29 frames, the held-up Redcoat moves by 0.0001 in x.
		World.Run("frames 29");
		Assert.Equal(x + 0.0001f, held.position.x, 5);
		// canHoldup is forced so that Action plays the Startled animation without the player first
		// earning a hold-up.
		P.movement.canHoldup = true;
		World.Run("press Action");
		Assert.Equal("Startled", World.Get<PackedSprite>("HeldUpRedcoat").GetCurAnim().name);
		Assert.Empty(World.Exceptions);
	}
}
