/*
 * Edits the player's name and gender. OnEnable clears the name field, selects the stored gender
 * and binds the buttons. Confirming checks the name, asks the player to pay 10 diamonds, writes
 * the name, gender and balance to UserData, saves, and then, inside the success message callback,
 * calls OnEdit and hides the panel. Close only forwards to OnClose.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

public class EditInfo : MonoBehaviour
{
    [SerializeField]
    private InputField nameInputfield;

    [SerializeField]
    private GameObject nameErrorTxt;

    [SerializeField]
    private Button femaleBtn;

    [SerializeField]
    private GameObject femaleSelection;

    [SerializeField]
    private Button maleBtn;

    [SerializeField]
    private GameObject maleSelection;

    [SerializeField]
    private Button confirmationBtn;

    [SerializeField]
    private Button closeBtn;

    private Action OnEdit;

    public Action OnClose;

    private Gender selectedGender;

    private void OnEnable()
    {
        nameInputfield.text = string.Empty;
        OnSelect(UserData.Instance.PlayerGender);

        // Listeners are removed before they are added, so every enable leaves one handler per
        // button instead of stacking copies.
        femaleBtn.onClick.RemoveAllListeners();
        femaleBtn.onClick.AddListener(() =>
        {
            OnSelect(Gender.Female);
        });

        maleBtn.onClick.RemoveAllListeners();
        maleBtn.onClick.AddListener(() =>
        {
            OnSelect(Gender.Male);
        });

        confirmationBtn.onClick.RemoveAllListeners();
        confirmationBtn.onClick.AddListener(ButtonClick_Confirm);

        closeBtn.onClick.RemoveAllListeners();
        closeBtn.onClick.AddListener(ButtonClick_Close);
    }

    private void OnSelect(Gender _gender)
    {
        selectedGender = _gender;

        // Any value other than Female shows the male selection.
        if (selectedGender == Gender.Female)
        {
            femaleSelection.SetActive(true);
            maleSelection.SetActive(false);
        }
        else
        {
            femaleSelection.SetActive(false);
            maleSelection.SetActive(true);
        }
    }

    private void ButtonClick_Confirm()
    {
        // Empty text, or text shorter than three characters, gets the length error message.
        if (!string.IsNullOrEmpty(nameInputfield.text) && nameInputfield.text.Length >= 3)
        {
            ProfanityFilter profanityFilter = new ProfanityFilter();
            if (profanityFilter.containsBadWord(nameInputfield.text))
            {
                nameErrorTxt.GetComponent<Text>().text = "Your name is not appropriate. Please try again.";
                nameErrorTxt.SetActive(true);
            }
            else
            {
                // The balance is checked before the dialog opens. The 10 diamonds are taken only
                // in the first option's callback, and the second option does nothing.
                if (UserData.Instance.Diamond >= 10)
                {
                    MessageDialog.ShowOption("This will cost <color=red>10</color> diamonds. Are you sure you want to proceed?",
                        () =>
                        {
                            UserData.Instance.PlayerName = nameInputfield.text;
                            UserData.Instance.PlayerGender = selectedGender;
                            // UserData is changed before SaveModifiedData runs, which is then
                            // given the new name, gender and balance.
                            UserData.Instance.Diamond -= 10;
                            PlayerPrefsManager.SaveModifiedData(() =>
                            {
                                MessageDialog.ShowMessage("Player info updated.", () =>
                                {
                                    // OnEdit callbacks, such as the UpdateInfo method that
                                    // PlayerProfile registers, run inside the success message
                                    // callback, and the panel hides after them.
                                    OnEdit();
                                    gameObject.SetActive(false);
                                }, null);
                            }, true);
                        }, () => { }, null);
                }
                else
                {
                    MessageDialog.ShowMessage("Insufficient diamond.", null, null);
                }
            }
        }
        else
        {
            nameErrorTxt.GetComponent<Text>().text = "Please input 3 to 15 alphanumeric characters.";
            nameErrorTxt.SetActive(true);
        }
    }

    private void ButtonClick_Close()
    {
        OnClose();
    }

    public void AddOnEdit(Action _callback)
    {
        // A null callback is ignored. Removing before adding keeps any one delegate registered at
        // most once, so repeated Edit clicks do not stack refreshes.
        if (_callback != null)
        {
            OnEdit -= _callback;
            OnEdit += _callback;
        }
    }
}
