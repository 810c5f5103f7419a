using System;
using UnityEngine;

/// <summary>
/// Game time: anchored at the engine's start and moved on by the engine's unscaled clock since
/// then, so changing the device clock or pausing the game does not move it.
/// </summary>
public static class ServerTimeCache
{
	private static bool isCached;
	private static DateTime cachedTime;

	public static DateTime UtcNow
	{
		get {
			if (!isCached)
			{
				// The wall clock at the engine's start, never earlier than the last save, so saved
				// monsters are not ahead of game time.
				DateTime lastSaveTime = PlayerPrefsManager.GetLastSaveTime();
				DateTime startTime = DateTime.UtcNow.AddSeconds(-Time.realtimeSinceStartup);
				cachedTime = lastSaveTime > startTime ? lastSaveTime : startTime;
				isCached = true;
			}
			return cachedTime.AddSeconds(Time.realtimeSinceStartup);
		}
	}
}
