/*
 * Runs the bottom navigation bar. Each button logs the session duration to analytics, plays the
 * main button sound and loads another scene, and every button except Home saves modified player
 * data before loading. Start preloads the button clip and stops a button-click sound that is still
 * playing when the scene opens.
 */
using UnityEngine;
using System;

public class BottomPanel : MonoBehaviour {

    public static BottomPanel GetInstance()
    {
        // Looks the panel up by object name on every call, so the scene needs an active object
        // named BottomPanel.
        return GameObject.Find("BottomPanel").GetComponent<BottomPanel>();
    }

    //Google Analytics
    public void LogScreenTimeToGoogleAnalytics()
    {
        string strSceneName = Application.loadedLevelName;
        // Measures the time from the session start to now. A zero or negative result is only
        // logged. A positive one sends a screen view and a Duration event whose value is cut to a
        // whole number, so 12.8 becomes 12.
        double dTotalDuration = GooglePlayServiceController.Instance.GetTimeDifference(DateTime.UtcNow, GooglePlayServiceController.StartSessionTime);
        if (dTotalDuration <= 0d)
        {
            Debug.Log("TimeDiff is negative: " + dTotalDuration);
        }
        else
        {
            GooglePlayServiceController.Instance.GATrackScreen(strSceneName);
            GooglePlayServiceController.Instance.GATrackEvent("Duration", "Scene Duration", "Duration at " + strSceneName, (long)dTotalDuration);
            Debug.Log("Duration is :" + (long)dTotalDuration);
        }
    }
	
	#region Unity Callback
	void Start ()
    {
		LoadSceneSounds ();

		if (SoundManager.Instance.IsAudioPlaying (SoundManager.SoundChannel.ButtonClick) == true) 
		{
			SoundManager.Instance.StopAudio (SoundManager.SoundChannel.ButtonClick);
		}
	}
	#endregion

	#region Callback
    public void ButtonClick_Character()
    {
        LogScreenTimeToGoogleAnalytics();
        SoundManager.Instance.PlayMainButtonSound();
        // The scene load sits inside the save callback, so the new scene opens only after
        // SaveModifiedData calls back.
        PlayerPrefsManager.SaveModifiedData(() =>
        {
            Application.LoadLevel("MonsterInventory");

        }, true);            
    }

	public void ButtonClick_Item()
    {
        LogScreenTimeToGoogleAnalytics();
		SoundManager.Instance.PlayMainButtonSound();
        PlayerPrefsManager.SaveModifiedData(() =>
        {
            Application.LoadLevel("ItemInventory");
        }, true);
	}

    public void ButtonClick_WorldMap()
    {
        LogScreenTimeToGoogleAnalytics();
		SoundManager.Instance.PlayMainButtonSound();
        PlayerPrefsManager.SaveModifiedData(() =>
        {
            Application.LoadLevel("WorldMap");
        }, true);
	}

    public void ButtonClick_Gachapon()
    {
        LogScreenTimeToGoogleAnalytics();
		SoundManager.Instance.PlayMainButtonSound();
        PlayerPrefsManager.SaveModifiedData(() =>
        {
            Application.LoadLevel("Gachapon");

        }, true);        
	}

    public void ButtonClick_Home()
    {
        LogScreenTimeToGoogleAnalytics();
        SoundManager.Instance.PlayMainButtonSound();
        // Unlike the other buttons, Home loads its scene at once and saves nothing first.
        Application.LoadLevel("MainMonScene");
    }

	#endregion

	#region SoundManager
	private void LoadSceneSounds()
	{
		SoundManager.Instance.LoadAudioClipByName("General Button");
	}
	#endregion
}
