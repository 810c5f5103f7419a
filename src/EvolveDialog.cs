using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets the player pick the element of a monster's next form. The children of elementGroup are
/// one Toggle per element in the order Fire, Air, Earth, Water.
/// </summary>
public class EvolveDialog : MonoBehaviour
{
    private static readonly Element[] ELEMENT_ORDER = { Element.Fire, Element.Air, Element.Earth, Element.Water };

    public Transform elementGroup;
    public Button btnConfirm;

    private Monster monster;
    private Action OnEvolve;

    void Awake()
    {
        foreach (Transform child in elementGroup)
        {
            child.GetComponent<Toggle>().onValueChanged.AddListener(OnValueChanged_Toggle);
        }
        btnConfirm.onClick.AddListener(ButtonClick_Confirm);
    }

    public void Open(Monster _monster, Action _onEvolve)
    {
        monster = _monster;
        OnEvolve = _onEvolve;
        gameObject.SetActive(true);
        btnConfirm.interactable = GetSelectedIndex() >= 0;
    }

    private void OnValueChanged_Toggle(bool value)
    {
        if (value)
        {
            btnConfirm.interactable = true;
        }
    }

    /// <summary>
    /// Index of the selected toggle, or -1 when none is on.
    /// </summary>
    private int GetSelectedIndex()
    {
        for (int i = 0; i < elementGroup.childCount; i++)
        {
            if (elementGroup.GetChild(i).GetComponent<Toggle>().isOn)
            {
                return i;
            }
        }
        return -1;
    }

    private static bool HasMaterials(MonsterType form)
    {
        foreach (ItemData material in form.materialList)
        {
            ItemData held = ItemManager.GetItem(ItemDatabase.GetItemType(material.itemId));
            if (held == null || held.count < material.count)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Evolves into the chosen element's form only when the player holds its materials; otherwise
    /// nothing evolves and the dialog stays open.
    /// </summary>
    private void ButtonClick_Confirm()
    {
        int idx = GetSelectedIndex();
        if (idx < 0)
        {
            return;
        }
        MonsterType form = MonsterFactory.GetEvolveMonsterList(monster.TypeId).Find(x => x.element == ELEMENT_ORDER[idx]);
        if (form == null || !HasMaterials(form))
        {
            return;
        }

        // Evolving uses up the form's materials.
        foreach (ItemData material in form.materialList)
        {
            ItemManager.AddItem(ItemDatabase.GetItemType(material.itemId), -material.count);
        }
        SoundManager.Instance.PlayMainButtonSound();
        monster.Evolve(form);
        MonsterManager.Instance.CommitMonster(monster);
        gameObject.SetActive(false);
        if (OnEvolve != null)
        {
            OnEvolve();
        }
    }
}
