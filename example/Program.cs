// The host: does Unity's part for the game. It registers the scenes (built in code, Scenes.cs),
// loads scene 0, runs frames of 1/60 s and feeds the input script's commands, one a line:
// "<seconds> <command>" (press, axis, key, touch, click, show); "#" starts a comment.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = "data", steam = null, script = null;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                // Each flag reads the next argument as its value through args[++i]. A flag given
                // as the last argument therefore reads past the end and throws
                // IndexOutOfRangeException.
                case "--data": data = args[++i]; break;
                case "--steam": steam = args[++i]; break;
                case "--user": Steamworks.SteamAPI.UserName = args[++i]; break;
                case "--seed": UnityEngine.Random.InitState(int.Parse(args[++i])); break;
                // Any other argument is taken as the script path, and the last one given wins.
                // With none, the script is read from standard input.
                default: script = args[i]; break;
            }
        }
        Directory.CreateDirectory(data);
        Application.persistentDataPath = Path.GetFullPath(data);
        // Leaderboards and achievements go to the data folder unless --steam names another folder,
        // so runs with separate data folders can still share one store.
        Steamworks.SteamAPI.StoreFolder = Path.GetFullPath(steam ?? data);

        var commands = new List<(double time, string[] words)>();
        foreach (var raw in (script == null ? Console.In.ReadToEnd() : File.ReadAllText(script)).Split('\n'))
        {
            // Text after the first '#' is dropped and the rest is split on whitespace. A line
            // needs a time and at least one more word, so blank lines and bare times are skipped.
            // A malformed time makes double.Parse throw.
            var words = raw.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length >= 2) commands.Add((double.Parse(words[0], CultureInfo.InvariantCulture), words.Skip(1).ToArray()));
        }
        // The run ends one second after the latest command, or after one second when the script
        // has no commands.
        double end = (commands.Count == 0 ? 0 : commands.Max(c => c.time)) + 1;

        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        const float dt = 1 / 60f;
        int next = 0;
        // OrderBy is stable, so commands with the same time run in their script order.
        commands = commands.OrderBy(c => c.time).ToList();
        while (Engine.RealTime < end && !Engine.quit)
        {
            // A command runs before the step of the first frame whose RealTime is at least its
            // time minus half a frame, so it lands on the nearest frame. For example, a command at
            // 0.5 s runs once RealTime reaches 0.5 − 1/120 ≈ 0.4917.
            for (; next < commands.Count && commands[next].time <= Engine.RealTime + dt / 2; next++) Run(commands[next].words);
            Engine.Step(dt);
            Input.EndFrame();
        }
        return 0;
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "press": Input.Press(string.Join(" ", w.Skip(1))); break;
            case "axis": Input.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)); break;
            case "key": Input.PressKey(Enum.Parse<KeyCode>(w[1]), w.Skip(2).Select(Enum.Parse<KeyCode>)); break;
            case "touch": Input.Touch(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)); break;
            case "click":
                // Every word between the command and the last word forms the object name, which
                // may contain spaces, and the last word is the message. For example, 'click
                // restart button Go' sends Go to 'restart button'.
                var name = string.Join(" ", w[1..^1]);
                var target = GameObject.Find(name);
                if (target) target.SendMessage(w[^1]); else Engine.output($"[{Engine.RealTime:F2}] ERROR click: no active object {name}");
                break;
            case "show": Show(); break;
            default: Engine.output($"[{Engine.RealTime:F2}] ERROR unknown command {w[0]}"); break;
        }
    }

    // The screen in words: the scene, each active text (with its colour when not white) and image.
    static void Show()
    {
        Engine.output($"== show [{Engine.RealTime:F2}] scene {Engine.sceneName} ({Screen.width}x{Screen.height}, fullscreen {(Screen.fullScreen ? "on" : "off")})");
        foreach (var go in Engine.Objects.ToList())
        {
            if (Hidden(go)) continue;
            foreach (var t in go.GetComponents<Text>().Where(t => t.text != "" && t.color.a > 0))
                Engine.output($"  {go.name}: {t.text.Replace("\n", " / ")}{Name(t.color)}");
            foreach (var t in go.GetComponents<TextMesh>().Where(t => t.text != "" && t.color.a > 0))
                Engine.output($"  {go.name}: {t.text.Replace("\n", " / ")}");
            // The fill is printed only when the image is not full, rounded to a percent. For
            // example, a fillAmount of 0.456 prints 46%.
            foreach (var i in go.GetComponents<Image>().Where(i => i.sprite && i.color.a > 0))
                Engine.output($"  {go.name}: {i.sprite.name}{(i.fillAmount == 1 ? "" : $" {Mathf.RoundToInt(i.fillAmount * 100)}%")}{Name(i.color)}");
        }
    }

    // Under a faded-out canvas group.
    static bool Hidden(GameObject go)
    {
        // Walks from the object up to the scene root, so a zero-alpha CanvasGroup on any ancestor
        // hides the object.
        for (var t = go.transform; t; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is CanvasGroup g && g.alpha == 0) return true;
        return false;
    }

    // " (yellow)" for a colour near a named one, " (#rrggbb)" for another, nothing for white.
    static string Name(Color c)
    {
        var named = new Dictionary<string, Color> { [""] = Color.white, ["yellow"] = Color.yellow, ["cyan"] = Color.cyan, ["grey"] = Color.grey, ["black"] = Color.black, ["green"] = Color.green, ["magenta"] = Color.magenta };
        var near = named.OrderBy(n => Math.Abs(n.Value.r - c.r) + Math.Abs(n.Value.g - c.g) + Math.Abs(n.Value.b - c.b)).First();
        // The nearest named colour is picked by summed RGB difference, with alpha ignored, and is
        // used only when that sum is under 0.3. For example, (0.5, 0.2, 0.1) is nearest to grey at
        // 0.7, so it prints #7f3319, with each channel scaled by 255 and truncated.
        var name = Math.Abs(near.Value.r - c.r) + Math.Abs(near.Value.g - c.g) + Math.Abs(near.Value.b - c.b) < 0.3f ? near.Key : $"#{(int)(c.r * 255):x2}{(int)(c.g * 255):x2}{(int)(c.b * 255):x2}";
        return name == "" ? "" : " (" + name + ")";
    }
}
