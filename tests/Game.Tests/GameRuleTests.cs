// The rules the jobs rest on: redcoat state changes, the level's respawn, checkpoint and pause, the zones.
using System.Linq;
using UnityEngine;
using Xunit;
using static World;
using S = EnemyBase.EnemyState;

public class GameRuleTests
{
	[Fact]
	public void LoudNoiseStartlesOnlyCalmRedcoatsInRangeThenTheySearch()
	{
		World.Load(3);
		World.Run("frames 2");
		// Redcoat00 is forced into Chase so the noise at x 11 with radius 6 can be shown to
		// startle only the calm Redcoat.
		R("Redcoat00").curState = S.Chase;
		Level.SpawnLoudNoise(new Vector3(11, 0, 0), 6);
		World.Run("frames 1");
		Assert.Equal(S.StartledAtNoise, R("Redcoat").curState);
		Assert.Equal(S.Chase, R("Redcoat00").curState);
		// The noise object is gone one frame after it is spawned.
		Assert.Empty(Object.FindObjectsOfType(typeof(LoudNoise)));
		// A second, far noise at x −20 is expected not to hold the Redcoat back, so 1.1 s later it
		// has moved on to Search.
		Level.SpawnLoudNoise(new Vector3(-20, 0, 0), 6);
		World.Run("frames 1\nwait 1.1");
		Assert.Equal(S.Search, R("Redcoat").curState);
	}

	[Fact]
	public void ARedcoatFollowsItsBehaviourSet()
	{
		World.Load(3);
		World.Run("frames 2");
		// Its set begins with IdleRight; 4.2 s later it patrols left, and one more second leaves
		// it between x 11 and 12.
		Assert.Equal(S.IdleRight, R("Redcoat").curState);
		World.Run("wait 4.2");
		Assert.Equal(S.PatrolLeft, R("Redcoat").curState);
		World.Run("wait 1");
		Assert.InRange(R("Redcoat").transform.position.x, 11, 12);
	}

	[Fact]
	public void AKnockedDownRedcoatGoesKoWithBirdsAndTheOneThatSeesItRevivesIt()
	{
		World.Load(3);
		World.Run("frames 2");
		R("Redcoat").GetKnockedDown();
		World.Run("frames 2");
		Assert.Equal(S.Knockdown, R("Redcoat").curState);
		// Two seconds after the knock-down, it lies downed, the birds clip has played, and
		// Redcoat00 is either startled by it or already reviving it; eight more seconds see it up
		// and alert.
		World.Run("wait 2");
		Assert.True(R("Redcoat").isDowned);
		Assert.Contains(R("Redcoat00").curState, new[] { S.StartledAtRedcoat, S.Reviving });
		Assert.True(World.Played("knockout_birds"));
		World.Run("wait 8");
		Assert.False(R("Redcoat").isDowned);
		Assert.True(R("Redcoat").alert);
	}

	[Fact]
	public void AStunnedRedcoatSearchesThenGoesBackToWhereItWasStunned()
	{
		World.Load(3);
		World.Run("frames 2");
		R("Redcoat").GetStunned();
		World.Run("frames 2");
		Assert.Equal(S.Stunned, R("Redcoat").curState);
		World.Run("wait 3");
		// Three seconds after the stun, it is back at x 13 to one decimal place, and not in
		// Retreat.
		Assert.Equal(13, R("Redcoat").transform.position.x, 1);
		Assert.NotEqual(S.Retreat, R("Redcoat").curState);
	}

	[Fact]
	public void AJustSpawnedPlayerIsNotSeenUntilItMoves()
	{
		World.Load(3);
		World.Run("frames 2");
		// The player is placed at x 12, in Redcoat00's view: thirty frames of standing still go
		// unseen, while ten frames of walking are seen.
		P.transform.position = new Vector3(12, 0, 0);
		World.Run("frames 30");
		Assert.False(R("Redcoat00").seePlayer);
		World.Run("hold Horizontal 1\nframes 10");
		Assert.True(R("Redcoat00").seePlayer);
	}

	[Fact]
	public void RespawnBringsBackKnockedOutRedcoatsAndCutscenesThenUsesTheCheckpoint()
	{
		World.Load(3);
		World.Run("hold Horizontal -1\nwait 1\nrelease Horizontal\nwait 4");
		var c1 = World.Get<Cutscene1>("Cutscene1");
		Assert.True(c1.finished);
		Assert.False(c1.GetComponent<Collider>().enabled);
		R("Redcoat").GetKnockedDown();
		World.Run("wait 2");
		Assert.True(R("Redcoat").isDowned);
		// "press p" kills the player, and Jump after 2.5 s respawns it.
		World.Run("press p\nwait 2.5\npress Jump");
		Assert.False(R("Redcoat").isDowned);
		// The track still lists exactly two characters, so respawning did not register them twice.
		Assert.Equal(2, World.Get<XAxisTrack>("Track Warehouse 0").characters.length);
		Assert.False(c1.started);
		Assert.True(c1.GetComponent<Collider>().enabled);
		// With no checkpoint the player returns to x 0; after the checkpoint at −6, the same
		// respawn puts it at −6.
		Assert.Equal(0, P.transform.position.x, 1);
		Assert.True(P.justSpawned);
		R("Redcoat00").idleBehaviorSet[0] = S.IdleRight; // not in IdleLeft, the replay waits DelayInSeconds (the first play had zeroed it)
		World.Run("hold Horizontal -1\nwait 1\nrelease Horizontal\nwait 5");
		Assert.True(Level.cutscene);
		World.Run("wait 4");
		Assert.False(Level.cutscene);
		Level.EnterCheckpoint(new Vector3(-6, 0, 0));
		World.Run("press p\nwait 2.5\npress Jump");
		Assert.Equal(-6, P.transform.position.x, 1);
	}

