/*
 * End-to-end tests that run the game on a data folder with a timed input script, then check the
 * printed output, the saved prefs and the files the game writes. Each script is Level2 followed by
 * steps taken on the crash screen. Played seeds the data folder that most tests start from.
 * Run.Shows(output)[n] is compared with the n-th show step of the script.
 */
using Xunit;

// The crash screen and its menu, after the car stays put on level 2 and crashes (at about 9 s).
public class CrashTests
{
    /// <summary>
    /// Each line is a time in seconds, an action and its arguments. An axis keeps its value until
    /// it is set again, so each pulse sets Horizontal to 1 and then back to 0 a tenth of a second
    /// later.
    /// </summary>
    const string Level2 = "4 axis Horizontal 1\n4.1 axis Horizontal 0\n4.4 axis Horizontal 1\n4.5 axis Horizontal 0\n5 press Accept / Fire\n";

    /// <summary>
    /// Gives all three levels a 35.5 s record, far longer than the crash runs here, with Progress
    /// Int 3.
    /// </summary>
    static string Played()
    {
        var data = Run.NewData();
        Run.Prefs(data, "float NewRecord0 35.5", "float NewRecord1 35.5", "float NewRecord2 35.5", "int Progress Int 3");
        return data;
    }

    static string Read(string data, string file) => File.ReadAllText(Path.Combine(data, file));

    [Fact]
    public void ARunThatBeatsTheRecordIsSavedUploadedAndEarnsAnAchievementAndARecordAboveThirtyUnlocks()
    {
        var data = Run.NewData();
        Run.Prefs(data, "float NewRecord0 35.5", "float NewRecord1 1.2", "float NewRecord2 31", "int Progress Int 2");
        var output = Run.Game(data, Level2 + "11 show");
        // The run survives about 2.033 s on level 2 and beats the old 1.2 s record in NewRecord1.
        // It shows as 02:03 on the crash text, is saved as 2.03… and reaches the board as 2033, in
        // milliseconds.
        Assert.Contains("Crash text: new record 02:03", Run.Shows(output)[0]);
        Assert.StartsWith("2.03", Run.Pref(data, "NewRecord1"));
        Assert.Contains("Leaders on Level 2\tplayer\t2033", Read(data, "leaderboards.txt"));
        // Progress Int moves from 2 to 3 after this run.
        Assert.Equal("3", Run.Pref(data, "Progress Int"));
        Assert.Contains("SetAchievement ACHIEVEMENT_ID_LETS_START_THE_JOURNEY True", output);
        Assert.Contains("UserAchievementStored] - 0 -- False -- ACHIEVEMENT_ID_LETS_START_THE_JOURNEY", output);
        Assert.Equal("player\tACHIEVEMENT_ID_LETS_START_THE_JOURNEY", Read(data, "achievements.txt").Trim());
    }

    [Fact]
    public void AShorterRunKeepsTheRecordAndLettersShowProgressAndAnotherUnlockedLetterStarts()
    {
        var data = Played();
        var output = Run.Game(data, Level2 + """
            11 show
            11.5 axis Horizontal 1
            11.6 axis Horizontal 0
            12 show
            12.5 axis Horizontal 1
            12.6 axis Horizontal 0
            13 show
            13.5 axis Horizontal 1
            13.6 axis Horizontal 0
            14 show
            14.5 axis Horizontal 1
            14.6 axis Horizontal 0
            15 show
            15.5 axis Horizontal -1
            15.6 axis Horizontal 0
            16 press Accept / Fire
            18 show
            """);
        var shows = Run.Shows(output);
        // The 1.58 s run is shown against the 35.5 s record, which is printed as 35:50, and the
        // record stays unchanged.
        Assert.Contains("Crash text: time 01:58<color=cyan>/35:50</color>", shows[0]);
        Assert.Equal("35.5", Run.Pref(data, "NewRecord1"));
        // Each right pulse moves the marker one letter along, so the four shows read current,
        // best, new and then locked. The left pulse steps back to new, and Accept starts level 3.
        Assert.Contains("Crash text: ^ / current", shows[1]);
        Assert.Contains("Crash text: ^ / best 35:50", shows[2]);
        Assert.Contains("Crash text: ^ / new", shows[3]);
        Assert.Contains("Crash text: ^ / locked", shows[4]);
        Assert.Contains("Level_Unlocked_3", output);
    }

    [Theory]
    [InlineData("11 press Accept / Fire\n12 show", "Timer text: 00:")]
    [InlineData("11 click Crash camera Intro\n16 show", "Tutorial: tutorial one 1")]
    [InlineData("11 press Cancel / Quit\n15 show", "scene Title")]
    [InlineData("11 key B LeftShift\n15 show", "Info text: level  - 7")]
    public void FromTheCrashScreenAcceptRestartsIntroReplaysTheTutorialCancelLeavesAndShiftBPlaysTheBonusLevel(string script, string shown)
    {
        // Only the first show after each action is checked.
        Assert.Contains(shown, Run.Shows(Run.Game(Played(), Level2 + script))[0]);
    }

    [Theory]
    [InlineData("11 key P LeftShift", true)]
    [InlineData("11 key P", false)]
    public void ShiftPWipesThePrefsAndPAloneKeepsThem(string script, bool wiped)
    {
        var data = Played();
        Run.Game(data, Level2 + script);
        // WriteAllLines with no entries leaves an empty file, so an empty file is what a DeleteAll
        // looks like. With P alone, the file still holds the lines Played wrote.
        Assert.Equal(wiped, Read(data, "PlayerPrefs.txt") == "");
    }

    [Fact]
    public void TheMenuPlaysTheNextTrackLoadsTheBoardAndGoesToTheTitle()
    {
        // Vertical moves the marker to restart, and each Horizontal pulse moves it one button on:
        // music plays the next track, the next button loads the board, and the last one goes to
        // the title.
        var shows = Run.Shows(Run.Game(Played(), Level2 + """
            11 axis Vertical 1
            11.1 axis Vertical 0
            11.3 show
            11.5 axis Horizontal 1
            11.6 axis Horizontal 0
            11.8 press Accept / Fire
            12 show
            12.5 axis Horizontal 1
            12.6 axis Horizontal 0
            13 press Accept / Fire
            13.2 show
            15 show
            15.5 axis Horizontal 1
            15.6 axis Horizontal 0
            16 press Accept / Fire
            19 show
            """, "--seed", "2"));
        Assert.Contains("restart button: restart / ^", shows[0]);
        Assert.Contains("Track card: track 3", shows[0]);
        Assert.Contains("music button: music / ^", shows[1]);
        Assert.Contains("Track card: track 1", shows[1]);
        Assert.Contains("Track card: <color=yellow>loading...</color> please wait", shows[2]);
        Assert.Contains("Header: leaders on level #2", shows[3]);
        Assert.Contains("scene Title", shows[4]);
    }

    [Fact]
    public void TheMenusRestartReplaysTheTutorial()
    {
        // Choosing restart from the menu, rather than pressing Accept on the crash screen, brings
        // back the tutorial.
        var shows = Run.Shows(Run.Game(Played(), Level2 + "11 axis Vertical 1\n11.1 axis Vertical 0\n11.5 press Accept / Fire\n17 show"));
        Assert.Contains("Tutorial: tutorial one 1", shows[0]);
    }
}
