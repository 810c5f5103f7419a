using UnityEngine;

/// <summary>
/// The tap battle: the party's three monsters against the tutorial's opponents, one pair at a time.
/// Taps and skills hit the opponent; the opponent hits back each time its attack timer fills.
/// Timed parts run on scaled time, so Time.timeScale 0 pauses the battle.
/// </summary>
public class BattleScene : MonoBehaviour
{
	public BattleSlot[] battleSlots;
	public Transform enemyContainer;
	public AttackTimer attackTimer;
	public PowerBar powerBar;
	public ComboText comboText;
	public FloatingText floatingText;
	public DungeonInfoPanel dungeonInfoPanel;

	// Seconds for the opponent's attack timer to fill.
	private const float ATTACK_INTERVAL = 2f;
	// Taps closer together than this continue a combo; the combo text stays for COMBO_DURATION.
	private const float COMBO_TIME = 0.5f;
	private const float COMBO_DURATION = 1f;
	private const float POWER_PER_TAP = 5f;
	private const float FULL_POWER = 100f;

	private Monster[] myMonsterData;
	private BattleMonster[] myMonsters;
	private BattleMonster[] oppMonsters;
	private bool[] hasFought;
	private int currentIndex;
	private int monKilled;
	private int tapCount;
	private int combo;
	private float lastTapTime = -1f;
	private float power;
	private float attackValue;
	private bool isOver;

	void Start()
	{
		myMonsterData = MonsterManager.Instance.GetActiveMonsters();
		myMonsters = new BattleMonster[myMonsterData.Length];
		hasFought = new bool[myMonsterData.Length];
		for (int i = 0; i < myMonsterData.Length; i++)
		{
			myMonsters[i] = CreateBattleMonster(myMonsterData[i]);
			battleSlots[i].Init(myMonsters[i].gameObject, myMonsterData[i].Level);
			battleSlots[i].Invalidate();
		}

		Monster[] opponents = TutorialManager.GetTutorialCharacters();
		oppMonsters = new BattleMonster[opponents.Length];
		for (int i = 0; i < opponents.Length; i++)
		{
			oppMonsters[i] = CreateBattleMonster(opponents[i]);
			oppMonsters[i].transform.SetParent(enemyContainer, false);
			// Only the current opponent is shown; the others wait their turn.
			oppMonsters[i].gameObject.SetActive(i == 0);
		}
		dungeonInfoPanel.Init(0, 1, opponents.Length);

		SelectMonster(0);
	}

	void Update()
	{
		if (isOver)
			return;

		attackValue += Time.deltaTime / ATTACK_INTERVAL;
		if (attackValue < 1f)
		{
			attackTimer.SetValue(attackValue);
			return;
		}

		attackTimer.SetValue(1f);
		attackValue = 0f;
		BattleMonster myMon = GetMyMon();
		myMon.CurrentHp = Mathf.Max(0f, myMon.CurrentHp - Damage(GetOppMon(), myMon));
		battleSlots[currentIndex].Invalidate();

		if (myMon.IsDead)
		{
			battleSlots[currentIndex].ShowLoseState();
			int next = System.Array.FindIndex(myMonsters, x => !x.IsDead);
			if (next < 0)
				isOver = true;
			else
				SelectMonster(next);
		}
	}

	#region Button Callback
	/// <summary>
	/// Called by the enemy's button: one tap is one hit with the current monster's Attack.
	/// </summary>
	public void ButtonClick_Enemy()
	{
		if (isOver)
			return;

		tapCount++;
		UserData.Instance.TapCount++;

		combo = (lastTapTime >= 0f && Time.time - lastTapTime <= COMBO_TIME) ? combo + 1 : 1;
		lastTapTime = Time.time;
		if (combo > 1)
		{
			comboText.Show(combo, COMBO_DURATION);
		}

		float damage = Damage(GetMyMon(), GetOppMon());
		floatingText.ShowTextAtMousePosition(damage.ToString("0"), Color.white);

		power = Mathf.Min(FULL_POWER, power + POWER_PER_TAP);
		UpdatePowerBar();

		HitOpponent(damage);
	}

	/// <summary>
	/// Swaps in the monster of the slot at index when it still stands.
	/// </summary>
	public void ButtonClick_Slot(int index)
	{
		if (isOver || index == currentIndex || myMonsters[index].IsDead)
			return;

		SelectMonster(index);
	}

