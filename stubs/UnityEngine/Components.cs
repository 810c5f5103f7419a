// Stand-in for the Unity engine: sprites, sounds, animator and canvas components, with nothing drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object
	{
		// The image's size, read from the PNG header.
		public Rect rect { get; }

		internal Sprite(byte[] png = null)
		{
			bool ok = png != null && png.Length >= 24 && png[1] == 'P' && png[2] == 'N' && png[3] == 'G';
			rect = ok ? new Rect(0, 0, BigEndian(png, 16), BigEndian(png, 20)) : new Rect(0, 0, 1, 1);
		}

		static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
	}

	public class AudioClip : Object
	{
		// Seconds of sound after a plain 44-byte WAV header.
		public float length { get; }

		internal AudioClip(byte[] wav)
		{
			int byteRate = wav.Length >= 44 ? BitConverter.ToInt32(wav, 28) : 0;
			length = byteRate > 0 ? (wav.Length - 44f) / byteRate : 0;
		}
	}

	// No sound device: isPlaying is true after Play until Stop or the clip's length of unscaled time.
	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		AudioClip playing;
		double startedAt;

		public AudioClip clip { get => m_Clip; set => m_Clip = value; }

		public bool isPlaying => playing != null && EngineHost.unscaled - startedAt < playing.length;

		public void Play()
		{
			playing = m_Clip;
			startedAt = EngineHost.unscaled;
		}

		public void Stop() => playing = null;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
	}

	public class Canvas : Behaviour { }

	public class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1;

		public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
	}
}
