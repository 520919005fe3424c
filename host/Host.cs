// The host: does Unity's part for the game's scripts. It builds the five scenes (Scenes.cs), starts on MainMenu,
// reads typed commands, one a line, runs the frames they take and prints the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityStandIn;

public static class Host
{
    const string Usage = "commands: click Class.method [n] | key K | hold K | release K | wait s | ad finished|skipped|failed|none";

    static void Main()
    {
        Console.WriteLine(Start());
        Console.WriteLine(Usage);
        string line;
        // The loop ends at end of input or once a script asks to quit; the screen of the command
        // that quit is still printed, headed "the game quit".
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            Console.WriteLine(Run(line));
    }

    /// <summary>A clean engine with the five scenes, on MainMenu; returns the screen.</summary>
    public static string Start()
    {
        // Reset comes first, so nothing from an earlier start leaks into this one.
        Engine.Reset();
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("MainMenu");
        // The load itself happens in this frame, which builds MainMenu and sends Awake, then Start
        // and Update.
        Engine.Frame();
        return Screen();
    }

    /// <summary>Carries out one typed command and returns the screen after it.</summary>
    public static string Run(string line)
    {
        // A blank line gives no words, so FirstOrDefault is null and only the screen is returned.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "click":
                    // Each following word must be an int and becomes one argument, so "click
                    // LevelSelect.ClickEnemyButton 2" calls ClickEnemyButton(2). A missing target,
                    // a non-number or a wrong count ends in the catch below.
                    Click(words[1], words.Skip(2).Select(int.Parse).Cast<object>().ToArray());
                    Engine.Frame();
                    break;
                case "key":
                    Engine.KeyDown(Enum.Parse<KeyCode>(words[1], true));
                    Engine.Frame();
                    Engine.KeyUp(Enum.Parse<KeyCode>(words[1], true));
                    Engine.Frame();
                    break;
                case "hold":
                    Engine.KeyDown(Enum.Parse<KeyCode>(words[1], true));
                    Engine.Frame();
                    break;
                case "release":
                    Engine.KeyUp(Enum.Parse<KeyCode>(words[1], true));
                    Engine.Frame();
                    break;
                case "wait":
                    // Seconds become whole frames by dividing by the frame time and rounding: at a
                    // Time.deltaTime of 0.05, "wait 1.2" would be 24 frames.
                    var frames = Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime);
                    for (var i = 0; i < frames && !Engine.QuitRequested; i++)
                        Engine.Frame();
                    break;
                case "ad":
                    // "none" means no ad is ready; the frame lets scripts that check for a ready
                    // ad react to the change.
                    Advertisement.nextAd = words[1] == "none" ? null : Enum.Parse<ShowResult>(words[1], true);
                    Engine.Frame();
                    break;
                default:
                    return Usage;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException
            || e is System.Reflection.TargetParameterCountException)
        {
            return "cannot do \"" + line + "\": " + e.Message + "\n" + Usage;
        }
        return Screen();
    }

    // The buy buttons, whose On Click a click reaches only while they are shown and on, as in Unity.
    static readonly Dictionary<string, string> BuyButtons = new Dictionary<string, string>
    {
        ["LevelSelect.unblockCharacter"] = "btnComprarPersonaje",
        ["StageSelect.comprarStage"] = "btnComprarPersonaje",
    };

    /// <summary>What a button's On Click does: calls that public method of that script's component in the scene.</summary>
    static void Click(string target, object[] arguments)
    {
        // A buy click passes only if a Button of that name is active in the hierarchy and
        // interactable.
        if (BuyButtons.TryGetValue(target, out var buttonName)
            && !UnityEngine.Object.FindSceneObjectsOfType(typeof(Button)).Cast<Button>().Any(b => b.gameObject.name == buttonName && b.interactable && b.gameObject.activeInHierarchy))
            throw new ArgumentException(buttonName + " is not shown or is off");
        var names = target.Split('.');
        // The type is found by its bare name in the assembly that holds DGlobal, and the first
        // such component in the scene takes the call.
        var type = typeof(DGlobal).Assembly.GetType(names[0]) ?? throw new ArgumentException("no script " + names[0]);
        var component = UnityEngine.Object.FindSceneObjectsOfType(type).FirstOrDefault()
            ?? throw new ArgumentException("no " + names[0] + " in the scene");
        var method = type.GetMethod(names.Last()) ?? throw new ArgumentException("no public method " + target);
        try
        {
            method.Invoke(component, arguments);
        }
        catch (System.Reflection.TargetInvocationException e)
        {
            // An exception thrown by the script itself is logged instead of ending the command, so
            // Run still runs its frame.
            Debug.LogError(e.InnerException);
        }
    }

    /// <summary>The scene's name, each active object that shows something, and the lines logged since the last call.</summary>
    public static string Screen()
    {
        var lines = new List<string> { "== " + (Engine.QuitRequested ? "the game quit" : Engine.SceneName) + " ==" };
        foreach (var root in Engine.Objects.Where(o => o.transform.parent == null))
            Show(root.transform, "", lines);
        lines.Add("--");
        // Equal lines in a row appear once with a count: "a", "a", "b" gives "a (x2)" then "b".
        // Clearing afterwards makes each screen show only the lines logged since the last one.
        for (int i = 0, count; i < Engine.Lines.Count; i += count)
        {
            for (count = 1; i + count < Engine.Lines.Count && Engine.Lines[i + count] == Engine.Lines[i]; count++) { }
            lines.Add(Engine.Lines[i] + (count > 1 ? " (x" + count + ")" : ""));
        }
        Engine.Lines.Clear();
        return string.Join("\n", lines);
    }

    /// <summary>
    /// Children are rendered first, two spaces deeper, so a parent is listed ahead of them only
    /// when it or something under it shows anything; an inactive object hides its whole subtree.
    /// </summary>
    static void Show(Transform transform, string indent, List<string> lines)
    {
        if (!transform.gameObject.activeInHierarchy)
            return;
        var inside = new List<string>();
        foreach (Transform child in transform)
            Show(child, indent + "  ", inside);
        var shown = transform.gameObject.GetComponents<Component>().Select(Shows).Where(s => s != null).ToList();
        if (shown.Count > 0 || inside.Count > 0)
            lines.Add(indent + transform.gameObject.name + (shown.Count > 0 ? ": " + string.Join(" ", shown) : ""));
        lines.AddRange(inside);
    }

    /// <summary>
    /// A disabled Text or Image falls through to null and is not shown, while a SpriteRenderer or
    /// Button is shown whatever its enabled flag. An Image adds its rect width when that width is
    /// positive, as in "[barraVida] width 250".
    /// </summary>
    static string Shows(Component component) => component switch
    {
        Text text when text.enabled => "\"" + text.text + "\"",
        Image image when image.enabled => "[" + image.sprite?.name + "]" + (image.rectTransform.rect.width > 0 ? " width " + image.rectTransform.rect.width : ""),
        SpriteRenderer renderer => "[" + renderer.sprite?.name + "]",
        Button button => button.interactable ? "(button)" : "(button, off)",
        _ => null,
    };
}
