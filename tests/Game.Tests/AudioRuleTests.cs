// The audio framework's rules (Audio/src): configuration parsing and the actor fallback, graduated levels,
// alternation, random occurrences, dialog restrictions, the continuous effects' activation, cross-fade and fade-out.
// Managers are built as a scene builds them, on the real AudioConfig.xml or on a test file beside its clips.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class AudioRuleTests
{
	/// <summary>
	/// Real is the Resources folder under the test run's base directory; Copy is a sibling folder
	/// that receives a full copy of it plus the test configuration files, so writing a test file
	/// never touches Real.
	/// </summary>
	static readonly string Real = Path.Combine(AppContext.BaseDirectory, "Resources");
	static readonly string Copy = Path.Combine(AppContext.BaseDirectory, "AudioRuleResources");
	/// <summary>
	/// Set after the first Config call so that later calls write only their own XML file; being
	/// static, the copy is made once per test process, and if the copy loop throws, the flag stays
	/// false and the next call copies again.
	/// </summary>
	static bool copied;

	/// <summary>
	/// Gives each test's Actor elements a single AudioConfiguration root, so a test writes only its
	/// Actor records.
	/// </summary>
	static string Xml(string actors) => "<AudioConfiguration>" + actors + "</AudioConfiguration>";

	/// <summary>
	/// The third argument is XML text, not a file name: the parsing tests hand the document in
	/// directly and never touch the disk.
	/// </summary>
	static SFXConfiguration.ConfigurationBag Load(SFXActorType type, SFXActor actor, string xml) => SFXConfigXMLProvider.LoadAudioConfiguration(type, actor, xml);

	/// <summary>
	/// Reduces the log to clip names: a line such as "play music_main on Music" yields its second
	/// word, "music_main", and lines not starting with "play " are dropped. It is rebuilt from
	/// World.Log on each read, so it reflects the log at that moment.
	/// </summary>
	static List<string> Plays => World.Log.Where(l => l.StartsWith("play ")).Select(l => l.Split(' ')[1]).ToList();

	static void Fresh()
	{
		// The host is reset first, and then Host.Log is bound to the Add of a brand-new list, so
		// World.Log and Host.Log are the same list and one test's output never lands in another's.
		Host.Reset();
		World.Log = new List<string>();
		Host.Log = World.Log.Add;
		// Undoes an earlier test's Config, which pointed the host at the copy; so Fresh must run
		// before Config, never after it.
		Host.ResourcesPath = Real;
	}

	// A test configuration file in a copy of the real Resources (so its records find the placeholder clips).
	static string Config(string name, string actors)
	{
		// The first call mirrors every file under Real into Copy at the same relative path. Each
		// folder is created first, since File.Copy does not create it, and files left by an
		// earlier run are overwritten.
		if (!copied)
			foreach (var f in Directory.GetFiles(Real, "*", SearchOption.AllDirectories))
			{
				var to = Path.Combine(Copy, Path.GetRelativePath(Real, f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(f, to, true);
			}
		copied = true;
		// The file sits at the root of Copy and the name goes back without ".xml", since assets
		// are looked up by path without extension; a second call with the same name overwrites the
		// file.
		File.WriteAllText(Path.Combine(Copy, name + ".xml"), Xml(actors));
		Host.ResourcesPath = Copy;
		return name;
	}

	// Added outside a scene builder, Awake runs before the inspector fields are set: set them, then Init.
	static T Manager<T>(string file, SFXActorType type, SFXActor actor, float x = 0) where T : AudioManager
	{
		var go = new GameObject(typeof(T).Name);
		// The x position matters to tests that place managers apart, such as the twenty-unit
		// dialog test.
		go.transform.position = new Vector3(x, 0, 0);
		var m = go.AddComponent<T>();
		m.SoundEffectsActorType = type;
		m.SoundEffectsActor = actor;
		m.AudioConfigXMLFile = file;
		// Init comes last so the manager is set up from the three fields just assigned; calling it
		// earlier would read them unset.
		m.Init();
		return m;
	}

	static GameObject Tagged(string name, float x = 0)
	{
		// Name and tag are the same string. Because x places the object on the x axis, its
		// distance to a Tagged("Player") at the origin is simply |x|.
		var go = new GameObject(name) { tag = name };
		go.transform.position = new Vector3(x, 0, 0);
		return go;
	}

	[Fact]
	public void ParsingReadsEveryFieldLeavesTheRestAtDefaultsAndNeverReturnsNull()
	{
		// The thread's culture is saved here and restored in finally, because CurrentCulture stays
		// changed for whatever runs next on this thread.
		var culture = CultureInfo.CurrentCulture;
		// A culture with a comma as decimal separator and a dot as group separator: if the parser
		// read numbers with the current culture, "0.5" would not come out as 0.5.
		var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma; // "0.5" in the file is a half whatever the machine's culture
		try
		{
			// The first SFX sets every attribute and one of each child element; the bare second
			// SFX shows the defaults.
			var bag = Load(SFXActorType.MUSIC, SFXActor.BIRD_1, Xml("<Actor type='MUSIC' name='BIRD_1'>" +
				"<SFX key='MusicTrack_Chase' name='Chase' class='ContinuousGraduatedSoundEffect' localDirectory='Dir' subdirectories='Near,Far' animName='Run' syncCells='1,5' volume='0.5' randomPitchOffset='0.05' staticPitchMin='0.9' staticPitchMax='1.1' instanceFolders='2' graduatedLevels='2' playMode='LOOP' xFadeIn='1.5' xFadeRandomOffset='0.25' fadeIn='0.75' fadeOut='2' lazyLoad='false'>" +
				"<RandOccur subDirectory='Rare' freqInSeconds='4' freqInOccurences='5' randomFreqOffsetFactor='0.2'/>" +
				"<Graduated parameterKey='ENEMY_DISTANCE' direction='DESCENDING' criteria='5,15.5'/>" +
				"<Continuous playMode='LOOP_WITH_XFADE' activationKey='NUMBER_NEARBY_ENEMIES' activationCriteria='1' deactivationKey='TRIGGER' deactivationCriteria='3'/></SFX>" +
				"<SFX key='landing'/></Actor>"));
			var c = bag[SFXKey.MusicTrack_Chase];
			Assert.Equal((SFXKey.MusicTrack_Chase, "Chase", SFXActorType.MUSIC, SFXActor.BIRD_1, SFXObjectClass.ContinuousGraduatedSoundEffect, "Dir", "Run"), (c.SFXKey, c.SFXName, c.SFXActorType, c.SFXActor, c.SoundEffectObjectClass, c.LocalDirectory, c.AnimName));
			Assert.Equal(new[] { "Near", "Far" }, c.Subdirectories);
			Assert.Equal(new[] { 1, 5 }, c.SyncCells);
			Assert.Equal((0.5f, 0.05f, 0.9f, 1.1f, 2, 2, SFXPlayMode.LOOP), (c.Volume, c.RandomPitchOffset, c.StaticPitchMultiplierMin, c.StaticPitchMultiplierMax, c.NumbInstanceRandomizationFolders, c.NumbGraduatedLevels, c.SFXPlayMode));
			Assert.Equal((1.5f, 0.25f, 0.75f, 2f, false), (c.XFadeInSeconds, c.XFadeRandomOffsetSeconds, c.FadeInSeconds, c.FadeOutSeconds, c.LazyLoad));
			var r = Assert.Single(c.RandOccurSFXConfigs);
			Assert.Equal(("Rare", 4, 5, 0.2f), (r.SubDirectory, r.FreqInSeconds, r.FreqInOccurences, r.RandomFreqOffsetFactor));
			var g = c.GraduatedSFXConfig;
			Assert.Equal((SFXParameterKey.ENEMY_DISTANCE, GraduationDirection.DESCENDING), (g.GraduatedParameterKey, g.GraduationDirection));
			Assert.Equal(new[] { 5f, 15.5f }, g.GraduationCriteria);
			var k = c.IContinuousCfg;
			Assert.Equal((SFXParameterKey.NUMBER_NEARBY_ENEMIES, 1, SFXParameterKey.TRIGGER, 3, SFXPlayMode.LOOP_WITH_XFADE), (k.ListenerActivationParameterKey, k.ListenerActivationCriteria, k.ListenerDeactivationParameterKey, k.ListenerDeactivationCriteria, k.SFXPlayMode));
			var d = bag[SFXKey.landing];
			// A record with only its key takes the key as its name, with SoundEffect class, volume
			// 0.7, lazy loading on and SINGLE play mode.
			Assert.Equal(("landing", SFXObjectClass.SoundEffect, 0.7f, true, SFXPlayMode.SINGLE), (d.SFXName, d.SoundEffectObjectClass, d.Volume, d.LazyLoad, d.SFXPlayMode));
			// Optional parts that are left out stay null rather than becoming empty objects or
			// arrays.
			Assert.True(d.Subdirectories == null && d.RandOccurSFXConfigs == null && d.GraduatedSFXConfig == null && d.IContinuousCfg == null);
			// Null or empty XML gives an empty bag, never null.
			Assert.Empty(Load(SFXActorType.MUSIC, SFXActor.BIRD_1, null));
			Assert.Empty(Load(SFXActorType.MUSIC, SFXActor.BIRD_1, ""));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	/// <summary>
	/// In the three cases, the CHARACTERS REDCOAT actor keeps its two keys in file order, and
	/// REDCOAT1's KnockoutBirds never joins it. The same name under OBJECTS keeps only
	/// TorchToggleOn. REDCOAT2 matches no actor, so its bag is empty.
	/// </summary>
	[Theory]
	[InlineData(SFXActorType.CHARACTERS, SFXActor.REDCOAT, "EnemyPunch KnockbackA")]
	[InlineData(SFXActorType.OBJECTS, SFXActor.REDCOAT, "TorchToggleOn")]
	[InlineData(SFXActorType.CHARACTERS, SFXActor.REDCOAT2, "")]
	public void ParsingKeepsOnlyTheAskedActorOfTheAskedTypeInAFreshBag(SFXActorType type, SFXActor actor, string keys)
	{
		var xml = Xml("<Actor type='CHARACTERS' name='REDCOAT'><SFX key='EnemyPunch'/><SFX key='KnockbackA'/></Actor>" +
			"<Actor type='OBJECTS' name='REDCOAT'><SFX key='TorchToggleOn'/></Actor><Actor type='CHARACTERS' name='REDCOAT1'><SFX key='KnockoutBirds'/></Actor>");
		var bag = Load(type, actor, xml);
		Assert.Equal(keys, string.Join(" ", bag.Keys));
		// Every kept record carries the type and actor that were asked for.
		Assert.All(bag.Values, c => Assert.Equal((type, actor), (c.SFXActorType, c.SFXActor)));
		// The first bag's volumes are zeroed, yet a second load must still show 0.7: each load
		// builds new records, so a change to one bag does not reach the next.
		foreach (var c in bag.Values) c.Volume = 0;
		Assert.All(Load(type, actor, xml).Values, c => Assert.Equal(0.7f, c.Volume));
	}

	// Each record names its actor in localDirectory; every volume is 0.5 but the Alteration's 0.9 (default: 0.7, none).
	// An alteration changes a copy: the records and the default stay as they were.
	[Theory]
	[InlineData(SFXActorType.CHARACTERS, SFXActor.JOSEPH, SFXKey.landing, "J", 0.5f)]
	[InlineData(SFXActorType.CHARACTERS, SFXActor.JOSEPH, SFXKey.Graving, "P", 0.5f)]
	[InlineData(SFXActorType.CHARACTERS, SFXActor.JOSEPH, SFXKey.KnockbackA, "C", 0.5f)]
	[InlineData(SFXActorType.CHARACTERS, SFXActor.REDCOAT, SFXKey.KnockbackA, "C", 0.5f)]
	[InlineData(SFXActorType.CHARACTERS, SFXActor.JOSEPH, SFXKey.EnemyPunch, null, 0.7f)]
	[InlineData(SFXActorType.CHARACTERS, SFXActor.JOSEPH, SFXKey.KnockoutBirds, "P", 0.9f)]
	[InlineData(SFXActorType.OBJECTS, SFXActor.NON_PLAYER_CHARACTER, SFXKey.TorchToggleOn, "D", 0.5f)]
	[InlineData(SFXActorType.OBJECTS, SFXActor.NON_PLAYER_CHARACTER, SFXKey.TorchToggleOff, "N", 0.5f)]
	[InlineData(SFXActorType.OBJECTS, SFXActor.NON_PLAYER_CHARACTER, SFXKey.Graving, null, 0.9f)]
	public void ConfigurationFallsBackFromTheActorToItsParentsAndAppliesAlterations(SFXActorType type, SFXActor actor, SFXKey key, string dir, float volume)
	{
		Fresh();
		var file = Config("Fallback", "<Actor type='CHARACTERS' name='CHARACTER'><SFX key='KnockbackA' localDirectory='C' volume='0.5'/></Actor>" +
			"<Actor type='CHARACTERS' name='PLAYER_CHARACTER'><SFX key='Graving' localDirectory='P' volume='0.5'/><SFX key='KnockoutBirds' localDirectory='P' volume='0.5'/></Actor>" +
			"<Actor type='CHARACTERS' name='JOSEPH'><SFX key='landing' localDirectory='J' volume='0.5'/><SFX key='KnockoutBirds' class='Alteration' volume='0.9'/></Actor>" +
			"<Actor type='OBJECTS' name='DEFAULT_OBJECT'><SFX key='TorchToggleOn' localDirectory='D' volume='0.5'/></Actor>" +
			"<Actor type='OBJECTS' name='NON_PLAYER_CHARACTER'><SFX key='TorchToggleOff' localDirectory='N' volume='0.5'/><SFX key='Graving' class='Alteration' volume='0.9'/></Actor>");
		// The cases expect lookups to climb from JOSEPH to PLAYER_CHARACTER and CHARACTER, from
		// REDCOAT to CHARACTER, and from NON_PLAYER_CHARACTER to DEFAULT_OBJECT. Traced: landing
		// is JOSEPH's own record (J), Graving comes from P and KnockbackA from C. EnemyPunch
		// exists nowhere, so it gets the default (no directory, 0.7). KnockoutBirds is P's record
		// with JOSEPH's alteration volume of 0.9. NON_PLAYER_CHARACTER's Graving alteration has no
		// base record, so it alters the default.
		var conf = new AudioConfiguration(type, actor, file);
		var c = conf.GetSFXConfiguration(type, actor, key);
		Assert.Equal((dir, volume), (c.LocalDirectory, c.Volume));
		// Checked after the lookup: every stored record keeps 0.5, or 0.9 for an alteration
		// record, so the alteration was applied to a copy.
		Assert.All(conf.ConfigurationBags.Values.SelectMany(b => b.Values), r => Assert.Equal(r.SoundEffectObjectClass == SFXObjectClass.Alteration ? 0.9f : 0.5f, r.Volume));
		// An unknown key gives a default record with volume 0.7 rather than null.
		Assert.Equal(0.7f, conf.GetSFXConfiguration(SFXActorType.CHARACTERS, SFXActor.CHARACTER, SFXKey.UNKNOWN).Volume);
	}

	// Levels 1..3 are the clips of KnockbackA, KnockoutBirds, EnemyPunch/A; criteria 5 and 15; the Redcoat is `distance` from the Player.
	[Theory]
	[InlineData(GraduationDirection.ASCENDING, 3, "knockback_a")]
	[InlineData(GraduationDirection.ASCENDING, 10, "knockout_birds")]
	[InlineData(GraduationDirection.ASCENDING, 30, "enemypunch_a")]
	[InlineData(GraduationDirection.DESCENDING, 3, "enemypunch_a")]
	[InlineData(GraduationDirection.DESCENDING, 30, "knockback_a")]
	public void GraduatedEffectPicksItsLevelByTheEnemyDistance(GraduationDirection direction, float distance, string clip)
	{
		Fresh();
		Tagged("Player");
		Tagged("Redcoat", distance);
		// The three subdirectories are levels 1 to 3, and criteria 5 and 15 split distance into
		// three bands. Ascending, 3 gives level 1 (knockback_a), 10 gives level 2 (knockout_birds)
		// and 30 gives level 3 (enemypunch_a); descending reverses this, so 3 gives level 3 and 30
		// gives level 1.
		var cfg = new SFXConfiguration(SFXKey.KnockbackA, "Graduated", SFXActorType.CHARACTERS, SFXActor.REDCOAT)
		{
			SoundEffectObjectClass = SFXObjectClass.GraduatedSoundEffect,
			Subdirectories = new[] { "KnockbackA", "KnockoutBirds", "EnemyPunch/A" },
			GraduatedSFXConfig = new GraduatedSoundEffectConfig(SFXParameterKey.ENEMY_DISTANCE, new[] { 5f, 15f }, direction),
		};
		var provider = new AudioProvider();
		var sfx = SoundEffectFactory.CreateSoundEffect(cfg, provider);
		// The bag names ENEMY_DISTANCE, but the test gives it no number; the expected clip changes
		// only with the Redcoat's x, with the Player at the origin.
		var parameters = new SoundEffectParameterBag { { SFXParameterKey.ENEMY_DISTANCE, new SoundEffectParameter<float>(SFXParameterKey.ENEMY_DISTANCE, true) } };
		Assert.Equal(clip, sfx.GetAudioClip(provider, parameters).name);
	}

	[Fact]
	public void AlternatingEffectCyclesItsSubEffectsAndRestartsWhenItsAnimationResetsIt()
	{
		Fresh();
		// The animName is 'Punch', while the reset passes "PUNCH"; the test expects the reset to
		// match anyway.
		var m = Manager<AudioManager>(Config("Alternating", "<Actor type='CHARACTERS' name='REDCOAT'><SFX key='EnemyPunch' class='AlternatingSoundEffect' animName='Punch' subdirectories='KnockbackA,KnockoutBirds,EnemyPunch/A'/></Actor>"), SFXActorType.CHARACTERS, SFXActor.REDCOAT);
		for (int i = 0; i < 5; i++) m.PlaySoundEffect(SFXKey.EnemyPunch);
		m.ResetAlternatingSoundEffect("PUNCH");
		m.PlaySoundEffect(SFXKey.EnemyPunch);
		// Traced with clips a, b and c: five plays give a b c a b, then the reset restarts the
		// cycle, so the sixth play is a again rather than c.
		var p = Plays;
		Assert.Equal(6, p.Count);
		Assert.Equal(3, p.Take(3).Distinct().Count());
		Assert.Equal(p.Take(2), p.Skip(3).Take(2));
		Assert.Equal(p[0], p[5]);
	}

	[Fact]
	public void RandomOccurrencePlaysEveryNthTimeOrOnceItsSecondsHavePassed()
	{
		Fresh();
		var m = Manager<AudioManager>(Config("Random", "<Actor type='CHARACTERS' name='REDCOAT'>" +
			"<SFX key='KnockbackA' localDirectory='EnemyPunch' subdirectories='A'><RandOccur subDirectory='B' freqInOccurences='3'/></SFX>" +
			"<SFX key='KnockoutBirds' localDirectory='EnemyPunch' subdirectories='A'><RandOccur subDirectory='B' freqInSeconds='1'/></SFX></Actor>"), SFXActorType.CHARACTERS, SFXActor.REDCOAT);
		for (int i = 0; i < 8; i++) m.PlaySoundEffect(SFXKey.KnockbackA);
		// These are the indices of the rare clip among the eight plays. The expected gap of
		// exactly 3 allows, for example, indices 2 and 5, or 0, 3 and 6, and any phase gives at
		// least two in eight plays.
		var rare = Plays.Select((c, i) => (c, i)).Where(x => x.c == "enemypunch_b").Select(x => x.i).ToList();
		Assert.Equal(8, Plays.Count);
		Assert.True(rare.Count >= 2);
		Assert.All(rare.Zip(rare.Skip(1), (a, b) => b - a), gap => Assert.Equal(3, gap));
		// Clears the same list Host.Log feeds, so from here Plays counts only KnockoutBirds.
		World.Log.Clear();
		for (int i = 0; i < 3; i++) m.PlaySoundEffect(SFXKey.KnockoutBirds);
		Assert.True(Plays.Count(c => c == "enemypunch_b") <= 1);
		// Thread.Sleep lets wall-clock time pass without stepping the host, so the next line
		// expects the seconds to be counted in real time; 1.1 s clears the one-second frequency
		// with a margin.
		Thread.Sleep(1100);
		m.PlaySoundEffect(SFXKey.KnockoutBirds);
		Assert.Equal("enemypunch_b", Plays.Last());
	}

	// Dumb redcoats (REDCOAT2) restrict DX_IDLE, smart ones (REDCOAT1/3) DX_SPOTKID; nobody restricts SeeBushDialog.
	[Theory]
	[InlineData(SFXActor.REDCOAT2, SFXKey.MuffledRedcoatDialog, 1)]
	[InlineData(SFXActor.REDCOAT1, SFXKey.SpottedDialog, 1)]
	[InlineData(SFXActor.REDCOAT1, SFXKey.SeeBushDialog, 2)]
	public void DialogLinePlaysOnceAndItsRestrictionHoldsTheRepeatBack(SFXActor voice, SFXKey key, int plays)
	{
		Fresh();
		// Uses the real AudioConfig. After two calls in a row, a restricted line has played once,
		// while SeeBushDialog has played twice.
		var m = Manager<DialogAudioManager>("AudioConfig", SFXActorType.CHARACTERS, voice);
		m.PlaySoundEffect(key);
		m.PlaySoundEffect(key);
		Assert.Equal(plays, Plays.Count);
	}

	[Theory]
	[InlineData(5, false)]
	[InlineData(30, true)]
	public void SmartRedcoatHoldsBackALineARedcoatWithinTwentyUnitsJustSaid(float distance, bool says)
	{
		Fresh();
		var speaker = Manager<DialogAudioManager>("AudioConfig", SFXActorType.CHARACTERS, SFXActor.REDCOAT1);
		// The listener stands `distance` along x from the speaker at the origin: at 5 it is within
		// twenty units and must hold SpottedDialog back, while at 30 it says the line.
		var listener = Manager<DialogAudioManager>("AudioConfig", SFXActorType.CHARACTERS, SFXActor.REDCOAT3, distance);
		speaker.PlaySoundEffect(SFXKey.SpottedDialog);
		listener.PlaySoundEffect(SFXKey.SpottedDialog);
		// The speaker's clip must be present in both cases; only the listener's depends on the
		// distance.
		Assert.True(World.Played("dialog_redcoat1"));
		Assert.Equal(says, World.Played("dialog_redcoat3"));
	}

	// MusicTrack_Chase: graduated by ENEMY_DISTANCE (Near up to 10, then Far), on when exactly 1 redcoat is near, off at 0, 1 s fade-out.
	[Fact]
	public void ContinuousEffectStartsAndStopsByTheNearbyEnemyCountAndFadesOut()
	{
		Fresh();
		Tagged("Player");
		var redcoat = Tagged("Redcoat", 5);
		var other = Tagged("Redcoat", 6);
		var m = Manager<AudioManager>("AudioConfig", SFXActorType.MUSIC, SFXActor.DEFAULT_OBJECT);
		// Two redcoats near the player at x 5 and 6 make the count 2, not exactly 1, so five steps
		// play nothing.
		Host.Step(5);
		Assert.Empty(Plays);
		// Moving one redcoat to 50 leaves exactly one near, so the next step starts the chase at
		// its Near level, since 5 is under 10.
		other.transform.position = new Vector3(50, 0, 0);
		Host.Step();
		Assert.True(m.IsListeningForSFX(SFXKey.MusicTrack_Chase));
		Assert.Equal(new[] { "chase_near" }, Plays);
		// At 15 the distance passes 10, so within half a second the Far clip follows.
		redcoat.transform.position = new Vector3(15, 0, 0);
		Host.Wait(0.5f);
		Assert.Equal(new[] { "chase_near", "chase_far" }, Plays);
		var chase = m.SoundEffects[SFXKey.MusicTrack_Chase];
		// CurrentAudioSource is used as a 1-based index into the manager's AudioSource components;
		// the source is taken before the stop so that it can be watched through the fade.
		var source = (AudioSource)m.gameObject.GetComponents(typeof(AudioSource))[chase.CurrentAudioSource - 1];
		// With no redcoat near, the effect stops listening at once, but its source fades over 1 s.
		// Halfway through, it still plays with a volume between 0.2 and 0.5; 1.1 s after the stop,
		// the fader is complete and the source is silent.
		redcoat.transform.position = new Vector3(50, 0, 0);
		Host.Step();
		Assert.False(m.IsListeningForSFX(SFXKey.MusicTrack_Chase));
		Host.Wait(0.5f);
		Assert.True(source.isPlaying);
		Assert.InRange(source.volume, 0.2f, 0.5f);
		Assert.False(chase.Fader.IsComplete);
		Host.Wait(0.6f);
		Assert.True(chase.Fader.IsComplete);
		Assert.False(source.isPlaying);
		// There are still two plays, because fading out starts no clip. This plain AudioManager
		// also never starts the real file's other MUSIC effects, unlike the ContinuousAudioManager
		// below.
		Assert.Equal(2, Plays.Count);
		Assert.False(World.Played("alarm_follicorn") || World.Played("music_main"));
	}

	[Fact]
	public void ALoopWithoutAFadeStopsAtOnceAndAnObjectParameterHasAValue()
	{
		Fresh();
		// A ContinuousSoundEffect with plain LOOP and no fade settings.
		var m = Manager<AudioManager>(Config("NoFade", "<Actor type='MUSIC' name='DEFAULT_OBJECT'><SFX key='MusicTrack_Main' class='ContinuousSoundEffect' localDirectory='MusicTrack_Main'><Continuous playMode='LOOP'/></SFX></Actor>"), SFXActorType.MUSIC, SFXActor.DEFAULT_OBJECT);
		m.PlaySoundEffect(SFXKey.MusicTrack_Main);
		var source = (AudioSource)m.gameObject.GetComponents(typeof(AudioSource))[m.SoundEffects[SFXKey.MusicTrack_Main].CurrentAudioSource - 1];
		Assert.True(source.isPlaying && source.loop);
		// Stopping it silences the source within the same call, with no fade to wait for.
		m.StopSoundEffect(SFXKey.MusicTrack_Main);
		Assert.False(source.isPlaying);
		// An object-typed parameter built without a value holds null.
		Assert.Null(new SoundEffectParameter<object>(SFXParameterKey.TRIGGER, true).ParamValue);
	}

	[Fact]
	public void TriggerActivatedEffectWaitsForPlaySoundEffectWhileTheOthersStart()
	{
		Fresh();
		var m = Manager<ContinuousAudioManager>("AudioConfig", SFXActorType.MUSIC, SFXActor.DEFAULT_OBJECT);
		// The ContinuousAudioManager starts music_main by itself within five steps. The
		// trigger-activated alarm is neither played nor listened for until PlaySoundEffect asks
		// for it, after which both hold at once.
		Host.Step(5);
		Assert.True(World.Played("music_main"));
		Assert.False(World.Played("alarm_follicorn") || m.IsListeningForSFX(SFXKey.SfxSetpieceAlarmFollicorn));
		m.PlaySoundEffect(SFXKey.SfxSetpieceAlarmFollicorn);
		Assert.True(World.Played("alarm_follicorn") && m.IsListeningForSFX(SFXKey.SfxSetpieceAlarmFollicorn));
	}

	[Fact]
	public void CrossFadedLoopStartsItsNextClipTheFadeLengthBeforeTheClipEnds()
	{
		Fresh();
		var m = Manager<AudioManager>(Config("XFade", "<Actor type='MUSIC' name='DEFAULT_OBJECT'><SFX key='MusicTrack_Main' class='ContinuousSoundEffect' localDirectory='MusicTrack_Main' xFadeIn='0.1'><Continuous playMode='LOOP_WITH_XFADE'/></SFX></Actor>"), SFXActorType.MUSIC, SFXActor.DEFAULT_OBJECT);
		// This is the length of the first clip in the folder, with files taken in ordinal name
		// order.
		var length = ((AudioClip)Resources.LoadAll("Music/DefaultObject/MusicTrack_Main")[0]).length;
		m.PlaySoundEffect(SFXKey.MusicTrack_Main);
		var starts = new List<float> { Time.time };
		// The loop steps until 2.5 clip lengths and records each step on which a new play appears.
		// With a 2 s clip, starts fall near 0, 1.9 and 3.8, all before 5, hence at least three.
		while (Time.time < 2.5f * length)
		{
			int n = Plays.Count;
			Host.Step();
			if (Plays.Count > n) starts.Add(Time.time);
		}
		Assert.True(starts.Count >= 3);
		// Each gap must be the length minus the 0.1 s fade, late by at most one 1/60 s step, with
		// 1e-3 of slack either way.
		Assert.All(starts.Zip(starts.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, length - 0.1f - 1e-3f, length - 0.1f + 1 / 60f + 1e-3f));
		var lines = World.Log.Where(l => l.StartsWith("play music_main ")).ToList();
		// The first clip starts at the default volume of 0.70; each later clip starts at 0.00, to
		// be faded in.
		Assert.Contains("volume 0.70", lines[0]);
		Assert.All(lines.Skip(1), l => Assert.Contains("volume 0.00", l));
	}
}
