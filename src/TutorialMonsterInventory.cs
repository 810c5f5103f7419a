/*
 * Runs the monster inventory part of the tutorial as a step machine on the shared
 * TutorialManager.TutorialProgress counter. ShowProgress hides every overlay and shows the one for
 * the current step. NextProgress adds one to the counter and shows the new step. A step advances
 * through ButtonClick_Next, through polling in Update (PartyTutorial and EquipTutorial1), or on a
 * timer (WaitEquip). Start gets the MonsterInventoryManager on the same object and shows whatever
 * step is stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialMonsterInventory : MonoBehaviour
{
	public ItemType tutorialItem;
	public GameObject goMessage;
	public Text txtMessage;
	public GameObject goScreenBlocker;
	public GameObject goWaitEquip; //delay dialog flow,so item gets added in database first as delay function wont work when dialog starts to show

	public GameObject goPartyTutorial;
	public GameObject goEquipTutorial1;
	public GameObject goEquipTutorial2;
	public GameObject goEquipTutorial3;
	public GameObject goEquipTutorial4;
	public GameObject goEquipTutorial5;
	public GameObject goWorldMap;

	public RectTransform goHandTutorial;
	/// <summary>
	/// Public, but PartyTutorial overwrites it with the hand's position whenever that step starts.
	/// </summary>
	public Vector3 handOriginalPos;
	public RectTransform goPartyTutorial_Hold;
	public RectTransform goPartyTutorial_Release;
	/// <summary>
	/// The offset from the hold marker to the release marker, which is how far the hand animation
	/// moves.
	/// </summary>
	private Vector3 tempDistance;

	private MonsterInventoryManager monsterInventoryManager;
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

		monsterInventoryManager = GetComponent<MonsterInventoryManager>();

		ShowProgress ();
	}

	void Update()
	{
		// Polling runs only in these two steps. Once a check calls NextProgress the counter moves
		// on and this switch stops running that check, so each step advances once.
		switch (TutorialManager.TutorialProgress) 
		{
		case (int)TutorialState.PartyTutorial:
			UpdatePartyTutorial();
			break;

		case (int)TutorialState.EquipTutorial1:
			UpdateEquipTutorial1();
			break;
		}
	}

	#endregion

	private void UpdatePartyTutorial()
	{
		// While container 1 is being dragged, the release hint replaces the hold hint.
		if (monsterInventoryManager.GetContainerByNumber (1).GetComponent<MonsterContainer> ().GetIsDrag ()) {
			goPartyTutorial_Hold.gameObject.SetActive (false);
			goPartyTutorial_Release.gameObject.SetActive (true);
		} else {
			goPartyTutorial_Hold.gameObject.SetActive (true);
			goPartyTutorial_Release.gameObject.SetActive (false);
		}

		// The step is complete once the first active monster is the one held in container 1.
		if (MonsterManager.Instance.GetActiveMonsters () [0] == 
			monsterInventoryManager.GetContainerByNumber (1).GetComponent<MonsterContainer> ().GetMonster ()) {
			NextProgress ();
		}
	}

	private void UpdateEquipTutorial1()
	{
		if (monsterInventoryManager.GetIsShowInfo ()) {
			NextProgress ();
		}
	}

	private void ShowProgress()
	{
		Debug.Log ((TutorialState)TutorialManager.TutorialProgress);
		switch (TutorialManager.TutorialProgress) 
		{
		case (int)TutorialState.PartyMessage1:
			ShowPartyMessage1 ();
			break;

		case (int)TutorialState.PartyMessage2:
			ShowPartyMessage2 ();
			break;

		case (int)TutorialState.PartyTutorial:
			PartyTutorial ();
			break;

		case (int)TutorialState.PartyMessage3:
			ShowPartyMessage3 ();
			break;

		case (int)TutorialState.EquipMessage1:
			ShowEquipMessage1 ();
			break;

		case (int)TutorialState.EquipTutorial1:
			EquipTutorial1 ();
			break;

		case (int)TutorialState.WaitEquip:
			WaitEquip ();
			break;

		case (int)TutorialState.EquipMessage2:
			ShowEquipMessage2 ();
			break;

		case (int)TutorialState.EquipTutorial2:
			EquipTutorial2 ();
			break;

		case (int)TutorialState.EquipMessage3:
			ShowEquipMessage3 ();
			break;

		case (int)TutorialState.EquipTutorial3:
			EquipTutorial3 ();
			break;

		case (int)TutorialState.EquipTutorial4:
			EquipTutorial4 ();
			break;

		case (int)TutorialState.EquipTutorial5:
			EquipTutorial5 ();
			break;

		case (int)TutorialState.WorldMapMessage:
			ShowWorldMapMessage ();
			break;

		case (int)TutorialState.WorldMap:
			GoToWorldMap ();
			break;

		case (int)TutorialState.Done:
			HideAll ();
			break;
		}
	}

	private void NextProgress()
	{
		// Advancing is a plain integer increment, so this scene's steps must have consecutive
		// values in TutorialState.
		TutorialManager.TutorialProgress++;
		ShowProgress ();
	}

	private void ShowMessage(string message)
	{
		goMessage.SetActive (true);
		goScreenBlocker.SetActive (true);
		txtMessage.text = message;
	}

	/// <summary>
	/// Every step method calls this first, so only the overlays that step turns on stay visible.
	/// </summary>
	private void HideAll()
	{
		goMessage.SetActive(false);
		goScreenBlocker.SetActive (false);
		goWaitEquip.SetActive (false);

		goPartyTutorial.SetActive (false);

		goEquipTutorial1.SetActive (false);
		goEquipTutorial2.SetActive (false);
		goEquipTutorial3.SetActive (false);
		goEquipTutorial4.SetActive (false);
		goEquipTutorial5.SetActive (false);

		goWorldMap.SetActive (false);
	}

	private void ShowPartyMessage1()
	{
		HideAll ();
		ShowMessage ("Here, you can assign Tappymons battle positions!");
	}

	private void ShowPartyMessage2()
	{
		HideAll ();
		ShowMessage ("Now, drag this character to the first slot!");
	}

	private void PartyTutorial()
	{
		HideAll ();
		goPartyTutorial.SetActive (true);

		// During the drag step container 1 can be dragged but not clicked. EquipTutorial1 reverses
		// both settings.
		monsterInventoryManager.GetContainerByNumber (1).GetComponent<MonsterContainer> ().SetDragEnable (true);
		monsterInventoryManager.GetContainerByNumber (1).GetComponent<Button> ().interactable = false;

		handOriginalPos = goHandTutorial.position;
		tempDistance = goPartyTutorial_Release.position - goPartyTutorial_Hold.position;
		PlayHandAnimation ();
	}

	/// <summary>
	/// One loop is a 0.5 s delay, a 1 s eased move by tempDistance, and a 0.5 s wait in
	/// HandAnimationComplete before the hand snaps back, so the hand repeats every 2 s.
	/// </summary>
	private void PlayHandAnimation () 
	{
		Vector3 handDestPos = handOriginalPos + tempDistance;
		goHandTutorial.position = handOriginalPos;

		LeanTween.move (goHandTutorial.gameObject, 
			handDestPos, 1.0f).setOnComplete (HandAnimationComplete).setDelay (0.5f).setEase (LeanTweenType.easeInOutCirc);
	}

	private void HandAnimationComplete()
	{
		Invoke ("PlayHandAnimation", 0.5f);
	}

	private void ShowPartyMessage3()
	{
		HideAll ();
		ShowMessage ("Well done! Now, this character will be the first to battle!");
	}

	private void ShowEquipMessage1()
	{
		HideAll ();
		ShowMessage ("Let's learn about equipping item next!");
	}

	private void EquipTutorial1()
	{
		HideAll ();
		goEquipTutorial1.SetActive (true);

		monsterInventoryManager.GetContainerByNumber (1).GetComponent<MonsterContainer> ().SetDragEnable (false);
		monsterInventoryManager.GetContainerByNumber (1).GetComponent<Button> ().interactable = true;

		// The item is granted only when the player has none, so repeating this step adds no extra
		// copies.
		if (ItemManager.GetItem(tutorialItem) == null)
		{
			ItemManager.AddItem(tutorialItem, 1);
		}
	}

	private void WaitEquip()
	{
		HideAll ();
		goWaitEquip.SetActive (true);
		// After half a second the tutorial moves to the next step without any input.
		Invoke ("NextProgress", 0.5f);
	}

	private void ShowEquipMessage2()
	{
		HideAll ();
		ShowMessage ("This is your Tappymon's information page, but first, let's tap on this!");
	}

	private void EquipTutorial2()
	{
		HideAll ();
		goEquipTutorial2.SetActive (true);
	}

	private void ShowEquipMessage3()
	{
		HideAll ();
		ShowMessage ("There's an artifact! Let's equip it!");
	}

	private void EquipTutorial3()
	{
		HideAll ();
		goEquipTutorial3.SetActive (true);
	}

	private void EquipTutorial4()
	{
		HideAll ();
		goEquipTutorial4.SetActive (true);
	}

	private void EquipTutorial5()
	{
		HideAll ();
		goEquipTutorial5.SetActive (true);
	}

	private void ShowWorldMapMessage()
	{
		HideAll ();
		ShowMessage ("Awesome! Now you are ready for battle!");
	}

	private void GoToWorldMap()
	{
		HideAll ();
		goWorldMap.SetActive (true);
	}

	#region SoundManager
	private void LoadSceneSounds()
	{
		SoundManager.Instance.LoadAudioClipByName("General Button");
	}
	#endregion
}
