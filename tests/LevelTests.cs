/*
 * Plays the real game end to end. A data folder gets prefs through Run.Prefs, the helpers build a
 * timed input script, and Run.Game feeds it to the host. The test reads the text between show
 * markers plus the prefs file written back. Scripts lean on fixed timings, with the title up near
 * 4 s, so moving an input changes which screen it lands on.
 */
using System.Globalization;
using System.Text;
using Xunit;

// The level scene S01, from the host's start. Runs are repeatable: the host seeds Random (--seed 1
// unless a test names another), so a weaving pattern meets the same barriers every time.
public class LevelTests
{
    // Records on every level: the title's letters then read "best", no tutorial starts.
    static string Played(int progress)
    {
        // Prefs lines are type, key, value, and Run.Prefs splits on the first and last space, so
        // the key "Progress Int" keeps its space.
        var data = Run.NewData();
        Run.Prefs(data, Enumerable.Range(0, 7).Select(i => $"float NewRecord{i} 35.5").Append($"int Progress Int {progress}").ToArray());
        return data;
    }

    // Steps right onto letter `level` from 4 s on and picks it; the level starts about 1.9 s later.
    static string Pick(int level, double accept)
    {
        var sb = new StringBuilder();
        // Pick(1, 5) gives right at 4.00 and 4.40, each released 0.1 s later, then Accept at 5.00.
        // The first step lands on letter 0, so level + 1 steps reach letter level.
        for (int i = 0; i <= level; i++) sb.AppendLine($"{F(4 + 0.4 * i)} axis Horizontal 1\n{F(4.1 + 0.4 * i)} axis Horizontal 0");
        return sb.AppendLine($"{F(accept)} press Accept / Fire").ToString();
    }

