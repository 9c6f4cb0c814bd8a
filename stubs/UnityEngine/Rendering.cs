// Stand-in for Unity's rendering side as the scripts use it (Camera, Light, Renderer, Material, Texture, Texture2D,
// MovieTexture, GUI, Gizmos, Debug), written for this project: nothing is drawn; GUI calls are recorded for the host.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// An active object tagged "MainCamera" with an enabled Camera.
		public static Camera main
		{
			get
			{
				foreach (var go in Host.scene)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent(typeof(Camera)) is Camera c && c.enabled) return c;
				return null;
			}
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Renderer : Component
	{
		internal Material mat;
		public Material material => mat ??= new Material { name = gameObject.name };
	}

	public class Material : Object
	{
		public Texture mainTexture;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
		public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out var c) ? c : propertyName == "_TintColor" ? new Color(0.5f, 0.5f, 0.5f, 0.5f) : default;
		public bool HasProperty(string propertyName) => propertyName == "_TintColor" || colors.ContainsKey(propertyName);

		internal Material Clone() { var m = (Material)Copy(); m.colors = new Dictionary<string, Color>(colors); return m; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	// isPlaying holds from Play until `duration` seconds of real time have passed, or until Stop when looping.
	public class MovieTexture : Texture
	{
		public bool loop;
		public float duration;
		bool playing;
		double start;

		public bool isPlaying => playing && (loop || Time.rt - start < duration - 1e-5);

		public void Play()
		{
			playing = true;
			start = Time.rt;
			Host.Print("movie " + name + " plays");
		}

		public void Stop() => playing = false;
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;

		public static void DrawTexture(Rect position, Texture image) => Draw("DrawTexture", position, image);
		public static void Label(Rect position, Texture image) => Draw("Label", position, image);

		static void Draw(string kind, Rect r, Texture t) => Host.Draw(depth, string.Format(CultureInfo.InvariantCulture, "{0} {1}{2} ({3:0.##},{4:0.##},{5:0.##},{6:0.##})",
			kind, t is null ? "null" : t.name, color.a < 1 ? string.Format(CultureInfo.InvariantCulture, " alpha {0:0.00}", color.a) : "", r.x, r.y, r.width, r.height));
	}

	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name) { }
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Print(message is null ? "Null" : message.ToString());
		public static void LogWarning(object message) => Host.Print("Warning: " + message);
		public static void LogError(object message) => Host.Print("Error: " + message);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