	[Fact]
	public void PauseFreezesSpritesAndTimeAndASecondToggleResumesThem()
	{
		World.Load(3);
		World.Run("frames 5");
		var sprite = World.Get<PackedSprite>("RedcoatSprites1");
		Level.TogglePause();
		var frame = sprite.GetCurAnim().GetCurPosition();
		// After the pause, timeScale is set back to 1 by hand, so an unchanged frame shows that
		// the pause itself freezes the sprite; it is set to 0 again before the second toggle to
		// show that the toggle restores 1.
		Time.timeScale = 1;
		World.Run("wait 0.5");
		Assert.Equal(frame, sprite.GetCurAnim().GetCurPosition());
		Time.timeScale = 0;
		Level.TogglePause();
		Assert.False(Level.paused);
		Assert.Equal(1, Time.timeScale);
		World.Run("wait 0.3");
		Assert.NotEqual(frame, sprite.GetCurAnim().GetCurPosition());
	}

	[Fact]
	public void ASecondZoneIsOfferedAndLeavingItWithoutTurningDropsIt()
	{
		World.Load(4);
		// Walking right for 1.3 s reaches the alley's overlap, which offers it as a second zone
		// and enables turning; walking on without turning drops it again.
		World.Run("hold Horizontal 1\nwait 1.3\nrelease Horizontal");
		Assert.True(P.IsAlsoInZone("Long Wharf", "Long Wharf Alley"));
		Assert.True(P.movement.turnEnable);
		World.Run("hold Horizontal 1\nwait 0.45\nrelease Horizontal\nframes 1");
		Assert.Equal("Long Wharf", P.GetPrimaryZoneName());
		Assert.Equal(string.Empty, P.GetSecondaryZoneName());
		Assert.False(P.movement.turnEnable);
	}

	[Fact]
	public void LeavingThePrimaryZoneChangesToTheSecondaryAtItsJoint()
	{
		World.Load(4);
		World.Run("frames 2");
		// The zone info has seven slots; slot 3 holds the joint (30, 0, 5). Removing Long Wharf
		// makes Test the primary and puts the player on the joint, ignoring height, and walking
		// right then carries z past 7.
		var info = new Vector3[7];
		info[1] = Vector3.forward;
		info[3] = new Vector3(30, 0, 5);
		info[4] = Vector3.one;
		P.AddZone("Test", info);
		P.RemoveZone("Long Wharf");
		World.Run("frames 3");
		Assert.Equal("Test", P.GetPrimaryZoneName());
		Assert.Equal(new Vector3(30, 0, 5), P.transform.position - new Vector3(0, P.transform.position.y, 0));
		World.Run("hold Horizontal 1\nwait 0.5");
		Assert.True(P.transform.position.z > 7);
	}

	[Fact]
	public void TheRoofZonesKeepThePlayerWhereItIs()
	{
		World.Load(4);
		World.Run("frames 2");
		var roof = World.Get<Zone_LongWharfRoof>("Zone_LongWharfRoof");
		P.RemoveZone("Long Wharf");
		P.ClearZones();
		P.AddZone(roof.zoneName, roof.zoneInfo);
		// Placed on the roof at (33, 4, 19), the player must keep its x and z to three decimals
		// after two frames.
		P.transform.position = new Vector3(33, 4, 19);
		World.Run("frames 2");
		Assert.Equal(new Vector3(33, 4, 19).x, P.transform.position.x, 3);
		Assert.Equal(19, P.transform.position.z, 3);
	}

	[Fact]
	public void ARedcoatsZonesAreKeptAsThePlayersAre()
	{
		World.Load(4);
		World.Run("frames 2");
		var ai = World.Get<AIController>("Redcoat");
		// A joint array with the same seven slots as the player's.
		var joint = new[] { Vector3.zero, Vector3.forward, Vector3.zero, new Vector3(1, 2, 3), Vector3.one, Vector3.zero, Vector3.zero };
		ai.AddZone("Second", joint);
		Assert.Equal("Long Wharf", ai.primaryZoneName);
		Assert.Equal("Second", ai.secondaryZoneName);
		// Adding the second zone writes its slot 3 into primaryZoneInfo.
		Assert.Equal(new Vector3(1, 2, 3), ai.primaryZoneInfo[3]);
		// Removing a zone the AI does not hold still clears the secondary, while the primary
		// stays.
		ai.RemoveZone("Nowhere");
		Assert.Equal("Long Wharf", ai.primaryZoneName);
		Assert.Equal(string.Empty, ai.secondaryZoneName);
		ai.AddZone("Second", joint);
		// Removing the primary promotes Second, whose info becomes the primary info.
		ai.RemoveZone("Long Wharf");
		Assert.Equal("Second", ai.primaryZoneName);
		Assert.Equal(Vector3.forward, ai.primaryZoneInfo[1]);
	}
}
