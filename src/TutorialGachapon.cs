/*
 * Runs the gachapon tutorial as five steps, GACHAPON1 to GACHAPON5, read from the shared
 * TutorialManager.TutorialProgress counter. Start shows the stored step. ButtonClick_Next or a
 * timed Invoke calls NextProgress, which increments the counter and sets up the next step. Each
 * step first calls HideAll and then turns on only its own overlay, and -1 hides everything.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialGachapon : MonoBehaviour
{
    public GameObject goMessage;
    public GameObject goScreenBlocker;
    public GameObject goScreenBlockerAlpha;
    public Text txtMessage;
    public GameObject goPlayTutorial;
    public GameObject goCloseResult;

    public void ButtonClick_PlaySound()
    {
        SoundManager.Instance.PlayDialogueButtonSound();
    }

    public void ButtonClick_Next()
    {
        NextProgress();
    }

    // Use this for initialization
    void Start()
    {
        LoadSceneSounds();
        ShowProgress();
    }

    void ShowProgress()
    {
        // Values outside these steps match no case and leave the overlays as they are.
        switch (TutorialManager.TutorialProgress)
        {
            case (int)TutorialState.GACHAPON1:
                ShowMessage1();
                break;
            case (int)TutorialState.GACHAPON2:
                PlayGold();
                break;
            case (int)TutorialState.GACHAPON3:
                WaitForResult();
                break;
            case (int)TutorialState.GACHAPON4:
                ShowMessage3();
                break;
            case (int)TutorialState.GACHAPON5:
                CloseResult();
                break;
            case -1:
                HideAll();
                break;
        }
    }

    void NextProgress()
    {
        // Moving past GACHAPON5 gives a value this switch does not handle, so the last overlay
        // state remains.
        TutorialManager.TutorialProgress++;
        ShowProgress();
    }

    void ShowMessage(string message)
    {
        goMessage.SetActive(true);
        // The blocker is shown together with every message and is cleared again by the next step's
        // HideAll.
        goScreenBlocker.SetActive(true);
        txtMessage.text = message;
    }

    void HideAll()
    {
        goMessage.SetActive(false);
        goScreenBlocker.SetActive(false);
        goScreenBlockerAlpha.SetActive(false);
        goPlayTutorial.SetActive(false);
        goCloseResult.SetActive(false);
    }

    void ShowMessage1()
    {
        HideAll();
        ShowMessage("Welcome! Let's try your luck!");
    }

    void PlayGold()
    {
        HideAll();
        goScreenBlocker.SetActive(true);
        goPlayTutorial.SetActive(true);
    }

    void WaitForResult()
    {
        HideAll();
        // Uses the alpha blocker instead of the message blocker, then advances by itself after
        // 0.85 seconds of scaled time; nothing in this class changes Time.timeScale.
        goScreenBlockerAlpha.SetActive(true);
        Invoke("NextProgress", 0.85f);
    }

    void ShowMessage3()
    {
        HideAll();
        ShowMessage("It's your favourite element!");
    }

    void CloseResult()
    {
        HideAll();
        goCloseResult.SetActive(true);
    }

    void LoadSceneSounds()
    {
        SoundManager.Instance.LoadAudioClipByName("General Button");
    }
}
