using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, activates it, runs frames of fixed game time and reads commands from stdin.
/// Tests may call Scene.Build, Frames, Execute and ScreenText in-process.
/// </summary>
public static class Program
{
    public const float FrameTime = 1f / 30f;
    public const int StartFrames = 30;
    private const string Usage = "usage: Host [--data DIR] [--content URL] [--platform NAME] [--resources DIR]";

    public static int Main(string[] args)
    {
        HostOptions options = ParseOptions(args, out string error);
        if (options == null)
        {
            Console.WriteLine("[Host] error: " + error);
            Console.WriteLine(Usage);
            return 2;
        }
        Scene.Build(options).Activate();
        Frames(StartFrames);
        string line;
        while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (!Execute(line))
            {
                break;
            }
        }
        Player.Pause(true);
        Player.Quit();
        return 0;
    }

    public static HostOptions ParseOptions(string[] args, out string error)
    {
        HostOptions o = new HostOptions();
        error = null;
        for (int i = 0; i < args.Length; i += 2)
        {
            string name = args[i];
            if (name != "--data" && name != "--content" && name != "--platform" && name != "--resources")
            {
                error = "unknown option " + name;
                return null;
            }
            if (i + 1 >= args.Length)
            {
                error = "option " + name + " needs a value";
                return null;
            }
            string value = args[i + 1];
            if (name == "--data")
            {
                o.DataPath = value;
            }
            else if (name == "--content")
            {
                o.ContentUrl = value;
            }
            else if (name == "--resources")
            {
                o.ResourcesPath = value;
            }
            else if (!Enum.TryParse(value, true, out o.Platform) || !Enum.IsDefined(typeof(RuntimePlatform), o.Platform))
            {
                error = "unknown platform " + value + " (one of: " + string.Join(", ", Enum.GetNames(typeof(RuntimePlatform))) + ")";
                return null;
            }
        }
        return o;
    }

    /// <summary>Runs one command line; false when the Host should stop.</summary>
    public static bool Execute(string line)
    {
        string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        string command = a.Length > 0 ? a[0] : string.Empty;
        try
        {
            switch (command)
            {
                case "frames":
                    Need(a, 1);
                    Frames(Int(a[1]));
                    break;
                case "wait":
                    Need(a, 1);
                    Wait(Float(a[1]));
                    break;
                case "tap":
                    Need(a, 2);
                    Tap(new Vector2(Float(a[1]), Float(a[2])));
                    break;
                case "tile":
                    Need(a, 2);
                    Camera camera = Camera.main;
                    if (camera == null)
                    {
                        throw new ArgumentException("no game camera");
                    }
                    Vector3 p = camera.WorldToScreenPoint(new Vector3(Int(a[1]) + 0.5f, Int(a[2]) + 0.5f, 0f));
                    Tap(new Vector2(p.x, p.y));
                    break;
                case "drag":
                    Need(a, 4);
                    Drag(new Vector2(Float(a[1]), Float(a[2])), new Vector2(Float(a[3]), Float(a[4])), a.Length > 5 ? Float(a[5]) : 0f);
                    break;
                case "pinch":
                    Need(a, 1);
                    Pinch(Float(a[1]));
                    break;
                case "click":
                    Need(a, 1);
                    Click(string.Join(" ", a, 1, a.Length - 1));
                    break;
                case "scroll":
                    Need(a, 2);
                    Scroll(a[1], Float(a[2]));
                    break;
                case "dialog":
                    Need(a, 1);
                    Dialog(a[1]);
                    break;
                case "pause":
                    Player.Pause(true);
                    break;
                case "resume":
                    Player.Pause(false);
                    break;
                case "screen":
                    Console.Write(ScreenText());
                    break;
                case "quit":
                    return false;
                default:
                    throw new ArgumentException("unknown command " + command + " (frames, wait, tap, tile, drag, pinch, click, scroll, dialog, pause, resume, screen, quit)");
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException)
        {
            Console.WriteLine("[Host] error: " + e.Message);
        }
        return !Player.QuitRequested;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count && !Player.QuitRequested; i++)
        {
            Frame();
        }
    }

    /// <summary>Frames for that much game time, paced to real time so downloads and clock-based timers move along.</summary>
    public static void Wait(float seconds)
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        int count = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
        for (int i = 1; i <= count && !Player.QuitRequested; i++)
        {
            Frame();
            int ahead = (int)(i * FrameTime * 1000f - clock.ElapsedMilliseconds);
            if (ahead > 0)
            {
                System.Threading.Thread.Sleep(ahead);
            }
        }
    }

    private static void Frame()
    {
        IReadOnlyList<Vector2> fingers = Player.Fingers;
        Vector2 at = fingers.Count > 0 ? fingers[0] : new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        Player.PointerOverGui = IsOverGui(at);
        Player.Frame(FrameTime);
    }

    /// <summary>Mouse and one finger at the point, then a frame; a press or release also reaches the screen-wide colliders.</summary>
    private static void Press(Vector2 at, bool down)
    {
        bool changed = Input.GetMouseButton(0) != down;
        Player.SetMouse(at, down);
        Player.SetFingers(down ? new[] { at } : new Vector2[0]);
        Player.PointerOverGui = IsOverGui(at);
        if (changed && Scene.Current != null && !Player.PointerOverGui)
        {
            foreach (GameObject go in Scene.Current.MouseTargets)
            {
                if (go.activeInHierarchy)
                {
                    go.transform.SendMessage(down ? "OnMouseDown" : "OnMouseUp");
                }
            }
        }
        Frame();
    }

    /// <summary>Presses, releases, and runs the frame after the release, where the game ends the gesture.</summary>
    private static void Tap(Vector2 at)
    {
        Press(at, true);
        Press(at, false);
        Frame();
    }

    /// <summary>Presses and holds still for the hold time, moves in 10 frames, releases, and runs the frame after the release.</summary>
    private static void Drag(Vector2 from, Vector2 to, float hold)
    {
        Press(from, true);
        for (int i = (int)Math.Ceiling(hold / FrameTime - 1e-3); i > 0; i--)
        {
            Press(from, true);
        }
        for (int i = 1; i <= 10; i++)
        {
            Press(from + (to - from) * (i / 10f), true);
        }
        Press(to, false);
        Frame();
    }

    private static void Pinch(float factor)
    {
        if (factor <= 0f)
        {
            throw new ArgumentException("pinch factor must be above 0");
        }
        Vector2 c = new Vector2(Screen.width / 2f, Screen.height / 2f);
        float start = Screen.width / 8f;
        for (int i = 0; i <= 10; i++)
        {
            float d = start * Mathf.Lerp(1f, factor, i / 10f);
            Player.SetFingers(new Vector2(c.x - d, c.y), new Vector2(c.x + d, c.y));
            Frame();
        }
        Player.SetFingers();
        Frame();
    }

    private static void Click(string spec)
    {
        int hash = spec.LastIndexOf('#');
        int index = 0;
        string name = spec;
        if (hash > 0 && int.TryParse(spec.Substring(hash + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
        {
            name = spec.Substring(0, hash);
        }
        List<Button> found = new List<Button>();
        foreach (GameObject go in ActiveObjects())
        {
            Button b = go.GetComponent<Button>();
            if (b != null && (Name(go) == name || Name(go).TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9') == name))
            {
                found.Add(b);
            }
        }
        if (found.Count == 0)
        {
            foreach (GameObject go in ActiveObjects())
            {
                Button b = go.GetComponent<Button>();
                if (b != null && Labels(go).Contains(name))
                {
                    found.Add(b);
                }
            }
        }
        if (index < 0 || index >= found.Count)
        {
            throw new ArgumentException("no button " + spec + " on screen (" + found.Count + " named " + name + ")");
        }
        Button button = found[index];
        if (!button.isActiveAndEnabled || !button.interactable)
        {
            throw new ArgumentException("button " + spec + " is not interactable");
        }
        GameObject cover = Cover(button.gameObject);
        if (cover != null)
        {
            throw new ArgumentException("button " + spec + " is covered by " + Name(cover));
        }
        button.onClick.Invoke();
        Frame();
    }

    /// <summary>The topmost active raycast target drawn above the object (later in hierarchy order, not its child) whose area holds the object's area; null if none.</summary>
    private static GameObject Cover(GameObject target)
    {
        Rect? own = null;
        for (Transform t = target.transform; t != null && own == null; t = t.parent)
        {
            own = Area(t.gameObject);
        }
        Rect inner = own ?? Scene.FullScreen;
        List<GameObject> objects = ActiveObjects();
        GameObject cover = null;
        for (int i = objects.IndexOf(target) + 1; i < objects.Count; i++)
        {
            GameObject go = objects[i];
            Graphic graphic = go.GetComponent<Graphic>();
            Rect? area = Area(go);
            if (graphic != null && graphic.enabled && graphic.raycastTarget && area is Rect r && !Inside(go.transform, target.transform)
                && r.x <= inner.x && r.y <= inner.y && r.x + r.width >= inner.x + inner.width && r.y + r.height >= inner.y + inner.height)
            {
                cover = go;
            }
        }
        return cover;
    }

    private static bool Inside(Transform t, Transform parent)
    {
        while (t != null && t != parent)
        {
            t = t.parent;
        }
        return t != null;
    }

    /// <summary>The screen area of a UI object: as the scene records it, the whole screen for one spawned at the root, else unknown.</summary>
    private static Rect? Area(GameObject go)
    {
        foreach ((GameObject g, Rect area) in Scene.Current?.GuiAreas ?? new List<(GameObject, Rect)>())
        {
            if (g == go)
            {
                return area;
            }
        }
        return go.transform.parent == null && go.transform is RectTransform ? Scene.FullScreen : null;
    }

    private static void Dialog(string answer)
    {
        if (!Enum.TryParse(answer, false, out AndroidDialogResult result) || !Enum.IsDefined(typeof(AndroidDialogResult), result))
        {
            throw new ArgumentException("unknown answer " + answer + " (one of: " + string.Join(", ", Enum.GetNames(typeof(AndroidDialogResult))) + ")");
        }
        foreach (GameObject go in ActiveObjects())
        {
            AndroidRateUsPopUp popUp = go.GetComponent<AndroidRateUsPopUp>();
            if (popUp != null)
            {
                popUp.Answer(result);
                Frame();
                return;
            }
        }
        throw new ArgumentException("no dialog open");
    }

    private static void Scroll(string name, float y)
    {
        foreach (GameObject go in ActiveObjects())
        {
            ScrollRect scroll = go.GetComponent<ScrollRect>();
            if (scroll != null && scroll.isActiveAndEnabled && Name(go) == name)
            {
                scroll.verticalNormalizedPosition = Mathf.Clamp01(y);
                Frame();
                return;
            }
        }
        throw new ArgumentException("no scroll view " + name + " on screen");
    }

    private static bool IsOverGui(Vector2 at)
    {
        BuiltScene s = Scene.Current;
        Vector2 f = new Vector2(at.x / Screen.width, at.y / Screen.height);
        if (s != null)
        {
            foreach ((GameObject go, Rect area) in s.GuiAreas)
            {
                if (go != null && go.activeInHierarchy && f.x >= area.x && f.y >= area.y && f.x <= area.x + area.width && f.y <= area.y + area.height)
                {
                    return true;
                }
            }
        }
        foreach (GameObject go in UIRoots())
        {
            if (s == null || go != s.UI)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>The UI canvas and the popups spawned at the root (purchase loading/result, ad blocker).</summary>
    private static IEnumerable<GameObject> UIRoots()
    {
        BuiltScene s = Scene.Current;
        if (s != null && s.UI.activeInHierarchy)
        {
            yield return s.UI;
        }
        foreach (GameObject go in new List<GameObject>(Player.AllGameObjects))
        {
            if (go.transform.parent == null && go.activeInHierarchy && go.transform is RectTransform)
            {
                yield return go;
            }
        }
    }

    /// <summary>Active objects in hierarchy order (roots in creation order, children in sibling order).</summary>
    private static List<GameObject> ActiveObjects()
    {
        List<GameObject> list = new List<GameObject>();
        foreach (GameObject go in new List<GameObject>(Player.AllGameObjects))
        {
            if (go.transform.parent == null)
            {
                Collect(go.transform, list);
            }
        }
        return list;
    }

    private static void Collect(Transform t, List<GameObject> list)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        list.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++)
        {
            Collect(t.GetChild(i), list);
        }
    }

    private static string Name(GameObject go) => go.name.Replace("(Clone)", string.Empty).Trim();

    /// <summary>What a person sees: the active UI as an indented tree, then the picture's state.</summary>
    public static string ScreenText()
    {
        StringBuilder sb = new StringBuilder("Screen:\n");
        foreach (GameObject root in UIRoots())
        {
            Print(root.transform, 1, sb);
        }
        sb.Append("  World: ").Append(WorldText()).Append('\n');
        return sb.ToString();
    }

    private static void Print(Transform t, int depth, StringBuilder sb)
    {
        GameObject go = t.gameObject;
        if (!go.activeInHierarchy)
        {
            return;
        }
        List<Transform> folded = new List<Transform>();
        string text = Shown(go);
        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                string label = c.childCount == 0 && c.GetComponent<Button>() == null && c.gameObject.activeInHierarchy ? Shown(c.gameObject) : null;
                if (label != null)
                {
                    folded.Add(c);
                    text += label;
                }
            }
            text += button.interactable ? " (button)" : " (button, not interactable)";
        }
        if (text != null)
        {
            sb.Append(' ', depth * 2).Append(Name(go)).Append(text).Append('\n');
        }
        for (int i = 0; i < t.childCount; i++)
        {
            if (!folded.Contains(t.GetChild(i)))
            {
                Print(t.GetChild(i), text != null ? depth + 1 : depth, sb);
            }
        }
    }

    /// <summary>" [sprite]" for a visible image and " "text"" for a text; null when the object shows nothing.</summary>
    private static string Shown(GameObject go)
    {
        string result = null;
        Image image = go.GetComponent<Image>();
        if (image != null && image.enabled && image.color.a > 0f)
        {
            Color c = image.color;
            string tint = c.a >= 1f && (c.r < 1f || c.g < 1f || c.b < 1f)
                ? string.Format(" #{0:X2}{1:X2}{2:X2}", (int)Math.Round(c.r * 255f), (int)Math.Round(c.g * 255f), (int)Math.Round(c.b * 255f)) : string.Empty;
            result = " [" + (image.sprite != null && image.sprite.name.Length > 0 ? image.sprite.name : "image") + tint + "]";
        }
        string text = go.GetComponent<TextMeshProUGUI>()?.text ?? go.GetComponent<Text>()?.text;
        text = text == null ? string.Empty : Regex.Replace(text, "<[^>]*>", string.Empty).Replace("\r", string.Empty).Replace("\n", " / ").Trim();
        if (text.Length > 0)
        {
            result += " \"" + text + "\"";
        }
        return result;
    }

    private static List<string> Labels(GameObject go)
    {
        List<string> labels = new List<string>();
        foreach (TextMeshProUGUI t in go.GetComponentsInChildren<TextMeshProUGUI>())
        {
            labels.Add(t.text);
        }
        foreach (Text t in go.GetComponentsInChildren<Text>())
        {
            labels.Add(t.text);
        }
        return labels;
    }

    private static string WorldText()
    {
        BuiltScene s = Scene.Current;
        if (s == null || !s.UIGameplay.gameObject.activeInHierarchy)
        {
            return "no picture open";
        }
        StringBuilder sb = new StringBuilder("picture");
        if (typeof(GameDirector).GetField("currentArt", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(s.Director) is IArtInfo info)
        {
            sb.Append(' ').Append(info.ID);
        }
        sb.Append(" open, mode ").Append(GameDirector.CurrentGameMode);
        bool normal = GameDirector.CurrentGameMode == GameMode.Normal;
        if (normal)
        {
            sb.Append(", ").Append(s.ArtTexture.GetCorrectPixels()).Append('/').Append(s.ArtTexture.GetAllPixels()).Append(" pixels correct");
        }
        object picture = normal ? s.ArtTexture : s.SandboxTexture;
        CustomTexture2D t = (CustomTexture2D)picture.GetType().GetField(normal ? "texture" : "textureAdapter", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(picture);
        int painted = 0;
        for (int y = 0; y < t.Height; y++)
        {
            for (int x = 0; x < t.Width; x++)
            {
                Color pixel = t[x, y];
                painted += (normal ? pixel.b.AsColor0_255().GetBit(128) && pixel.g.AsColor0_255() != 0 : pixel.a > 0) ? 1 : 0;
            }
        }
        sb.Append(", ").Append(painted).Append(" painted");
        Camera c = s.GameCamera;
        sb.Append(string.Format(CultureInfo.InvariantCulture, ", camera ({0:0.#}, {1:0.#}) zoom {2:0.#}", c.transform.position.x, c.transform.position.y, c.orthographicSize));
        return sb.ToString();
    }

    private static void Need(string[] a, int count)
    {
        if (a.Length - 1 < count)
        {
            throw new ArgumentException(a[0] + " needs " + count + " argument" + (count > 1 ? "s" : string.Empty));
        }
    }

    private static int Int(string s) => int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);

    private static float Float(string s) => float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
}
