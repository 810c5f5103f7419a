/*
 * Runs the main-scene part of the tutorial: welcome, feeding, swiping, waiting for EXP, the world
 * map handoff, evolution and the final reward. Steps are values of the shared
 * TutorialManager.TutorialProgress counter. ShowProgress sets up the current step, and
 * NextProgress increments the counter and shows the next one. A step advances from a Next button,
 * from the 0.8 second Invoke in ShowAnimation, or from a per-frame condition in Update on the
 * monsters, the panel index or the evolve dialog. Each setup starts with HideAll and then enables
 * its own overlay and the panel's swipe and click flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialMainScene : MonoBehaviour
{
    public GameObject goMessage;
    public Text txtMessage;
    public GameObject goScreenBlocker;
    public GameObject goScreenBlockerAlpha;
    public GameObject goSwipeTutorial;
    /// <summary>
    /// Its SwipeEnabled and ClickEnabled flags are set per step so that only the gesture being
    /// taught works.
    /// </summary>
    public ActiveMonPanel activeMonPanel;
    public GameObject goFeedTutorial;
    public GameObject goFoodTutorial;
    public GameObject goWaitingTutorial;
    public GameObject goWaitingExpTutorial;
    public GameObject goWorldMap1;

    public GameObject goEvolveTutorial1;
    public GameObject goEvolveDialog;
    public GameObject goEvolveTutorial2;
    public GameObject goEvolveTutorial3;
    public GameObject goEvolveTutorial4;
    public GameObject goGachapon1;

    public GameObject goNextButton;

    public GameObject goEvolveArrow;
    public GameObject goEvolveTutorial5;
    public GameObject goEvolveTutorial6;
    public GameObject goEvolveElementGroup;

    public GameObject goMonInventory1;

    public GameObject goTutorialReward;

    /// <summary>
    /// Fetched from the same GameObject in Start; used for the active monsters and for setting its
    /// panel's index.
    /// </summary>
    private MainMonScene mainMonScene;

    public void ButtonClick_PlaySound()
    {
        SoundManager.Instance.PlayDialogueButtonSound();
    }

    public void ButtonClick_Next()
    {
        NextProgress();
    }

    /// <summary>
    /// Turns on the toggle for the favourite element. The element group's children must be ordered
    /// Fire, Air, Earth, Water, and any other element falls back to child 0.
    /// </summary>
    public void ButtonClick_EvolveElement()
    {
        int idx = 0;
        switch (TutorialManager.favouriteElement)
        {
            case Element.Fire:
                idx = 0;
                break;
            case Element.Air:
                idx = 1;
                break;
            case Element.Earth:
                idx = 2;
                break;
            case Element.Water:
                idx = 3;
                break;
        }
        Transform tComp = goEvolveElementGroup.transform.GetChild(idx);
        Toggle tog = tComp.GetComponent<Toggle>();
        tog.isOn = true;
    }

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        // Any unfinished progress below WELCOM is moved up to WELCOM on entering this scene, so the
        // steps handled here start at WELCOM in TutorialState.
        if (TutorialManager.TutorialProgress != -1 && TutorialManager.TutorialProgress < (int)TutorialState.WELCOM)
        {
            TutorialManager.TutorialProgress = (int)TutorialState.WELCOM;
        }
        // Sounds and mainMonScene are set up before ShowProgress, since the stored step may
        // already need the monsters.
        LoadSceneSounds();
        mainMonScene = GetComponent<MainMonScene>();
        ShowProgress();
    }

    void Update()
    {
        // Only these five steps wait on a condition. NextProgress changes the step in the same
        // frame, so each check fires once.
        switch (TutorialManager.TutorialProgress)
        {
            case (int)TutorialState.FEED_TUTORIAL1:
                UpdateFeedTutorial();
                break;
            case (int)TutorialState.SWIPE2:
                UpdateSwipeTutorial();
                break;
            case (int)TutorialState.WAITING2:
                UpdateWaitingTutorial1();
                break;
            case (int)TutorialState.WAITING3:
                UpdateWaitingTutorial2();
                break;
            case (int)TutorialState.EVOLVE_TUTORIAL3:
                UpdateEvolveTutorial1();
                break;
        }
    }

    void UpdateFeedTutorial()
    {
        // The feeding step ends when the first active monster reaches level 2.
        if (mainMonScene.GetActiveMons()[0].Level >= 2)
        {
            NextProgress();
        }
    }

    void UpdateSwipeTutorial()
    {
        // The swipe step ends once the panel shows the second monster, index 1.
        if (activeMonPanel.currentIndex == 1)
        {
            NextProgress();
        }
    }

    void UpdateWaitingTutorial1()
    {
        // Rounding hunger up means any value above zero passes: 0.2 becomes 1, while exactly 0
        // stays 0. On passing, 10 EXP is added to the second monster only once, because the step
        // changes immediately.
        if (Mathf.CeilToInt(mainMonScene.GetActiveMons()[1].Hunger) >= 1)
        {
            mainMonScene.GetActiveMons()[1].IncreaseExp(10);
            NextProgress();
        }
    }

    void UpdateWaitingTutorial2()
    {
        // Waits for the second monster, fed in the previous step, to reach level 2.
        if (mainMonScene.GetActiveMons()[1].Level >= 2)
        {
            NextProgress();
        }
    }

    void UpdateEvolveTutorial1()
    {
        // Advances as soon as the evolve dialog becomes active.
        if (goEvolveDialog.activeSelf)
        {
            NextProgress();
        }
    }

    void UpdateEvolveTutorial2()
    {
        if (!goEvolveDialog.activeSelf)
        {
            NextProgress();
        }
    }

    void ShowProgress()
    {
        Debug.Log((TutorialState)TutorialManager.TutorialProgress);
        // Several states share setup methods. ShowAnimation serves FEED_ANIMATION, WAITING4,
        // EVOLVE1 and EVOLVE3 and moves on by itself after 0.8 seconds.
        switch (TutorialManager.TutorialProgress)
        {
            case (int)TutorialState.WELCOM:
                ShowWelcomMessage1();
                break;
            case (int)TutorialState.WELCOM2:
                ShowWelcomMessage2();
                break;
            case (int)TutorialState.FEED_MESSAGE1:
                ShowFeedMessage1();
                break;
            case (int)TutorialState.FEED_TUTORIAL1:
                FeedTutorial();
                break;
            case (int)TutorialState.FEED_ANIMATION:
                ShowAnimation();
                break;
            case (int)TutorialState.FEED_MESSAGE2:
                ShowFeedMessage2();
                break;
            case (int)TutorialState.FEED_MESSAGE3:
                ShowFeedMessage3();
                break;
            case (int)TutorialState.SWIPE_MESSAGE1:
                ShowSwipeMessage();
                break;
            case (int)TutorialState.SWIPE2:
                SwipeTutorial();
                break;
            case (int)TutorialState.WAITING_MESSAGE1:
                ShowWaitingMessage1();
                break;
            case (int)TutorialState.WAITING2:
                WaitingTutorial1();
                break;
            case (int)TutorialState.WAITING3:
                WaitingTutorial2();
                break;
            case (int)TutorialState.WAITING4:
                ShowAnimation();
                // MaskMonster must run after ShowAnimation, because ShowAnimation's HideAll would
                // otherwise turn the mask off again.
                MaskMonster();
                break;
            case (int)TutorialState.WAITING_MESSAGE2:
                ShowWaitingMessage2();
                break;
            case (int)TutorialState.WORLD_MESSAGE1:
                ShowWorldMapMessage();
                break;
            case (int)TutorialState.WORLD_MESSAGE2:
                ShowWorldMap1();
                break;
            case (int)TutorialState.EVOLVE1:
                // InitEvolveMonster grants the EXP and selects index 1 first, then ShowAnimation
                // clears the screen and schedules the next step.
                InitEvolveMonster();
                ShowAnimation();
                break;
            case (int)TutorialState.EVOLVE_MESSAGE1:
                ShowEvolve1();
                break;
            case (int)TutorialState.EVOLVE_TUTORIAL1:
                EvolveTutorial1();
                break;
            case (int)TutorialState.EVOLVE_MESSAGE4:
                ShowEvolve4();
                break;
            case (int)TutorialState.EVOLVE_MESSAGE5:
                ShowGachapon();
                break;
            case (int)TutorialState.EVOLVE_MESSAGE6:
                ShowEvolve5();
                break;
            case (int)TutorialState.EVOLVE_TUTORIAL3:
                EvolveTutorial3();
                break;
            case (int)TutorialState.EVOLVE_TUTORIAL4:
                EvolveTutorial4();
                break;
            case (int)TutorialState.EVOLVE_TUTORIAL5:
                EvolveTutorial5();
                break;
            case (int)TutorialState.EVOLVE3:
                ShowAnimation();
                break;
            case (int)TutorialState.EVOLVE_MESSAGE7:
                ShowEvolve7();
                break;
            case (int)TutorialState.EVOLVE_TUTORIAL6:
                EvolveTutorial6();
                break;
            case (int)TutorialState.EVOLVE_END3:
                ShowMonInventoryMessage();
                break;
            case (int)TutorialState.EVOLVE_END4:
                ShowMonInventory();
                break;
            case (int)TutorialState.END1:
                ShowEndMessage();
                break;
            case (int)TutorialState.END2:
                ShowRewardMessage();
                break;
            case (int)TutorialState.END3:
                ShowTutorialReward();
                break;
            case -1:
                HideTutorial();
                break;
        }
    }

    void NextProgress()
    {
        TutorialManager.TutorialProgress++;
        ShowProgress();
    }

    void HideTutorial()
    {
        HideAll();
    }

    void ShowMessage(string message)
    {
        goMessage.SetActive(true);
        goScreenBlocker.SetActive(true);
        txtMessage.text = message;
    }

    void HideAll()
    {
        goMessage.SetActive(false);
        goScreenBlocker.SetActive(false);
        goScreenBlockerAlpha.SetActive(false);
        goSwipeTutorial.SetActive(false);
        goFeedTutorial.SetActive(false);
        goFoodTutorial.SetActive(false);
        goWaitingTutorial.SetActive(false);
        goWaitingExpTutorial.SetActive(false);
        goWorldMap1.SetActive(false);
        goEvolveTutorial1.SetActive(false);
        goEvolveTutorial2.SetActive(false);
        goEvolveTutorial3.SetActive(false);
        goEvolveTutorial4.SetActive(false);
        goEvolveTutorial5.SetActive(false);
        goEvolveTutorial6.SetActive(false);
        goTutorialReward.SetActive(false);
        goGachapon1.SetActive(false);

        goMonInventory1.SetActive(false);
    }

    void ShowWelcomMessage1()
    {
        // The session is started at the first welcome step; ShowTutorialReward later measures the
        // duration from GooglePlayServiceController.TutorialSessionTime.
        GooglePlayServiceController.Instance.StartTutorialSession();

        HideAll();
        ShowMessage("Welcome, " + UserData.Instance.PlayerName + "!");
    }

    void ShowWelcomMessage2()
    {
        HideAll();
        ShowMessage("These are your Tappymons!");
    }

    void ShowFeedMessage1()
    {
        HideAll();
        // Clicks on the panel are enabled here so they already work in the feed step that follows.
        activeMonPanel.ClickEnabled = true;
        ShowMessage("Now, tap on this character!");
    }

    void FeedTutorial()
    {
        HideAll();
        activeMonPanel.SwipeEnabled = false;
        goFeedTutorial.SetActive(true);
    }

    void ShowFeedMessage2()
    {
        HideAll();
        ShowMessage("Look! Feeding fills the character's energy and gives them EXP!");
    }

    void ShowFeedMessage3()
    {
        HideAll();
        goFoodTutorial.SetActive(true);
        ShowMessage("But, requires food!");
    }

    void ShowSwipeMessage()
    {
        HideAll();
        ShowMessage("Now, swipe to your next Tappymon!");
    }

    void SwipeTutorial()
    {
        HideAll();
        goSwipeTutorial.SetActive(true);
        activeMonPanel.SwipeEnabled = true;
        activeMonPanel.ClickEnabled = false;
    }

    void ShowWaitingMessage1()
    {
        HideAll();
        ShowMessage("Feed and wait to see something amazing!");
    }

    void WaitingTutorial1()
    {
        HideAll();
        // Forces the panel back to the second monster and allows only clicks, so feeding targets
        // the monster whose hunger UpdateWaitingTutorial1 watches.
        mainMonScene.activeMonPanel.SetCurrentIndex(1);
        activeMonPanel.SwipeEnabled = false;
        activeMonPanel.ClickEnabled = true;
        goFeedTutorial.SetActive(true);
    }

    void WaitingTutorial2()
    {
        HideAll();
        activeMonPanel.SwipeEnabled = false;
        activeMonPanel.ClickEnabled = false;
        MaskMonster();
        goWaitingExpTutorial.SetActive(true);
    }

    void MaskMonster()
    {
        // Moves the overlay to sibling position 2 under its parent, which sets its draw order
        // among the other children, and then shows it.
        goWaitingTutorial.transform.SetSiblingIndex(2);
        goWaitingTutorial.SetActive(true);
    }

    void ShowAnimation()
    {
        HideAll();
        activeMonPanel.SwipeEnabled = false;
        activeMonPanel.ClickEnabled = false;
        // Input is blocked by the alpha blocker and the disabled panel gestures while the 0.8
        // second Invoke runs. Invoke uses scaled time, so the step would not advance while
        // Time.timeScale is 0.
        goScreenBlockerAlpha.SetActive(true);
        Invoke("NextProgress", 0.8f);
    }

    void ShowWaitingMessage2()
    {
        HideAll();
        ShowMessage("Awesome! Remember to always fill your Tappymon's energy!");
    }

    void ShowWorldMapMessage()
    {
        ShowMessage("Now, let's proceed to the world map!");
    }

    void ShowWorldMap1()
    {
        HideAll();
        goWorldMap1.SetActive(true);
    }


    void InitEvolveMonster()
    {
        HideAll();
        // Adds a fixed EXP amount to the second monster and selects it for the evolve steps that
        // follow.
        mainMonScene.GetActiveMons()[1].IncreaseExp(3163);
        mainMonScene.activeMonPanel.SetCurrentIndex(1);
        activeMonPanel.SwipeEnabled = false;
        activeMonPanel.ClickEnabled = false;
    }

    void ShowEvolve1()
    {
        HideAll();
        ShowMessage("Hey! Your Tappymon is ready to evolve!");
    }

    void EvolveTutorial1()
    {
        HideAll();
        goEvolveTutorial1.SetActive(true);
    }

    void ShowEvolve4()
    {
        HideAll();
        ShowMessage("Oops... you don't have the elements to evolve. Let's try the gachapon!");
    }

    void ShowGachapon()
    {
        HideAll();
        goGachapon1.SetActive(true);
    }

    void ShowEvolve5()
    {
        HideAll();
        // Reselects the second monster so the tap the message asks for lands on the one given EXP
        // earlier.
        mainMonScene.activeMonPanel.SetCurrentIndex(1);
        activeMonPanel.SwipeEnabled = false;
        ShowMessage("Now, tap on this character to evolve!");
    }

    void EvolveTutorial3()
    {
        HideAll();
        goEvolveTutorial3.SetActive(true);
    }

    void EvolveTutorial4()
    {
        HideAll();
        Vector2 anchorPos;
        // Places the pointer arrow over the favourite element's button. The x values run left to
        // right for Fire, Air, Earth and Water at a shared y of 138, and any other element uses
        // the Fire position, matching the fallback in ButtonClick_EvolveElement.
        switch (TutorialManager.favouriteElement)
        {
            case Element.Fire:
                anchorPos = new Vector2(-285, 138);
                break;
            case Element.Air:
                anchorPos = new Vector2(-96, 138);
                break;
            case Element.Earth:
                anchorPos = new Vector2(91, 138);
                break;
            case Element.Water:
                anchorPos = new Vector2(284, 138);
                break;
            default:
                anchorPos = new Vector2(-285, 138);
                break;
        }

        goEvolveArrow.GetComponent<RectTransform>().anchoredPosition = anchorPos;
        goEvolveTutorial4.SetActive(true);
    }

    void EvolveTutorial5()
    {
        HideAll();
        // Makes the evolve dialog's confirm button usable for this step; the dialog object must
        // carry an EvolveDialog component.
        goEvolveDialog.GetComponent<EvolveDialog>().btnConfirm.interactable = true;
        goEvolveTutorial5.SetActive(true);
    }

    void ShowEvolve7()
    {
        HideAll();
        activeMonPanel.SwipeEnabled = false;
        activeMonPanel.ClickEnabled = false;
        ShowMessage("Congratulations! Your Tappymon is stronger now!");
    }

    void EvolveTutorial6()
    {
        HideAll();
        goEvolveTutorial6.SetActive(true);
    }

    void ShowMonInventoryMessage()
    {
        HideAll();
        ShowMessage("Hold up! Let's proceed to the character page!");
    }

    void ShowMonInventory()
    {
        HideAll();
        goMonInventory1.SetActive(true);
    }

    void ShowEndMessage()
    {
        HideAll();
        ShowMessage("Awesome job back there!");
    }

    void ShowRewardMessage()
    {
        HideAll();
        ShowMessage("That's all for now. Here is a little reward before I leave!");
    }

    void ShowTutorialReward()
    {
        // Measures the time from the stored session start to now in UTC, reports it truncated to a
        // whole number through GATrackEvent, and prints it to the log.
        double timeDiff = GooglePlayServiceController.Instance.GetTimeDifference(System.DateTime.UtcNow, GooglePlayServiceController.TutorialSessionTime);
        GooglePlayServiceController.Instance.GATrackEvent("Duration", "Tutorial", "Tutorial Duration", (long)timeDiff);
        print("Tutorial Duration: " + (long)timeDiff);

        HideAll();
        goTutorialReward.SetActive(true);
    }

    /// <summary>
    /// Grants 5 diamonds, 3000 gold and 30 food, refills stamina to its maximum and calls
    /// GameSparksManager.LinkAccount. TutorialProgress is not changed here.
    /// </summary>
    public void CompleteTutorial()
    {
        HideAll();
        UserData.Instance.Diamond += 5;
        UserData.Instance.Gold += 3000;
        UserData.Instance.Food += 30;
        UserData.Instance.Stamina = UserData.Instance.MaxStamina;
        GameSparksManager.Instance.LinkAccount();
    }

    void LoadSceneSounds()
    {
        SoundManager.Instance.LoadAudioClipByName("General Button");
    }
}
