/*
 * Drives the title menus with axis steps and presses, reading each show block's title, options and
 * volume texts and the prefs file afterwards. Most tests start from WithRecord, where level 0 has
 * a record and level 1 is unlocked.
 */
using Xunit;

// The title scene, from the host's start with a record on level 1 (so the setup screen is skipped
// and the title is up after the splash's logos, at about 3.6 s).
public class TitleTests
{
    static string WithRecord()
    {
        var data = Run.NewData();
        // Volumes of 0.5 differ from the splash default 0.75, so the default test leaves them out.
        Run.Prefs(data, "float NewRecord0 35.5", "int Progress Int 1", "float Volume 0.5", "float MusicVolume 0.5");
        return data;
    }

    [Fact]
    public void LettersShowBestNewAndLockedAndAPickedLetterStartsItsLevel()
    {
        // One step right reaches letter 0, shown as best 35:50 for the 35.5 record. The next
        // letter is new (unlocked, unplayed) and the third is locked. After Accept on the locked
        // letter the text reads super fast, and one more step then Accept opens S01 with
        // Level_Unlocked_0.
        var output = Run.Game(WithRecord(), """
            4 axis Horizontal 1
            4.1 axis Horizontal 0
            4.5 show
            4.6 axis Horizontal 1
            4.7 axis Horizontal 0
            5.1 show
            5.2 axis Horizontal 1
            5.3 axis Horizontal 0
            5.7 show
            5.8 press Accept / Fire
            6.6 show
            7 axis Horizontal 1
            7.1 axis Horizontal 0
            7.5 press Accept / Fire
            11 show
            """);
        var shows = Run.Shows(output);
        Assert.Contains("Title text: ^ / best 35:50", shows[0]);
        Assert.Contains("Title text: ^ / new", shows[1]);
        Assert.Contains("Title text: ^ / locked", shows[2]);
        Assert.Contains("Title text: super fast", shows[3]);
        Assert.Contains("scene S01", shows[4]);
        Assert.Contains("Level_Unlocked_0", output);
    }

    [Fact]
    public void WithNoProgressAnUnplayedLetterReadsAndAgain()
    {
        // With no data, Setup is left with Left and Accept at 1 s and the title is up by 19 s, as
        // the splash test shows. Letter 0 then reads and again.
        var shows = Run.Shows(Run.Game(Run.NewData(), """
            0.5 axis Horizontal -1
            0.6 axis Horizontal 0
            1 press Accept / Fire
            19 axis Horizontal 1
            19.1 axis Horizontal 0
            19.5 show
            """));
        Assert.Contains("Title text: ^ / and again", shows[0]);
    }

    [Fact]
    public void BackRefreshesAndCancelEndsTheGame()
    {
        // Cancel at 6 ends the game, so the show at 8 never prints and only one block remains.
        var shows = Run.Shows(Run.Game(WithRecord(), """
            4 axis Horizontal 1
            4.1 axis Horizontal 0
            4.5 press Back / Unblocking
            5.3 show
            6 press Cancel / Quit
            8 show
            """));
        Assert.Contains("Title text: super fast", shows[0]);
        Assert.Single(shows);
    }

    [Fact]
    public void MenuOpensTheControlsAndQuits()
    {
        // Up at 4 highlights the options button, and the Accept at 5 opens controls. The Accept at
        // 6, after a step right, quits, leaving two blocks.
        var shows = Run.Shows(Run.Game(WithRecord(), """
            4 axis Vertical 1
            4.1 axis Vertical 0
            4.3 show
            4.5 axis Horizontal 1
            4.6 axis Horizontal 0
            5 press Accept / Fire
            5.5 show
            5.6 axis Horizontal 1
            5.7 axis Horizontal 0
            6 press Accept / Fire
            8 show
            """));
        Assert.Contains("options button: options / ^", shows[0]);
        Assert.DoesNotContain("Controls:", shows[0]);
        Assert.Contains("controls button: controls / ^", shows[1]);
        Assert.Contains("Controls: controls 1", shows[1]);
        Assert.Equal(2, shows.Length);
    }

    [Fact]
    public void VolumeBarsClampAndSaveAndTheLastBarOpensTheSetup()
    {
        var data = WithRecord();
        // Left held a full second drives global volume to 0% and no lower. Down moves to music,
        // where 0.2 s of right lifts it from 50% into the 60s or 70s. Two ups and Accept close the
        // bars, and two downs and Accept on the last bar open Setup.
        var shows = Run.Shows(Run.Game(data, """
            4 axis Vertical 1
            4.1 axis Vertical 0
            4.5 press Accept / Fire
            5 axis Horizontal -1
            6 axis Horizontal 0
            6.1 axis Vertical -1
            6.2 axis Vertical 0
            6.3 axis Horizontal 1
            6.5 axis Horizontal 0
            6.6 show
            6.7 axis Vertical 1
            6.8 axis Vertical 0
            6.9 axis Vertical 1
            7 axis Vertical 0
            7.1 show
            7.5 press Accept / Fire
            8 axis Vertical -1
            8.1 axis Vertical 0
            8.2 axis Vertical -1
            8.3 axis Vertical 0
            8.5 press Accept / Fire
            9 show
            """));
        Assert.Contains("global volume: global volume 0%", shows[0]);
        Assert.Matches("music volume: music volume (6|7)\\d%", shows[0]);
        Assert.Equal("0", Run.Pref(data, "Volume"));
        Assert.True(float.Parse(Run.Pref(data, "MusicVolume"), System.Globalization.CultureInfo.InvariantCulture) > 0.6f);
        Assert.Contains("options button: options / ^", shows[1]);
        Assert.DoesNotContain("global volume", shows[1]);
        Assert.Contains("scene Setup", shows[2]);
    }

    [Fact]
    public void VolumesThatWereNeverSavedStartAtTheSplashDefault()
    {
        var data = Run.NewData();
        // With no Volume or MusicVolume prefs, both bars show 75%.
        Run.Prefs(data, "float NewRecord0 35.5", "int Progress Int 1");
        var shows = Run.Shows(Run.Game(data, "4 axis Vertical 1\n4.1 axis Vertical 0\n4.5 press Accept / Fire\n5 show"));
        Assert.Contains("global volume: global volume 75%", shows[0]);
        Assert.Contains("music volume: music volume 75%", shows[0]);
    }

    [Fact]
    public void TheOptionsHighlightFollowsHorizontalWhileSelected()
    {
        var shows = Run.Shows(Run.Game(WithRecord(), """
            4 axis Vertical 1
            4.1 axis Vertical 0
            4.5 press Accept / Fire
            5 show
            5.1 axis Horizontal 1
            5.2 axis Horizontal 0
            5.5 show
            """));
        Assert.Contains("display setup: display setup (yellow)", shows[0]);
        Assert.Matches("global volume: global volume \\d+% \\(yellow\\)", shows[1]);
        // The newline right after the label shows the (yellow) suffix has left display setup.
        Assert.Contains("display setup: display setup\n", shows[1]);
    }

    [Fact]
    public void ShiftRWipesProgressAndWritesTheSaveFile()
    {
        var data = WithRecord();
        // Shift+R at 4 s empties the prefs file and rewrites SD.dat at 32 bytes, and the title
        // text still reads super fast at 5.
        var output = Run.Game(data, "4 key R LeftShift\n5 show");
        Assert.Empty(File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
        Assert.Equal(32, new FileInfo(Path.Combine(data, "SD.dat")).Length);
        Assert.Contains("Title text: super fast", Run.Shows(output)[0]);
    }
}
