/*
 * Drives the game's scenes headlessly through EngineHost and checks screen behavior by firing UI
 * events straight at components. Each test first resets the engine, saved prefs and singletons, or
 * sets tutorial progress, then loads a scene built by Scenes.Build. It then advances single frames
 * or whole seconds and asserts tutorial progress, inventory, profile, gachapon and small widget
 * scripts. Helpers read private fields by reflection, synthesize pointer events and press buttons,
 * so tests reach state the UI hides. All tests share static singletons and PlayerPrefs, so they
 * depend on the assembly-wide setting that turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
    /// <summary>
    /// Covers fields declared on the object's own class, public or not; DeclaredOnly leaves out
    /// inherited fields, so Get and Shown see only that class's fields.
    /// </summary>
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

    /// <summary>
    /// Clears engine and prefs before refreshing the monster manager, so the refresh sees empty
    /// prefs. Progress -1 is used by tests that run outside the tutorial, and 100 food lets feeding
    /// tests count taps against it.
    /// </summary>
    static void Fresh(int progress)
    {
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        MonsterManager.Instance.MonsterManagerRefresh();
        TutorialManager.TutorialProgress = progress;
        UserData.Instance.Food = 100;
    }

    /// <summary>
    /// A wrong field name makes GetField return null and the call throws; a wrong T throws on the
    /// cast.
    /// </summary>
    static T Get<T>(object o, string field) { return (T)o.GetType().GetField(field, All).GetValue(o); }

    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Joins with commas the names of the component's GameObject fields whose objects are active
    /// themselves, in the order GetFields returns them, which the expected strings below rely on.
    /// </summary>
    static string Shown(Component c)
    {
        return string.Join(",", c.GetType().GetFields(All).Where(f => f.FieldType == typeof(GameObject))
            .Where(f => ((GameObject)f.GetValue(c)).activeSelf).Select(f => f.Name));
    }

    /// <summary>
    /// Only the position is set; the event belongs to the current event system.
    /// </summary>
    static PointerEventData Ptr(float x, float y)
    {
        return new PointerEventData(EventSystem.current) { position = new Vector2(x, y) };
    }

    /// <summary>
    /// Replays a drag as begin, one move and end, with move and end at the same point. The
    /// component must implement all three handler interfaces or a cast throws.
    /// </summary>
    static void Drag(Component c, Vector2 from, Vector2 to)
    {
        ((IBeginDragHandler)c).OnBeginDrag(Ptr(from.x, from.y));
        ((IDragHandler)c).OnDrag(Ptr(to.x, to.y));
        ((IEndDragHandler)c).OnEndDrag(Ptr(to.x, to.y));
    }

    /// <summary>
    /// Advances exactly one frame of EngineHost.FrameTime.
    /// </summary>
    static void Step() { EngineHost.Step(EngineHost.FrameTime); }

    static void At(TutorialState state) { Assert.Equal((int)state, TutorialManager.TutorialProgress); }

    // Loads the scene as the start builds it and runs its first frame.
    internal static T Load<T>(string scene) where T : Component
    {
        // The builder must be set before LoadScene so the scene's objects come from Scenes.Build.
        EngineHost.SceneBuilder = Scenes.Build;
        EngineHost.LoadScene(scene);
        Step();
        // Passing true also finds the component when its object is inactive.
        return UnityEngine.Object.FindObjectOfType<T>(true);
    }

    static Vector2 PositionOf(string name) { return GameObject.Find(name).transform.position; }

    static MonsterContainer Entry(MonsterInventoryManager mgr, int n)
    {
        return mgr.GetContainerByNumber(n).GetComponent<MonsterContainer>();
    }

    [Fact]
    public void MainTutorial_FeedAndSwipe()
    {
        Fresh((int)TutorialState.WELCOM);
        TutorialMainScene tms = Load<TutorialMainScene>("MainMonScene");
        ActiveMonPanel panel = tms.activeMonPanel;
        Assert.Equal("Welcome, " + UserData.Instance.PlayerName + "!", tms.txtMessage.text);
        Assert.Equal(1, panel.monContainer.childCount);
        // Three Next clicks lead from WELCOM to FEED_TUTORIAL1.
        for (int i = 0; i < 3; i++) tms.ButtonClick_Next();
        At(TutorialState.FEED_TUTORIAL1);

        // Swiping is off while feeding.
        Drag(panel, new Vector2(300, 0), new Vector2(100, 0));
        Assert.Equal(0, panel.currentIndex);

        Monster first = tms.GetComponent<MainMonScene>().GetActiveMons()[0];
        // Taps until the first monster reaches level 2, capped at 50 so a broken feed ends the
        // loop. Each tap costs one food, so food must equal 100 minus taps.
        int taps = 0;
        while (first.Level < 2 && taps < 50)
        {
            panel.OnPointerClick(Ptr(0, 0));
            taps++;
        }
        Assert.True(first.Level >= 2);
        Assert.Equal(100 - taps, UserData.Instance.Food);
        Step();
        At(TutorialState.FEED_ANIMATION);
        // FEED_ANIMATION must last between 0.7 and 0.85 seconds: unchanged after 0.7,
        // FEED_MESSAGE2 after 0.15 more.
        EngineHost.Run(0.7f);
        At(TutorialState.FEED_ANIMATION);
        EngineHost.Run(0.15f);
        At(TutorialState.FEED_MESSAGE2);

        for (int i = 0; i < 3; i++) tms.ButtonClick_Next();
        At(TutorialState.SWIPE2);
        // A leftward drag of 200 advances to the second monster.
        Drag(panel, new Vector2(300, 0), new Vector2(100, 0));
        Assert.Equal(1, panel.currentIndex);
        Step();
        At(TutorialState.WAITING_MESSAGE1);

        // A drag to the right goes back; a short drag is no swipe.
        Drag(panel, new Vector2(100, 0), new Vector2(110, 0));
        Assert.Equal(1, panel.currentIndex);
        Drag(panel, new Vector2(100, 0), new Vector2(300, 0));
        Assert.Equal(0, panel.currentIndex);

        // Resumed at WAITING2, as after a restart, the panel shows the second monster; feeding it
        // moves on.
        TutorialManager.TutorialProgress = (int)TutorialState.WAITING2;
        // Reloading rebuilds the scene from the progress set just above.
        tms = Load<TutorialMainScene>("MainMonScene");
        Assert.Equal(1, tms.activeMonPanel.currentIndex);
        tms.activeMonPanel.OnPointerClick(Ptr(0, 0));
        Step();
        At(TutorialState.WAITING3);
    }

    [Fact]
    public void FeedingWithoutFood_ChangesNothing()
    {
        Fresh(-1);
        TutorialMainScene tms = Load<TutorialMainScene>("MainMonScene");
        // Food is emptied after loading; the tap must then leave food, hunger and exp unchanged.
        UserData.Instance.Food = 0;
        Monster mon = MonsterManager.Instance.GetActiveMonsters()[0];
        float hunger = mon.Hunger, exp = mon.Exp;
        tms.activeMonPanel.OnPointerClick(Ptr(0, 0));
        Assert.Equal(0, UserData.Instance.Food);
        Assert.Equal(hunger, mon.Hunger);
        Assert.Equal(exp, mon.Exp);
    }

    [Fact]
    public void Profile_ShowsPlayerAndEdits()
    {
        Fresh(-1);
        UserData u = UserData.Instance;
        u.PlayerName = "Ann"; u.Level = 3; u.Exp = 50; u.MaxExp = 200; u.TapCount = 7;
        u.PlayerGender = Gender.Female; u.Diamond = 25;
        TutorialMainScene tms = Load<TutorialMainScene>("MainMonScene");
        MainMonScene main = tms.GetComponent<MainMonScene>();
        PlayerProfile p = main.playerProfile;
        // Time played counts from the first start, before the profile is first opened.
        EngineHost.Step(3690f);
        // Open and Close check that Close hides the profile; it is shown again so its texts are
        // read while it is active.
        p.gameObject.SetActive(true);
        p.ButtonClick_Close();
        Assert.False(p.gameObject.activeSelf);
        p.gameObject.SetActive(true);

        Monster fav = MonsterManager.Instance.GetFavouriteMonster();
        // 3690 seconds shows as 0D 1H 1M: 3600 for the hour, 60 for the minute, and the remaining
        // 30 seconds dropped.
        Assert.Equal(new[] { "Ann", "3", "50", "0D 1H 1M", fav.MonsterName, fav.Level.ToString(), "3", "7" },
            new[] { p.txtPlayerName, p.txtPlayerLevel, p.txtPlayerExp, p.txtTimePlayed, p.txtMonName, p.txtMonLevel, p.txtMonOwned, p.txtTapCount }.Select(t => t.text));
        // Fill is Exp over MaxExp: 50 / 200 = 0.25.
        Assert.Equal(0.25f, p.imgPlayerExpBar.fillAmount);
        Assert.Equal(1, p.trnMonContainer.childCount);
        Assert.True(p.goFemale.activeSelf && !p.goMale.activeSelf);

        p.ButtonClick_Edit();
        Assert.True(p.goEdit.gameObject.activeSelf);
        Get<InputField>(p.goEdit, "nameInputfield").text = "Bobby";
        // Confirming opens a MessageDialog: Yes accepts the rename and Ok dismisses the result.
        Get<Button>(p.goEdit, "confirmationBtn").Press();
        MessageDialog md = UnityEngine.Object.FindObjectOfType<MessageDialog>(true);
        Get<Button>(md, "btnYes").Press();
        Get<Button>(md, "btnOk").Press();
        Assert.Equal("Bobby", p.txtPlayerName.text);
        // The rename costs 10 diamonds: 25 becomes 15.
        Assert.Equal(15, u.Diamond);
        Assert.False(p.goEdit.gameObject.activeSelf);

        p.ButtonClick_Edit();
        Get<Button>(p.goEdit, "closeBtn").Press();
        Assert.False(p.goEdit.gameObject.activeSelf);
    }

    [Fact]
    public void Inventory_DragToPartyAndShowInfo()
    {
        Fresh(-1);
        // Adds a fourth monster of the first member's type, so one entry sits outside the party.
        MonsterManager.Instance.AddMonster(MonsterManager.Instance.GetActiveMonsters()[0].TypeId);
        MonsterInventoryManager mgr = Load<MonsterInventoryManager>("MonsterInventory");
        Func<int, bool> masked = n => Get<GameObject>(Entry(mgr, n), "masking").activeSelf;
        // Entries 0 to 2 hold the party and are masked; entry 3 is free.
        Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(masked).ToArray());

        Monster[] party = MonsterManager.Instance.GetActiveMonsters();
        Monster second = party[1];
        // A drop far from any slot changes nothing and leaves entry 3 unmasked.
        Drag(Entry(mgr, 3), new Vector2(0, -300), new Vector2(900, 900));
        Assert.Same(second, party[1]);
        Assert.False(masked(3));

        // Dropping on SecondMember puts entry 3's monster in party slot 1 and unmasks the replaced
        // monster's entry 1. party is not read again, so the manager must change that same array.
        Drag(Entry(mgr, 3), new Vector2(0, -300), PositionOf("SecondMember"));
        Assert.Same(Entry(mgr, 3).GetMonster(), party[1]);
        Assert.True(masked(3));
        Assert.False(masked(1));

        // A party member dropped on another slot swaps places with the monster there.
        Monster first = party[0], third = party[2];
        Drag(Entry(mgr, 0), new Vector2(0, -300), PositionOf("ThirdMember"));
        Assert.Equal(new[] { third, Entry(mgr, 3).GetMonster(), first }, party);
        Assert.True(first.IsActive && third.IsActive);

        Assert.False(mgr.GetIsShowInfo());
        // Pressing an entry's button opens its info panel.
        mgr.GetContainerByNumber(2).GetComponent<Button>().Press();
        Assert.True(mgr.GetIsShowInfo() && mgr.goInfo.activeSelf);
        // Holding no artifact, equip changes nothing.
        mgr.ButtonClick_Equip();
        Assert.Null(Entry(mgr, 2).GetMonster().ArtifactEquipped);
        mgr.ButtonClick_CloseInfo();
        Assert.False(mgr.GetIsShowInfo());
    }

    [Fact]
    public void InventoryTutorial_PartyAndEquip()
    {
        Fresh((int)TutorialState.PartyMessage1);
        MonsterInventoryManager mgr = Load<MonsterInventoryManager>("MonsterInventory");
        TutorialMonsterInventory t = mgr.GetComponent<TutorialMonsterInventory>();
        t.ButtonClick_Next();
        t.ButtonClick_Next();
        // After two Next clicks, entry 1's button is not interactable, so only the drag moves the
        // tutorial on.
        Assert.False(mgr.GetContainerByNumber(1).GetComponent<Button>().interactable);
        Drag(Entry(mgr, 1), new Vector2(0, -300), PositionOf("FirstMember"));
        Step();
        At(TutorialState.PartyMessage3);

        t.ButtonClick_Next();
        Assert.Null(ItemManager.GetItem(t.tutorialItem));
        t.ButtonClick_Next();
        // Progress is stepped back one before the third Next; afterwards exactly one tutorial item
        // is held.
        TutorialManager.TutorialProgress--;
        t.ButtonClick_Next();
        Assert.Equal(1, ItemManager.GetItem(t.tutorialItem).count);
        Step();
        At(TutorialState.EquipTutorial1);

        mgr.GetContainerByNumber(1).GetComponent<Button>().Press();
        Step();
        At(TutorialState.WaitEquip);
        // WaitEquip must end within 0.55 seconds.
        EngineHost.Run(0.55f);
        At(TutorialState.EquipMessage2);

        // The equip step puts the artifact on the shown monster: the info adds its bonus, the item
        // is used up, and it is saved and fights with it.
        for (int i = 0; i < 3; i++) t.ButtonClick_Next();
        At(TutorialState.EquipTutorial3);
        t.goEquipTutorial3.GetComponent<Button>().Press();
        At(TutorialState.EquipTutorial4);
        Monster mon = Entry(mgr, 1).GetMonster();
        Assert.Same(t.tutorialItem, mon.ArtifactEquipped);
        Assert.True(mon.BonusHp > 0);
        // Info shows HP as base plus bonus followed by a newline.
        Assert.Contains("HP " + (mon.Hp + mon.BonusHp) + "\n", mgr.txtInfo.text);
        Assert.Equal(0, ItemManager.GetItem(t.tutorialItem).count);
        // The refresh reloads monsters, so a matching artifact id shows the equip was saved; the
        // battle's max HP must then include the bonus.
        MonsterManager.Instance.MonsterManagerRefresh();
        mon = MonsterManager.Instance.GetActiveMonsters()[0];
        Assert.Equal(t.tutorialItem.id, mon.ArtifactEquipped.id);
        BattleScene battle = Load<BattleScene>("Battle");
        Assert.Equal(mon.Hp + mon.BonusHp, battle.GetMyMonsters()[0].MaxHp);
    }

    [Fact]
    public void WorldMapTutorial_EachStepShowsItsOwnOverlay()
    {
        Fresh((int)TutorialState.WorldMapMessage1);
        TutorialWorldMap w = Load<TutorialWorldMap>("WorldMap");
        string msg = "goMessage,goBlackScreen,goScreenBlocker";
        // Expected overlays per step in Shown's order. Message steps share message, black screen
        // and blocker; two of them add the stamina message or the element chart.
        string[] expected = { msg + ",goStaminaMessage", msg, "goChooseStageTutorial1", msg, msg + ",goElementChart", msg, "goChooseStageTutorial2" };
        foreach (string e in expected)
        {
            Assert.Equal(e, Shown(w));
            w.ButtonClick_Next();
        }
        // Seven Next clicks end at ATTACK_TUTORIAL with the second stage choice overlay still up.
        At(TutorialState.ATTACK_TUTORIAL);
        Assert.Equal("goChooseStageTutorial2", Shown(w));

        // Outside the tutorial the chart opens from its button and its Close hides it.
        WorldMapScene scene = w.GetComponent<WorldMapScene>();
        scene.ButtonClick_ElementChart();
        Assert.True(scene.elementChartDialog.gameObject.activeSelf);
        scene.elementChartDialog.ButtonClick_Close();
        Assert.False(scene.elementChartDialog.gameObject.activeSelf);
        // Choosing a stage loads Battle after one frame.
        scene.ButtonClick_Stage();
        Step();
        Assert.Equal("Battle", Application.loadedLevelName);
    }

    [Fact]
    public void GachaponDrawsTheElementThatTheEvolveTutorialUses()
    {
        Fresh((int)TutorialState.GACHAPON2);
        Monster mon = MonsterManager.Instance.GetActiveMonsters()[1];
        // Gives exp up to ten times until the second party monster can evolve, so the evolve steps
        // later have a candidate.
        for (int i = 0; i < 10 && !mon.CanEvolve(); i++) mon.IncreaseExp(3163);
        string oldType = mon.TypeId;
        TutorialGachapon g = Load<TutorialGachapon>("Gachapon");
        GachaponScene machine = g.GetComponent<GachaponScene>();

        // Too little gold draws nothing.
        UserData.Instance.Gold = GachaponScene.GOLD_PRICE - 1;
        machine.ButtonClick_PlayGold();
        Assert.Equal(GachaponScene.GOLD_PRICE - 1, UserData.Instance.Gold);
        Assert.Empty(PlayerPrefsManager.GetItemList());
        Assert.False(machine.goResult.activeSelf);

        // The play overlay draws an element: its item, the material of its form, is given, and it
        // is the favourite element.
        UserData.Instance.Gold = 1000;
        g.goPlayTutorial.GetComponent<Button>().Press();
        Assert.Equal(1000 - GachaponScene.GOLD_PRICE, UserData.Instance.Gold);
        ItemData given = Assert.Single(PlayerPrefsManager.GetItemList());
        Assert.Equal(1, given.count);
        // Finds the evolve form whose first material is the given item and takes its element.
        Element drawn = MonsterFactory.GetEvolveMonsterList(oldType).Find(f => f.materialList[0].itemId == given.itemId).element;
        Assert.Equal(drawn, TutorialManager.favouriteElement);
        Assert.True(machine.goResult.activeSelf);
        Assert.Equal(drawn.ToString(), machine.txtResult.text);
        At(TutorialState.GACHAPON3);
        Assert.Equal("goScreenBlockerAlpha", Shown(g));
        // GACHAPON3 must last between 0.75 and 0.9 seconds.
        EngineHost.Run(0.75f);
        At(TutorialState.GACHAPON3);
        EngineHost.Run(0.15f);
        At(TutorialState.GACHAPON4);
        g.ButtonClick_Next();
        g.goCloseResult.GetComponent<Button>().Press();
        Assert.False(machine.goResult.activeSelf);
        // MainMonScene is loaded after two frames.
        Step();
        Step();
        Assert.Equal("MainMonScene", Application.loadedLevelName);
        At(TutorialState.EVOLVE_MESSAGE6);

        TutorialMainScene tms = UnityEngine.Object.FindObjectOfType<TutorialMainScene>();
        // The main screen opens on the second monster, the one made evolvable above.
        Assert.Equal(1, tms.activeMonPanel.currentIndex);
        tms.ButtonClick_Next();
        tms.activeMonPanel.OnPointerClick(Ptr(0, 0));
        Assert.True(tms.goEvolveDialog.activeSelf);
        Step();
        At(TutorialState.EVOLVE_TUTORIAL4);

        // The arrow points at the drawn element. Without its material another element evolves
        // nothing and the dialog stays open.
        int idx = (int)drawn;
        // Expected arrow x for element indexes 0 to 3.
        Assert.Equal(new[] { -285f, -96f, 91f, 284f }[idx], tms.goEvolveArrow.GetComponent<RectTransform>().anchoredPosition.x);
        EvolveDialog dialog = tms.goEvolveDialog.GetComponent<EvolveDialog>();
        Assert.False(dialog.btnConfirm.interactable);
        Toggle[] toggles = dialog.elementGroup.GetComponentsInChildren<Toggle>();
        // (idx + 1) % 4 picks a different element, wrapping 3 to 0.
        toggles[(idx + 1) % 4].isOn = true;
        dialog.btnConfirm.Press();
        Assert.True(tms.goEvolveDialog.activeSelf);
        Assert.Equal(oldType, mon.TypeId);

        tms.goEvolveTutorial4.GetComponent<Button>().Press();
        // The overlay press leaves only the drawn element's toggle on.
        Assert.Equal(Enumerable.Range(0, 4).Select(i => i == idx), toggles.Select(t => t.isOn));
        tms.goEvolveTutorial5.GetComponent<Button>().Press();
        At(TutorialState.EVOLVE3);
        Assert.False(tms.goEvolveDialog.activeSelf);
        Assert.Equal(drawn, mon.ElementType);
        // Evolving uses up the material item.
        Assert.Equal(0, ItemManager.GetItem(ItemDatabase.GetItemType(given.itemId)).count);
        MonsterManager.Instance.MonsterManagerRefresh();
        // After the reload the second monster keeps its new type, so the evolution was saved.
        Assert.Equal(mon.TypeId, MonsterManager.Instance.GetActiveMonsters()[1].TypeId);
    }

    [Fact]
    public void SmallScreenScripts()
    {
        Fresh(-1);
        GameObject canvas = Obj("Canvas", null);
        canvas.AddComponent<Canvas>();
        // A 1024 by 768 canvas, a 4:3 ratio.
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1024, 768);
        MatchScreenSize match = Obj("Match", canvas.transform).AddComponent<MatchScreenSize>();
        PositionAdjuster a43 = Obj("A43", canvas.transform).AddComponent<PositionAdjuster>();
        PositionAdjuster a169 = Obj("A169", canvas.transform).AddComponent<PositionAdjuster>();
        // Both adjusters map 4:3 to 100 and 16:9 to 40.
        foreach (PositionAdjuster a in new[] { a43, a169 }) { a.pos_4_3 = 100; a.pos_16_9 = 40; }
        // On this canvas the horizontal adjuster with side 768 is expected at 100 on x, and the
        // vertical one with side 432 at 40 on y.
        a43.fixedSideLength = 768;
        a169.orientation = Orientation.Vertical;
        a169.fixedSideLength = 432;
        Rotator rot = Obj("Rot", null).AddComponent<Rotator>();
        rot.rotateAngle = 10;
        Toggle tog = Obj("Tog", null).AddComponent<EvolveDialogSelectAnim>().GetComponent<Toggle>();
        tog.isOn = true;
        Step();
        Assert.Equal(new Vector2(1024, 768), match.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(100f, a43.GetComponent<RectTransform>().anchoredPosition.x, 3);
        Assert.Equal(40f, a169.GetComponent<RectTransform>().anchoredPosition.y, 3);
        Step();
        // Two steps with rotateAngle 10 are expected to give 20 degrees.
        Assert.Equal(20f, rot.transform.localEulerAngles.z, 3);
        Assert.True(tog.GetComponent<Animator>().GetBool("IsSelected"));
        tog.isOn = false;
        Assert.False(tog.GetComponent<Animator>().GetBool("IsSelected"));

        // Built inactive, so the component is added before the object is first activated.
        RectTransform chart = Obj("Chart", null, false).GetComponent<RectTransform>();
        chart.sizeDelta = new Vector2(200, 50);
        chart.anchoredPosition = new Vector2(30, 10);
        chart.gameObject.AddComponent<CharacterEvolveChartContent>();
        chart.gameObject.SetActive(true);
        // After activation the chart's left offset is 0 and its right offset 200, keeping its
        // width of 200.
        Assert.Equal(0f, chart.offsetMin.x, 3);
        Assert.Equal(200f, chart.offsetMax.x, 3);

        ButtonDisabled bd = Obj("Btn", null).AddComponent<ButtonDisabled>();
        GameObject cover = Obj("Cover", null, false);
        // The cover is set by reflection before SetDisabled, which must show it while the button
        // is disabled.
        bd.GetType().GetField("goDisable", All).SetValue(bd, cover);
        bd.SetDisabled(true);
        Assert.True(!bd.GetComponent<Button>().enabled && cover.activeSelf);
        bd.SetDisabled(false);
        Assert.True(bd.GetComponent<Button>().enabled && !cover.activeSelf);

        InvokeTimer timer = Obj("Timer", null).AddComponent<InvokeTimer>();
        List<string> calls = new List<string>();
        // A second Set replaces the first: within one second only the 0.4 second callback runs,
        // with the timer's own object.
        timer.Set(go => calls.Add("first"), 0.2f);
        timer.Set(go => calls.Add(go.name), 0.4f);
        EngineHost.Run(1f);
        Assert.Equal(new[] { "Timer" }, calls);

        foreach (Type type in new[] { typeof(GenericDialog), typeof(ElementChartDialog) })
        {
            Component d = Obj(type.Name, null).AddComponent(type);
            MethodInfo close = type.GetMethod("ButtonClick_Close");
            // Close with no OnClose handler must not throw; once one is assigned, the second Close
            // calls it exactly once.
            close.Invoke(d, null);
            int closed = 0;
            type.GetField("OnClose").SetValue(d, (Action)(() => closed++));
            close.Invoke(d, null);
            Assert.Equal(1, closed);
        }

        // The tap animation pulses while the game is paused.
        GameObject tap = Obj("Tap", null);
        tap.AddComponent<TutorialTapAnimation>();
        // With timeScale at 0 the pulse can only advance on unscaled time.
        Time.timeScale = 0;
        EngineHost.Run(0.5f);
        // Scale is expected at 1.3 after half a second and 0.9 after a full second.
        Assert.Equal(1.3f, tap.transform.localScale.x, 2);
        EngineHost.Run(0.5f);
        Assert.Equal(0.9f, tap.transform.localScale.x, 2);
    }
}
