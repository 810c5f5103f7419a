/*
 * Drives the in-battle tutorial as a step machine over the shared TutorialManager.TutorialProgress
 * integer. Start shows whatever step is stored. Each step then waits for one of three things: the
 * dialog's Next button, a timed Invoke, or a per-frame condition checked in Update. All three
 * advance through NextProgress, which increments the counter and sets up the new step via
 * ShowProgress. Every step method first calls HideTutorial, which turns off all panels and
 * unpauses, then re-enables only what that step needs and pauses again when it shows a message.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialBattle : MonoBehaviour
{
    /// <summary>
    /// HideTutorial switches off every GameObject field in this class except goOppContainer, which
    /// is only a template cloned by InitBattleTutorial.
    /// </summary>
    public GameObject goPauseButton;
    public GameObject goBlackScreen;
    public GameObject goTutorialDialog;
    public Text txtTutorialMessage;
    public GameObject goOppContainer;
    public GameObject goEnemyPanel;
    public GameObject goAttackPanel;
    public GameObject goMonPanel;

    public GameObject goPowerBar;
    public GameObject goSlot2;
    public GameObject goSlot3;

    public GameObject goMyMons;
    /// <summary>
    /// Indexed in step with the battle's monsters; ShowSwapTutorial fills the first
    /// ACTIVE_MONSTER_COUNT entries and highlights index 0.
    /// </summary>
    public BattleSlot[] battleSlots;

    public GameObject goPowerBarBlocker;
    public GameObject goPowerBar2;
    public PowerBar powerBar;

    /// <summary>
    /// Fetched from the same GameObject in Start. Update and several steps read monsters, kill
    /// count, tap count and the element icon from it, so Start must run before them.
    /// </summary>
    private BattleScene battleScene;

    /// <summary>
    /// Battle tap count captured when the ATTACK2 step begins.
    /// </summary>
    private int tapCountBeforePowerBar;

    /// <summary>
    /// Plays the dialogue click sound; LoadSceneSounds loads a button clip when the scene starts.
    /// </summary>
    public void ButtonClick_PlaySound()
    {
        SoundManager.Instance.PlayDialogueButtonSound();
    }

    /// <summary>
    /// Advances one step; message steps have no per-frame condition and depend on this to move on.
    /// </summary>
    public void ButtonClick_Next()
    {
        NextProgress();
    }

    // Use this for initialization
    void Start()
    {
        // Sounds are loaded and battleScene is fetched before ShowProgress, because a resumed step
        // can already need the battle scene.
        LoadSceneSounds();
        battleScene = GetComponent<BattleScene>();

        ShowProgress();
    }

    void Update()
    {
        // Before the boss step, the monster at index 1 is kept alive. Whenever it is alive,
        // currently fighting and under a quarter of max HP, it is restored to full. For MaxHp 200
        // the threshold is 50, so at 49 HP it jumps back to 200. The team must hold at least two
        // monsters.
        if (TutorialManager.TutorialProgress < (int)TutorialState.ATTACK4)
        {
            BattleMonster representativeMon = battleScene.GetMyMonsters()[1];
            if (!representativeMon.IsDead && battleScene.GetMyMon() == representativeMon && representativeMon.CurrentHp < representativeMon.MaxHp * 0.25f)
            {
                representativeMon.CurrentHp = representativeMon.MaxHp; // heal to help with flow
            }
        }

        // Only the ATTACK steps poll a condition each frame; every other step waits for
        // ButtonClick_Next or an Invoke.
        switch (TutorialManager.TutorialProgress)
        {
            case (int)TutorialState.ATTACK1:
                UpdateTutorialSwap();
                break;
            case (int)TutorialState.ATTACK2:
                UpdateTutorialNextOpp1();
                break;
            case (int)TutorialState.ATTACK3:
                UpdateTutorialNextOpp2();
                break;
            case (int)TutorialState.ATTACK4:
                UpdateTutorialLose();
                break;
            case (int)TutorialState.ATTACK5:
                UpdateTutorialWin();
                break;
        }
    }

    private void UpdateTutorialSwap()
    {
        // Ends ATTACK1 once the current monster has dropped to half its health or lower.
        // NextProgress then shows SWAP_MESSAGE, which pauses the battle.
        if (battleScene.GetMyMon().CurrentHp / battleScene.GetMyMon().MaxHp <= 0.5f)
        {
            NextProgress();
        }
    }

    private void UpdateTutorialNextOpp1()
    {
        // The kill thresholds 1, 2 and 3 used in ATTACK2, ATTACK3 and ATTACK5 are cumulative
        // battleScene counts, so each step waits for one more kill than the step before it.
        if (battleScene.GetMonKilled() >= 1)
        {
            NextProgress();
        }
    }

    private void UpdateTutorialNextOpp2()
    {
        if (battleScene.GetMonKilled() >= 2)
        {
            NextProgress();
        }
    }

    private void UpdateTutorialLose()
    {
        // Counts dead monsters across the whole team and moves to LOST_MESSAGE only when at least
        // ACTIVE_MONSTER_COUNT of them are dead. The heal in Update stops at ATTACK4, so this loss
        // can actually happen.
        int deathCount = 0;
        foreach (BattleMonster battleMon in battleScene.GetMyMonsters())
        {
            if (battleMon.IsDead)
                deathCount++;
        }

        if (deathCount >= MonsterManager.ACTIVE_MONSTER_COUNT)
        {
            NextProgress();
        }
    }

    private void UpdateTutorialWin()
    {
        // Third cumulative kill ends ATTACK5 and moves to WIN_MESSAGE.
        if (battleScene.GetMonKilled() >= 3)
        {
            NextProgress();
        }
    }

    void ShowProgress()
    {
        Debug.Log((TutorialState)TutorialManager.TutorialProgress);
        // Maps each TutorialState to its setup method. Values with no case, including steps
        // handled by other scenes, change nothing here, and -1 means the tutorial is finished and
        // hides everything.
        switch (TutorialManager.TutorialProgress)
        {
            case (int)TutorialState.ATTACK_TUTORIAL:
                InitBattleTutorial();
                break;
            case (int)TutorialState.ATTACK1_MESSAGE:
                ShowAttackMessage();
                break;
            case (int)TutorialState.ATTACK1:
                AttackTutorial1();
                break;
            case (int)TutorialState.SWAP_MESSAGE:
                ShowSwapMessage();
                break;
            case (int)TutorialState.SWAP_TUTORIAL:
                ShowSwapTutorial();
                break;
            case (int)TutorialState.ATTACK2:
                AttackTutorial2();
                break;
            case (int)TutorialState.POWERBAR_MESSAGE:
                ShowPowerBar();
                break;
            case (int)TutorialState.POWERBAR_MESSAGE2:
                ShowPowerBar2();
                break;
            case (int)TutorialState.SKILL_TUTORIAL:
                SkillTutorial();
                break;
            case (int)TutorialState.SKILL_WAIT:
                SkillWaitTutorial();
                break;
            case (int)TutorialState.ATTACK2_MESSAGE:
                ShowAttackMessage2();
                break;
            case (int)TutorialState.ATTACK3:
                AttackTutorial3();
                break;
            case (int)TutorialState.ATTACK3_MESSAGE:
                ShowAttackMessage3();
                break;
            case (int)TutorialState.ATTACK4:
                AttackTutorial4();
                break;
            case (int)TutorialState.LOST_MESSAGE:
                ShowLostMessage();
                break;
            case (int)TutorialState.LOST_MAIN:
                GoToMain();
                break;
            case (int)TutorialState.ATTACK5:
                AttackTutorial5();
                break;
            case (int)TutorialState.WIN_MESSAGE:
                ShowWinMessage();
                break;
            case (int)TutorialState.WIN_MAIN:
                GoToMain();
                break;
            case -1:
                HideTutorial();
                break;
        }
    }

    void NextProgress()
    {
        // The next step is simply the TutorialState value one higher, so the enum order is the
        // tutorial order; the counter is not saved from here.
        TutorialManager.TutorialProgress++;
        ShowProgress();
    }

    void HideTutorial()
    {
        // Unpauses as well as hiding, so any step that wants the game paused must call
        // PauseGame(true) after this.
        PauseGame(false);
        goPauseButton.SetActive(false);
        goBlackScreen.SetActive(false);
        goTutorialDialog.SetActive(false);
        goMonPanel.SetActive(false);
        goEnemyPanel.SetActive(false);
        goAttackPanel.SetActive(false);
        goMyMons.SetActive(false);

        goPowerBarBlocker.SetActive(false);
        goPowerBar.SetActive(false);
        goPowerBar2.SetActive(false);
        goSlot2.SetActive(false);
        goSlot3.SetActive(false);
    }

    void PauseGame(bool value)
    {
        // Update keeps running at timeScale 0, but anything measured in scaled time, including
        // Invoke delays, waits until it is set back to 1.
        Time.timeScale = value ? 0 : 1;
    }

    void InitBattleTutorial()
    {
        HideTutorial();
        PauseGame(true);
        goBlackScreen.SetActive(true);
        goTutorialDialog.SetActive(true);
        goMonPanel.SetActive(true);
        goEnemyPanel.SetActive(true);
        txtTutorialMessage.text = "Look out! It's the enemy!";

        // Clones the opponent container into the monster panel; passing false keeps the clone's
        // local layout relative to its new parent. A new clone is made each time this step is
        // shown.
        var goContainer = Instantiate(goOppContainer);
        goContainer.transform.SetParent(goMonPanel.transform, false);
    }

    void ShowAttackMessage()
    {
        HideTutorial();
        PauseGame(true);
        goBlackScreen.SetActive(true);
        goTutorialDialog.SetActive(true);
        goMonPanel.SetActive(true);
        goAttackPanel.SetActive(true);
        txtTutorialMessage.text = "Quickly tap on the enemy to attack!";
    }

    /// <summary>
    /// Leaves the battle unpaused with every overlay hidden, so the player fights until
    /// UpdateTutorialSwap advances.
    /// </summary>
    void AttackTutorial1()
    {
        HideTutorial();
    }

    void ShowSwapMessage()
    {
        HideTutorial();
        PauseGame(true);
        goBlackScreen.SetActive(true);
        goTutorialDialog.SetActive(true);
        txtTutorialMessage.text = "Your Tappymon's health is low! Quickly swap to the next one!";
    }

    /// <summary>
    /// Shows copies of the team in the swap slots while the battle stays paused.
    /// </summary>
    void ShowSwapTutorial()
    {
        HideTutorial();
        PauseGame(true);
        goBlackScreen.SetActive(true);
        goMyMons.SetActive(true);
        goSlot2.SetActive(true);
        goSlot3.SetActive(true);

        // Each slot gets a fresh clone of the battle monster, initialised with the same stats and
        // current HP, plus the level from MonsterManager's active list at the same index.
        // myMonsters, activeMonsters and battleSlots must each hold at least ACTIVE_MONSTER_COUNT
        // entries.
        Monster[] activeMonsters = MonsterManager.Instance.GetActiveMonsters();
        BattleMonster[] myMonsters = battleScene.GetMyMonsters();
        for (int i = 0; i < MonsterManager.ACTIVE_MONSTER_COUNT; i++)
        {
            var battleMon = myMonsters[i];
            var go = Instantiate(battleMon.gameObject);
            var comp = go.GetComponent<BattleMonster>();
            comp.Init(battleMon.MaxHp, battleMon.Attack, battleMon.Defense, battleMon.ElementType, battleMon.Skill);
            comp.CurrentHp = battleMon.CurrentHp;
            battleSlots[i].Init(go, activeMonsters[i].Level);
            battleSlots[i].Invalidate();
        }

        // Slot 0 is marked selected and enlarged by 10% so it stands out.
        battleSlots[0].SetSelected(true);
        battleSlots[0].transform.localScale = new Vector3(1.1f, 1.1f, 1f);
    }

    void AttackTutorial2()
    {
        HideTutorial();
        // Slots 2 and 3 stay visible from this step onward, once the swap has been taught.
        goSlot2.SetActive(true);
        goSlot3.SetActive(true);
        tapCountBeforePowerBar = battleScene.GetTapCount();
    }

    void ShowPowerBar()
    {
        HideTutorial();
        PauseGame(true);
        goBlackScreen.SetActive(true);
        goTutorialDialog.SetActive(true);
        goSlot2.SetActive(true);
        goSlot3.SetActive(true);

        txtTutorialMessage.text = "Remember, each Tappymon has a special ability!";
    }

    void ShowPowerBar2()
    {
        HideTutorial();
        PauseGame(true);
        goBlackScreen.SetActive(true);
        goTutorialDialog.SetActive(true);
        goSlot2.SetActive(true);
        goSlot3.SetActive(true);

        txtTutorialMessage.text = "Now, tap on the power bar!";
    }

    void SkillTutorial()
    {
        HideTutorial();
        PauseGame(true);
        goBlackScreen.SetActive(true);
        goPowerBar2.SetActive(true);
        goSlot2.SetActive(true);
        goSlot3.SetActive(true);

        // Sets powerBar with 100 and the current element icon from battleScene before the player
        // is asked to tap it.
        powerBar.SetBar(100, battleScene.GetCurrentElementIcon(), 1, true);
    }

    void SkillWaitTutorial()
    {
        HideTutorial();

        // Runs unpaused, because HideTutorial reset timeScale to 1. Invoke uses scaled time, so
        // the 0.5 second wait before ATTACK2_MESSAGE would not finish while paused. The blocker
        // over the power bar stays up during the wait.
        goPowerBarBlocker.SetActive(true);
        goPowerBar.SetActive(true);
        goSlot2.SetActive(true);
        goSlot3.SetActive(true);
        Invoke("NextProgress", 0.5f);
    }

    void ShowAttackMessage2()
    {
        HideTutorial();
        PauseGame(true);
        goBlackScreen.SetActive(true);
        goTutorialDialog.SetActive(true);
        goPowerBar.SetActive(true);
        goSlot2.SetActive(true);
        goSlot3.SetActive(true);

        txtTutorialMessage.text = "Awesome! It's time to tap your way to victory!";
    }

    void AttackTutorial3()
    {
        HideTutorial();
        // From here on the real power bar stays visible in every step, paused or not.
        goPowerBar.SetActive(true);
        goSlot2.SetActive(true);
        goSlot3.SetActive(true);
    }

    void ShowAttackMessage3()
    {
        HideTutorial();
        PauseGame(true);
        goBlackScreen.SetActive(true);
        goTutorialDialog.SetActive(true);
        goPowerBar.SetActive(true);
        goSlot2.SetActive(true);
        goSlot3.SetActive(true);

        txtTutorialMessage.text = "Here comes the boss!";
    }

    void AttackTutorial4()
    {
        HideTutorial();
        goPowerBar.SetActive(true);
        goSlot2.SetActive(true);
        goSlot3.SetActive(true);
    }


    void ShowLostMessage()
    {
        HideTutorial();
        PauseGame(true);
        goBlackScreen.SetActive(true);
        goTutorialDialog.SetActive(true);
        goPowerBar.SetActive(true);
        goSlot2.SetActive(true);
        goSlot3.SetActive(true);

        txtTutorialMessage.text = "Don't give up yet. It's time to get stronger!";
    }

    /// <summary>
    /// Unpauses and leaves only the power bar and slots visible; both LOST_MAIN and WIN_MAIN land
    /// here.
    /// </summary>
    void GoToMain()
    {
        HideTutorial();
        PauseGame(false);
        goPowerBar.SetActive(true);
        goSlot2.SetActive(true);
        goSlot3.SetActive(true);
    }

    void AttackTutorial5()
    {
        HideTutorial();
        goPowerBar.SetActive(true);
        goSlot2.SetActive(true);
        goSlot3.SetActive(true);
    }

    void ShowWinMessage()
    {
        HideTutorial();
        PauseGame(true);
        goBlackScreen.SetActive(true);
        goTutorialDialog.SetActive(true);
        goPowerBar.SetActive(true);
        goSlot2.SetActive(true);
        goSlot3.SetActive(true);

        txtTutorialMessage.text = "Amazing! You defeated the boss!";
    }

    void LoadSceneSounds()
    {
        // Loads the clip by name at scene start so it is ready when a dialog button plays its
        // sound.
        SoundManager.Instance.LoadAudioClipByName("General Button");
    }
}
