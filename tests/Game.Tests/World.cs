// The tests' host: loads a scene of the example (the same builders `dotnet run --project example` uses), runs
// the example's typed commands, and keeps every line the game printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// All state here is static and shared by every test, so tests run one at a time.
/// </summary>
public static class World
{
	public static List<string> Log = new List<string>();
	public static List<int> Levels = new List<int>();   // every level built, in order

	public static void Load(int level, int character = 0)
	{
		Host.Reset();
		// Each Load starts a new log and level list, so Played and Exceptions only see this test's
		// run.
		Log = new List<string>();
		Host.Log = Log.Add;
		Scenes.CharacterID = character;
		Scenes.Register();
		Levels = new List<int>();
		// Loads the game asks for later also go through here, which is how Levels records them in
		// order.
		Host.SceneBuilder = i =>
		{
			Levels.Add(i);
			Scenes.Build(i);
		};
		Host.LoadLevel(level);
	}

	// Example commands, one a line (wait, frames, press, hold, release, load).
	public static void Run(string commands)
	{
		foreach (var line in commands.Split('\n')) Program.Run(line.Trim());
	}

	public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	public static Player P => Get<Player>("Player");
	public static Redcoat R(string name) => Get<Redcoat>(name);
	public static LevelStateController Level => Get<LevelStateController>("Main Camera");
	public static CameraController Cam => Get<CameraController>("Main Camera");

	public static bool Played(string clip) => Log.Any(l => l.StartsWith("play " + clip + " "));

	// Exceptions the scripts threw (the engine logs them and goes on, as Unity does).
	public static IEnumerable<string> Exceptions => Log.Where(l => l.StartsWith("Error: ") && l.Contains("Exception: "));
}
