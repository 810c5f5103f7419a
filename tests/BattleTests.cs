/*
 * Drives battle, tutorial-battle and widget behaviour through the engine host, building every
 * object by hand except in the skill-tutorial test. Helpers create each component under an
 * inactive root and wire every serialized reference to a new child. They then activate the root
 * and step the engine once, so start-up code sees all fields set. Fresh resets the static state
 * each test depends on. Game time advances only through EngineHost.Step and Run, so timing
 * assertions rest on the exact seconds passed, and everything done between two steps happens at
 * the same moment.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
	static GameObject Go(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component
	{
		return Go(name, parent).AddComponent<T>();
	}

	static BattleSlot Slot(Transform parent)
	{
		// The slot's own Image sits on its root object. The death check expects that image and
		// every image under the slot to turn grey.
		var s = Add<BattleSlot>("Slot", parent);
		s.gameObject.AddComponent<Image>();
		s.monsterContainer = Go("Mon", s.transform).transform;
		s.elementIcon = Add<Image>("Element", s.transform);
		s.hpBar = Add<ProgressBar>("HpBar", s.transform);
		s.hpBar.imgFill = Add<Image>("Fill", s.hpBar.transform);
		s.txtLevel = Add<Text>("Level", s.transform);
		s.txtHp = Add<Text>("Hp", s.transform);
		s.goStandby = Go("Standby", s.transform);
		s.goBattle = Go("Battle", s.transform);
		s.goHp = Go("HpPanel", s.transform);
		s.txtStandby = Add<Text>("StandbyText", s.transform);
		return s;
	}

	static PowerBar Power(Transform parent)
	{
		var p = Add<PowerBar>("PowerBar", parent);
		p.imgFill = Add<Image>("Fill", p.transform);
		p.imgElement = Add<Image>("Element", p.transform);
		p.goReady = Go("Ready", p.transform);
		return p;
	}

	// The widgets are filled while their parent is inactive, as a scene loads.
	static AttackTimer Timer(Transform parent)
	{
		var t = Add<AttackTimer>("AttackTimer", parent);
		t.goNormal = Go("Normal", t.transform);
		t.goHit = Go("Hit", t.transform);
		t.trnNeedle = Go("Needle", t.transform).transform;
		return t;
	}

	static ComboText Combo(Transform parent)
	{
		var c = Add<ComboText>("Combo", parent);
		c.captionText = Go("Caption", c.transform);
		c.countText = Add<Text>("Count", c.transform).gameObject;
		return c;
	}

	/// <summary>
	/// The text template is its own root object, outside the widget's hierarchy. Shown texts are
	/// later found under the widget itself.
	/// </summary>
	static FloatingText Floating(Transform parent)
	{
		var f = Add<FloatingText>("FloatingText", parent);
		f.textPrefabRef = new GameObject("TextPrefab");
		f.textPrefabRef.AddComponent<Text>();
		return f;
	}

	static DungeonInfoPanel Dungeon(Transform parent)
	{
		var d = Add<DungeonInfoPanel>("DungeonInfo", parent);
		d.textFloor = Add<Text>("Floor", d.transform);
		// The template sits under the panel, not under nodeParent, so the toggles counted under
		// nodeParent are only the ones Init makes.
		d.node = Add<Toggle>("Node", d.transform).gameObject;
		d.arrow = Go("Arrow", d.transform);
		d.nodeParent = Go("Nodes", d.transform).transform;
		return d;
	}

	/// <summary>
	/// PlayerPrefs is cleared before MonsterManagerRefresh, so the manager reloads from an empty
	/// save rather than from the previous test's data. -1 is the value CompleteTutorial saves, so
	/// plain battles run with the tutorial finished.
	/// </summary>
	static void Fresh(int progress)
	{
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		MonsterManager.Instance.MonsterManagerRefresh();
		TutorialManager.TutorialProgress = progress;
		Time.timeScale = 1;
	}

	static BattleScene Battle(bool tutorial = false)
	{
		var root = new GameObject("Battle");
		root.SetActive(false);
		var b = root.AddComponent<BattleScene>();
		b.battleSlots = new[] { Slot(root.transform), Slot(root.transform), Slot(root.transform) };
		b.enemyContainer = Go("Enemy", root.transform).transform;
		b.attackTimer = Timer(root.transform);
		b.powerBar = Power(root.transform);
		b.comboText = Combo(root.transform);
		b.floatingText = Floating(root.transform);
		b.dungeonInfoPanel = Dungeon(root.transform);
		if (tutorial)
		{
			var t = root.AddComponent<TutorialBattle>();
			// Every public GameObject field of TutorialBattle gets an empty child named after it,
			// so none of those fields is left null. The message text, slots and power bar need
			// components and are set by hand after.
			foreach (var f in typeof(TutorialBattle).GetFields().Where(f => f.FieldType == typeof(GameObject)))
				f.SetValue(t, Go(f.Name, root.transform));
			t.txtTutorialMessage = Add<Text>("Message", root.transform);
			// The tutorial has its own three slots and power bar, separate from the battle's. The
			// tutorial test checks that these slots hold copies of the battle's monsters.
			t.battleSlots = new[] { Slot(root.transform), Slot(root.transform), Slot(root.transform) };
			t.powerBar = Power(root.transform);
		}
		root.SetActive(true);
		// A zero-length step runs start-up code without advancing game time, so every timing
		// assertion counts from here.
		EngineHost.Step(0f);
		return b;
	}

	static BattleMonster Opp(BattleScene b)
	{
		// The current opponent is the first living monster under enemyContainer, so it changes as
		// each one dies.
		return b.enemyContainer.GetComponentsInChildren<BattleMonster>().First(x => !x.IsDead);
	}

	[Fact]
	public void TapsKillTheOpponentsInTurnAndCountTaps()
	{
		Fresh(-1);
		// Read before the battle, so the final check sees only this battle's taps added to the
		// lifetime count.
		int userTaps = UserData.Instance.TapCount;
		var b = Battle();
		var nodes = b.dungeonInfoPanel.nodeParent.GetComponentsInChildren<Toggle>();
		Assert.Equal(3, nodes.Length);
		int taps = 0;
		for (int k = 0; k < 3; k++)
		{
			float hp = Opp(b).CurrentHp;
			b.ButtonClick_Enemy();
			taps++;
			Assert.True(Opp(b).CurrentHp < hp);
			// Taps repeat until the kill count passes k. The 5000 cap ends the loop, so a kill
			// that never comes fails the next assertion instead of hanging.
			while (b.GetMonKilled() == k && taps < 5000)
			{
				b.ButtonClick_Enemy();
				taps++;
			}
			Assert.Equal(k + 1, b.GetMonKilled());
			// After kill k the next node, k + 1, is switched on. After the third kill there is no
			// further node.
			if (k < 2)
				Assert.True(nodes[k + 1].isOn);
		}
		// No engine step runs between taps, so no time passes. Both counts gain exactly the taps
		// made, and the combo never breaks: after 40 taps it reads x40.
		Assert.Equal(taps, b.GetTapCount());
		Assert.Equal(userTaps + taps, UserData.Instance.TapCount);
		// Quick taps make a combo; the floating text shows each hit.
		Assert.Equal("x" + taps, b.comboText.countText.GetComponent<Text>().text);
		Assert.True(b.floatingText.transform.childCount > 0);

		// The battle is over: no more taps or attacks.
		b.ButtonClick_Enemy();
		float myHp = b.GetMyMon().CurrentHp;
		// Three seconds is past the opponent's roughly two-second attack seen in the next test. An
		// unchanged HP shows the attacks stopped too.
		EngineHost.Run(3f);
		Assert.Equal(taps, b.GetTapCount());
		Assert.Equal(myHp, b.GetMyMon().CurrentHp);
	}

	[Fact]
	public void OpponentHitsWhenTheTimerFillsAndTheNextMonsterTakesOver()
	{
		Fresh(-1);
		var b = Battle();
		var me = b.GetMyMon();
		float hp = me.CurrentHp;
		// 1.9 s brings no hit and 0.2 s more (2.1 s in all) does, so the first attack lands
		// between those times.
		EngineHost.Run(1.9f);
		Assert.Equal(hp, me.CurrentHp);
		EngineHost.Run(0.2f);
		Assert.True(me.CurrentHp < hp);
		// The bar holds the HP fraction, checked to 3 decimals. The text shows HP rounded to a
		// whole number, for example 87.6 as 88.
		Assert.Equal(me.CurrentHp / me.MaxHp, b.battleSlots[0].hpBar.Value, 3);
		Assert.Equal(me.CurrentHp.ToString("0"), b.battleSlots[0].txtHp.text);

		// Swapping: a standing monster comes in, a dead one does not.
		var mons = b.GetMyMonsters();
		b.ButtonClick_Slot(1);
		Assert.Same(mons[1], b.GetMyMon());
		Assert.True(b.battleSlots[1].goBattle.activeSelf);
		Assert.True(b.battleSlots[0].goStandby.activeSelf);
		// At 0 HP mons[2] is dead, so the swap to slot 2 is refused and mons[1] stays in.
		mons[2].CurrentHp = 0;
		b.ButtonClick_Slot(2);
		Assert.Same(mons[1], b.GetMyMon());

		// Each monster that fought counts one use, saved.
		MonsterManager.Instance.MonsterManagerRefresh();
		// The refresh reloads from the save, so these counts prove the uses were written: mons[0]
		// and mons[1] fought, and mons[2] never came in.
		Assert.Equal(new[] { 1, 1, 0 }, MonsterManager.Instance.GetActiveMonsters().Select(m => m.UseCount));

		// The current one dies: its slot greys and the next standing one takes over.
		mons[1].CurrentHp = 0.01f;
		// 2.1 s reaches the next attack, which kills mons[1] at 0.01 HP. mons[2] is dead, so
		// mons[0] is the only one left to take over.
		EngineHost.Run(2.1f);
		Assert.True(mons[1].IsDead);
		Assert.Same(mons[0], b.GetMyMon());
		Assert.All(b.battleSlots[1].GetComponentsInChildren<Image>(), i => Assert.Equal(Color.grey, i.color));
		Assert.NotEqual(Color.grey, b.battleSlots[0].GetComponent<Image>().color);
	}

	[Fact]
	public void PowerBarUsesTheSkillOnlyWhenFullAndPauseStopsTheBattle()
	{
		Fresh(-1);
		var b = Battle();
		var opp = Opp(b);
		// A huge HP keeps the opponent alive through every tap, so only the skill's damage is
		// measured.
		opp.CurrentHp = 100000;
		// Nineteen taps leave the bar short, so the early press does nothing. The twentieth tap,
		// below, fills it to exactly 1.
		for (int i = 0; i < 19; i++)
			b.ButtonClick_Enemy();
		float hp = opp.CurrentHp;
		b.ButtonClick_PowerBar();
		Assert.Equal(hp, opp.CurrentHp);
		Assert.False(b.powerBar.goReady.activeSelf);

		b.ButtonClick_Enemy();
		Assert.Equal(1f, b.powerBar.imgFill.fillAmount);
		Assert.True(b.powerBar.goReady.activeSelf);
		Assert.Same(b.GetCurrentElementIcon(), b.powerBar.imgElement.sprite);
		hp = opp.CurrentHp;
		var skill = b.GetMyMon().Skill;
		b.ButtonClick_PowerBar();
		// Skill damage is initalDamage times attackCount, checked to 2 decimals. A second press on
		// the emptied bar changes nothing.
		Assert.Equal(hp - skill.initalDamage * skill.attackCount, opp.CurrentHp, 2);
		Assert.Equal(0f, b.powerBar.imgFill.fillAmount);
		b.ButtonClick_PowerBar();
		Assert.Equal(hp - skill.initalDamage * skill.attackCount, opp.CurrentHp, 2);

		// A heal skill restores the user's health instead.
		b.ButtonClick_Slot(2);
		// The bar was emptied by the attack skill, so twenty more taps refill it for the heal.
		var me = b.GetMyMon();
		Assert.Equal(SkillType.Heal, me.Skill.skillType);
		me.CurrentHp = 1;
		for (int i = 0; i < 20; i++)
			b.ButtonClick_Enemy();
		b.ButtonClick_PowerBar();
		// The heal adds MaxHp times effectValue to the 1 HP set above.
		Assert.Equal(1 + me.MaxHp * me.Skill.effectValue, me.CurrentHp, 2);

		// With time scale 0, five seconds of engine time, well past the two-second attack, bring
		// no hit and leave the needle where it was.
		Time.timeScale = 0;
		float angle = b.attackTimer.trnNeedle.localEulerAngles.z;
		EngineHost.Run(5f);
		Assert.Equal(1 + me.MaxHp * me.Skill.effectValue, me.CurrentHp, 2);
		Assert.Equal(angle, b.attackTimer.trnNeedle.localEulerAngles.z);
	}

	[Fact]
	public void TutorialStepsFollowTheBattle()
	{
		Fresh((int)TutorialState.ATTACK1);
		var b = Battle(true);
		var t = b.GetComponent<TutorialBattle>();
		var mons = b.GetMyMonsters();
		// Half HP on the first monster is enough, on the next step, to move progress from ATTACK1
		// to SWAP_MESSAGE.
		mons[0].CurrentHp = mons[0].MaxHp * 0.5f;
		EngineHost.Step(0f);
		Assert.Equal((int)TutorialState.SWAP_MESSAGE, TutorialManager.TutorialProgress);

		// Next shows the tutorial's own slots. Each holds a separate copy of the battle monster
		// with the same HP and HP text.
		t.ButtonClick_Next();
		for (int i = 0; i < 3; i++)
		{
			var copy = t.battleSlots[i].monsterContainer.GetComponentInChildren<BattleMonster>();
			Assert.NotSame(mons[i], copy);
			Assert.Equal(mons[i].CurrentHp, copy.CurrentHp);
			Assert.Equal(mons[i].CurrentHp.ToString("0"), t.battleSlots[i].txtHp.text);
		}

		// Before ATTACK4 the second monster is healed under a quarter HP while it fights.
		TutorialManager.TutorialProgress = (int)TutorialState.ATTACK2;
		b.ButtonClick_Slot(1);
		// 0.2 of MaxHp is under a quarter, so at ATTACK2 the fighting monster is restored to full
		// on the next step. At ATTACK4 the same value is left alone.
		mons[1].CurrentHp = mons[1].MaxHp * 0.2f;
		EngineHost.Step(0f);
		Assert.Equal(mons[1].MaxHp, mons[1].CurrentHp);

		for (int k = 0; k < 2; k++)
		{
			TutorialManager.TutorialProgress = (int)(k == 0 ? TutorialState.ATTACK2 : TutorialState.ATTACK3);
			// 0.01 HP lets one tap kill. A kill at ATTACK2 moves progress to POWERBAR_MESSAGE, and
			// one at ATTACK3 moves it to ATTACK3_MESSAGE.
			Opp(b).CurrentHp = 0.01f;
			b.ButtonClick_Enemy();
			EngineHost.Step(0f);
			Assert.Equal((int)(k == 0 ? TutorialState.POWERBAR_MESSAGE : TutorialState.ATTACK3_MESSAGE), TutorialManager.TutorialProgress);
		}

		TutorialManager.TutorialProgress = (int)TutorialState.ATTACK4;
		mons[1].CurrentHp = mons[1].MaxHp * 0.2f;
		EngineHost.Step(0f);
		Assert.Equal(mons[1].MaxHp * 0.2f, mons[1].CurrentHp);
		mons[0].CurrentHp = 0;
		mons[1].CurrentHp = 0;
		// Two dead monsters keep progress at ATTACK4. Only the third death, which loses the
		// battle, moves it to LOST_MESSAGE.
		EngineHost.Step(0f);
		Assert.Equal((int)TutorialState.ATTACK4, TutorialManager.TutorialProgress);
		mons[2].CurrentHp = 0;
		EngineHost.Step(0f);
		Assert.Equal((int)TutorialState.LOST_MESSAGE, TutorialManager.TutorialProgress);

		// The way home steps the tutorial on at LOST_MAIN only.
		t.ButtonClick_Next();
		// After Next, the first Home moves progress to EVOLVE1. A second Home from EVOLVE1 leaves
		// it unchanged.
		b.ButtonClick_Home();
		Assert.Equal((int)TutorialState.EVOLVE1, TutorialManager.TutorialProgress);
		b.ButtonClick_Home();
		Assert.Equal((int)TutorialState.EVOLVE1, TutorialManager.TutorialProgress);
	}

	[Fact]
	public void SkillTutorialUsesTheSkillFromItsFullBarAndMovesOnAfterHalfASecond()
	{
		Fresh((int)TutorialState.SKILL_TUTORIAL);
		// The Battle scene is loaded rather than built by hand. At SKILL_TUTORIAL the tutorial's
		// power bar starts full and shows the current element's icon.
		var t = ScreenTests.Load<TutorialBattle>("Battle");
		var b = t.GetComponent<BattleScene>();
		Assert.Equal(1f, t.powerBar.imgFill.fillAmount);
		Assert.Same(b.GetCurrentElementIcon(), t.powerBar.imgElement.sprite);

		// Its bar uses the skill though the battle's own bar is not full, and empties that bar.
		var opp = Opp(b);
		opp.CurrentHp = 100000;
		// One tap fills the battle's own bar only partly, so the skill that follows must come from
		// the tutorial's bar.
		b.ButtonClick_Enemy();
		float hp = opp.CurrentHp;
		var skill = b.GetMyMon().Skill;
		t.goPowerBar2.GetComponent<Button>().Press();
		Assert.Equal(hp - skill.initalDamage * skill.attackCount, opp.CurrentHp, 2);
		Assert.Equal(0f, b.powerBar.imgFill.fillAmount);
		// Progress is still SKILL_WAIT at 0.4 s and is ATTACK2_MESSAGE at 0.6 s, so the move comes
		// between those times.
		EngineHost.Run(0.4f);
		Assert.Equal((int)TutorialState.SKILL_WAIT, TutorialManager.TutorialProgress);
		EngineHost.Run(0.2f);
		Assert.Equal((int)TutorialState.ATTACK2_MESSAGE, TutorialManager.TutorialProgress);
	}

	[Fact]
	public void Widgets()
	{
		Fresh(-1);
		var root = new GameObject("Canvas");
		root.SetActive(false);
		var timer = Timer(root.transform);
		var combo = Combo(root.transform);
		var floating = Floating(root.transform);
		var dungeon = Dungeon(root.transform);
		root.SetActive(true);
		EngineHost.Step(0f);

		// 0.5 and the out-of-range -0.5 both read back as a needle angle of 0 within 0.001. 1.5 is
		// fed in between with no check.
		timer.SetValue(0.5f);
		Assert.Equal(0f, timer.trnNeedle.localEulerAngles.z, 3);
		timer.SetValue(1.5f);
		timer.SetValue(-0.5f);
		Assert.Equal(0f, timer.trnNeedle.localEulerAngles.z, 3);
		// A value of 1 swaps the normal art for the hit art, and 0.25 s later it swaps back.
		timer.SetValue(1f);
		Assert.True(timer.goHit.activeSelf);
		Assert.False(timer.goNormal.activeSelf);
		EngineHost.Run(0.25f);
		Assert.False(timer.goHit.activeSelf);
		Assert.True(timer.goNormal.activeSelf);

		// A combo of 5 shown for 1 s reads x5. After 1.1 s both the count and its caption are
		// hidden.
		combo.Show(5, 1f);
		Assert.Equal("x5", combo.countText.GetComponent<Text>().text);
		Assert.True(combo.countText.activeSelf);
		EngineHost.Run(1.1f);
		Assert.False(combo.countText.activeSelf);
		Assert.False(combo.captionText.activeSelf);

		// The first argument is the zero-based floor, shown plus one, over a total of 3. With 3 as
		// the last argument nodeParent gets five children, three of them toggles, and only the
		// first is on.
		dungeon.Init(0, 3, 3);
		Assert.Equal("Floor: 1 / 3", dungeon.textFloor.text);
		Assert.Equal(5, dungeon.nodeParent.childCount);
		var nodes = dungeon.nodeParent.GetComponentsInChildren<Toggle>();
		Assert.Equal(new[] { true, false, false }, nodes.Select(n => n.isOn));
		dungeon.Init(1, 3, 2);
		Assert.Equal("Floor: 2 / 3", dungeon.textFloor.text);
		// With 2 as the last argument there are three children, not eight, so the earlier children
		// are gone rather than added to.
		Assert.Equal(3, dungeon.nodeParent.childCount);

		// The mouse at y 200 places the text at y 200. After 0.4 s it has risen, and by 0.9 s it
		// is hidden.
		Input.mousePosition = new Vector3(100, 200, 0);
		floating.ShowTextAtMousePosition("12", Color.red);
		var text = floating.GetComponentInChildren<Text>();
		Assert.Equal("12", text.text);
		Assert.Equal(200f, text.transform.position.y, 2);
		EngineHost.Run(0.4f);
		Assert.True(text.transform.position.y > 200f);
		EngineHost.Run(0.5f);
		Assert.False(text.gameObject.activeSelf);
		floating.ShowText("7", Vector2.zero, Color.white);
		// ShowText gets back the same Text object that was hidden, so the widget reuses its texts.
		Assert.Same(text, floating.GetComponentInChildren<Text>());
		Assert.Equal("7", text.text);

		// A capped pool that is full destroys what is released to it.
		var pool = new PrefabPool("Pool", text.gameObject, 0, 1);
		GameObject kept = pool.GetPrefab(), extra = pool.GetPrefab();
		pool.ReleasePrefab(kept);
		pool.ReleasePrefab(extra);
		EngineHost.Step(0f);
		Assert.False(kept.activeSelf);
		// The destroy shows only after the step. The test uses == rather than Assert.Null because
		// a destroyed engine object equals null under Unity's operator while the reference is
		// still set.
		Assert.True(extra == null);
	}
}
