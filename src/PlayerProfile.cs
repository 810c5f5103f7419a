/*
 * Fills a profile screen from UserData and MonsterManager each time it is enabled. It shows the
 * avatar, name, level and experience, time since first play, the favourite monster's model and
 * stats, the number of owned monsters, a gender icon and the tap count. Its buttons forward to the
 * OnClose, OnAvatarClick and OnEditClick actions, which are set from outside. Edit also registers
 * UpdateInfo on the EditInfo panel, so a finished edit refreshes the name and gender here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerProfile : MonoBehaviour
{
    public Image imgProfilePic;
    public Text txtPlayerName;
    public Text txtPlayerLevel;
    public Text txtPlayerExp;
    public Image imgPlayerExpBar;
    public Text txtTimePlayed;
    public Transform trnMonContainer;
    public Image imgMonElement;
    public Text txtMonName;
    public Text txtMonLevel;
    public Text txtMonOwned;
    public GameObject goMale;
    public GameObject goFemale;
    public Text txtTapCount;
    public EditInfo goEdit;

    public Action OnClose;
    public Action OnAvatarClick;
    public Action OnEditClick;

    #region Button Callback
    public void ButtonClick_Close()
    {
        if (OnClose != null)
        {
            SoundManager.Instance.PlayCloseButtonSound();
            OnClose();
        }
    }

    public void ButtonClick_Avatar()
    {
        if (OnAvatarClick != null)
        {
            OnAvatarClick();
        }
    }

    public void ButtonClick_Edit()
    {
        if (OnEditClick != null)
        {
            SoundManager.Instance.PlayMainButtonSound();
            // AddOnEdit ignores repeats of the same delegate, so pressing Edit many times keeps a
            // single UpdateInfo registration.
            goEdit.AddOnEdit(UpdateInfo);
            OnEditClick();
        }
    }
    #endregion

    #region Public Method
    public void InvalidateAvatar()
    {
        // One literal avatar id takes its picture from GameSparksManager. Any other id loads the
        // sprite from the path AvatarDatabase stores for it.
        if (UserData.Instance.AvatarId != "fb0000")
        {
            imgProfilePic.sprite = Resources.Load<Sprite>(AvatarDatabase.Instance.GetAvatarData(UserData.Instance.AvatarId).imagePath);
        }
        else
        {
            imgProfilePic.sprite = GameSparksManager.Instance.GetMyFBPicture();
        }
    }
    #endregion

    #region Unity Callback
    void OnEnable()
    {
        InvalidateAvatar();
        txtPlayerName.text = UserData.Instance.PlayerName;
        txtPlayerLevel.text = UserData.Instance.Level.ToString();
        txtPlayerExp.text = UserData.Instance.Exp.ToString();
        // The float casts keep the division fractional, so Exp 30 of MaxExp 120 fills a quarter of
        // the bar.
        imgPlayerExpBar.fillAmount = (float)UserData.Instance.Exp / (float)UserData.Instance.MaxExp;

        txtTimePlayed.text = FormatTimeSpan(ServerTimeCache.UtcNow - PlayerPrefsManager.GetFirstPlayTime());

        //Favourite Monster
        Monster favMon = MonsterManager.Instance.GetFavouriteMonster();
        // The old model is removed first, because OnEnable runs each time the screen opens and
        // would otherwise stack monster models in the container.
        ClearMon();
        GameObject goMon = Instantiate(Resources.Load(favMon.MonsterPath)) as GameObject;
        goMon.transform.SetParent(trnMonContainer, false);
        imgMonElement.sprite = ElementHelper.GetElementIconSprite(favMon.ElementType);
        txtMonName.text = favMon.MonsterName;
        txtMonLevel.text = favMon.Level.ToString();

        //Mons Collected
        txtMonOwned.text = MonsterManager.Instance.GetMonsterList().Count.ToString();

        //Player Gender
        bool flag = UserData.Instance.PlayerGender == Gender.Male;
        goMale.SetActive(flag);
        goFemale.SetActive(!flag);

        //Tap Count
        txtTapCount.text = UserData.Instance.TapCount.ToString();
    }
    #endregion

    #region Private Method
    private void ClearMon()
    {
        // Each child is unparented before Destroy, which waits until the end of the frame, so
        // childCount falls and the loop can finish.
        while (trnMonContainer.childCount > 0)
        {
            Transform child = trnMonContainer.GetChild(0);
            child.SetParent(null);
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Seconds are dropped and days are not capped: 40 days, 3 hours, 25 minutes and 40 seconds
    /// shows "40D 3H 25M".
    /// </summary>
    private string FormatTimeSpan(TimeSpan timeSpan)
    {
        int tempMin = timeSpan.Minutes;
        int tempHour = timeSpan.Hours;
        int tempDays = timeSpan.Days;
        return tempDays + "D" + " " + tempHour + "H" + " " + tempMin + "M";
    }
    #endregion

    /// <summary>
    /// Called through EditInfo's OnEdit after a saved edit. It refreshes only the name and gender
    /// icon, not the rest of the screen.
    /// </summary>
    public void UpdateInfo()
    {
        txtPlayerName.text = UserData.Instance.PlayerName;
        bool flag = UserData.Instance.PlayerGender == Gender.Male;
        goMale.SetActive(flag);
        goFemale.SetActive(!flag);
    }
}
