// The start: does the Unity player's part (scene table, player loop, input, output) and reads commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

static class Program
{
    // Scenes the game loads, in build order, with the root classes each holds.
    static readonly (string name, string[] roots)[] Scenes =
    {
        ("Splash", new[] { "SplashSceneController", "ZALDATOScripts" }),
        ("Tutorial", new[] { "CampaignSceneController", "TutController", "SidePanel", "MissionText" }),
        ("Menu", new[] { "MenuSceneController", "DailyGiftController", "OnlineGiftController", "AchievementsCheck" }),
        ("MainPlay", new[] { "CampaignSceneController", "SidePanel", "MissionText" }),
        ("Endless", new[] { "EndlessSceneController" }),
        ("PvP", new[] { "PvPSceneController" }),
        ("TryOut", new[] { "TryOutSceneController" }),
        // The ad SDK's demo scene (its SDK menu, ads, cross-promotion canvas and house banner).
        ("DemoEx", new[] { "DemoEx", "AdmobAds", "ZALDATOUnityAds" }),
    };

    // Objects that live across scenes (their classes keep a static instance and mark themselves DontDestroyOnLoad).
    static readonly string[] Persistent = { "SoundManager", "LeaderboardManager", "LocalNotificationManager", "GoogleAnalyticManager" };

