// Stand-in for Unity's Input, Time and Screen, written for this project: the host holds buttons, keys and axes;
// each frame lasts 1/60 s.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static Dictionary<string, float> held = new Dictionary<string, float>(), now = new Dictionary<string, float>(), before = new Dictionary<string, float>();

		internal static void NextFrame()
		{
			before = now;
			now = new Dictionary<string, float>(held);
		}

		public static bool anyKey => now.Count > 0;
		public static bool GetButton(string buttonName) => now.ContainsKey(buttonName);
		public static bool GetButtonDown(string buttonName) => now.ContainsKey(buttonName) && !before.ContainsKey(buttonName);
		public static bool GetButtonUp(string buttonName) => !now.ContainsKey(buttonName) && before.ContainsKey(buttonName);
		public static bool GetKeyDown(string name) => GetButtonDown(name);
		/// <summary>
		/// Gives the held value at once, with none of the smoothing toward it that Unity applies to
		/// GetAxis, so GetAxisRaw gives the same here.
		/// </summary>
		public static float GetAxis(string axisName) => now.TryGetValue(axisName, out var v) ? v : 0;
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);
	}

	public static class Time
	{
		internal const double Frame = 1.0 / 60;
		internal static double t, rt;

		public static float timeScale { get; set; } = 1;
		public static float deltaTime => (float)(Frame * timeScale);
		public static float time => (float)t;
		public static float realtimeSinceStartup => (float)rt;
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}
}
