using UnityEngine;

/// <summary>
/// The main screen: the party shown one monster at a time, the player's profile and its edit
/// dialog.
/// </summary>
public class MainMonScene : MonoBehaviour
{
    public ActiveMonPanel activeMonPanel;
    public PlayerProfile playerProfile;

    void Awake()
    {
        // No avatar screen exists, so OnAvatarClick stays unset.
        playerProfile.OnClose = () => playerProfile.gameObject.SetActive(false);
        playerProfile.OnEditClick = () => playerProfile.goEdit.gameObject.SetActive(true);
        playerProfile.goEdit.OnClose = () => playerProfile.goEdit.gameObject.SetActive(false);
    }

    public Monster[] GetActiveMons()
    {
        return MonsterManager.Instance.GetActiveMonsters();
    }
}
