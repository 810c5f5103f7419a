/*
 * Checks monster growth, items, saving and loading, the profile editor, scene navigation and
 * tutorial bookkeeping through the engine host. xUnit makes a new instance per test, so the
 * constructor runs before each one and rebuilds a first-launch state. That state has a clean host,
 * empty PlayerPrefs, the manager reloaded from that empty save, and tutorial progress 0. Manager
 * holds the one MonsterManager.Instance shared by all tests, so each test relies on that reset.
 * Hunger and EXP change only with the seconds passed to EngineHost.Step.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoreTests
{
	private static readonly MonsterManager Manager = MonsterManager.Instance;

	public CoreTests()
	{
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		Manager.MonsterManagerRefresh();
		TutorialManager.TutorialProgress = 0;
	}

	/// <summary>
	/// This is null for an emptied slot, as the add/remove test shows.
	/// </summary>
	private static Monster Party(int i)
	{
		return Manager.GetActiveMonsters()[i];
	}

	/// <summary>
	/// Reads an instance field, private or public, by name through reflection, for editor widgets
	/// with no public accessor.
	/// </summary>
	private static T Get<T>(object target, string field)
	{
		return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
	}

	[Fact]
	public void FirstLaunchPutsTheThreeStartersInTheParty()
	{
		Monster[] party = Manager.GetActiveMonsters();
		Assert.Equal(new[] { "m001", "m002", "m003" }, party.Select(x => x.TypeId));
		Assert.Equal(new[] { "mi00001", "mi00002", "mi00003" }, party.Select(x => x.MonsterId));
		Assert.All(party, x => Assert.True(x.IsActive));
		Assert.Equal(3, Manager.GetMonsterList().Count);
		// The second starter begins with no hunger, which the next test uses to show that a
		// starving monster gains no EXP.
		Assert.Equal(0f, party[1].Hunger);
		Assert.Equal(new[] { "mi00001", "mi00002", "mi00003" }, PlayerPrefsManager.GetActiveMonsterIds());
	}

	[Fact]
	public void PartyMonstersGetHungryAndGainExpOverTimeUntilTheyStarve()
	{
		Monster first = Party(0);
		Monster starving = Party(1);
		// An added monster stays off the party, so it is the control whose hunger and EXP must not
		// change.
		Monster idle = Manager.AddMonster("m003");

		// 630 s: 10.5 hunger points worn off, 630 EXP = level bars 100 + 200 + 300, then 30.
		EngineHost.Step(630f);
		// 19.5 after 10.5 points wore off means the first starter began at 30 hunger.
		Assert.Equal(19.5f, first.Hunger, 1);
		Assert.Equal(4, first.Level);
		Assert.Equal(30f, first.Exp, 1);
		Assert.Equal(400, first.MaxExp);

		Assert.Equal(0f, starving.Hunger);
		Assert.Equal(0f, starving.Exp);
		Assert.Equal(50f, idle.Hunger);
		Assert.Equal(0f, idle.Exp);

		// One hunger point lasts 60 s, so only 60 s of EXP come from the next 600 s.
		starving.IncreaseHunger(1);
		EngineHost.Step(600f);
		Assert.Equal(0f, starving.Hunger);
		Assert.Equal(60f, starving.Exp, 1);

		// At the level limit the bar stays full.
		EngineHost.Step(3000f);
		// After 3000 more seconds the first starter sits at its level limit with a full bar, the
		// state in which it can evolve.
		Assert.Equal(first.LevelLimit, first.Level);
		Assert.Equal(first.MaxExp, first.Exp);
		Assert.True(first.CanEvolve());
	}

	[Fact]
	public void FeedingFillsHungerAndExpWithCapsAndCarryOver()
	{
		GameConfig config = GameConfig.instance;
		Monster first = Party(0);
		Monster second = Party(1);

		// The tutorial's first feeding step: a few feeds bring the first starter to level 2.
		for (int i = 0; i < 3; i++)
		{
			first.IncreaseHunger(config.feedHunger);
			first.IncreaseExp(config.feedExp);
		}
		Assert.Equal(2, first.Level);
		// Hunger stops at MaxHunger after three feeds rather than growing past it.
		Assert.Equal(first.MaxHunger, first.Hunger);
		Assert.True(UserData.Instance.Food >= 4);

		second.IncreaseHunger(config.feedHunger);
		Assert.Equal(config.feedHunger, second.Hunger);
		// 250 EXP from level 1 fills the 100 bar and carries 150 into level 2, whose bar is 200.
		second.IncreaseExp(250);
		Assert.Equal(2, second.Level);
		Assert.Equal(150f, second.Exp);
		Assert.False(second.CanEvolve());

		// The tutorial's evolve step: 3163 EXP from level 2 fill the last bar.
		second.IncreaseExp(3163);
		// From level 2 with 150 EXP, 50 finishes the 200 bar and 300 and 400 fill levels 3 and 4.
		// Of the 2413 left, only the 500 of the level-5 bar is kept.
		Assert.Equal(5, second.Level);
		Assert.Equal(500f, second.Exp);
		Assert.True(second.CanEvolve());
	}

	[Fact]
	public void EvolvingTurnsTheSecondStarterIntoTheChosenElementsForm()
	{
		Monster mon = Party(1);
		mon.IncreaseExp(3163);
		Assert.False(mon.IsEvolveMax());

		var forms = MonsterFactory.GetEvolveMonsterList(mon.TypeId);
		// There are four forms, one per element, in this order, so index 3 is the water form.
		Assert.Equal(new[] { Element.Fire, Element.Air, Element.Earth, Element.Water }, forms.Select(x => x.element));

		MonsterType water = forms[3];
		// Evolving moves the monster to level 6 with no EXP. It takes hunger, element, name, skill
		// and HP from the chosen form, and leaves the monster at its last form.
		mon.Evolve(water);
		Manager.CommitMonster(mon);
		Assert.Equal(6, mon.Level);
		Assert.Equal(0f, mon.Exp);
		Assert.Equal(water.hunger, mon.Hunger);
		Assert.Equal(Element.Water, mon.ElementType);
		Assert.Equal(water.monName, mon.MonsterName);
		Assert.Equal(water.skillId, mon.MonsterSkill.skillId);
		Assert.Equal(water.hp, mon.Hp);
		Assert.True(mon.IsEvolveMax());
		Assert.False(mon.CanEvolve());
	}

	[Fact]
	public void HeldArtifactAddsToTheMonstersStats()
	{
		Artifact artifact = ItemDatabase.GetItemType("ar0001") as Artifact;
		// An empty or unknown id gives null rather than an exception.
		Assert.Null(ItemDatabase.GetItemType(""));
		Assert.Null(ItemDatabase.GetItemType("ar9999"));

		Assert.Null(ItemManager.GetItem(artifact));
		// Two adds of one item sum into a single stack of 3. Before any add, GetItem gives null.
		ItemManager.AddItem(artifact, 1);
		ItemManager.AddItem(artifact, 2);
		Assert.Equal(3, ItemManager.GetItem(artifact).count);

		Monster mon = Party(0);
		// 100 EXP brings the first starter to level 2. These stats hold with no artifact, and
		// BonusHp is 0.
		mon.IncreaseExp(100);
		Assert.Equal(120, mon.Hp);
		Assert.Equal(14f, mon.Attack);
		Assert.Equal(6f, mon.Defense);
		Assert.Equal(0, mon.BonusHp);

		mon.ArtifactEquipped = artifact;
		Assert.Equal(20 + 12, mon.BonusHp);
		Assert.Equal(5 + 1.4f, mon.BonusAttack, 3);
		Assert.Equal(2 + 0.3f, mon.BonusDefense, 3);
	}

	[Fact]
	public void MonstersPartyAndNextIdAreRestoredFromTheSave()
	{
		// The added monster gets id mi00004 and takes party slot 2, which sends mi00003 to the
		// bench.
		Monster extra = Manager.AddMonster("m003");
		Manager.SetActiveMonster(extra, 2);
		Monster first = Party(0);
		// 200 EXP leaves the first starter at level 2 with 100 of its 200 bar.
		first.IncreaseExp(200);
		first.UseCount = 3;
		first.ArtifactEquipped = ItemDatabase.GetItemType("ar0001") as Artifact;
		Manager.CommitMonster(first);
		// A grant that was not committed is kept by the save.
		Party(1).IncreaseExp(10);
		PlayerPrefsManager.SaveModifiedData(null, true);
		System.DateTime firstPlay = PlayerPrefsManager.GetFirstPlayTime();

		// Time keeps running for the saved party.
		EngineHost.Step(60f);
		Manager.MonsterManagerRefresh();

		Monster[] party = Manager.GetActiveMonsters();
		Assert.Equal(new[] { "mi00001", "mi00002", "mi00004" }, party.Select(x => x.MonsterId));
		Assert.Equal(4, Manager.GetMonsterList().Count);
		Monster back = party[0];
		// The refresh builds new objects, so matching values prove they came from the save.
		Assert.NotSame(first, back);
		Assert.Equal(2, back.Level);
		// During the 60 s the saved party gained 60 EXP (100 to 160) and lost one hunger point (30
		// to 29). These are the same rates as in the hunger test.
		Assert.Equal(160f, back.Exp, 1);
		Assert.Equal(29f, back.Hunger, 1);
		Assert.Equal(3, back.UseCount);
		Assert.Equal(10f, party[1].Exp);
		Assert.Equal("ar0001", back.ArtifactEquipped.id);
		Assert.Equal(first.CreationTime, back.CreationTime);
		Monster benched = Manager.GetMonsterList().Find(x => x.MonsterId == "mi00003");
		Assert.False(benched.IsActive);

		// The id counter survived the reload: four monsters were made, so the next is mi00005.
		Assert.Equal("mi00005", Manager.AddMonster("m001").MonsterId);
		Assert.Equal(firstPlay, PlayerPrefsManager.GetFirstPlayTime());

		// On a restart game time resumes from the last save and counts all the engine's time since
		// its start, also the time before anything read it.
		typeof(ServerTimeCache).GetField("isCached", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		EngineHost.Step(300f);
		Assert.Equal(Time.realtimeSinceStartup, (ServerTimeCache.UtcNow - PlayerPrefsManager.GetLastSaveTime()).TotalSeconds, 0);
	}

	[Fact]
	public void AddRemoveSetActiveAndFavourite()
	{
		Monster added = Manager.AddMonster("m001");
		Monster second = Party(1);
		Assert.False(added.IsActive);
		Assert.Equal(4, Manager.GetMonsterList().Count);

		Manager.SetActiveMonster(added, 1);
		// Slot 5 is past the three party slots. second, already replaced in slot 1, stays off the
		// party after this call.
		Manager.SetActiveMonster(second, 5);
		Assert.Same(added, Party(1));
		Assert.True(added.IsActive);
		Assert.False(second.IsActive);

		// A monster moved into a second slot stays active; the one it replaces leaves.
		Monster third = Party(2);
		Manager.SetActiveMonster(Party(0), 2);
		Assert.True(Party(0).IsActive);
		Assert.False(third.IsActive);

		// Highest use count wins; on a tie a party member is preferred.
		Assert.Same(Party(0), Manager.GetFavouriteMonster());
		// With no uses set, the first party member wins. At 2 uses each, added (in slot 1) beats
		// the benched second. At 3 uses, second wins from off the party.
		added.UseCount = 2;
		second.UseCount = 2;
		Assert.Same(added, Manager.GetFavouriteMonster());
		second.UseCount = 3;
		Assert.Same(second, Manager.GetFavouriteMonster());

		// Removing a party member empties its slot, saves an empty id for it and deletes its saved
		// record.
		Manager.RemoveMonster(added);
		Assert.Null(Party(1));
		Assert.DoesNotContain(added, Manager.GetMonsterList());
		Assert.Equal("", PlayerPrefsManager.GetActiveMonsterIds()[1]);
		Assert.False(PlayerPrefs.HasKey("Monster_" + added.MonsterId));

		// The empty slot is skipped when stats are refreshed and stays empty after a restart.
		Manager.InvalidateActiveMonsters();
		Manager.MonsterManagerRefresh();
		Assert.Null(Party(1));
		Assert.Equal("mi00001", Party(2).MonsterId);
	}

	[Fact]
	public void EditInfoChecksTheNameAndChargesTenDiamonds()
	{
		UserData.Instance.PlayerName = "Player";
		UserData.Instance.PlayerGender = Gender.Male;
		UserData.Instance.Diamond = 5;
		PlayerProfile profile = ScreenTests.Load<PlayerProfile>("MainMonScene");
		profile.gameObject.SetActive(true);
		profile.ButtonClick_Edit();
		EditInfo edit = profile.goEdit;
		MessageDialog dialog = Object.FindObjectOfType<MessageDialog>(true);
		bool edited = false;
		edit.AddOnEdit(() => edited = true);
		InputField name = Get<InputField>(edit, "nameInputfield");
		GameObject error = Get<GameObject>(edit, "nameErrorTxt");
		Button confirm = Get<Button>(edit, "confirmationBtn");

		// Two characters is under the 3-character minimum.
		name.text = "ab";
		confirm.Press();
		Assert.True(error.activeSelf);
		Assert.Equal("Please input 3 to 15 alphanumeric characters.", error.GetComponent<Text>().text);

		name.text = "BadAss";
		confirm.Press();
		Assert.Equal("Your name is not appropriate. Please try again.", error.GetComponent<Text>().text);

		// The lower-case form is rejected too, so the check ignores case. A name error shows under
		// the field and never opens the dialog.
		name.text = "badass";
		confirm.Press();
		Assert.Equal("Your name is not appropriate. Please try again.", error.GetComponent<Text>().text);
		Assert.False(dialog.gameObject.activeSelf);

		// A valid name with 5 diamonds, under the price of 10, opens an Ok-only dialog and charges
		// nothing.
		name.text = "Hero";
		confirm.Press();
		Assert.True(dialog.gameObject.activeSelf);
		Assert.Equal("Insufficient diamond.", dialog.txtMessage.text);
		dialog.btnOk.Press();
		Assert.False(dialog.gameObject.activeSelf);
		Assert.Equal(5, UserData.Instance.Diamond);

		// With 15 diamonds the dialog asks for confirmation with Yes only. Yes charges 10, applies
		// the name and gender, and saves them.
		UserData.Instance.Diamond = 15;
		Get<Button>(edit, "femaleBtn").Press();
		confirm.Press();
		Assert.True(dialog.btnYes.gameObject.activeSelf);
		Assert.False(dialog.btnOk.gameObject.activeSelf);
		dialog.btnYes.Press();

		Assert.Equal(5, UserData.Instance.Diamond);
		Assert.Equal("Hero", UserData.Instance.PlayerName);
		Assert.Equal(Gender.Female, UserData.Instance.PlayerGender);
		UserData saved = PlayerPrefsManager.GetUserData();
		Assert.Equal("Hero", saved.PlayerName);
		Assert.Equal(5, saved.Diamond);
		Assert.Equal("Player info updated.", dialog.txtMessage.text);
		// The edit callback waits for the closing Ok, which also hides the editor and the dialog.
		Assert.False(edited);

		dialog.btnOk.Press();
		Assert.True(edited);
		Assert.False(edit.gameObject.activeSelf);
		Assert.False(dialog.gameObject.activeSelf);
	}

	[Fact]
	public void BottomPanelSavesThenLoadsTheSceneAndTracksScreenTime()
	{
		EngineHost.SceneBuilder = null;
		EngineHost.LoadScene("MainMonScene");
		BottomPanel panel = new GameObject("BottomPanel").AddComponent<BottomPanel>();
		// The short step runs the panel's start-up, after which it is the registered instance.
		EngineHost.Step(0.05f);
		Assert.Same(panel, BottomPanel.GetInstance());
		// Only entries sent after this count are searched, so entries already present cannot
		// satisfy the check.
		int sent = GooglePlayServiceController.Instance.Sent.Count;
		UserData.Instance.Gold = 1234;
		TutorialManager.TutorialProgress = (int)TutorialState.PartyMessage1;

		// The click saves progress and user data and sends an entry naming the scene being left.
		// The scene itself changes only on the next step.
		panel.ButtonClick_Character();
		Assert.Equal((int)TutorialState.PartyMessage1, PlayerPrefsManager.GetTutorialProgress());
		Assert.Equal(1234, PlayerPrefsManager.GetUserData().Gold);
		Assert.Contains(GooglePlayServiceController.Instance.Sent.Skip(sent), x => x.Contains("MainMonScene"));
		Assert.Equal("MainMonScene", Application.loadedLevelName);

		EngineHost.Step(0.05f);
		Assert.Equal("MonsterInventory", Application.loadedLevelName);
	}

	[Fact]
	public void TutorialResetAndCompleteAreSavedAndItsBattleEndsWithABoss()
	{
		TutorialManager.TutorialProgress = (int)TutorialState.EVOLVE1;
		// Reset saves 0 and Complete saves -1, the value TutorialDone treats as finished.
		TutorialManager.ResetTutorial();
		Assert.Equal(0, PlayerPrefsManager.GetTutorialProgress());
		Assert.False(TutorialManager.TutorialDone());
		TutorialManager.CompleteTutorial();
		Assert.Equal(-1, PlayerPrefsManager.GetTutorialProgress());
		Assert.True(TutorialManager.TutorialDone());

		Monster[] foes = TutorialManager.GetTutorialCharacters();
		Assert.Equal(3, foes.Length);
		Assert.All(foes, x => Assert.NotNull(x.MonsterSkill));
		Monster boss = foes[2];
		Monster[] party = Manager.GetActiveMonsters();
		// The last foe, the boss, has more HP than the whole party together and more than twice
		// each member's attack. Its defense is above each member's attack.
		Assert.True(boss.Hp > party.Sum(x => x.Hp));
		Assert.All(party, x => Assert.True(boss.Attack > 2 * x.Attack && boss.Defense > x.Attack));
	}
}
