/*
 * Runs the world map part of the tutorial on the shared TutorialManager.TutorialProgress counter.
 * ShowProgress hides all overlays and shows the ones for the current step, and NextProgress adds
 * one and shows the new step. Nothing here polls, so within this class steps advance only through
 * ButtonClick_Next. Message steps add the black screen and the input blocker behind the message
 * box, while the two stage-choice steps show only their own overlay.
 */
using UnityEngine;
using UnityEngine.UI;
public class TutorialWorldMap : MonoBehaviour
{
	public GameObject goMessage;
	public GameObject goBlackScreen;
	public GameObject goScreenBlocker;
	public Text txtMessage;

	public GameObject goStaminaMessage;
	public GameObject goChooseStageTutorial1;
	public GameObject goElementChart;
	public GameObject goChooseStageTutorial2;

	#region Callback
	public void ButtonClick_PlaySound()
	{
		SoundManager.Instance.PlayDialogueButtonSound ();
	}

	public void ButtonClick_Next ()
	{
		NextProgress ();
	}
	#endregion

	#region Unity Callback
	void Start()
	{
		LoadSceneSounds();

		ShowProgress ();
	}
	#endregion

	private void ShowProgress()
	{
		Debug.Log ((TutorialState)TutorialManager.TutorialProgress);
		// A value with no case here, such as a step from another scene, leaves the overlays as
		// they are.
		switch (TutorialManager.TutorialProgress) 
		{
		case (int)TutorialState.WorldMapMessage1:
			ShowStaminaMessage ();
			break;

		case (int)TutorialState.WorldMapMessage2:
			ShowChooseStageMessage1 ();
			break;

		case (int)TutorialState.WorldMapTutorial1:
			ChooseStage1 ();
			break;

		case (int)TutorialState.WorldMapMessage3:
			ShowChooseStageMessage2 ();
			break;

		case (int)TutorialState.ElementChart:
			ShowElementChart ();
			break;

		case (int)TutorialState.WorldMapMessage4:
			ShowChooseStageMessage3 ();
			break;

		case (int)TutorialState.WorldMapTutorial2:
			ChooseStage2 ();
			break;

		case (int)TutorialState.Done:
			HideAll ();
			break;
		}
	}

	private void NextProgress()
	{
		// A plain increment, so the world map steps must have consecutive values in TutorialState.
		TutorialManager.TutorialProgress++;
		ShowProgress ();
	}

	private void ShowMessage(string message)
	{
		goMessage.SetActive (true);
		// The screen blocker goes up with every message.
		goScreenBlocker.SetActive (true);
		txtMessage.text = message;
	}

	/// <summary>
	/// Each step calls this first, so no overlay carries over from the previous step.
	/// </summary>
	private void HideAll()
	{
		goMessage.SetActive(false);
		goBlackScreen.SetActive(false);
		goScreenBlocker.SetActive (false);

		goStaminaMessage.SetActive (false);
		goChooseStageTutorial1.SetActive (false);
		goElementChart.SetActive (false);
		goChooseStageTutorial2.SetActive (false);
	}

	private void ShowStaminaMessage()
	{
		HideAll ();
		goBlackScreen.SetActive (true);
		goStaminaMessage.SetActive (true);
		ShowMessage ("Each stage costs one stamina per entry.");
	}

	private void ShowChooseStageMessage1()
	{
		HideAll ();
		goBlackScreen.SetActive (true);
		ShowMessage ("But, no worries! Stamina recovers, so let's battle!");
	}

	/// <summary>
	/// Unlike the message steps, this step shows no black screen or screen blocker.
	/// </summary>
	private void ChooseStage1()
	{
		HideAll ();
		goChooseStageTutorial1.SetActive (true);
	}

	private void ShowChooseStageMessage2()
	{
		HideAll ();
		goBlackScreen.SetActive (true);
		ShowMessage ("One last thing!");
	}

	private void ShowElementChart()
	{
		HideAll ();
		goBlackScreen.SetActive (true);
		goElementChart.SetActive (true);
		ShowMessage ("All elements have a strength and a weakness. So remember to check them out!");
	}

	private void ShowChooseStageMessage3()
	{
		HideAll ();
		goBlackScreen.SetActive (true);
		ShowMessage ("Now, let's do this!");
	}

	private void ChooseStage2()
	{
		HideAll ();
		goChooseStageTutorial2.SetActive (true);
	}

	#region SoundManager
	private void LoadSceneSounds()
	{
		SoundManager.Instance.LoadAudioClipByName("General Button");
	}
	#endregion
}
