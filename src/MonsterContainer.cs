/*
 * Presents one monster as a draggable roster card. Init shows its level and loads its prefab by
 * path. Dragging moves a half-transparent clone of the card, and dropping it on a party slot
 * reports the monster and slot index to the registered callback. The party mask and the drag
 * switch are set from outside.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class MonsterContainer : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler 
{
    [SerializeField]
    private RectTransform myMonsterContainer;
    [SerializeField]
    private GameObject myNotification;
    [SerializeField]
    private GameObject masking;
    [SerializeField]
    private Text myLevel;

    private Action<Monster, int> OnEndDragCallback;

    private RectTransform myMonster;
    private RectTransform tempMonster;

    private Monster monster;

    private bool isDrag;
    private bool isInParty = false;

    private bool enableDrag = true;

    public void Init(Monster _monster)
    {
        this.monster = _monster;
        this.myLevel.text = this.monster.Level.ToString();
        this.myNotification.SetActive(false);

        // MonsterPath must name a RectTransform prefab under a Resources folder.
        RectTransform monsterAsset = Resources.Load<RectTransform>(this.monster.MonsterPath);
        this.myMonster = UnityEngine.Object.Instantiate(monsterAsset);
        this.myMonster.SetParent(this.myMonsterContainer.transform, false);

        // The sprite is sized to its native pixels so each monster keeps its own proportions.
        if (this.myMonster.GetComponent<Image>())
            this.myMonster.GetComponent<Image>().SetNativeSize();
    }

    public Monster GetMonster()
    {
        return this.monster;
    }

    public void AddOnEndDragCallback(Action<Monster, int> _callback)
    {
        if (_callback != null)
        {
            // Removing before adding keeps a handler from being registered twice when Init-style
            // setup is repeated.
            this.OnEndDragCallback -= _callback;
            this.OnEndDragCallback += _callback;
        }
    }

    public void OnBeginDrag(PointerEventData e)
    {
        if (this.enableDrag)
        {

            // The whole container is cloned as a drag ghost. It needs a CanvasGroup for the alpha,
            // and it is parented to an object named "Canvas" so it draws above the list.
            this.tempMonster = GameObject.Instantiate(this.myMonsterContainer);
            this.tempMonster.SetParent(GameObject.Find("Canvas").transform, false);
            CanvasGroup group = this.tempMonster.GetComponent<CanvasGroup>();
            group.alpha = 0.5f;

            this.tempMonster.position = e.position;
            this.isDrag = true;
        }
    }

    public void OnDrag(PointerEventData e)
    {
        if (this.enableDrag)
        {
            this.tempMonster.position = e.position;
        }
    }

    public void OnEndDrag(PointerEventData e)
    {
        if (this.enableDrag)
        {
            List<RaycastResult> list = new List<RaycastResult>();
            // Every UI object under the pointer is hit-tested. Each slot matched by name fires the
            // callback, so overlapping slot objects would each report.
            EventSystem.current.RaycastAll(e, list);

            foreach (RaycastResult item in list)
            {
                // Slot names map to party positions 0, 1 and 2, matching MonsterManager's active
                // slot indices.
                if (item.gameObject.name == "FirstMember")
                {
                    if (this.OnEndDragCallback != null)
                    {
                        SoundManager.Instance.PlaySwappingButtonSound();
                        this.OnEndDragCallback(this.monster, 0);
                    }
                }
                else if (item.gameObject.name == "SecondMember")
                {
                    if (this.OnEndDragCallback != null)
                    {
                        SoundManager.Instance.PlaySwappingButtonSound();
                        this.OnEndDragCallback(this.monster, 1);
                    }
                }
                else if (item.gameObject.name == "ThirdMember")
                {
                    if (this.OnEndDragCallback != null)
                    {
                        SoundManager.Instance.PlaySwappingButtonSound();
                        this.OnEndDragCallback(this.monster, 2);
                    }

                }
            }

            // The ghost is destroyed on every drop, whether or not a slot was hit.
            Destroy(this.tempMonster.gameObject);
            this.tempMonster = null;

            this.isDrag = false;
        }

    }

    public void JoinParty()
    {
        this.isInParty = true;
        // The mask overlay marks cards already in the party.
        this.masking.gameObject.SetActive(true);
    }

    public void LeaveParty()
    {
        this.isInParty = false;
        this.masking.gameObject.SetActive(false);
    }

    public void SetDragEnable(bool _enable)
    {
        this.enableDrag = _enable;
    }

    public bool GetIsDrag()
    {
        return this.isDrag;
    }
}