    // Switches lanes right, left, right... every `step` seconds, firing between switches if asked.
    static string Weave(double from, double until, double step, bool fire)
    {
        var sb = new StringBuilder();
        int d = 1;
        // Weave(8, 14, 0.6, false) switches at 8.00, 8.60 ... 13.40, ten switches. With fire, a
        // press comes 0.2 s before each next switch.
        for (double t = from; t < until; d = -d)
        {
            sb.AppendLine($"{F(t)} axis Horizontal {d}\n{F(t + 0.1)} axis Horizontal 0");
            t += step;
            if (fire) sb.AppendLine($"{F(t - 0.2)} press Accept / Fire");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Keeps '.' as the separator whatever the machine's culture.
    /// </summary>
    static string F(double t) => t.ToString("F2", CultureInfo.InvariantCulture);

    [Fact]
    public void ALevelWithARecordStartsAtOnceSendsItsEventsAndTheCarThatStaysPutCrashes()
    {
        var data = Played(1);
        // The car never switches lanes after the pick, so by the show at 12 it has crashed and
        // Death is 1. The clicks at 7.6 come while the HUD is up.
        var output = Run.Game(data, Pick(1, 5) + "7.5 show\n7.6 click Analytics NoAds_Button_Pressed\n7.6 click Analytics Purchase_Successful\n12 show");
        var shows = Run.Shows(output);
        Assert.Contains("Level_Unlocked_1", output);
        Assert.Contains("Analytics.CustomEvent NoAds_Button_Pressed", output);
        Assert.Contains("Analytics.CustomEvent Purchase_Successful", output);
        Assert.Matches("Timer text: 00:\\d\\d", shows[0]);
        Assert.Matches("FPS text: \\d+\\.\\d\\d", shows[0]);
        Assert.Matches("Crash text: time \\d\\d:\\d\\d", shows[1]);
        Assert.Equal("1", Run.Pref(data, "Death"));
    }

    [Fact]
    public void CancelDuringPlayKillsTheRun()
    {
        var data = Played(1);
        var shows = Run.Shows(Run.Game(data, Pick(1, 5) + "7.2 press Cancel / Quit\n10 show"));
        Assert.Contains("Crash text: time 00:", shows[0]);
        Assert.Equal("1", Run.Pref(data, "Death"));
    }

    [Fact]
    public void ALevelWithoutARecordTypesTheTutorialAndCancelSkipsIt()
    {
        var data = Run.NewData();
        Run.Prefs(data, "float NewRecord0 35.5", "int Progress Int 1");
        // Only level 1 lacks a record here, so picking it types the tutorial, and Cancel at 13.5
        // removes it by the next show.
        var shows = Run.Shows(Run.Game(data, Pick(1, 5) + "9.5 show\n13 show\n13.5 press Cancel / Quit\n14 show", "--seed", "4"));
        Assert.Contains("Info text: level 02", shows[0]);
        Assert.Contains("Tutorial: tutorial one 1", shows[1]);
        Assert.DoesNotContain("Tutorial:", shows[2]);
        Assert.Matches("Timer text: 00:\\d\\d", shows[2]);
    }

    [Fact]
    public void ASideBarrierBlocksTheCarAndBackFreesIt()
    {
        var data = Played(3);
        // Three right steps reach letter 2. The show at 9 is listed after the Back press at 9.05,
        // so the expectations rely on lines acting by their time, not their place in the text.
        var script = "4 axis Horizontal 1\n4.1 axis Horizontal 0\n4.5 axis Horizontal 1\n4.6 axis Horizontal 0\n4.7 axis Horizontal 1\n4.8 axis Horizontal 0\n5 press Accept / Fire\n"
            + Weave(8, 14, 0.6, false) + "9.05 press Back / Unblocking\n9 show\n9.3 show";
        var shows = Run.Shows(Run.Game(data, script));
        Assert.Contains("Timer text: blocked", shows[0]);
        Assert.Contains("Info text: press q / space", shows[0]);
        Assert.Matches("Timer text: \\d\\d:\\d\\d", shows[1]);
        Assert.Equal("1", Run.Pref(data, "BlockedBreak"));
    }

    [Fact]
    public void TheTopDownViewLetsARunPassThirtySecondsWhichUnlocksTheNextLevel()
    {
        var data = Played(1);
        // Key O at 7.1 switches the view, and the run then passes 30 s: Progress Int goes from 1
        // to 2 with no Death written.
        var output = Run.Game(data, Pick(1, 5) + "7.1 key O\n23 show\n45 show");
        Assert.Contains("Info text: speed up!", Run.Shows(output)[0]);
        Assert.Equal("2", Run.Pref(data, "Progress Int"));
        Assert.Null(Run.Pref(data, "Death"));
    }

    [Fact]
    public void PassingThirtySecondsOnTheSeventhLevelShowsTheBonusLevels()
    {
        var data = Played(6);
        // Seven right steps end at 6.40 and Accept waits until 7.1. Progress Int goes from 6 to 7.
        var shows = Run.Shows(Run.Game(data, Pick(6, 7.1) + "9.2 key O\n42 show\n48 show"));
        Assert.Contains("Info text: bonus levels", shows[0]);
        Assert.Contains("Tutorial: credits 1", shows[1]);
        Assert.Equal("7", Run.Pref(data, "Progress Int"));
    }

    [Fact]
    public void OnLevelFourTheEnemyFiresRocketsAndTheCarsRocketsDestroyIt()
    {
        var data = Played(3);
        var script = "4 axis Horizontal 1\n4.1 axis Horizontal 0\n4.4 axis Horizontal 1\n4.5 axis Horizontal 0\n4.8 axis Horizontal 1\n4.9 axis Horizontal 0\n5.2 axis Horizontal 1\n5.3 axis Horizontal 0\n5.8 press Accept / Fire\n"
            + Weave(8, 16, 0.4, true) + "16 show";
        // Four right steps reach letter 3, logged as Level_Unlocked_3. Seed 2 with firing weaves
        // yields one dodge and one destroyed enemy.
        var output = Run.Game(data, script, "--seed", "2");
        Assert.Contains("Level_Unlocked_3", output);
        Assert.Equal("1", Run.Pref(data, "RocketDodge"));
        Assert.Equal("1", Run.Pref(data, "Enemy"));
    }
}
