// Stand-in for the Unity player itself, written for this project: the host's part (scene building, the frame loop,
// input, what was drawn and printed) as the class Host, plus the message calls and coroutines it runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static Action<int> SceneBuilder;
		public static string[] LevelNames;
		public static int LevelCount;
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static Action<string> Log = Console.WriteLine;

		internal static List<GameObject> scene = new List<GameObject>();
		internal static bool inFrame;
		internal static int? pendingLevel;
		static bool building;
		static List<MonoBehaviour> toAwake = new List<MonoBehaviour>();
		static List<Routine> routines = new List<Routine>();
		static HashSet<string> pressed = new HashSet<string>();
		static List<(int depth, string text)> drawing = new List<(int, string)>();
		static List<string> drawn = new List<string>();

		public static int Frame { get; private set; }
		public static IEnumerable<GameObject> Objects => scene.ToArray();
		public static IReadOnlyList<string> Drawn => drawn;

		public static void Reset()
		{
			foreach (var go in scene.ToArray()) Kill(go);
			toAwake.Clear();
			routines.Clear();
			pressed.Clear();
			drawing.Clear();
			drawn = new List<string>();
			Input.held.Clear();
			Input.now = new Dictionary<string, float>();
			Input.before = new Dictionary<string, float>();
			Collider.ClearPairs();
			Time.t = Time.rt = 0;
			Time.timeScale = 1;
			Frame = 0;
			inFrame = building = false;
			pendingLevel = null;
			GUI.color = Color.white;
			GUI.depth = 0;
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
		}

		// Destroys the scene (but DontDestroyOnLoad objects), builds level i, then runs the Awakes held back while building.
		public static void LoadLevel(int i)
		{
			pendingLevel = null;
			foreach (var go in scene.ToArray()) if (!Kept(go)) Kill(go);
			Collider.ClearPairs();
			Application.loadedLevel = i;
			Application.loadedLevelName = LevelNames != null && i < LevelNames.Length ? LevelNames[i] : i.ToString();
			building = true;
			try { SceneBuilder?.Invoke(i); }
			finally { building = false; }
			var list = toAwake.ToArray();
			toAwake.Clear();
			foreach (var mb in list) if (!mb.destroyed && !mb.awoken && mb.gameObject.inScene && mb.gameObject.activeInHierarchy) Awake(mb);
		}

		static bool Kept(GameObject go)
		{
			for (var t = go.transform; !(t is null); t = t.parent) if (t.gameObject.keep) return true;
			return false;
		}

		internal static void Kill(GameObject go)
		{
			go.destroyed = true;
			go.inScene = false;
			scene.Remove(go);
			foreach (var c in go.components) c.destroyed = true;
			foreach (var child in go.transform.children.ToArray()) Kill(child.gameObject);
		}

		public static void MakePrefab(GameObject go)
		{
			var all = new List<GameObject>();
			go.transform.Collect(all);
			foreach (var g in all) { g.inScene = false; scene.Remove(g); }
		}

		public static void Step()
		{
			inFrame = true;
			Input.NextFrame();
			// Each step advances game time by exactly 1/60 s times timeScale, unlike Unity, where
			// frame time varies from frame to frame.
			Time.t += Time.Frame * Time.timeScale;
			Time.rt += Time.Frame;
			Frame++;
			foreach (var mb in Scripts())
				if (mb.awoken && !mb.started && mb.enabled && Live(mb))
				{
					mb.started = true;
					Run(mb, "Start");
					Run(mb, "Main");
				}
			Collider.Triggers();
			// Step sends no FixedUpdate, unlike Unity, which runs FixedUpdate at its fixed
			// timestep ahead of Update.
			Each("Update");
			Resume();
			Each("LateUpdate");
			drawing.Clear();
			foreach (var mb in Scripts())
				if (mb.started && mb.enabled && Live(mb))
				{
					GUI.color = Color.white;
					GUI.depth = 0;
					// OnGUI runs once per frame here, unlike Unity, which calls it at least twice
					// a frame (layout and repaint) and again for each input event.
					Call(mb, "OnGUI", false, null, out _);
				}
			drawn = drawing.OrderByDescending(d => d.depth).Select(d => d.text).ToList();
			inFrame = false;
			if (pendingLevel is int level) LoadLevel(level);
			foreach (var n in pressed) Input.held.Remove(n);
			pressed.Clear();
		}

		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++) Step();
		}

		public static void Wait(float seconds) => Step((int)Math.Ceiling(seconds * 60 - 1e-4));

		public static void Hold(string name, float value = 1f)
		{
			Input.held[name] = value;
			pressed.Remove(name);
		}

		public static void Release(string name)
		{
			Input.held.Remove(name);
			pressed.Remove(name);
		}

		public static void Press(string name)
		{
			Input.held[name] = 1;
			pressed.Add(name);
		}

		internal static void Print(string line) => Log?.Invoke(line);
		internal static void Draw(int depth, string text) => drawing.Add((depth, text));

		static List<MonoBehaviour> Scripts()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in scene) foreach (var c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.gameObject.inScene && mb.gameObject.activeInHierarchy;

		static void Each(string message)
		{
			foreach (var mb in Scripts()) if (mb.started && mb.enabled && Live(mb)) Call(mb, message, false, null, out _);
		}

		static void Run(MonoBehaviour mb, string message)
		{
			if (Call(mb, message, false, null, out var r) && r is IEnumerator e) StartCoroutine(mb, e);
		}

		// Awake: when added to an object active in the hierarchy (held back while the scene builder runs), else when it becomes active.
		internal static void Added(MonoBehaviour mb)
		{
			if (building) toAwake.Add(mb);
			else if (mb.gameObject.inScene && mb.gameObject.activeInHierarchy) Awake(mb);
		}

		internal static void Activated(GameObject go)
		{
			if (!building && go.inScene && go.activeInHierarchy) AwakeTree(go);
		}

		static void AwakeTree(GameObject go)
		{
			if (!go.self) return;
			foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed) Awake(mb);
			foreach (var child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
		}

		static void Awake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Call(mb, "Awake", false, null, out _);
		}

		static Dictionary<(Type, string, Type, bool), (MethodInfo m, bool arg)> messages = new Dictionary<(Type, string, Type, bool), (MethodInfo, bool)>();

		// Calls a message on a script: public or not, inherited; the one-parameter overload that fits the argument, else the parameterless one.
		// An exception is logged and the frame goes on, as in Unity.
		internal static bool Call(MonoBehaviour mb, string name, bool hasArg, object arg, out object result)
		{
			result = null;
			var key = (mb.GetType(), name, arg?.GetType(), hasArg);
			if (!messages.TryGetValue(key, out var found)) messages[key] = found = FindMessage(key.Item1, name, key.Item3, hasArg);
			if (found.m is null) return false;
			try { result = found.m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, found.arg ? new[] { arg } : null, null); }
			catch (Exception e) { Error(e, mb.GetType().Name + "." + name); }
			return true;
		}

		static (MethodInfo, bool) FindMessage(Type type, string name, Type argType, bool hasArg)
		{
			MethodInfo none = null;
			for (var t = type; t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsAbstract || m.IsGenericMethodDefinition) continue;
					var ps = m.GetParameters();
					if (ps.Length == 0) none ??= m;
					else if (hasArg && ps.Length == 1 && (argType is null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(argType))) return (m, true);
				}
			return (none, false);
		}

		static void Error(Exception e, string where)
		{
			var at = e.StackTrace?.Split('\n')[0].Trim();
			Print("Error: " + e.GetType().Name + ": " + e.Message + " (" + where + ") " + at);
		}

		static Dictionary<string, Type> types = new Dictionary<string, Type>();

		// A component class by name, in any loaded assembly.
		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out var found)) return found;
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
				foreach (var t in all) if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return types[name] = t;
			}
			return null;
		}

		class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator e;
			internal double until;
			internal int frame;
			internal Coroutine wait, self = new Coroutine();
		}

		// Runs to the first yield now; resumes after Update: `null` next frame, WaitForSeconds after that much scaled time,
		// a Coroutine when it has finished. Ends when its object is destroyed or inactive.
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e)
		{
			var r = new Routine { owner = mb, e = e };
			if (Advance(r)) routines.Add(r);
			return r.self;
		}

		static bool Advance(Routine r)
		{
			bool more = false;
			try { more = r.e.MoveNext(); }
			catch (Exception x) { Error(x, r.owner.GetType().Name + " coroutine"); }
			if (!more) { r.self.done = true; return false; }
			r.frame = Frame;
			r.wait = r.e.Current as Coroutine;
			r.until = r.e.Current is WaitForSeconds w ? Time.t + w.seconds - 1e-6 : 0;
			return true;
		}

		static void Resume()
		{
			foreach (var r in routines.ToArray())
			{
				if (!Live(r.owner)) { routines.Remove(r); r.self.done = true; }
				else if (Frame > r.frame && Time.t >= r.until && (r.wait is null || r.wait.done) && !Advance(r)) routines.Remove(r);
			}
		}
	}
}
