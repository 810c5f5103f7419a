// The game's six scenes as the editor holds them: the project's scripts on objects under "Canvas",
// each field the scene fills given a child object of its own, all filled while inactive and then
// activated, as loading a scene does.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    public static void Build(string name)
    {
        // The canvas center is set to (360, 640), half of its 720 by 1280 size.
        GameObject canvas = Make("Canvas", null);
        canvas.SetActive(false);
        canvas.transform.position = new Vector3(360, 640, 0);
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(720, 1280);
        Transform parent = canvas.transform;
        // A name with no case builds only the canvas and the bottom panel.
        switch (name)
        {
            case "MainMonScene": MainMonScene(parent); break;
            case "WorldMap": WorldMap(parent); break;
            case "Battle": Battle(parent); break;
            case "Gachapon": Gachapon(parent); break;
            case "MonsterInventory": MonsterInventory(parent); break;
        }
        // Battle gets no bottom panel; its way out is the Home button made in Battle.
        if (name != "Battle")
            Buttons(Make("BottomPanel", parent).AddComponent<BottomPanel>());
        canvas.SetActive(true);
    }

    private static void MainMonScene(Transform parent)
    {
        GameObject go = Make("MainMonScene", parent);
        // Fill gives MainMonScene a child for each empty field, so playerProfile, activeMonPanel
        // and its evolveDialog exist for the lines below.
        MainMonScene scene = Fill(go.AddComponent<MainMonScene>());
        TutorialMainScene tutorial = go.AddComponent<TutorialMainScene>();
        Wire(Make("Profile", parent), () => scene.playerProfile.gameObject.SetActive(true));
        ActiveMonPanel panel = scene.activeMonPanel;
        EvolveDialog evolve = panel.evolveDialog;
        // With false the dialog keeps its local position and scale under the canvas; it stays
        // hidden until it is opened.
        evolve.transform.SetParent(parent, false);
        evolve.gameObject.SetActive(false);
        ToggleGroup group = evolve.elementGroup.gameObject.AddComponent<ToggleGroup>();
        // allowSwitchOff lets the group have no element chosen. Each of the four element toggles
        // below joins it.
        group.allowSwitchOff = true;
        foreach (Element element in new[] { Element.Fire, Element.Air, Element.Earth, Element.Water })
            Make(element.ToString(), evolve.elementGroup).AddComponent<EvolveDialogSelectAnim>().GetComponent<Toggle>().group = group;

        PlayerProfile profile = Buttons(scene.playerProfile);
        profile.gameObject.SetActive(false);
        profile.goEdit.gameObject.SetActive(false);
        // nameErrorTxt is read by reflection because it is not public; Fill has already made it a
        // child object, which gets a Text and is hidden here.
        GameObject error = (GameObject)Field(profile.goEdit, "nameErrorTxt");
        error.AddComponent<Text>();
        error.SetActive(false);
        Fill(Make("MessageDialog", parent).AddComponent<MessageDialog>()).gameObject.SetActive(false);
        Fill(Make("FloatingText", parent).AddComponent<FloatingText>()).textPrefabRef.AddComponent<Text>();

        tutorial.activeMonPanel = panel;
        tutorial.goEvolveDialog = evolve.gameObject;
        tutorial.goEvolveElementGroup = evolve.elementGroup.gameObject;
        // Overlays 1 and 6, and the message box, step the tutorial on with a sound.
        Tutorial(tutorial, "goEvolveTutorial1", "goEvolveTutorial6");
        // The arrow becomes a child of overlay 4 and is activated again after Tutorial hid it, so
        // it shows and hides with that overlay.
        Nest(tutorial.goEvolveArrow, tutorial.goEvolveTutorial4);
        // The overlays that point at the element, at the confirm button and out of the screen do
        // that as well as stepping on.
        Wire(tutorial.goEvolveTutorial4, tutorial.ButtonClick_EvolveElement, tutorial.ButtonClick_Next);
        Wire(tutorial.goEvolveTutorial5, evolve.btnConfirm.Press, tutorial.ButtonClick_Next);
        // Listeners run in the order added: the tutorial steps on first, then the bottom panel
        // opens the other scene.
        Wire(tutorial.goWorldMap1, tutorial.ButtonClick_Next, () => BottomPanel.GetInstance().ButtonClick_WorldMap());
        Wire(tutorial.goGachapon1, tutorial.ButtonClick_Next, () => BottomPanel.GetInstance().ButtonClick_Gachapon());
        Wire(tutorial.goMonInventory1, tutorial.ButtonClick_Next, () => BottomPanel.GetInstance().ButtonClick_Character());
        // CompleteTutorial runs before the last ButtonClick_Next.
        Wire(tutorial.goTutorialReward, tutorial.CompleteTutorial, tutorial.ButtonClick_Next);
    }

    private static void WorldMap(Transform parent)
    {
        GameObject go = Make("WorldMap", parent);
        // Buttons gives the scene a child button for each ButtonClick_ method that takes no
        // arguments, such as ButtonClick_Stage.
        WorldMapScene scene = Buttons(go.AddComponent<WorldMapScene>());
        // The chart dialog becomes a sibling of the scene under the canvas, hidden until shown.
        scene.elementChartDialog = Buttons(Make("ElementChartDialog", parent).AddComponent<ElementChartDialog>());
        scene.elementChartDialog.gameObject.SetActive(false);
        TutorialWorldMap tutorial = go.AddComponent<TutorialWorldMap>();
        // The tutorial's element chart step shows the chart dialog itself.
        tutorial.goElementChart = scene.elementChartDialog.gameObject;
        Tutorial(tutorial, "goChooseStageTutorial1");
        Wire(tutorial.goChooseStageTutorial2, tutorial.ButtonClick_Next, scene.ButtonClick_Stage);
    }

    private static void Battle(Transform parent)
    {
        GameObject go = Make("Battle", parent);
        BattleScene battle = go.AddComponent<BattleScene>();
        // The slots are made and assigned before Fill, and Fill skips array fields anyway, so they
        // stay as made. Each slot's button passes its own index, 0 to 2.
        battle.battleSlots = Slots(go.transform, "Slot", battle.ButtonClick_Slot);
        Fill(battle);
        // The enemy container's button is the tap target that the click command presses.
        Wire(battle.enemyContainer.gameObject, battle.ButtonClick_Enemy);
        Wire(battle.powerBar.gameObject, battle.ButtonClick_PowerBar);
        // Fill makes these child objects but not the Text and Toggle components they need, so
        // those are added here.
        battle.comboText.countText.AddComponent<Text>();
        battle.floatingText.textPrefabRef.AddComponent<Text>();
        battle.dungeonInfoPanel.node.AddComponent<Toggle>();

        TutorialBattle tutorial = go.AddComponent<TutorialBattle>();
        tutorial.goOppContainer = battle.enemyContainer.gameObject;
        tutorial.goPowerBar = battle.powerBar.gameObject;
        // These point at real battle slots. They are set before Tutorial, so its Fill leaves them,
        // and its hiding step does not hide them because they were not empty beforehand.
        tutorial.goSlot2 = battle.battleSlots[1].gameObject;
        tutorial.goSlot3 = battle.battleSlots[2].gameObject;
        // A press on a tutorial slot picks that battle slot and then steps the tutorial on.
        tutorial.battleSlots = Slots(go.transform, "TutorialSlot", i => { battle.ButtonClick_Slot(i); tutorial.ButtonClick_Next(); });
        Tutorial(tutorial);
        Nest(tutorial.txtTutorialMessage.gameObject, tutorial.goTutorialDialog);
        Wire(tutorial.goTutorialDialog, tutorial.ButtonClick_PlaySound, tutorial.ButtonClick_Next);
        foreach (BattleSlot slot in tutorial.battleSlots)
            Nest(slot.gameObject, tutorial.goMyMons);
        Nest(tutorial.powerBar.gameObject, tutorial.goPowerBar2);
        // This calls UseSkill directly, skipping ButtonClick_PowerBar's full-bar check.
        Wire(tutorial.goPowerBar2, battle.UseSkill, tutorial.ButtonClick_Next);
        Wire(Make("Home", parent), battle.ButtonClick_Home);
    }

    private static void Gachapon(Transform parent)
    {
        GameObject go = Make("Gachapon", parent);
        GachaponScene gachapon = Buttons(Fill(go.AddComponent<GachaponScene>()));
        Nest(gachapon.txtResult.gameObject, gachapon.goResult);
        // "CloseResult" exists because Buttons made it from ButtonClick_CloseResult. Nesting it
        // makes it show only with the result.
        Nest(go.transform.Find("CloseResult").gameObject, gachapon.goResult);
        gachapon.goResult.SetActive(false);

        TutorialGachapon tutorial = go.AddComponent<TutorialGachapon>();
        Tutorial(tutorial);
        Wire(tutorial.goPlayTutorial, gachapon.ButtonClick_PlayGold, tutorial.ButtonClick_Next);
        Wire(tutorial.goCloseResult, gachapon.ButtonClick_CloseResult, tutorial.ButtonClick_Next, () => BottomPanel.GetInstance().ButtonClick_Home());
    }

    private static void MonsterInventory(Transform parent)
    {
        GameObject go = Make("MonsterInventory", parent);
        MonsterInventoryManager inventory = Fill(go.AddComponent<MonsterInventoryManager>());
        string[] slots = { "FirstMember", "SecondMember", "ThirdMember" };
        for (int i = 0; i < slots.Length; i++)
        {
            GameObject slot = Make(slots[i], parent);
            // The three members stand in a row 200 apart, x -200, 0 and 200, at y 400, each 150 by
            // 150.
            slot.transform.localPosition = new Vector3(-200 + 200 * i, 400, 0);
            slot.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 150);
        }
        inventory.containerParent.localPosition = new Vector3(0, -200, 0);
        inventory.containerTemplate.gameObject.AddComponent<Button>();
        ((RectTransform)Field(inventory.containerTemplate, "myMonsterContainer")).gameObject.AddComponent<CanvasGroup>();
        inventory.goInfo.SetActive(false);
        Nest(inventory.txtInfo.gameObject, inventory.goInfo);
        // The close and equip buttons live inside the info panel, so they show only with it.
        Wire(Make("CloseInfo", inventory.goInfo.transform), inventory.ButtonClick_CloseInfo);
        Wire(Make("Equip", inventory.goInfo.transform), inventory.ButtonClick_Equip);

        TutorialMonsterInventory tutorial = go.AddComponent<TutorialMonsterInventory>();
        tutorial.tutorialItem = Resources.Load<ItemType>("Data/ItemData/ar0001");
        Tutorial(tutorial, "goEquipTutorial2", "goEquipTutorial4", "goEquipTutorial5");
        // The step after "Let's equip it!" presses the info page's equip button.
        Wire(tutorial.goEquipTutorial3, inventory.ButtonClick_Equip, tutorial.ButtonClick_Next);
        // The hand overlays become children of the party overlay, shown whenever it is.
        foreach (RectTransform hand in new[] { tutorial.goHandTutorial, tutorial.goPartyTutorial_Hold, tutorial.goPartyTutorial_Release })
            Nest(hand.gameObject, tutorial.goPartyTutorial);
        Wire(tutorial.goWorldMap, tutorial.ButtonClick_Next, () => BottomPanel.GetInstance().ButtonClick_WorldMap());
    }

    #region Helpers
    private static GameObject Make(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    private static object Field(object script, string name)
    {
        // Private fields are found only when declared on the script's own type, since base-class
        // privates are not returned.
        return script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(script);
    }

    /// <summary>
    /// Gives each empty field the scene fills (public or [SerializeField]: GameObject, Transform or a
    /// component) a child of its own named as the field; a new script's own fields are filled too.
    /// </summary>
    private static T Fill<T>(T script) where T : Component
    {
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // GetFields with NonPublic also skips private fields declared in base classes.
            System.Type type = field.FieldType;
            bool filled = field.IsPublic || field.GetCustomAttribute<SerializeField>() != null;
            // A field is filled only if it is public or marked [SerializeField], still null, and a
            // GameObject or Component type.
            if (!filled || field.GetValue(script) != null || (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)))
                continue;
            GameObject go = Make(field.Name, script.transform);
            // GetComponent comes first because a new object already has a Transform: a Transform
            // field gets the child's own Transform rather than a second one.
            Component component = type == typeof(GameObject) ? null : go.GetComponent(type) ?? go.AddComponent(type);
            field.SetValue(script, component == null ? go : (object)component);
            // A new script's fields are filled the same way, one level of children deeper.
            if (component is MonoBehaviour)
                Fill((MonoBehaviour)component);
        }
        return script;
    }

    /// <summary>
    /// Fills a tutorial's fields with its overlays, hidden until a step shows them, its message in
    /// its message box; the message box and the named overlays step the tutorial on.
    /// </summary>
    private static void Tutorial(MonoBehaviour tutorial, params string[] next)
    {
        // The list is taken before Fill and holds only public GameObject fields that were null.
        // Only those are hidden afterwards, so fields set before the call keep their state.
        var empty = tutorial.GetType().GetFields().Where(f => f.FieldType == typeof(GameObject) && f.GetValue(tutorial) == null).ToList();
        Fill(tutorial);
        empty.ForEach(f => ((GameObject)f.GetValue(tutorial)).SetActive(false));
        // Binding by name throws if the tutorial lacks ButtonClick_Next or ButtonClick_PlaySound.
        UnityAction step = (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), tutorial, "ButtonClick_Next");
        UnityAction sound = (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), tutorial, "ButtonClick_PlaySound");
        FieldInfo message = tutorial.GetType().GetField("goMessage");
        if (message != null)
        {
            // The message text is nested in the message box and activated, and the box is added to
            // the overlays that step on.
            Nest(((Component)tutorial.GetType().GetField("txtMessage").GetValue(tutorial)).gameObject, (GameObject)message.GetValue(tutorial));
            next = next.Concat(new[] { "goMessage" }).ToArray();
        }
        foreach (string name in next)
            Wire((GameObject)tutorial.GetType().GetField(name).GetValue(tutorial), sound, step);
    }

    /// <summary>
    /// A button for each of the script's ButtonClick_ methods without arguments, wired to it.
    /// </summary>
    private static T Buttons<T>(T script) where T : MonoBehaviour
    {
        foreach (MethodInfo method in script.GetType().GetMethods().Where(m => m.Name.StartsWith("ButtonClick_") && m.GetParameters().Length == 0))
            Wire(Make(method.Name.Substring(12), script.transform), (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), script, method));
        return script;
    }

    private static BattleSlot[] Slots(Transform parent, string name, Action<int> choose)
    {
        BattleSlot[] slots = new BattleSlot[3];
        for (int i = 0; i < slots.Length; i++)
        {
            // A copy per pass, so each lambda keeps its own index instead of all seeing the loop's
            // final 3.
            int index = i;
            GameObject go = Make(name + (i + 1), parent);
            go.AddComponent<Image>();
            slots[i] = Fill(go.AddComponent<BattleSlot>());
            Wire(go, () => choose(index));
        }
        return slots;
    }

    private static void Wire(GameObject go, params UnityAction[] actions)
    {
        // An existing Button is reused, so repeated Wire calls on one object add their listeners
        // to one button.
        Button button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
        foreach (UnityAction action in actions)
            button.onClick.AddListener(action);
    }

    private static void Nest(GameObject child, GameObject parent)
    {
        child.transform.SetParent(parent.transform, false);
        // Activating the child undoes any earlier hiding. Nest can follow Tutorial and still show
        // the nested object.
        child.SetActive(true);
    }
    #endregion
}
