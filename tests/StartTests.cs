/*
 * Runs the host from an empty or record-only data folder and checks the first screens through show
 * blocks.
 */
using Xunit;

// Scene 0 (display setup) and scene 1 (the splash), from the host's start.
public class StartTests
{
    [Fact]
    public void DisplaySetupAppliesAModeTogglesFullscreenAndContinues()
    {
        // The Setup text reports the applied mode: after two Accepts it reads 1600x900 with
        // fullscreen off, and the Accept at 3.2 moves on to Bridge.
        var shows = Run.Shows(Run.Game(Run.NewData(), """
            0.5 show
            0.6 axis Vertical -1
            0.7 axis Vertical 0
            1 press Accept / Fire
            1.5 axis Horizontal 1
            1.6 axis Horizontal 0
            2 press Accept / Fire
            2.5 show
            2.6 axis Horizontal 1
            2.7 axis Horizontal 0
            3.2 press Accept / Fire
            4 show
            """));
        Assert.Contains("scene Setup (1920x1080, fullscreen on)", shows[0]);
        Assert.Contains("Resolution: 1280x720 (yellow)", shows[0]);
        Assert.Contains("scene Setup (1600x900, fullscreen off)", shows[1]);
        Assert.Contains("fullscreen <color=yellow>off</color>", shows[1]);
        Assert.Contains("scene Bridge", shows[2]);
    }

    [Fact]
    public void ARecordSkipsTheSetup()
    {
        var data = Run.NewData();
        // A record alone is enough: there is no Setup, Bridge shows at 0.1 s and Title by 4 s.
        Run.Prefs(data, "float NewRecord0 12.5");
        var shows = Run.Shows(Run.Game(data, "0.1 show\n4 show"));
        Assert.Contains("scene Bridge", shows[0]);
        Assert.Contains("scene Title", shows[1]);
    }

    [Fact]
    public void FirstSplashShowsLogosAndTipsSetsVolumesThenTitle()
    {
        var data = Run.NewData();
        // Left then Accept at 1 leaves Setup. The shows then catch two logos, three tips and the
        // title, one per show, and the volumes are saved at 0.75.
        var shows = Run.Shows(Run.Game(data, """
            0.5 axis Horizontal -1
            0.6 axis Horizontal 0
            1 press Accept / Fire
            1.6 show
            3 show
            4.6 show
            9 show
            13.5 show
            19 show
            """));
        string[] expected = { "Logo: logo 1", "Logo: logo 2", "Tip: tip 1", "Tip: tip 2", "Tip: tip 3", "scene Title" };
        for (int i = 0; i < expected.Length; i++) Assert.Contains(expected[i], shows[i]);
        Assert.Equal("0.75", Run.Pref(data, "Volume"));
        Assert.Equal("0.75", Run.Pref(data, "MusicVolume"));
    }
}
