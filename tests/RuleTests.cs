/*
 * Checks the title barrier's recycling, SoundManager's pitch and source reuse, and which
 * achievements AchievementsManager grants through SteamScript. It also checks the leaderboard
 * cycle, calling each script directly on objects built in the test.
 */
using UnityEngine;
using Xunit;

// Rules that the title, its sounds and the achievements rest on, on the scripts themselves (in
// this process).
[Collection("engine")]
public class RuleTests
{
    public RuleTests() => Run.Isolate();

    [Fact]
    public void ATitleBarrierAtTheCameraGoesBackTwoToThreeThousandWithANewHeightAndShakes()
    {
        var holder = new GameObject("holder");
        var st = holder.AddComponent<Simple_Towards>();
        st.t = holder.transform;
        st.child = new GameObject("a").transform;
        st.child.parent = holder.transform;
        // Child a starts at z 50, at the camera, while child_2 at 2500 must stay put.
        st.child.localPosition = new Vector3(0, 0, 50);
        st.child_2 = new GameObject("b").transform;
        st.child_2.parent = holder.transform;
        st.child_2.localPosition = new Vector3(0, 0, 2500);
        var cam = new GameObject("camera");
        st.ts = cam.AddComponent<TitleScript>();
        st.ts.p_sparks = cam.AddComponent<ParticleSystem>();

        st.Update();

        Assert.InRange(st.child.localPosition.z, 2000, 3000);
        Assert.Equal(2500, st.child_2.localPosition.z);
        Assert.InRange(holder.transform.position.y, 0.5f, 1.5f);
        Assert.InRange(st.ts.shakeMgt, 0.5f, 1.25f);
    }

    [Fact]
    public void RepeatingASoundRaisesThePitchAndTakesAnIdleSource()
    {
        var go = new GameObject("sound");
        SoundManager.sources = new[] { go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>() };
        SoundManager.static_sounds = new[] { new AudioClip("a", 5), new AudioClip("b", 5) };
        // Two sources and two clips. timer is reset because it is static and carries over between
        // tests.
        SoundManager.timer = 0;

        SoundManager.PlaySound(1);
        float pitch = SoundManager.sources[0].pitch;
        Assert.InRange(pitch, 0.9f, 1.1f);
        Assert.True(SoundManager.sources[1].isPlaying);
        // A second play of the same clip takes source 0 with its pitch exactly 0.05 above what it
        // read before.
        SoundManager.PlaySound(1);
        Assert.Equal(pitch + 0.05f, SoundManager.sources[0].pitch, 4);
        Assert.True(SoundManager.sources[0].isPlaying);

        // All busy: source 0 is stopped and reused.
        SoundManager.PlaySound(0);
        Assert.Equal("a", SoundManager.sources[0].clip.name);
    }

    [Fact]
    public void EachAchievementIsSetForTheUserOnceItsCounterIsReached()
    {
        // Isolate is called again here to learn the folder achievements.txt goes to. Stored takes
        // each line's second tab field.
        var data = Run.Isolate();
        Steamworks.SteamAPI.UserName = "rules";
        var manager = new GameObject("achievements").AddComponent<AchievementsManager>();
        manager.steam = new GameObject("steam").AddComponent<SteamScript>();
        string[] Stored() => File.ReadAllLines(Path.Combine(data, "achievements.txt")).Select(l => l.Split('\t')[1]).ToArray();

        PlayerPrefs.DeleteAll();
        // Death 1 grants only the first achievement. Progress 6 is still short of unstoppable,
        // which comes at 7.
        PlayerPrefs.SetInt("Death", 1);
        PlayerPrefs.SetInt("Progress Int", 6);
        manager.CheckAchievements();
        Assert.Equal(new[] { BarrierFree.achievement_lets_start_the_journey }, Stored());

        // Death 10 and Enemy 1 add two more, three in all, with the first kept.
        PlayerPrefs.SetInt("Death", 10);
        PlayerPrefs.SetInt("Enemy", 1);
        manager.CheckAchievements();
        Assert.Equal(3, Stored().Length);
        Assert.Contains(BarrierFree.achievement_one_more_time, Stored());
        Assert.Contains(BarrierFree.achievement_let_the_hunt_begin, Stored());

        // Enemy 50 and Progress 7 add the next two, and the ad achievement is not among them.
        PlayerPrefs.SetInt("Enemy", 50);
        PlayerPrefs.SetInt("Progress Int", 7);
        manager.CheckAchievements();
        Assert.Contains(BarrierFree.achievement_grand_exterminator, Stored());
        Assert.Contains(BarrierFree.achievement_unstoppable, Stored());
        Assert.DoesNotContain(BarrierFree.achievement_i_just_love_to_watch_ad, Stored());
    }

    [Fact]
    public void EachDownloadMovesToTheNextBoardGlobalFriendsAroundMeThenGlobal()
    {
        // lb_index is static, and -1 makes the first Download pick board 0. The fourth wraps from
        // 2 back to 0.
        SteamScript.lb_index = -1;
        var steam = new GameObject("steam").AddComponent<SteamScript>();
        var boards = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            steam.Download();
            boards.Add(SteamScript.lb_index);
        }
        Assert.Equal(new[] { 0, 1, 2, 0 }, boards);
    }
}
