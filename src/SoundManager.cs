using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays clips from Resources/Sounds on one AudioSource a channel. The sources live on one object
/// kept across scene loads.
/// </summary>
public class SoundManager
{
	public enum SoundChannel
	{
		ButtonClick
	}

	private const string SOUND_PATH = "Sounds/";

	private static SoundManager instance;

	private GameObject goSources;
	private readonly Dictionary<SoundChannel, AudioSource> sources = new Dictionary<SoundChannel, AudioSource>();
	private readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	public static SoundManager Instance
	{
		get {
			if (instance == null)
			{
				instance = new SoundManager();
			}
			return instance;
		}
	}

	// Loads every clip in the folder Resources/Sounds/<name>, such as "General Button".
	public void LoadAudioClipByName(string name)
	{
		foreach (AudioClip clip in Resources.LoadAll<AudioClip>(SOUND_PATH + name))
		{
			clips[clip.name] = clip;
		}
	}

	public void PlayMainButtonSound()
	{
		Play(SoundChannel.ButtonClick, "MainButton");
	}

	public void PlaySideButtonSound()
	{
		Play(SoundChannel.ButtonClick, "SideButton");
	}

	public void PlayCloseButtonSound()
	{
		Play(SoundChannel.ButtonClick, "CloseButton");
	}

	public void PlayDialogueButtonSound()
	{
		Play(SoundChannel.ButtonClick, "DialogueButton");
	}

	public void PlaySwappingButtonSound()
	{
		Play(SoundChannel.ButtonClick, "SwappingButton");
	}

	public bool IsAudioPlaying(SoundChannel channel)
	{
		return GetSource(channel).isPlaying;
	}

	public void StopAudio(SoundChannel channel)
	{
		GetSource(channel).Stop();
	}

	// A clip not loaded yet plays nothing.
	private void Play(SoundChannel channel, string clipName)
	{
		AudioClip clip;
		if (clips.TryGetValue(clipName, out clip))
		{
			AudioSource source = GetSource(channel);
			source.clip = clip;
			source.Play();
		}
	}

	private AudioSource GetSource(SoundChannel channel)
	{
		// The object is made again if something destroyed it.
		if (goSources == null)
		{
			goSources = new GameObject("SoundManager");
			Object.DontDestroyOnLoad(goSources);
			sources.Clear();
		}
		AudioSource source;
		if (!sources.TryGetValue(channel, out source))
		{
			source = goSources.AddComponent<AudioSource>();
			sources[channel] = source;
		}
		return source;
	}
}
