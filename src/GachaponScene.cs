using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gachapon machine: a play with gold draws one of the elements, given to the player as that
/// element's item (the material its evolved forms need), and the element drawn becomes the
/// favourite element.
/// </summary>
public class GachaponScene : MonoBehaviour
{
    // A new player's gold covers a play.
    public const int GOLD_PRICE = 500;

    public GameObject goResult;
    public Text txtResult;

    /// <summary>
    /// With too little gold nothing happens.
    /// </summary>
    public void ButtonClick_PlayGold()
    {
        if (UserData.Instance.Gold < GOLD_PRICE)
        {
            return;
        }

        SoundManager.Instance.PlayMainButtonSound();
        UserData.Instance.Gold -= GOLD_PRICE;
        Element[] elements = (Element[])System.Enum.GetValues(typeof(Element));
        Element element = elements[Random.Range(0, elements.Length)];
        // Each element's item is Data/ItemData/el_<element>.
        ItemManager.AddItem(ItemDatabase.GetItemType("el_" + element.ToString().ToLowerInvariant()), 1);
        TutorialManager.favouriteElement = element;
        txtResult.text = element.ToString();
        goResult.SetActive(true);
    }

    public void ButtonClick_CloseResult()
    {
        SoundManager.Instance.PlayCloseButtonSound();
        goResult.SetActive(false);
    }
}
