// Stand-in for the analytics service: what would be sent is kept in Sent and logged; nothing leaves the machine.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayServiceController
{
	public static GooglePlayServiceController Instance { get; } = new GooglePlayServiceController();

	// When the game started.
	public static DateTime StartSessionTime = System.Diagnostics.Process.GetCurrentProcess().StartTime.ToUniversalTime();
	public static DateTime TutorialSessionTime = StartSessionTime;

	public List<string> Sent = new List<string>();

	public void StartTutorialSession() => TutorialSessionTime = DateTime.UtcNow;

	// Seconds from earlier to later.
	public double GetTimeDifference(DateTime later, DateTime earlier) => (later - earlier).TotalSeconds;

	public void GATrackScreen(string screenName) => Send("screen " + screenName);

	public void GATrackEvent(string category, string action, string label, long value) => Send("event " + category + " / " + action + " / " + label + " / " + value);

	void Send(string hit)
	{
		Sent.Add(hit);
		Debug.Log("Analytics: " + hit);
	}
}
