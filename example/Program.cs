// The start: does the engine's part for the game's scripts on the engine stand-in. It keeps the
// player's prefs in a file, loads MainMonScene (built by Scenes), then plays the commands typed on
// standard input, one a line, until quit or the end of input, and saves as the game does on close.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Program
{
    /// <summary>
    /// The only names the load command accepts. ItemInventory has no case in Scenes.Build, so
    /// loading it builds just the canvas and its bottom panel.
    /// </summary>
    public static readonly string[] SCENES = { "MainMonScene", "WorldMap", "Battle", "Gachapon", "MonsterInventory", "ItemInventory" };

    private readonly TextWriter output;
    /// <summary>
    /// Set by the scene builder whenever a scene is built. Run clears it before each command and
    /// reads it afterwards, so any command that ends in a scene load gets the extra step and
    /// header. That covers load and also a click whose handler loads a level.
    /// </summary>
    private bool loaded;

    public Program(TextWriter output)
    {
        this.output = output;
    }

    public static void Main()
    {
        // The PREFS_FILE environment variable picks the prefs file, with player.prefs in the
        // working directory as the default. It is set before Start, so no script runs before it.
        PlayerPrefs.FilePath = Environment.GetEnvironmentVariable("PREFS_FILE") ?? "player.prefs";
        Program game = new Program(Console.Out);
        game.Start();
        string line;
        // The && stops before Run when input ends, so Quit runs after end of input as well as
        // after quit.
        while ((line = Console.ReadLine()) != null && game.Run(line))
        {
        }
        game.Quit();
    }

    public void Start()
    {
        // The builder is installed before the first LoadScene, so the opening scene is also built
        // by Scenes.Build and raises loaded.
        EngineHost.SceneBuilder = name =>
        {
            loaded = true;
            Scenes.Build(name);
        };
        EngineHost.LoadScene("MainMonScene");
        // One step after the first load lets the scene's scripts start, so the header shows the
        // tutorial step they leave.
        EngineHost.Step(EngineHost.FrameTime);
        output.WriteLine(Header());
    }

    /// <summary>
    /// Plays one command line; false when it is quit. An error in the game's code is shown and the
    /// game goes on, as the engine does.
    /// </summary>
    public bool Run(string line)
    {
        // The line splits into at most three parts: command, one argument, and the rest of the
        // line in one piece. For example "call Panel SetCurrentIndex 2" gives rest
        // "SetCurrentIndex 2", and text typed after "type" keeps its spaces.
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        // An empty line returns true and goes on; "quit" returns false and ends the loop.
        if (words.Length == 0 || words[0] == "quit")
            return words.Length == 0;
        loaded = false;
        try
        {
            // A missing argument or rest arrives as null, and each command checks for that itself.
            output.WriteLine(Command(words[0], words.Length > 1 ? words[1] : null, words.Length > 2 ? words[2] : null));
            if (loaded)
            {
                // A loaded scene's scripts start before its first frame is shown.
                EngineHost.Step(EngineHost.FrameTime);
                output.WriteLine(Header());
            }
        }
        catch (Exception e)
        {
            // Methods invoked by reflection wrap their exceptions in TargetInvocationException, so
            // the inner message is shown when there is one.
            output.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
        return true;
    }

    private string Command(string command, string arg, string rest)
    {
        float seconds;
        switch (command)
        {
            case "show":
                return Show();
            case "wait":
                // The invariant culture makes "0.5" parse the same whatever the machine's locale.
                if (arg == null || !float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    return "wait needs a number of seconds";
                EngineHost.Run(seconds);
                return "waited " + arg + " s";
            case "load":
                if (!SCENES.Contains(arg))
                    return "unknown scene: " + arg;
                // The load is followed by two steps in all: this one, and the one Run adds because
                // the builder set loaded.
                Application.LoadLevel(arg);
                EngineHost.Step(EngineHost.FrameTime);
                return "loaded " + arg;
            case "click":
            case "call":
            case "drag":
            case "type":
                // Find also accepts "name#n" to pick among objects that share a name.
                GameObject go = Find(arg);
                if (go == null)
                    return "no object named " + arg;
                // Only call works on a hidden object, so methods can be invoked on scripts that
                // are not shown.
                if (command != "call" && !go.activeInHierarchy)
                    return go.name + " is not shown";
                string done = command == "click" ? Click(go) : command == "call" ? Call(go, rest)
                    : command == "drag" ? Drag(go, rest) : Type(go, rest);
                // One step after the action lets scripts react before the result line is printed.
                EngineHost.Step(EngineHost.FrameTime);
                return done;
        }
        return "unknown command: " + command + " (show, click, call, drag, type, wait, load, quit)";
    }

    /// <summary>
    /// Saves the way the game does when it closes.
    /// </summary>
    public void Quit()
    {
        PlayerPrefsManager.SaveModifiedData(() => output.WriteLine("saved"), true);
    }

    private static string Header()
    {
        return "scene " + Application.loadedLevelName + ", tutorial step " + Step();
    }

    private static string Step()
    {
        int step = TutorialManager.TutorialProgress;
        // -1 and 0 get words; any other value prints as its TutorialState name, or as the bare
        // number when the enum has no such value.
        return step == -1 ? "finished" : step == 0 ? "new" : ((TutorialState)step).ToString();
    }

    #region Commands
    private string Click(GameObject go)
    {
        // The mouse is moved to the object first so handlers that read Input.mousePosition see the
        // tap's place, for example floating damage text.
        Input.mousePosition = go.transform.position;
        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            // When a Button is present it decides alone: a disabled button is refused and the
            // object's pointer handlers are not tried.
            if (!button.interactable || !button.enabled)
                return go.name + " is not interactable";
            button.Press();
            return "clicked " + go.name;
        }
        // Without a Button, every IPointerClickHandler on the object itself gets the tap, for
        // example ActiveMonPanel's feed-or-evolve tap; children's handlers do not.
        List<IPointerClickHandler> handlers = Scripts(go).OfType<IPointerClickHandler>().ToList();
        if (handlers.Count == 0)
            return go.name + " has no button";
        handlers.ForEach(h => h.OnPointerClick(Pointer(go.transform.position)));
        return "tapped " + go.name;
    }

    private string Call(GameObject go, string rest)
    {
        // Splits into a method name and at most one argument, so count is 0 or 1. For example "Foo
        // 3" gives count 1 and the argument "3".
        string[] words = (rest ?? "").Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "call needs a method name";
        int count = words.Length - 1;
        foreach (MonoBehaviour script in Scripts(go))
        {
            // The first script on the object with a public instance method of that name and
            // parameter count wins; later scripts are not tried.
            MethodInfo method = script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == words[0] && m.GetParameters().Length == count);
            if (method == null)
                continue;
            object[] args = count == 0 ? new object[0] : new[] { Convert(words[1], method.GetParameters()[0].ParameterType) };
            method.Invoke(script, args);
            return "called " + script.GetType().Name + "." + method.Name;
        }
        return go.name + " has no public method " + words[0] + " taking " + count + " argument(s)";
    }

    private static object Convert(string text, System.Type type)
    {
        // Enum names are matched as spelled; other types go through ChangeType, and any conversion
        // failure is reported by Run.
        if (type.IsEnum)
            return Enum.Parse(type, text);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Begins a drag on the object, moves it to the target (an object's name or "x,y") and ends it
    /// there, as the event system sends each event to the nearest handler up the hierarchy.
    /// </summary>
    private string Drag(GameObject go, string target)
    {
        Vector3 to;
        string[] xy = (target ?? "").Split(',');
        float x, y;
        // A target of two numbers separated by a comma is a screen position; anything else is
        // taken as an object name.
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
        {
            to = new Vector3(x, y, 0);
        }
        else
        {
            GameObject goTarget = Find(target);
            if (goTarget == null)
                return "no object named " + target;
            to = goTarget.transform.position;
        }
        // Each phase finds its handler on the object or its nearest parent, so begin, drag and end
        // can come from different scripts. Only begin is required.
        IBeginDragHandler begin = Handler<IBeginDragHandler>(go);
        if (begin == null)
            return go.name + " can't be dragged";
        Vector3 from = go.transform.position;
        Input.mousePosition = from;
        begin.OnBeginDrag(Pointer(from));
        // A step between the phases lets frame-based code see each one. ActiveMonPanel compares
        // the end x with the begin x, so a drag must move at least 30 pixels across to swipe.
        EngineHost.Step(EngineHost.FrameTime);
        Input.mousePosition = to;
        IDragHandler drag = Handler<IDragHandler>(go);
        if (drag != null)
            drag.OnDrag(Pointer(to));
        EngineHost.Step(EngineHost.FrameTime);
        IEndDragHandler end = Handler<IEndDragHandler>(go);
        if (end != null)
            end.OnEndDrag(Pointer(to));
        return "dragged " + go.name + " to " + target;
    }

    private string Type(GameObject go, string text)
    {
        InputField field = go.GetComponent<InputField>();
        if (field == null)
            return go.name + " has no input field";
        // Null text clears the field.
        field.text = text ?? "";
        return "typed into " + go.name;
    }

    private static string Show()
    {
        StringWriter tree = new StringWriter();
        tree.Write(Header());
        // Only roots active in their own right are listed, and the recursion skips inactive
        // children, so a hidden subtree is left out whole.
        foreach (Transform root in Roots().Where(t => t.gameObject.activeSelf))
            Show(root, 1, tree);
        return tree.ToString();
    }

    private static void Show(Transform t, int depth, TextWriter tree)
    {
        // Two spaces per level: roots sit at depth 1, under the header line.
        string line = new string(' ', depth * 2) + t.name;
        Text text = t.GetComponent<Text>();
        if (text != null)
            line += " \"" + text.text + "\"";
        InputField field = t.GetComponent<InputField>();
        if (field != null)
            line += " [input \"" + field.text + "\"]";
        Image image = t.GetComponent<Image>();
        if (image != null)
            line += " [fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) + "]";
        Toggle toggle = t.GetComponent<Toggle>();
        if (toggle != null)
            line += toggle.isOn ? " [on]" : " [off]";
        Button button = t.GetComponent<Button>();
        if (button != null)
            line += button.interactable && button.enabled ? " [button]" : " [button, disabled]";
        // The newline goes before each line, so the tree has no trailing newline; Run's WriteLine
        // ends it.
        tree.Write("\n" + line);
        foreach (Transform child in t)
        {
            if (child.gameObject.activeSelf)
                Show(child, depth + 1, tree);
        }
    }
    #endregion

    #region Helpers
    private static PointerEventData Pointer(Vector3 position)
    {
        return new PointerEventData(EventSystem.current) { position = position };
    }

    /// <summary>
    /// The scene's root objects, the inactive ones included.
    /// </summary>
    private static IEnumerable<Transform> Roots()
    {
        // FindObjectsOfType(true) includes inactive objects; those without a parent are the roots.
        return UnityEngine.Object.FindObjectsOfType<Transform>(true).Where(t => t.parent == null);
    }

    private static IEnumerable<Transform> Walk(Transform t)
    {
        // Depth-first in child order: each object comes before its children's subtrees.
        yield return t;
        foreach (Transform child in t)
        {
            foreach (Transform each in Walk(child))
                yield return each;
        }
    }

    /// <summary>
    /// The scene object with that name, an active one first; "name#n" is the n-th (from 0) of that
    /// name, as the copies a script makes share one name.
    /// </summary>
    public static GameObject Find(string name)
    {
        if (name == null)
            return null;
        int n = 0;
        int hash = name.LastIndexOf('#');
        // hash > 0 leaves a name that starts with '#' whole. A suffix that is not an integer also
        // leaves the name whole, with n 0. "Slot#1" looks up the second "Slot"; "A#b" looks up
        // "A#b".
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
            name = name.Substring(0, hash);
        List<GameObject> found = Roots().SelectMany(Walk).Select(t => t.gameObject).Where(go => go.name == name).ToList();
        // Active matches come first, then inactive ones, each in Walk order; n past the end gives
        // null.
        return found.Where(go => go.activeInHierarchy).Concat(found.Where(go => !go.activeInHierarchy)).Skip(n).FirstOrDefault();
    }

    private static IEnumerable<MonoBehaviour> Scripts(GameObject go)
    {
        // Scripts on the object itself only, with scripts of its children filtered out.
        return go.GetComponentsInChildren<MonoBehaviour>(true).Where(s => s.gameObject == go);
    }

    private static T Handler<T>(GameObject go) where T : class
    {
        // Climbs from the object through its parents and stops at the first object that has a
        // script implementing T.
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T handler = Scripts(t.gameObject).OfType<T>().FirstOrDefault();
            if (handler != null)
                return handler;
        }
        return null;
    }
    #endregion
}
