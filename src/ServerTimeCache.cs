using System;
using UnityEngine;

/// <summary>
/// Game time: the time cached on first use, moved on by the engine's unscaled clock since then, so
/// changing the device clock or pausing the game does not move it.
/// </summary>
public static class ServerTimeCache
{
	private static bool isCached;
	private static DateTime cachedTime;
	private static float cachedRealtime;

	public static DateTime UtcNow
	{
		get {
			if (!isCached)
			{
				// Never earlier than the last save, so saved monsters are not ahead of game time.
				DateTime lastSaveTime = PlayerPrefsManager.GetLastSaveTime();
				cachedTime = lastSaveTime > DateTime.UtcNow ? lastSaveTime : DateTime.UtcNow;
				cachedRealtime = Time.realtimeSinceStartup;
				isCached = true;
			}
			return cachedTime.AddSeconds(Time.realtimeSinceStartup - cachedRealtime);
		}
	}
}
