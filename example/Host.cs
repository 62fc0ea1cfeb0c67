/*
 * Drives the game from a console. Start reads the options, sets the screen size and data paths,
 * installs Scenes.Build as the engine's scene builder, then loads and settles the first scene. Run
 * turns each typed line into simulated mouse or key input, sent messages, reflection reads and
 * writes, or a scene change. Most commands end in Settle, so any scene load they trigger has
 * started before the next line. Objects are resolved by path suffix, and component types by simple
 * name.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: builds the scenes, runs the frame loop and carries out typed commands.
/// </summary>
public static class Host
{
    /// <summary>
    /// Invariant culture keeps '.' as the decimal point for parsed points and waits, and for
    /// printed floats.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Start(params string[] args)
    {
        // The default data root is .drawline in the user's home folder; --data replaces it, and
        // persistent and Assets become its subfolders below.
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".drawline");
        string scene = "Main";
        Engine.Reset();
        Scenes.screenshots = false;
        Screen.width = 1080;
        Screen.height = 1920;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                // Options that take a value consume the next argument with ++i; a missing value
                // throws IndexOutOfRangeException, which Start does not catch.
                case "--data": data = args[++i]; break;
                case "--scene": scene = args[++i]; break;
                case "--screenshots": Scenes.screenshots = true; break;
                case "--screen":
                    string[] size = args[++i].Split('x');
                    Screen.width = int.Parse(size[0]);
                    Screen.height = int.Parse(size[1]);
                    break;
                default: throw new ArgumentException("unknown option " + args[i]);
            }
        }
        Application.persistentDataPath = Path.GetFullPath(Path.Combine(data, "persistent"));
        Application.dataPath = Path.GetFullPath(Path.Combine(data, "Assets"));
        Engine.sceneBuilder = Scenes.Build;
        Engine.LoadScene(scene);
        Settle();
        // Runs the level previews through to the end when the helper is in the scene.
        for (int frames = 0; Scenes.screenshots && Object.FindObjectOfType<ScreenShotHelper>() != null
            && ScreenShotHelper.level <= ScreenShotHelper.lastLevel && frames < 60 * 60 * 2; frames++) Engine.Frame();
        // The preview loop above is capped at 7200 frames, two minutes at 60 per second; this
        // Settle lets a scene load begun on its last frame start.
        Settle();
    }

    /// <summary>Runs a frame, and more while a scene has just loaded, so the new scene has started.</summary>
    static void Settle()
    {
        // Compares the engine's scene-load count before and after each frame; while a frame
        // changed it, another frame runs. A scene that loads another scene on every frame keeps
        // this looping.
        int loads;
        do
        {
            loads = Engine.sceneLoads;
            Engine.Frame();
        } while (loads != Engine.sceneLoads);
    }

    public static void Run(string line)
    {
        // Empty entries are dropped, so repeated spaces never make empty words; rest rejoins the
        // words after the command with single spaces, so names containing spaces still match.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = string.Join(" ", words.Skip(1));
        try
        {
            switch (words[0])
            {
                case "show": Show(); break;
                case "click": Click(Find(rest)); break;
                case "draw": Draw(words.Skip(1).Select(ParsePoint).ToArray()); break;
                // "key space 10" holds the key for 10 frames, then releases it; the key name is
                // parsed ignoring case, and no Settle follows.
                case "key":
                    KeyCode key = Enum.Parse<KeyCode>(words[1], true);
                    Input.SetKey(key, true);
                    for (int i = 0; i < int.Parse(words[2]); i++) Engine.Frame();
                    Input.SetKey(key, false);
                    break;
                case "contact":
                    // Each object gets OnCollisionEnter2D with a Collision2D naming the other one.
                    GameObject a = Find(words[1]), b = Find(words[2]);
                    Engine.SendToObject(a, "OnCollisionEnter2D", new Collision2D(b));
                    Engine.SendToObject(b, "OnCollisionEnter2D", new Collision2D(a));
                    Settle();
                    break;
                case "offscreen":
                    // Character answers OnBecameInvisible by failing the level.
                    Engine.SendToObject(Find(rest), "OnBecameInvisible");
                    Settle();
                    break;
                case "wait":
                    // "wait 1.5" rounds 1.5 * 60 to 90 and runs 90 Settles, each of at least one
                    // frame.
                    for (int i = 0; i < Math.Round(float.Parse(words[1], Inv) * 60); i++) Settle();
                    break;
                case "inspect": Inspect(Find(rest)); break;
                case "set": Set(Find(words[1]), words[2], string.Join(" ", words.Skip(3))); Settle(); break;
                case "add": Find(words[1]).AddComponent(FindType(words[2])); Settle(); break;
                case "edit":
                    Scenes.editLevel = int.Parse(words[1]);
                    // The player flags switch to editor mode before the edit scene loads, and no
                    // command here switches them back.
                    Application.isPlaying = false;
                    Application.isEditor = true;
                    Engine.LoadScene("edit");
                    Engine.Frame();
                    break;
                // Program's read loop stops once Application.quitRequested is set.
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("unknown command " + words[0]); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            // Only argument, index and format errors are reported here, so a bad line leaves the
            // read loop running; any other exception propagates out of Run.
            Console.WriteLine("error: " + e.Message);
        }
    }

    /// <summary>
    /// "1.5,-2" gives (1.5, -2, 0); text without a comma throws IndexOutOfRangeException, and any
    /// extra parts are ignored.
    /// </summary>
    static Vector3 ParsePoint(string text)
    {
        string[] xy = text.Split(',');
        return new Vector3(float.Parse(xy[0], Inv), float.Parse(xy[1], Inv));
    }

    /// <summary>
    /// Presses the mouse at its current position for one frame. It then calls the target's Button
    /// listeners and every IPointerClickHandler on the target itself, not on its parents. Finally
    /// it releases the mouse and settles. pointerOverUI stays set until after that Settle.
    /// </summary>
    static void Click(GameObject target)
    {
        EventSystem.pointerOverUI = true;
        Input.SetMouse(Input.mousePosition, true);
        Engine.Frame();
        Button button = target.GetComponent<Button>();
        if (button != null) button.onClick.Invoke();
        foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
            handler.OnPointerClick(new PointerEventData(EventSystem.current) { pointerPress = target });
        Input.SetMouse(Input.mousePosition, false);
        Settle();
        EventSystem.pointerOverUI = false;
    }

    /// <summary>
    /// Holds the mouse down on each point in turn, one frame per point, then releases at the last
    /// point and settles; three points give three held frames.
    /// </summary>
    static void Draw(Vector3[] points)
    {
        for (int i = 0; i < points.Length; i++)
        {
            Input.SetMouse(points[i], true);
            Engine.Frame();
        }
        Input.SetMouse(points.Last(), false);
        Settle();
    }

    static GameObject[] Objects() => Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().ToArray();

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>An active object by name or by the end of its '/'-path; "#N" picks the N-th match.</summary>
    static GameObject Find(string path)
    {
        string[] parts = path.Split('#');
        int nth = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        // Prefixing "/" on both sides makes the match whole-name: "Button" matches .../Button but
        // not .../StartButton, and "Frame/Button#2" takes the second such match in Objects order.
        GameObject found = Objects().Where(go => ("/" + PathOf(go.transform)).EndsWith("/" + parts[0])).Skip(nth - 1).FirstOrDefault();
        return found ?? throw new ArgumentException("no active object " + path);
    }

    static void Show()
    {
        Console.WriteLine("scene " + Engine.sceneName);
        foreach (GameObject go in Objects())
        {
            string path = PathOf(go.transform);
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is Button) Console.WriteLine("button " + path);
                if (c is Text text) Console.WriteLine("text " + path + ": " + text.text);
                if (c is Image image) Console.WriteLine("image " + path + ": " + Format(image.sprite));
                if (c is Slider slider) Console.WriteLine("slider " + path + ": " + Format(slider.value));
                if (c is ScrollRect scroll) Console.WriteLine("scroll " + path + ": " + scroll.content.anchoredPosition + " " + scroll.normalizedPosition);
            }
        }
    }

    /// <summary>
    /// Prints every component's public instance fields except those declared on Behaviour. Public
    /// properties are added only for engine types, and only those declared on Component subclasses
    /// other than Behaviour, so game scripts show fields alone.
    /// </summary>
    static void Inspect(GameObject go)
    {
        Console.WriteLine(PathOf(go.transform) + (go.activeSelf ? " (active)" : " (inactive)"));
        foreach (Component c in go.GetComponents<Component>())
        {
            Type type = c.GetType();
            var fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.DeclaringType != typeof(Behaviour))
                .Select(f => f.Name + "=" + Format(f.GetValue(c)));
            var properties = type.Assembly != typeof(Object).Assembly ? Enumerable.Empty<string>()
                : type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.DeclaringType.IsSubclassOf(typeof(Component)) && p.DeclaringType != typeof(Behaviour))
                    .Select(p => p.Name + "=" + Format(p.GetValue(c)));
            string disabled = c is Behaviour b && !b.enabled ? " (disabled)" : "";
            Console.WriteLine("  " + type.Name + disabled + " " + string.Join(" ", fields.Concat(properties)));
        }
    }

    /// <summary>
    /// Case order matters: Mesh and Sprite come before the general Object case, which compares with
    /// == so an object the engine counts as null still prints "null". Floats print up to three
    /// decimals, such as 0.333 for 1/3, and lists format each item recursively.
    /// </summary>
    static string Format(object value)
    {
        switch (value)
        {
            case null: return "null";
            case Mesh mesh: return "Mesh(" + mesh.vertices.Length + " vertices, " + mesh.triangles.Length / 3 + " triangles)";
            case Sprite sprite: return sprite.name + " " + sprite.texture.width + "x" + sprite.texture.height;
            case Object o: return o == null ? "null" : o.name;
            case float f: return f.ToString("0.###", Inv);
            case string text: return "\"" + text + "\"";
            case IList list: return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
            default: return Convert.ToString(value, Inv);
        }
    }

    /// <summary>
    /// Searches the game assembly before the engine assembly and takes the first Component type
    /// with a matching simple name, so a game type shadows an engine type of the same name.
    /// </summary>
    static Type FindType(string name) =>
        new[] { typeof(GameController).Assembly, typeof(Object).Assembly }.SelectMany(a => a.GetTypes())
            .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t)) ?? throw new ArgumentException("no component " + name);

    /// <summary>Sets Component.field (or property) to a value parsed by its type; an Object field gets a blank placeholder.</summary>
    static void Set(GameObject go, string member, string text)
    {
        string[] parts = member.Split('.');
        Component c = go.GetComponent(FindType(parts[0])) ?? throw new ArgumentException("no " + parts[0] + " on " + go.name);
        FieldInfo field = c.GetType().GetField(parts[1]);
        PropertyInfo property = c.GetType().GetProperty(parts[1]);
        // The member's type picks the parser. "null" clears it, enums parse ignoring case, vectors
        // use ParsePoint, Sprite gets Scenes.Blank named by the text, and anything else goes
        // through Convert.ChangeType, e.g. "3" to int or "true" to bool.
        Type type = field?.FieldType ?? property?.PropertyType ?? throw new ArgumentException("no member " + member);
        object value;
        if (text == "null") value = null;
        else if (type.IsEnum) value = Enum.Parse(type, text, true);
        else if (type == typeof(Vector2) || type == typeof(Vector3)) value = type == typeof(Vector2) ? (Vector2)ParsePoint(text) : (object)ParsePoint(text);
        else if (type == typeof(Sprite)) value = Scenes.Blank(text);
        else value = Convert.ChangeType(text, type, Inv);
        if (field != null) field.SetValue(c, value); else property.SetValue(c, value);
    }
}
