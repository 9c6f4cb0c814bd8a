// The example host: Unity's part for this game and no more. It registers the scene builder (Scenes.cs), loads the
// level given (default 0; an optional second argument is the Player's inspector characterID), then runs the commands
// typed on standard input, one a line, until end of input:
//   wait SECONDS · frames N · press NAME (held one frame, then a frame released) · hold NAME [VALUE] · release NAME ·
//   show · load N
// The game's own lines (print, Debug.Log, each sound played) are printed as they come.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// Invariant culture makes command numbers parse, and show print, with a dot decimal
		// whatever the machine locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (args.Length > 1) Scenes.CharacterID = int.Parse(args[1]);
		Scenes.Register();
		// Set after Scenes.Register, which assigns its own builder. This one prints a header line
		// and then builds.
		Host.SceneBuilder = i =>
		{
			Console.WriteLine("== level " + i + " " + Scenes.Names[i]);
			Scenes.Build(i);
		};
		Host.LoadLevel(args.Length > 0 ? int.Parse(args[0]) : 0);
		for (string line; (line = Console.ReadLine()) != null;)
			try { Run(line); }
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) { Console.WriteLine("bad command: " + line.Trim()); }
	}

	public static void Run(string line)
	{
		// A null separator splits on any whitespace. Blank lines and lines starting with # do
		// nothing.
		var w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		Console.WriteLine("> " + string.Join(" ", w));
		switch (w[0])
		{
			case "wait": Host.Wait(float.Parse(w[1])); break;
			case "frames": Host.Step(int.Parse(w[1])); break;
			case "press": Host.Press(w[1]); Host.Step(2); break;
			case "hold": Host.Hold(w[1], w.Length > 2 ? float.Parse(w[2]) : 1); break;
			case "release": Host.Release(w[1]); break;
			case "load": Host.LoadLevel(int.Parse(w[1])); break;
			case "show": Show(); break;
			default: Console.WriteLine("unknown command " + w[0]); break;
		}
	}

	// What `show` prints of each component type: member paths (a.b reads a member of a member; m:E names an int as enum E).
	static readonly Dictionary<string, string[]> Shown = new Dictionary<string, string[]>();

	static Program()
	{
		void On(string types, string members)
		{
			foreach (var t in types.Split(' ')) Shown[t] = members.Split(' ');
		}
		On("Player", "characterID curState:myState trackPos movement.primaryZoneName");
		On("PlayerStateController", "myPlayer.hp myPlayer.selectedItem");
		On("Redcoat", "curState alert seePlayer");
		On("AIController", "primaryZoneName");
		On("CameraController", "zoom stealthZoom fadingToBlack fadedToBlack");
		On("LevelStateController", "playerIsDead paused cutscene");
		On("mainMenu", "selection activeMenu");
		On("charaSelectID", "characterID");
		On("charaSelectScript", "i");
		On("fadeToBlack", "alpha");
		On("Cutscene1 Cutscene2", "started finished");
		On("GrapplePoint", "tracked front");
		On("Light", "enabled intensity");
		On("Rigidbody", "velocity");
		On("GUI_DrawHUD", "toggle");
		On("superAIcode", "AIhealth");
		On("RedcoatHoldup", "i c");
		On("GameStateController", "framerate");
		On("XAxisTrack ZAxisTrack ReverseXAxisTrack ZAxisTrackWithHiddenObjects TrackSection TrackSwitch TrackMarker XAxisTrack2 ZAxisTrack2", "isActive");
	}

	// Every active object (indented under its parent) with its position and what its components expose; the GUI drawn.
	public static void Show()
	{
		Console.WriteLine($"-- frame {Host.Frame}, {Time.time:0.00} s, level {Application.loadedLevel} {Application.loadedLevelName}");
		foreach (var go in Host.Objects.Where(o => o.activeInHierarchy))
		{
			int depth = 0;
			// Depth is the number of ancestors, and each one indents two spaces.
			for (var t = go.transform.parent; t != null; t = t.parent) depth++;
			var p = go.transform.position;
			var parts = new List<string> { new string(' ', 2 * depth) + go.name + $" ({p.x:0.00}, {p.y:0.00}, {p.z:0.00})" };
			foreach (var c in go.GetComponents(typeof(Component)))
			{
				if (Shown.TryGetValue(c.GetType().Name, out var members))
					foreach (var m in members)
					{
						var path = m.Split(':');
						var v = Read(c, path[0]);
						// With "m:E" an int is named by the enum type E found in the component's
						// assembly, printed as the name followed by the number in brackets. Other
						// values print plainly.
						var text = path.Length > 1 && v is int n ? Enum.ToObject(c.GetType().Assembly.GetType(path[1]), n) + "(" + n + ")" : Format(v);
						parts.Add(c.GetType().Name + "." + path[0] + "=" + text);
					}
				if (c is SuperSprite ss) parts.Add("anim=" + ss.GetCurAnim()?.name);
				else if (c is PackedSprite ps && ps.GetCurAnim() is UVAnimation a) parts.Add("sprite=" + a.name + "#" + a.GetCurPosition());
				else if (c is AudioSource s && s.isPlaying) parts.Add("play=" + s.clip.name);
				else if (c is Renderer r)
					parts.Add(r.material.mainTexture is MovieTexture mt ? "movie " + mt.name + (mt.isPlaying ? " playing" : " stopped") : "tint=" + Format(r.material.GetColor("_TintColor")));
			}
			Console.WriteLine(string.Join(" ", parts));
		}
		foreach (var d in Host.Drawn) Console.WriteLine("gui " + d);
	}

	static object Read(object o, string path)
	{
		foreach (var name in path.Split('.'))
		{
			// A null partway along the path yields null instead of throwing.
			if (o is null) return null;
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			var t = o.GetType();
			MemberInfo m = null;
			// Walks the base types with DeclaredOnly so private members declared in a base class
			// are found. At each level a field wins over a property of the same name.
			for (; t != null && m == null; t = t.BaseType) m = (MemberInfo)t.GetField(name, all | BindingFlags.DeclaredOnly) ?? t.GetProperty(name, all | BindingFlags.DeclaredOnly);
			// A member that no level declares reads as "?".
			o = m is FieldInfo f ? f.GetValue(o) : m is PropertyInfo pi ? pi.GetValue(o) : "?";
		}
		return o;
	}

	static string Format(object v) => v switch
	{
		null => "null",
		float f => f != 0 && Math.Abs(f) < 0.01f ? f.ToString("G2") : f.ToString("0.##"),
		bool b => b ? "true" : "false",
		string s => "\"" + s + "\"",
		Vector3 p => $"({p.x:0.00}, {p.y:0.00}, {p.z:0.00})",
		Color c => $"({c.r:0.00}, {c.g:0.00}, {c.b:0.00}, {c.a:0.00})",
		_ => v.ToString()
	};
}