	/// <summary>
	/// A full bar uses the current monster's skill.
	/// </summary>
	public void ButtonClick_PowerBar()
	{
		if (power < FULL_POWER)
			return;

		UseSkill();
	}

	/// <summary>
	/// The way home; in the tutorial's steps that end the battle (LOST_MAIN, WIN_MAIN) it also steps
	/// the tutorial on.
	/// </summary>
	public void ButtonClick_Home()
	{
		int step = TutorialManager.TutorialProgress;
		if (step == (int)TutorialState.LOST_MAIN || step == (int)TutorialState.WIN_MAIN)
			GetComponent<TutorialBattle>().ButtonClick_Next();
		SoundManager.Instance.PlayMainButtonSound();
		Application.LoadLevel("MainMonScene");
	}
	#endregion

	#region Public Method
	/// <summary>
	/// Uses the current monster's skill and empties the bar: a damage skill hits the opponent
	/// attackCount times with its initial damage; a heal skill gives back effectValue of the user's
	/// MaxHp. The tutorial's skill step uses it before the bar is full.
	/// </summary>
	public void UseSkill()
	{
		if (isOver)
			return;

		power = 0f;
		UpdatePowerBar();
		BattleMonster myMon = GetMyMon();
		Skill skill = myMon.Skill;
		if (skill.skillType == SkillType.Heal)
		{
			myMon.CurrentHp = Mathf.Min(myMon.MaxHp, myMon.CurrentHp + myMon.MaxHp * skill.effectValue);
			battleSlots[currentIndex].Invalidate();
		}
		else
		{
			HitOpponent(skill.initalDamage * skill.attackCount);
		}
	}

	public BattleMonster[] GetMyMonsters()
	{
		return myMonsters;
	}

	public BattleMonster GetMyMon()
	{
		return myMonsters[currentIndex];
	}

	public int GetMonKilled()
	{
		return monKilled;
	}

	public int GetTapCount()
	{
		return tapCount;
	}

	public Sprite GetCurrentElementIcon()
	{
		return ElementHelper.GetElementIconSprite(GetMyMon().ElementType);
	}
	#endregion

	/// <summary>
	/// Defense takes a share off the attack: defense 100 halves it. For example attack 30 against
	/// defense 50 deals 20.
	/// </summary>
	private static float Damage(BattleMonster attacker, BattleMonster defender)
	{
		return attacker.Attack * 100f / (100f + defender.Defense);
	}

	private BattleMonster GetOppMon()
	{
		return oppMonsters[monKilled];
	}

	private BattleMonster CreateBattleMonster(Monster monster)
	{
		GameObject go = Instantiate(Resources.Load<GameObject>(monster.MonsterPath));
		BattleMonster battleMon = go.AddComponent<BattleMonster>();
		battleMon.Init(monster.Hp + monster.BonusHp, monster.Attack + monster.BonusAttack,
			monster.Defense + monster.BonusDefense, monster.ElementType, monster.MonsterSkill);
		return battleMon;
	}

	private void HitOpponent(float damage)
	{
		BattleMonster opp = GetOppMon();
		opp.CurrentHp = Mathf.Max(0f, opp.CurrentHp - damage);
		if (!opp.IsDead)
			return;

		Destroy(opp.gameObject);
		monKilled++;
		attackValue = 0f;
		if (monKilled >= oppMonsters.Length)
		{
			isOver = true;
			return;
		}

		GetOppMon().gameObject.SetActive(true);
		dungeonInfoPanel.SetCurrentMon(monKilled);
	}

	/// <summary>
	/// Makes the monster at index the fighter; its first fight in this battle counts one use.
	/// </summary>
	private void SelectMonster(int index)
	{
		battleSlots[currentIndex].SetSelected(false);
		currentIndex = index;
		battleSlots[currentIndex].SetSelected(true);
		UpdatePowerBar();

		if (!hasFought[index])
		{
			hasFought[index] = true;
			myMonsterData[index].UseCount++;
			MonsterManager.Instance.CommitMonster(myMonsterData[index]);
		}
	}

	private void UpdatePowerBar()
	{
		powerBar.SetBar(power, GetCurrentElementIcon(), power >= FULL_POWER ? 1 : 0, power >= FULL_POWER);
	}
}
