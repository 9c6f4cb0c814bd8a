// Stand-in for Unity's Resources and TextAsset, written for this project: assets are the files under Host.ResourcesPath
// (.xml/.txt as TextAsset, .wav as AudioClip), addressed by their path without extension.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; private set; }

		internal TextAsset(string file) { name = Path.GetFileNameWithoutExtension(file); text = File.ReadAllText(file); }
	}

	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			var dir = Path.Combine(Host.ResourcesPath, Path.GetDirectoryName(path));
			if (!Directory.Exists(dir)) return null;
			return Files(dir).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)).Select(Asset).FirstOrDefault(a => !(a is null));
		}

		// Every asset file directly in the folder, sorted by name.
		public static Object[] LoadAll(string path)
		{
			var dir = Path.Combine(Host.ResourcesPath, path);
			return Directory.Exists(dir) ? Files(dir).Select(Asset).Where(a => !(a is null)).ToArray() : new Object[0];
		}

		static IEnumerable<string> Files(string dir) => Directory.GetFiles(dir).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal);

		static Object Asset(string file)
		{
			if (loaded.TryGetValue(file, out var a)) return a;
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".wav": a = AudioClip.FromWav(file); break;
				case ".xml": case ".txt": a = new TextAsset(file); break;
				default: return null;
			}
			return loaded[file] = a;
		}
	}
}
