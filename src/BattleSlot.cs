/*
 * Shows one battle slot. Init moves a monster object into the slot and shows its element and
 * level. Invalidate refreshes the HP bar and number from the monster's BattleMonster component.
 * SetSelected switches between the standby view and the battle view.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleSlot : MonoBehaviour
{
	public Transform monsterContainer;
	public Image elementIcon;
	public ProgressBar hpBar;
	public Text txtLevel;
	public Text txtHp;
	public GameObject goStandby;
	public GameObject goBattle;
	public GameObject goHp;
	public Text txtStandby;

	private GameObject monsterObject;

	public void Init(GameObject monsterObject, int level)
	{
		this.monsterObject = monsterObject;
		// Passing false keeps the monster's local pose relative to the container, not its world
		// pose.
		monsterObject.transform.SetParent(monsterContainer, false);
		elementIcon.sprite = ElementHelper.GetElementIconSprite (monsterObject.GetComponent<BattleMonster> ().ElementType);

		txtLevel.text = level.ToString();
		SetSelected(false);
	}

	public void Invalidate()
	{
		BattleMonster b = monsterObject.GetComponent<BattleMonster>();
		hpBar.Value = b.CurrentHp/b.MaxHp;
		// The "0" format shows HP rounded to a whole number.
		txtHp.text = b.CurrentHp.ToString("0");
	}

	public void SetSelected(bool value)
	{
		goStandby.SetActive(!value);
		goBattle.SetActive(value);
		goHp.SetActive(value);
	}

	public void ShowLoseState()
	{
		DarkerImageRecursive(transform);
	}

	/// <summary>
	/// Greys every Image on this transform and on all its descendants, depth first. Nothing in this
	/// class puts the colours back.
	/// </summary>
	private void DarkerImageRecursive(Transform transform)
	{
		Image img = transform.GetComponent<Image>();

		if(img)
		{
			img.color = Color.grey;
		}

		foreach (Transform child in transform)
		{
			DarkerImageRecursive(child);
		}
	}
}
