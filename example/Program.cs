using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host: it does the engine's part. It builds the house, runs frames at 30 a second and plays
/// the commands read from standard input, one a line; the game's log goes to standard output.
/// The save folder comes from --save DIR (or GAME_DATA_PATH).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int save = Array.IndexOf(args, "--save");
        if (save >= 0 && save + 1 < args.Length) Engine.PersistentDataPath = args[save + 1];
        Engine.Reset();
        House.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try { Console.WriteLine(Commands.Run(words)); }
            catch (Exception e) when (e is FormatException || e is ArgumentException) { Console.WriteLine(e.Message); }
        }
        return 0;
    }
}

/// <summary>The host's commands, over the house that House builds.</summary>
public static class Commands
{
    public static string Run(string[] words)
    {
        switch (words[0])
        {
            case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); return "";
            case "tap": Drag(new[] { words[1] }); return "";
            case "drag": Drag(words.Skip(1).ToArray()); return "";
            case "pinch": Pinch(float.Parse(words[1], CultureInfo.InvariantCulture)); return "";
            case "button": return Button(words[1]);
            case "key":
                if (words[1] != "escape") throw new ArgumentException("Unknown key " + words[1]);
                Engine.PressKey(KeyCode.Escape);
                Engine.Step();
                return "";
            case "state": return State();
            default: throw new ArgumentException("Unknown command " + words[0]);
        }
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.FrameStep); i++) Engine.Step();
    }

    /// <summary>Presses the mouse over the first object, holds it over each next one, releases it.</summary>
    public static void Drag(string[] names)
    {
        Vector3 position = ScreenPoint(names[0]);
        Engine.SetMouse(position, true);
        Engine.Step();
        foreach (string name in names.Skip(1))
        {
            Vector3 target = ScreenPoint(name), from = position;
            for (int i = 1; i <= 10; i++)
            {
                Engine.SetMouse(Vector3.Lerp(from, target, i / 10f), true);
                Engine.Step();
            }
            position = target;
        }
        Engine.SetMouse(position, false);
        Engine.Step();
        Engine.Step();
    }

    /// <summary>
    /// Puts two fingers on the screen around its middle, moves them apart by the distance in all
    /// (together when it is negative) over ten frames, then lifts them.
    /// </summary>
    public static void Pinch(float distance)
    {
        Vector2 middle = new Vector2(Screen.width / 2f, Screen.height / 2f);
        float start = 100f + Math.Max(0f, -distance) / 2f;
        for (int i = 0; i <= 10; i++)
        {
            Vector2 half = new Vector2(start + distance / 2f * i / 10f, 0);
            Engine.SetTouches(middle - half, middle + half);
            Engine.Step();
        }
        Engine.SetTouches();
        Engine.Step();
    }

    static Vector3 ScreenPoint(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) throw new ArgumentException("No object " + name);
        BoxCollider box = go.GetComponentsInChildren<BoxCollider>().FirstOrDefault(b => b.enabled);
        Vector3 point = box != null ? box.transform.TransformPoint(box.center) : go.transform.position;
        Vector3 screen = Singleton<GameplayManager>.Instance.m_GameplayCam.GetComponent<Camera>().WorldToScreenPoint(point);
        return new Vector3(screen.x, screen.y, 0);
    }

    /// <summary>The open windows, the top one last: popups above windows, each in push order.</summary>
    static Window[] OpenWindows()
    {
        return Singleton<WindowsManager>.Instance.m_Displays[0].m_Layers
            .SelectMany(layer => Enumerable.Range(0, layer.childCount).Select(i => layer.GetChild(i).GetComponent<Window>()))
            .Where(w => w != null && w.gameObject.activeInHierarchy).ToArray();
    }

    /// <summary>Presses and releases, as the UI kit would, the top window's button that sends the method.</summary>
    public static string Button(string method)
    {
        Window top = OpenWindows().LastOrDefault();
        MenuButton button = top == null ? null : top.GetComponentsInChildren<MenuButton>()
            .Where(b => b.m_Actions.Any(a => a.m_Method == method)).OrderBy(b => b.GetComponent<Collider>().enabled ? 0 : 1).FirstOrDefault();
        if (button == null) return "no button sends " + method;
        if (!button.GetComponent<Collider>().enabled) return "the button that sends " + method + " is disabled";
        button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        button.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        Engine.Step();
        return "";
    }

    public static string State()
    {
        System.Text.StringBuilder s = new System.Text.StringBuilder();
        s.AppendLine("coins: " + Singleton<ProgressionManager>.Instance.Coins);
        s.AppendLine("day: " + (Singleton<GameplayManager>.Instance.IsGameStart ? ((TimeManager.PHASE)Singleton<TimeManager>.Instance.CurrentPhase).ToString() : "not started")
            + (Singleton<GameplayManager>.Instance.IsGamePaused ? " (paused)" : ""));
        s.AppendLine("field of view: " + Singleton<GameplayManager>.Instance.m_GameplayCam.GetComponent<Camera>().fieldOfView.ToString("0.0", CultureInfo.InvariantCulture));
        Window[] windows = OpenWindows();
        s.AppendLine("windows: " + string.Join(", ", windows.Select(w => w.name)));
        if (windows.Length > 0)
            foreach (UILabel label in windows.Last().GetComponentsInChildren<UILabel>().Where(l => l.text != ""))
                s.AppendLine("  " + label.name + ": " + label.text.Replace("\n", " / "));
        foreach (CharacterBehavior c in UnityEngine.Object.FindObjectsOfType<CharacterBehavior>())
        {
            ActivityManager.Activity a = c.CurrentActivity;
            string need = a == null ? "none" : a.m_ActivityType + ", step " + a.m_Action[a.m_ActionIndex]._Action + " at " + a.m_Action[a.m_ActionIndex]._Item;
            s.Append(c.name + " at " + c.transform.position + ", need: " + need + "\n");
        }
        return s.ToString().TrimEnd();
    }
}
