using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The monster inventory: one entry per owned monster, dragged onto the party slots FirstMember,
/// SecondMember and ThirdMember under "Canvas"; tapping an entry shows its info.
/// </summary>
public class MonsterInventoryManager : MonoBehaviour
{
    private static readonly string[] SLOT_NAMES = { "FirstMember", "SecondMember", "ThirdMember" };

    public MonsterContainer containerTemplate;
    public Transform containerParent;
    public GameObject goInfo;
    public Text txtInfo;

    private List<MonsterContainer> containers = new List<MonsterContainer>();
    private Transform[] slots;
    private bool isShowInfo;
    private Monster shownMonster;

    void Start()
    {
        Transform canvas = GameObject.Find("Canvas").transform;
        slots = new Transform[SLOT_NAMES.Length];
        for (int i = 0; i < SLOT_NAMES.Length; i++)
        {
            slots[i] = canvas.Find(SLOT_NAMES[i]);
        }

        containerTemplate.gameObject.SetActive(false);
        foreach (Monster monster in MonsterManager.Instance.GetMonsterList())
        {
            MonsterContainer container = Instantiate(containerTemplate);
            container.transform.SetParent(containerParent, false);
            container.gameObject.SetActive(true);
            container.Init(monster);
            container.AddOnEndDragCallback(OnEndDrag_Container);
            container.GetComponent<Button>().onClick.AddListener(() => ShowInfo(monster));
            containers.Add(container);
        }
        RefreshParty();
    }

    public GameObject GetContainerByNumber(int number)
    {
        return containers[number].gameObject;
    }

    public bool GetIsShowInfo()
    {
        return isShowInfo;
    }

    public void ButtonClick_CloseInfo()
    {
        SoundManager.Instance.PlayCloseButtonSound();
        isShowInfo = false;
        goInfo.SetActive(false);
    }

    /// <summary>
    /// Puts the first artifact the player holds on the monster the info page shows, using up one of
    /// it; with none held nothing changes.
    /// </summary>
    public void ButtonClick_Equip()
    {
        Artifact artifact = PlayerPrefsManager.GetItemList().Where(x => x.count > 0)
            .Select(x => ItemDatabase.GetItemType(x.itemId)).OfType<Artifact>().FirstOrDefault();
        if (artifact == null)
        {
            return;
        }

        ItemManager.AddItem(artifact, -1);
        shownMonster.ArtifactEquipped = artifact;
        MonsterManager.Instance.CommitMonster(shownMonster);
        ShowInfo(shownMonster);
    }

    /// <summary>
    /// A party member dropped on another slot swaps places with the monster there.
    /// </summary>
    private void OnEndDrag_Container(Monster monster, int position)
    {
        Monster[] party = MonsterManager.Instance.GetActiveMonsters();
        int from = System.Array.IndexOf(party, monster);
        Monster replaced = party[position];
        MonsterManager.Instance.SetActiveMonster(monster, position);
        if (from >= 0 && replaced != null)
        {
            MonsterManager.Instance.SetActiveMonster(replaced, from);
        }
        RefreshParty();
    }

    private void ShowInfo(Monster monster)
    {
        SoundManager.Instance.PlayMainButtonSound();
        shownMonster = monster;
        // Each stat with its artifact bonus.
        txtInfo.text = monster.MonsterName + "\nLv " + monster.Level + "\nHP " + (monster.Hp + monster.BonusHp)
            + "\nATK " + (monster.Attack + monster.BonusAttack) + "\nDEF " + (monster.Defense + monster.BonusDefense);
        goInfo.SetActive(true);
        isShowInfo = true;
    }

    /// <summary>
    /// Masks the entries of party members and shows each party member in its slot.
    /// </summary>
    private void RefreshParty()
    {
        Monster[] party = MonsterManager.Instance.GetActiveMonsters();
        foreach (MonsterContainer container in containers)
        {
            if (System.Array.IndexOf(party, container.GetMonster()) >= 0)
            {
                container.JoinParty();
            }
            else
            {
                container.LeaveParty();
            }
        }

        for (int i = 0; i < slots.Length; i++)
        {
            while (slots[i].childCount > 0)
            {
                Transform child = slots[i].GetChild(0);
                child.SetParent(null);
                Destroy(child.gameObject);
            }
            if (party[i] != null)
            {
                GameObject goMon = Instantiate(Resources.Load(party[i].MonsterPath)) as GameObject;
                goMon.transform.SetParent(slots[i], false);
            }
        }
    }
}
