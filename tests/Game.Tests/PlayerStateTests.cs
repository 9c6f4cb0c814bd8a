// PlayerState's HP and inventory rules and PlayerStateController's regeneration; the track scripts' coordinates
// and registration, on the example warehouse's tracks "Track Warehouse 0..8" (one of each track class).
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerStateTests
{
	/// <summary>
	/// Reads the player's state through the "Player" object's controller, so it only resolves after
	/// World.Load has built a scene.
	/// </summary>
	static PlayerState State => World.Get<PlayerStateController>("Player").myPlayer;

	/// <summary>
	/// Each track uses a different script class, so the first MonoBehaviour is returned as dynamic
	/// and members are bound by name at run time; a member a class lacks fails only when it is
	/// called.
	/// </summary>
	static dynamic Track(int n) => GameObject.Find("Track Warehouse " + n).GetComponent(typeof(MonoBehaviour));

	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-4f, expected + " != " + actual);

	/// <summary>
	/// 70 plus 10 stops at the maximum of 75, while 10 minus 20 gives -10, so damage is not floored
	/// at zero.
	/// </summary>
	[Theory]
	[InlineData(70, 10, 75)]
	[InlineData(10, -20, -10)]
	public void UpdateHPHealsUpToMaxHPDamagesBelowAndResetHPRestoresIt(float hp, float x, float expected)
	{
		var p = new PlayerState { hp = hp };
		Assert.Equal(expected, p.UpdateHP(x));
		Assert.Equal(expected, p.GetHP());
		p.ResetHP();
		Assert.Equal(p.GetMaxHP(), p.GetHP());
	}

	/// <summary>
	/// Only slot 4 is seeded. Removing 3 from 2 stops at 0, and codes 0 and 10 leave the 2
	/// untouched.
	/// </summary>
	[Theory]
	[InlineData(4, 5, 0, 5)]
	[InlineData(4, -3, 2, 0)]
	[InlineData(4, -1, 0, 0)]
	[InlineData(0, 5, 2, 2)]
	[InlineData(10, 5, 2, 2)]
	public void UpdateInventoryAddsOrRemovesTheCountNeverBelowZeroAndIgnoresInvalidCodes(int item, int inc, int had, int has)
	{
		var p = new PlayerState();
		p.inv[4] = had;
		p.UpdateInventory(item, inc);
		Assert.Equal(has, p.inv[4]);
		// Checking the sum as well proves no other slot was written.
		Assert.Equal(has, p.inv.Sum());
	}

	/// <summary>
	/// Items 1 and 5 drop from 2 to 1, item 6 keeps both, and an empty item 3 stays at 0.
	/// </summary>
	[Theory]
	[InlineData(1, 2, 1)]
	[InlineData(5, 2, 1)]
	[InlineData(6, 2, 2)]
	[InlineData(3, 0, 0)]
	public void InvUseSpendsAThrowableButKeepsOtherItems(int item, int had, int left)
	{
		var p = new PlayerState();
		p.inv[item] = had;
		p.InvUse(item);
		Assert.Equal(left, p.inv[item]);
	}

	[Fact]
	public void TheSelectedItemIsTheOneUseItemSpends()
	{
		World.Load(3);
		World.Run("wait 0.5");
		State.UpdateInventory(1, 2);
		State.UpdateInventory(3, 2);
		// Item 3 is selected after both items are stocked, so UseItem must take from slot 3 and
		// leave slot 1 at 2.
		World.Run("press ItemSelect3\npress UseItem");
		Assert.Equal((3, 2, 1), (State.GetSelectedItem(), State.inv[1], State.inv[3]));
	}

	/// <summary>
	/// After one second at two a second, 50 becomes 52 out of combat; in combat it stays 50.
	/// </summary>
	[Theory]
	[InlineData(false, 52)]
	[InlineData(true, 50)]
	public void HPRegeneratesTwoASecondOutOfCombatOnly(bool inCombat, float after)
	{
		World.Load(3);
		World.Run("wait 0.5");
		State.hp = 50;
		State.inCombat = inCombat;
		World.Run("wait 1");
		// Checking to three decimals absorbs frame timing around the one-second wait.
		Assert.Equal(after, State.hp, 3);
	}

	// t grows by one a unit along forwardDir; ToTrack keeps the height and the t and lies on the track's line through its
	// origin (moved off the scene's, so the depth must follow it); GetCoordsAtT inverts GetTAtCoords there; the camera moves along forwardDir with t.
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(6)]
	[InlineData(7)]
	[InlineData(8)]
	public void TrackMapsCoordinatesAlongItsForwardDirection(int n)
	{
		World.Load(3);
		var t = Track(n);
		t.trackOrigin += new Vector3(0, 0, 2);
		// p is offset sideways, forward and upward from the origin, so ToTrack has to project it.
		Vector3 f = t.GetForwardDir(), o = t.trackOrigin, p = o + new Vector3(3, 1.5f, 4);
		float at = t.GetTAtCoords(p);
		Assert.Equal(1, (float)t.GetTAtCoords(p + f) - at, 4);
		Vector3 on = t.ToTrack(p);
		Assert.Equal(p.y, on.y);
		Assert.Equal(at, (float)t.GetTAtCoords(on), 4);
		Vector3 d = on - o;
		// This is the 2D cross product of the offset and the forward direction in the x-z plane,
		// which is zero only when they are parallel.
		Assert.Equal(0, d.x * f.z - d.z * f.x, 4);
		// GetCoordsAtT gives a point at height 0, so it is compared with the projection flattened
		// to the ground.
		Near(new Vector3(on.x, 0, on.z), t.GetCoordsAtT(at));
		Near(f, (Vector3)t.GetCamCoordsAtT(at + 1) - (Vector3)t.GetCamCoordsAtT(at));
	}

	// Track 6 (TrackMarker) and 7 (XAxisTrack2) have no Register: their activation is OnActivation/OnDeactivation.
	[Theory]
	[InlineData(0, "Register", "Unregister", null)]
	[InlineData(1, "Register", "Unregister", null)]
	[InlineData(2, "Register", "Unregister", null)]
	[InlineData(3, "Register", "Unregister", "RoofBeams")]
	[InlineData(4, "Register", "Unregister", null)]
	[InlineData(5, "Register", "Unregister", null)]
	[InlineData(6, "OnActivation", "OnDeactivation", null)]
	[InlineData(7, "OnActivation", "OnDeactivation", null)]
	[InlineData(8, "Register", "Unregister", null)]
	public void RegisteringThePlayerActivatesTheTrackAndItsChildrenAndHidesItsObjects(int n, string on, string off, string hidden)
	{
		World.Load(3);
		var t = Track(n);
		var player = GameObject.Find("Player");
		var hide = hidden == null ? null : GameObject.Find(hidden);
		var child = new GameObject("Child");
		child.transform.parent = ((Component)t).transform;
		// The child starts inactive, so only the activation call can turn it on.
		child.active = false;
		void Call(string name)
		{
			var m = ((object)t).GetType().GetMethod(name);
			// The player is passed only to methods that take a parameter, so one helper drives
			// both Register and OnActivation.
			m.Invoke(t, m.GetParameters().Length == 0 ? null : new object[] { player });
		}
		Call(on);
		Assert.True(t.isActive && child.activeSelf);
		// Tracks with no hidden object pass through the null fallbacks here and below.
		Assert.False(hide?.activeSelf ?? false);
		Call(off);
		Assert.False(t.isActive || child.activeSelf);
		Assert.True(hide?.activeSelf ?? true);
	}

	/// <summary>
	/// Tracks 6 and 7 are left out because they have no Register.
	/// </summary>
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(8)]
	public void RedcoatsOnATrackGetTheirDepthByCountAndAreRenumberedWhenOneLeaves(int n)
	{
		World.Load(3);
		var t = Track(n);
		GameObject a = GameObject.Find("Redcoat"), b = GameObject.Find("Redcoat00");
		float Depth(GameObject r) => r.transform.Find("RedcoatSprites1").localPosition.z;
		t.Register(a);
		t.Register(b);
		// The nth redcoat registered sits at depth n/50.
		Assert.Equal((1 / 50f, 2 / 50f), (Depth(a), Depth(b)));
		t.Unregister(a);
		Assert.Equal(1 / 50f, Depth(b));
		Assert.Equal(1, (int)t.characters.length);
		b.name = a.name; // redcoats share one object name: only the one leaving goes
		t.Register(a);
		t.Unregister(a);
		// Unregistering by an object that shares a name with another still leaves the other, the
		// same instance, in place.
		Assert.Same(b, t.characters[0]);
	}
}