    /// <summary>
    /// Parsing and printing with the invariant culture keep "0.5" meaning one half whatever the
    /// machine's locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>
    /// Registers every scene and persistent object, loads Splash and runs one frame, then runs one
    /// command per input line. It stops on quit, on end of input or when the engine asks to quit,
    /// and always returns 0.
    /// </summary>
    static int Main(string[] args)
    {
        // --server: the server stand-in in this process, on a free local port, with every request sent to it.
        if (Array.IndexOf(args, "--server") >= 0)
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", StandInServer.Start(0, System.IO.Path.Combine(AppContext.BaseDirectory, "data")).Url);
        foreach ((string name, string[] roots) in Scenes)
            Engine.RegisterScene(name, Array.ConvertAll(roots, Find));
        foreach (string p in Persistent)
            Engine.CreatePersistent(Find(p));
        // The analytics holder's object carries its Google Analytics component, as in the game's scene.
        GoogleAnalyticManager.Instance.gameObject.AddComponent<GoogleAnalyticsV4>();
        Engine.LoadScene("Splash");
        // One frame runs so Splash's objects have started before the first command is read.
        Engine.Step();
        string line;
        // ReadLine returns null at end of input, which ends the loop like quit does.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without being echoed.
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            // The echo pairs each command with the output or error lines that follow it.
            Console.WriteLine("> " + line);
            try
            {
                // RemoveEmptyEntries lets several spaces separate words; Run returns false only
                // for quit.
                if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                    break;
            }
            catch (Exception e)
            {
                // Reflection calls wrap a thrown exception in TargetInvocationException, so the
                // inner one is shown. A missing or badly formed argument (e.g. "wait" alone) also
                // lands here, and the loop goes on.
                Console.WriteLine("Error: " + (e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e));
            }
        }
        // Reached on quit, end of input and an engine quit request alike.
        Engine.ApplicationQuit();
        return 0;
    }

    static Type Find(string name) => TypeFinder.Find(name) ?? throw new InvalidOperationException("no class " + name);

    /// <summary>
    /// Throws FormatException on text that is not a number; Main reports it as an error.
    /// </summary>
    static float F(string s) => float.Parse(s, Inv);

    /// <summary>
    /// w[0] always exists because Main skips empty lines. Every command but quit returns true, an
    /// unknown one included.
    /// </summary>
    static bool Run(string[] w)
    {
        switch (w[0])
        {
            case "quit":
                return false;
            case "wait":
                Engine.Run(F(w[1]));
                break;
            case "scene":
                Console.WriteLine(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                break;
            case "back":
                // The Escape press gets one frame so the scene can read it.
                Input.PressKey(KeyCode.Escape);
                Engine.Step();
                break;
            case "network":
                // Any word other than "off" (e.g. "network on") makes the network reachable.
                Application.internetReachability = w[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "touch":
                // Start and end are the same point, so Touch sends no Moved phases.
                Touch(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[1]), F(w[2])));
                break;
            case "drag":
                Touch(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])));
                break;
            case "click":
                // The optional number picks among matching buttons, 0 being the first.
                Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 0);
                break;
            case "pause":
                Pause(F(w[1]));
                break;
            case "screen":
                // Button lines are collected and printed after all texts of every root.
                List<string> taps = new List<string>();
                foreach (GameObject root in Engine.Roots())
                    Screen(root.transform, taps);
                taps.ForEach(Console.WriteLine);
                break;
            case "call":
                Call(w);
                break;
            case "get":
                Console.WriteLine(Show(Get(w[1])));
                break;
            default:
                Console.WriteLine("Error: unknown command " + w[0]);
                break;
        }
        return true;
    }

    /// <summary>
    /// Each phase is followed by a frame. A tap takes two frames; a drag from (0,0) to (100,0)
    /// sends Moved at x = 10, 20 … 100, so twelve frames in all.
    /// </summary>
    static void Touch(Vector2 from, Vector2 to)
    {
        const int moves = 10;
        Input.SetTouch(from, TouchPhase.Began);
        Engine.Step();
        for (int i = 1; i <= moves && from != to; i++)
        {
            Input.SetTouch(Vector2.Lerp(from, to, i / (float)moves), TouchPhase.Moved);
            Engine.Step();
        }
        Input.SetTouch(to, TouchPhase.Ended);
        Engine.Step();
    }

    // A tap on the n-th active, interactable Button or Toggle whose object path ends with the given path (EventSystem's part): a Button clicks, a Toggle flips.
    static void Click(string path, int n)
    {
        foreach (Selectable s in Engine.FindAll(typeof(Selectable), false))
        {
            // The leading "/" makes "Play" match ".../Play" but not ".../Replay". n-- only runs
            // once the other tests pass, so n = 1 picks the second match.
            if (Tappable(s) && ("/" + PathOf(s.transform)).EndsWith("/" + path) && n-- == 0)
            {
                // Tappable admits only Buttons and Toggles, so the Button cast holds for anything
                // that is not a Toggle.
                if (s is Toggle toggle)
                    toggle.isOn = !toggle.isOn;
                else
                    ((Button)s).onClick.Invoke();
                return;
            }
        }
        Console.WriteLine("Error: no button " + path);
    }

    static bool Tappable(Selectable s) => (s is Button || s is Toggle) && s.enabled && s.interactable;

    /// <summary>
    /// Builds the path root first, e.g. "Canvas/Panel/Play".
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    // The app in the background for that long: paused, the server stand-in's clock moved on, resumed, one frame.
    static void Pause(float seconds)
    {
        // The clock moves between pause and resume, so resume handlers already see the later time.
        // ClockAhead adds up over several pauses.
        Engine.ApplicationPause(true);
        StandInServer.ClockAhead += TimeSpan.FromSeconds(seconds);
        Engine.ApplicationPause(false);
        Engine.Step();
    }

    // Texts as they are met; the buttons and toggles that a tap reaches are listed after them.
    static void Screen(Transform t, List<string> taps)
    {
        // An inactive object hides its whole subtree, children included.
        if (!t.gameObject.activeInHierarchy)
            return;
        Text text = t.GetComponent<Text>();
        if (text != null && text.enabled)
            Console.WriteLine("[" + t.name + "] " + text.text);
        foreach (Selectable s in t.GetComponents<Selectable>())
        {
            if (Tappable(s))
                taps.Add((s is Toggle ? "(toggle) " : "(button) ") + PathOf(t));
        }
        // Depth first in child order, so texts print in hierarchy order.
        for (int i = 0; i < t.childCount; i++)
            Screen(t.GetChild(i), taps);
    }

    // "Class.member[.member...]" ("Namespace.Class.member..." too): the live object of the class, else the
    // class's statics; a number indexes a list.
    static (Type type, object target, string member) Resolve(string path)
    {
        // Lengthens the class prefix one dot at a time until a class is found. The loop stops
        // while a further dot still exists, so at least one member name is left.
        // "DataManager.gameLevels.0.starRequired" splits into the class DataManager and the parts
        // gameLevels, 0 and starRequired.
        int dot = path.IndexOf('.');
        while (TypeFinder.Find(path.Substring(0, dot)) == null && path.IndexOf('.', dot + 1) > 0)
            dot = path.IndexOf('.', dot + 1);
        Type type = Find(path.Substring(0, dot));
        object target = Engine.FindLive(type.FullName);
        // A live object of another type is discarded; with no target, only static members can be
        // reached.
        if (target != null && target.GetType() != type && !type.IsInstanceOfType(target))
            target = null;
        string[] parts = path.Substring(dot + 1).Split('.');
        for (int i = 0; i < parts.Length - 1; i++)
        {
            // Each step's value becomes the next target, and its runtime type is used for the next
            // lookup. A null midway throws at GetType.
            target = Member(type, target, parts[i]);
            type = target.GetType();
        }
        // The last part is left unread, so Get reads it and Call uses it as a method name.
        return (type, target, parts[parts.Length - 1]);
    }

    static object Member(Type type, object target, string name)
    {
        // A numeric part indexes only when the target is a list; otherwise it is looked up like a
        // name.
        if (int.TryParse(name, out int index) && target is System.Collections.IList list)
            return list[index];
        // NonPublic lets private fields and properties be read; FlattenHierarchy adds inherited
        // statics.
        BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;
        PropertyInfo p = type.GetProperty(name, flags);
        if (p != null)
            return p.GetValue(p.GetMethod.IsStatic ? null : target);
        // A component is looked up only when no field has that name and the target is a Component.
        // A property with the name wins before this.
        if (type.GetField(name, flags) == null && target is Component c && TypeFinder.Find(name) is Type t)
            return c.GetComponent(t);
        FieldInfo f = type.GetField(name, flags) ?? throw new MissingMemberException(type.Name, name);
        return f.GetValue(f.IsStatic ? null : target);
    }

    static object Get(string path)
    {
        (Type type, object target, string member) = Resolve(path);
        return Member(type, target, member);
    }

    /// <summary>
    /// Parameters after the given words must be optional. For M(int a, int b = 2), "call X.M 5"
    /// passes 5 and 2.
    /// </summary>
    static void Call(string[] w)
    {
        (Type type, object target, string member) = Resolve(w[1]);
        int argc = w.Length - 2;
        // Only public methods are searched, unlike Member, which also reads non-public ones.
        foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy))
        {
            ParameterInfo[] ps = m.GetParameters();
            if (m.Name != member || ps.Length < argc || (argc < ps.Length && !ps[argc].IsOptional) || (!m.IsStatic && target == null))
                continue;
            object[] args = new object[ps.Length];
            try
            {
                for (int i = 0; i < ps.Length; i++)
                    args[i] = i < argc ? Arg(w[i + 2], ps[i].ParameterType) : ps[i].DefaultValue;
            }
            catch (Exception)
            {
                // A word that does not convert to this overload's parameter type moves the search
                // on to the next overload.
                continue;
            }
            // The first overload in GetMethods order that passes every check is invoked.
            object result = m.Invoke(m.IsStatic ? null : target, args);
            if (m.ReturnType != typeof(void))
                Console.WriteLine(Show(result));
            return;
        }
        Console.WriteLine("Error: no " + w[1] + " with " + argc + " argument(s)" + (target == null ? " (no live object)" : ""));
    }

    static object Arg(string s, Type t)
    {
        // Enum names match without regard to case ("gold" gives Gold); Enum.Parse also takes
        // numbers.
        if (t.IsEnum)
            return Enum.Parse(t, s, true);
        if (t == typeof(string))
            return s;
        return Convert.ChangeType(s, t, Inv);
    }

    /// <summary>
    /// Numbers print with the invariant culture. Collections join their shown items with commas
    /// (int[] {1, 2} gives "1,2"), and a string is not split into characters.
    /// </summary>
    static string Show(object v) => v == null ? "null" : v is IFormattable f ? f.ToString(null, Inv)
        : v is System.Collections.IEnumerable e && !(v is string) ? string.Join(",", System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<object>(e), Show)) : v.ToString();
}
