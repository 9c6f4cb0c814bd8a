// Stand-in for Unity's audio (AudioClip, AudioSource, AudioRolloffMode), written for this project: nothing is heard;
// a source keeps its state, logs each play and plays for its clip's length (in scaled game time) unless it loops.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		// Length from the WAV header: data bytes / (channels * bits / 8 * rate).
		internal static AudioClip FromWav(string file)
		{
			var b = File.ReadAllBytes(file);
			int channels = 1, rate = 44100, bits = 16;
			long data = 0;
			for (int pos = 12; pos + 8 <= b.Length;)
			{
				string id = Encoding.ASCII.GetString(b, pos, 4);
				int size = BitConverter.ToInt32(b, pos + 4);
				if (id == "fmt ") { channels = BitConverter.ToInt16(b, pos + 10); rate = BitConverter.ToInt32(b, pos + 12); bits = BitConverter.ToInt16(b, pos + 22); }
				else if (id == "data") { data = size; break; }
				pos += 8 + size + (size & 1);
			}
			return new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = data / (float)(channels * bits / 8 * rate) };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, dopplerLevel = 1, maxDistance = 500;
		public bool loop;
		public AudioRolloffMode rolloffMode;
		bool playing;
		double start;

		public bool isPlaying => playing && !(clip is null) && (loop || Time.t - start < clip.length - 1e-5);

		public void Play()
		{
			if (clip is null) return;
			playing = true;
			start = Time.t;
			Host.Print(string.Format(CultureInfo.InvariantCulture, "play {0} on {1} volume {2:0.00} pitch {3:0.00}", clip.name, name, volume, pitch));
		}

		public void Stop() => playing = false;
	}
}
