// The start program: plays the host for the game's scripts. It builds the scenes (Scenes.cs), runs
// frames, takes a player's commands from standard input and prints what the screen shows.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The last touch or drag point. A release reuses it, so a release before any touch ends at
    /// (0,0).
    /// </summary>
    static Vector2 finger;
    const string Commands = "Commands: wait S, key, click X Y, rightclick X Y, touch X Y, drag X Y, release, call OBJECT.METHOD [ARG], set OBJECT VALUE";

    /// <summary>Arguments: the save folder (default: save), --screen=WIDTHxHEIGHT, --debug (a debug spawner in Game).</summary>
    public static void Main(string[] args)
    {
        // The first argument not starting with "--" names the save folder, made absolute. With
        // none, "save" is used.
        Application.persistentDataPath = Path.GetFullPath(args.FirstOrDefault(a => !a.StartsWith("--")) ?? "save");
        // Substring(9) drops "--screen=", so "--screen=800x600" gives ["800","600"]. A bad number
        // throws out of Main uncaught.
        var screen = args.FirstOrDefault(a => a.StartsWith("--screen="))?.Substring(9).Split('x');
        if (screen != null) (Screen.width, Screen.height) = (int.Parse(screen[0]), int.Parse(screen[1]));
        Scenes.Register(args.Contains("--debug"));
        Play(Console.In);
        // Application.Quit is called only if the scripts have not already quit.
        if (!Host.quit) Application.Quit();
    }

    /// <summary>Starts the game and plays the commands.</summary>
    public static void Play(TextReader commands)
    {
        // The save folder must exist before the first scene starts.
        Directory.CreateDirectory(Application.persistentDataPath);
        Host.Start("LoadingStartUp");
        Show();
        Run(commands);
    }

    /// <summary>Plays the commands, one a line, until Quit or the end of input, printing the screen after each.
    /// A command that is unknown or short of its numbers prints the commands line instead.</summary>
    public static void Run(TextReader commands)
    {
        string line;
        while (!Host.quit && (line = commands.ReadLine()) != null)
        {
            // Text after '#' is a remark, so "wait 1 # pause" becomes "wait 1". A line that is
            // only a remark is skipped.
            line = line.Split('#')[0].Trim();
            if (line == "") continue;
            Console.WriteLine("> " + line);
            // The scene is noted here so that a change caused by the command can be detected.
            var scene = Host.scene;
            try
            {
                Do(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e) when (e is IndexOutOfRangeException or FormatException)
            {
                Console.WriteLine(Commands);
            }
            // A new scene shows once its scripts have started.
            if (Host.scene != scene) Host.Frame();
            Show();
        }
    }

    static void Do(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                // A wait runs seconds times targetFrameRate frames, rounded. At 30 fps, "wait 2"
                // runs 60 frames. It stops early on quit and skips the extra frame at the end.
                for (var i = Math.Round(Number(words[1]) * Application.targetFrameRate); i > 0 && !Host.quit; i--) Host.Frame();
                return;
            case "key":
                Host.Key();
                break;
            case "click":
            case "rightclick":
                Host.Click(new Vector2(Number(words[1]), Number(words[2])), words[0] == "click" ? 0 : 1);
                break;
            case "touch":
            case "drag":
                finger = new Vector2(Number(words[1]), Number(words[2]));
                Host.Touch(words[0] == "touch" ? TouchPhase.Began : TouchPhase.Moved, finger);
                break;
            case "release":
                Host.Touch(TouchPhase.Ended, finger);
                break;
            case "call":
                // The rest of the words are rejoined with single spaces. With none, the argument
                // is null, so parameters fall back to their defaults.
                Call(words[1], words.Length > 2 ? string.Join(' ', words.Skip(2)) : null);
                break;
            case "set":
                Set(words[1], string.Join(' ', words.Skip(2)));
                break;
            default:
                Console.WriteLine(Commands);
                return;
        }
        // Each command except wait and an unknown one runs one frame, so its input takes effect
        // before the screen prints.
        Host.Frame();
    }

    /// <summary>A UI event: the public method of the script on the active object that has it.</summary>
    static void Call(string target, string argument)
    {
        // The target splits at its last dot, so "Canvas.StartNewGame" gives the object "Canvas"
        // and the method "StartNewGame".
        var dot = target.LastIndexOf('.');
        var go = GameObject.Find(target.Substring(0, Math.Max(dot, 0)));
        foreach (var script in go ? go.GetComponents<MonoBehaviour>() : new MonoBehaviour[0])
        {
            // Scripts are tried in component order. The first one with a public method of that
            // name and at most one parameter wins.
            var method = script.GetType().GetMethods().FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length <= 1);
            if (method == null) continue;
            var parameters = method.GetParameters();
            // For a method with no parameters, a given argument is ignored.
            var arguments = parameters.Select(p => argument == null ? p.DefaultValue : Convert(argument, p.ParameterType)).ToArray();
            try
            {
                Print(method.Invoke(script, arguments));
            }
            catch (TargetInvocationException e)
            {
                // A failure inside the called method goes to standard error. Run goes on, and no
                // "nothing answers" line is printed.
                Console.Error.WriteLine(target + ": " + e.InnerException);
            }
            return;
        }
        Console.WriteLine("Nothing on screen answers " + target);
    }

    /// <summary>
    /// A TextAsset parameter takes the argument as a file path and loads that file's text. Other
    /// types convert with the invariant culture, so "0.5" reads as one half.
    /// </summary>
    static object Convert(string value, Type type) =>
        type == typeof(TextAsset) ? new TextAsset(File.ReadAllText(value)) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

    static void Print(object result)
    {
        // A dictionary prints one "key: value" line per entry, with string arrays joined by
        // spaces.
        if (result is IDictionary entries)
            foreach (DictionaryEntry entry in entries)
                Console.WriteLine(entry.Key + ": " + (entry.Value is string[] items ? string.Join(" ", items) : entry.Value));
        else if (result != null) Console.WriteLine(result);
    }

    /// <summary>The player sets a toggle, slider, dropdown or text field, and the control tells its script.</summary>
    static void Set(string name, string value)
    {
        var go = GameObject.Find(name);
        if (!go)
        {
            Console.WriteLine("Nothing on screen is called " + name);
            return;
        }
        // Only the first control found is set, checked in the order toggle, slider, dropdown,
        // text.
        if (go.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = bool.Parse(value);
        else if (go.GetComponent<Slider>() is Slider slider) slider.value = Number(value);
        else if (go.GetComponent<Dropdown>() is Dropdown dropdown) dropdown.value = int.Parse(value);
        else if (go.GetComponent<Text>() is Text text) text.text = value;
        // Setting the field fires no event, so the callback stored for this object in
        // Scenes.changes is run by hand. Objects without one just keep the new value.
        if (Scenes.changes.TryGetValue(go, out var change)) change();
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
    /// <summary>
    /// Prints at most two decimals: 2 gives "2", 1.5 gives "1.5", and 0.333 gives "0.33".
    /// </summary>
    static string Number(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

    /// <summary>The scene's name, then a line for each active object that shows or plays something.</summary>
    public static void Show()
    {
        Console.WriteLine("== " + Host.scene);
        foreach (var go in Host.Live())
        {
            // Components with no description give null and are dropped, and an object with none is
            // not printed.
            var shown = go.GetComponents<Component>().Select(Describe).Where(d => d != null).ToList();
            if (shown.Count > 0) Console.WriteLine(go.name + ": " + string.Join(", ", shown));
        }
    }

    /// <summary>
    /// The first matching arm decides. A disabled or empty Text falls through to null and prints
    /// nothing.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        Text text when text.enabled && text.text != "" => text.text + Tint(text.color),
        Image image when image.type == Image.Type.Filled => "fill " + Number(image.fillAmount),
        Button => "button",
        Toggle toggle => toggle.isOn ? "on" : "off",
        Slider slider => Number(slider.value),
        Dropdown dropdown => "option " + dropdown.value,
        SpriteRenderer look when look.enabled && look.sprite => At(c.transform) + Tint(look.color),
        AudioSource sound when sound.isPlaying && sound.clip => "plays " + sound.clip.name + " at " + Number(sound.volume),
        Camera cam => At(c.transform) + " view " + Number(cam.rect.x) + "," + Number(cam.rect.y) + " " + Number(cam.rect.width) + "x" + Number(cam.rect.height),
        _ => null
    };

    static string At(Transform t) => "at " + Number(t.position.x) + "," + Number(t.position.y);

    /// <summary>
    /// White adds nothing. Any other colour prints its red, green and blue times 255, rounded, as
    /// hex, so (1,0,0) gives " tinted #FF0000". Alpha is not shown.
    /// </summary>
    static string Tint(Color color) =>
        color.r == 1 && color.g == 1 && color.b == 1 ? "" : " tinted #" + string.Concat(new[] { color.r, color.g, color.b }.Select(c => ((int)Math.Round(c * 255)).ToString("X2")));
}
