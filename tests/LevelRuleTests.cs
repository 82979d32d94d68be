/*
 * Builds only the GameObjects and fields each script reads and resets the statics it checks. It
 * then invokes the script's Update, Start or Death directly and asserts on active state, on
 * statics like CameraScript.bc and shakeMgt, and on PlayerPrefs counters. With no frame loop,
 * every call happens by hand in the order written. The "engine" collection keeps these tests from
 * running in parallel with other in-process tests that share the same statics.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// The rules that a run rests on, on the scripts themselves (in this process): which sideways
// distances crash, near-miss or block, whether an enemy rocket hits or is dodged, lane switching.
[Collection("engine")]
public class LevelRuleTests
{
    /// <summary>
    /// Each test gets a fresh folder, yet counters are still compared with a value read first, not
    /// with zero.
    /// </summary>
    public LevelRuleTests() => Run.Isolate();

    /// <summary>
    /// Reflection reaches private Unity messages like Update and Start, but only parameterless
    /// ones. A misspelt name makes GetMethod return null, so Invoke throws.
    /// </summary>
    static object Call(object target, string method) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);

    public class DeathReceiver : MonoBehaviour
    {
        public int deaths;
        void Death() => deaths++;
    }

    static ExplodeScript Explode()
    {
        var e = new GameObject("explode").AddComponent<ExplodeScript>();
        e.a = e.gameObject.AddComponent<AudioSource>();
        e.p = e.gameObject.AddComponent<ParticleSystem>();
        return e;
    }

    // A barrier that has just passed the car (z < -5) at `dist` to the car's left; the chase view is
    // off, so a crash or a block changes nothing beyond what Towards itself does.
    static Towards Passed(float dist, bool side = false, bool trap = false, bool markSet = true)
    {
        CameraScript.on = false;
        CarScript.dead = false;
        var player = new GameObject("player");
        player.AddComponent<ParticleSystem>();
        var go = new GameObject("barrier");
        // The barrier is built inactive and switched on only after every field is wired, so
        // enable-time code sees a complete barrier.
        go.SetActive(false);
        var tw = go.AddComponent<Towards>();
        tw.t = go.transform;
        tw.player = player.transform;
        tw.player_script = new GameObject("car").AddComponent<CarScript>();
        tw.motor_script = new GameObject("motor").AddComponent<MotorScript>();
        tw.sideBarrier = side;
        tw.trap = trap;
        tw.trapBroke = Explode().transform;
        // The name matters: with markSet false the test expects this child, found as "Choice", to
        // become CameraScript.target.
        var mark = new GameObject("Choice");
        mark.AddComponent<AudioSource>();
        mark.transform.parent = go.transform;
        if (markSet) tw.mark = mark.transform;
        go.SetActive(true);
        // x = -dist, so dist 4.9 puts the barrier at x -4.9, to the left, and a negative dist such
        // as -7 puts it 7 to the right.
        go.transform.position = new Vector3(-dist, -1, -6);
        return tw;
    }

    /// <summary>
    /// Multiplying by left lets the side test reach the closed side (8 * left) or the open side (-8
    /// * left) whatever sign left holds.
    /// </summary>
    static int Left(Towards tw) => (int)typeof(Towards).GetField("left", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tw);

    /// <summary>
    /// 4.9 is under 5, a crash that deactivates the barrier with no near miss. -7 is a near miss on
    /// the right, so the side does not matter. 10.6 is past 10.5 and changes nothing.
    /// </summary>
    [Theory]
    [InlineData(4.9f, true, true)]
    [InlineData(-7f, false, true)]
    [InlineData(10.6f, false, false)]
    public void ABarrierCrashesUnderFiveAndNearMissesUnderTenAndAHalf(float dist, bool crash, bool nearMiss)
    {
        var tw = Passed(dist);
        CameraScript.shakeMgt = 0;
        BarrierScript.playSound = false;
        Call(tw, "Update");
        Assert.Equal(!crash, tw.gameObject.activeSelf);
        Assert.Equal(nearMiss && !crash, BarrierScript.playSound);
        Assert.Equal(nearMiss && !crash ? 1.25f : 0, CameraScript.shakeMgt);
    }

    [Fact]
    public void ASideBarrierBlocksOnItsClosedSideAndCountsAPassOnItsOpenSide()
    {
        var tw = Passed(0, side: true);
        tw.transform.position = new Vector3(8 * Left(tw), -1, -6);
        CameraScript.bc = Color.black;
        Call(tw, "Update");
        Assert.Equal(Color.red, CameraScript.bc);

        int blue = PlayerPrefs.GetInt("BlueBarrier");
        tw = Passed(0, side: true);
        tw.transform.position = new Vector3(-8 * Left(tw), -1, -6);
        Call(tw, "Update");
        Assert.Equal(blue + 1, PlayerPrefs.GetInt("BlueBarrier"));

        // A mark left to Start is found on the first enable, which comes before Start.
        CameraScript.target = null;
        tw = Passed(0, side: true, markSet: false);
        Assert.Same(tw.transform.Find("Choice"), CameraScript.target);
    }

    [Fact]
    public void ATrapPassedWithinSevenAndAHalfCountsAndAWiderPassBlocks()
    {
        var cam = new GameObject("camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        int green = PlayerPrefs.GetInt("GreenBarrier");
        Call(Passed(7, trap: true), "Update");
        Assert.Equal(green + 1, PlayerPrefs.GetInt("GreenBarrier"));

        CameraScript.bc = Color.black;
        Call(Passed(8, trap: true), "Update");
        Assert.Equal(green + 1, PlayerPrefs.GetInt("GreenBarrier"));
        Assert.Equal(Color.red, CameraScript.bc);
        cam.SetActive(false);
    }

    [Fact]
    public void AnEnemyRocketOnTheCarsLaneKillsAndOneThatMissesCountsADodge()
    {
        var player = new GameObject("player").AddComponent<DeathReceiver>();
        CameraScript.player = player.transform;
        var go = new GameObject("rocket");
        go.SetActive(false);
        var rocket = go.AddComponent<EnemyRocket>();
        rocket.t = go.transform;
        rocket.target = player.transform;
        rocket.explode = Explode().transform;
        rocket.mark = new GameObject("mark").transform;

        go.transform.position = new Vector3(0, 1, -1);
        rocket.Death();
        Assert.Equal(1, player.deaths);

        int dodges = PlayerPrefs.GetInt("RocketDodge");
        // Moved 10 to the side, one lane as the lane test shows, the player escapes: the second
        // Death leaves deaths at 1 and adds a dodge.
        player.transform.position = new Vector3(10, 0, 0);
        rocket.Death();
        Assert.Equal(1, player.deaths);
        Assert.Equal(dodges + 1, PlayerPrefs.GetInt("RocketDodge"));
    }

    static MotorScript Motor()
    {
        CarScript.dead = false;
        var car = new GameObject("car");
        var go = new GameObject("Motor");
        go.transform.parent = car.transform;
        var motor = go.AddComponent<MotorScript>();
        motor.tr = go.transform;
        motor.a = go.AddComponent<AudioSource>();
        Call(motor, "Start");
        return motor;
    }

    [Fact]
    public void AHeldAxisSwitchesOneLaneAndATouchSwitchesTowardItsHalfOfTheScreen()
    {
        CarScript.tablet = false;
        var motor = Motor();
        // The axis stays at 1 through two Updates, yet x ends at 10, so a held axis moves one lane
        // only.
        Input.SetAxis("Horizontal", 1);
        Call(motor, "Update");
        Call(motor, "Update");
        Input.SetAxis("Horizontal", 0);
        Assert.Equal(10, motor.tr.position.x);

        CarScript.tablet = true;
        motor = Motor();
        // A touch at x 100 is on the left half, so the car moves to -10. EndFrame then clears the
        // touch.
        Input.Touch(100, 500);
        Call(motor, "Update");
        Input.EndFrame();
        CarScript.tablet = false;
        Assert.Equal(-10, motor.tr.position.x);
    }
}
