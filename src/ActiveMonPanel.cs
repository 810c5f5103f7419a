using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Main-screen view of one party member at a time. A drag left or right swipes to the next or
/// previous member; a tap feeds the shown monster, or opens the evolve dialog when it can evolve.
/// </summary>
public class ActiveMonPanel : MonsterDragView, IPointerClickHandler
{
    // Horizontal drag distance, in pixels, that counts as a swipe.
    private const float SWIPE_DISTANCE = 30f;

    public Transform monContainer;
    public EvolveDialog evolveDialog;

    public int currentIndex;

    public bool ClickEnabled { get; set; } = true;
    public bool SwipeEnabled { get; set; } = true;

    private Vector2 dragStartPos;

    void Start()
    {
        Show();
    }

    public void SetCurrentIndex(int index)
    {
        currentIndex = index;
        Show();
    }

    public override void OnBeginDrag(PointerEventData e)
    {
        base.OnBeginDrag(e);
        dragStartPos = e.position;
    }

    public override void OnEndDrag(PointerEventData e)
    {
        base.OnEndDrag(e);
        float distance = e.position.x - dragStartPos.x;
        if (!SwipeEnabled || Mathf.Abs(distance) < SWIPE_DISTANCE)
        {
            return;
        }
        // A drag to the left brings the next member, to the right the previous one.
        int count = MonsterManager.ACTIVE_MONSTER_COUNT;
        SetCurrentIndex((currentIndex + (distance < 0 ? 1 : count - 1)) % count);
        SoundManager.Instance.PlaySwappingButtonSound();
    }

    public void OnPointerClick(PointerEventData e)
    {
        Monster monster = MonsterManager.Instance.GetActiveMonsters()[currentIndex];
        if (!ClickEnabled || monster == null)
        {
            return;
        }

        if (monster.CanEvolve() && !monster.IsEvolveMax())
        {
            SoundManager.Instance.PlayMainButtonSound();
            evolveDialog.Open(monster, Show);
        }
        else
        {
            Feed(monster);
        }
    }

    /// <summary>
    /// One food fills the monster's energy and gives it EXP; without food nothing happens.
    /// </summary>
    private void Feed(Monster monster)
    {
        if (UserData.Instance.Food <= 0)
        {
            return;
        }
        UserData.Instance.Food--;
        monster.IncreaseHunger(GameConfig.instance.feedHunger);
        monster.IncreaseExp(GameConfig.instance.feedExp);
        MonsterManager.Instance.CommitMonster(monster);
        SoundManager.Instance.PlayMainButtonSound();
    }

    private void Show()
    {
        while (monContainer.childCount > 0)
        {
            Transform child = monContainer.GetChild(0);
            child.SetParent(null);
            Destroy(child.gameObject);
        }

        Monster monster = MonsterManager.Instance.GetActiveMonsters()[currentIndex];
        if (monster != null)
        {
            GameObject goMon = Instantiate(Resources.Load(monster.MonsterPath)) as GameObject;
            goMon.transform.SetParent(monContainer, false);
        }
    }
}
