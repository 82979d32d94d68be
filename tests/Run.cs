using System.Diagnostics;

// Starts the game as the README does (the host program, an input script on standard input) in a
// process of its own, since the game keeps its state in statics.
public static class Run
{
    public static string NewData() => Directory.CreateTempSubdirectory("game").FullName;

    // For tests on the scripts in this process: prefs, save file and Steam files go to a new folder.
    public static string Isolate()
    {
        var data = NewData();
        UnityEngine.Application.persistentDataPath = data;
        Steamworks.SteamAPI.StoreFolder = data;
        return data;
    }

    public static string Game(string data, string script, params string[] options)
    {
        var host = Path.Combine(AppContext.BaseDirectory, "Example.dll");
        var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        foreach (var a in new[] { host, "--data", data, "--seed", "1" }.Concat(options)) psi.ArgumentList.Add(a);
        using var p = Process.Start(psi);
        p.StandardInput.Write(script);
        p.StandardInput.Close();
        var output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output;
    }

    // The `show` blocks of a run's output.
    public static string[] Shows(string output) => output.Split("== show").Skip(1).ToArray();

    public static void Prefs(string data, params string[] lines) =>
        File.WriteAllLines(Path.Combine(data, "PlayerPrefs.txt"), lines.Select(l =>
            l[..l.IndexOf(' ')] + "\t" + l[(l.IndexOf(' ') + 1)..l.LastIndexOf(' ')] + "\t" + l[(l.LastIndexOf(' ') + 1)..]));

    public static string Pref(string data, string key) =>
        File.ReadAllLines(Path.Combine(data, "PlayerPrefs.txt")).Select(l => l.Split('\t')).Where(p => p[1] == key).Select(p => p[2]).FirstOrDefault();
}
