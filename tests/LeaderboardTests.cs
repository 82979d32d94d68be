/*
 * Three players share one Steam folder but each has a fresh data folder. Each survives level 1 for
 * a different time, so each upload lands on one shared board, and the last player walks the board
 * views from the crash menu.
 */
using Xunit;

// Three players on one Steam folder crash on level 1 after different times; the last one's crash
// menu shows the board.
public class LeaderboardTests
{
    /// <summary>
    /// NewRecord0 starts at 1.5 s, which each run here outlasts. The second O press, at
    /// leaveTopDown seconds, comes just before Cancel, and a later press ends with a higher record
    /// below.
    /// </summary>
    static string Crash(string steam, string user, double leaveTopDown, string more = "")
    {
        var data = Run.NewData();
        Run.Prefs(data, "float NewRecord0 1.5");
        var t = leaveTopDown.ToString(System.Globalization.CultureInfo.InvariantCulture);
        return Run.Game(data, $"4 axis Horizontal 1\n4.1 axis Horizontal 0\n4.5 press Accept / Fire\n6.6 key O\n{t} key O\n{t} press Cancel / Quit\n15 show\n" + more,
            "--steam", steam, "--user", user);
    }

    [Fact]
    public void TheBoardRanksThePlayersAndCyclesGlobalFriendsAndAroundMe()
    {
        var steam = Run.NewData();
        Crash(steam, "ann", 9);
        Crash(steam, "bob", 12);
        // The Crash script's own show at 15 s is dropped by Skip(1), so shows[0] is the one at
        // 18.5 s.
        var shows = Run.Shows(Crash(steam, "cid", 10.5, """
            16 axis Vertical 1
            16.1 axis Vertical 0
            16.3 axis Horizontal 1
            16.4 axis Horizontal 0
            16.6 axis Horizontal 1
            16.7 axis Horizontal 0
            17 press Accept / Fire
            18.5 show
            19 press Accept / Fire
            20.5 show
            21 press Accept / Fire
            22.5 show
            23 axis Horizontal 1
            23.1 axis Horizontal 0
            24 show
            """)).Skip(1).ToArray();

        Assert.Contains("Header: leaders on level #1 / <size=46>global rating</size>", shows[0]);
        // Ordered by time: bob at 12 s has 5.x, cid at 10.5 s has 4.x, and ann at 9 s has 2.x. The
        // fourth row is empty.
        Assert.Matches("Rank 1: #1.*\n  Name 1: bob.*\n  Record 1: 5\\.", shows[0]);
        Assert.Matches("Rank 2: #2.*\n  Name 2: cid.*\n  Record 2: 4\\.", shows[0]);
        Assert.Matches("Rank 3: #3.*\n  Name 3: ann.*\n  Record 3: 2\\.", shows[0]);
        Assert.Contains("Rank 4: --", shows[0]);
        Assert.Contains("<size=46>friends list</size>", shows[1]);
        // The friends view holds only cid, who keeps global rank #2. The around-me view shows cid
        // and the player ranked just below.
        Assert.Matches("Rank 1: #2.*\n  Name 1: cid", shows[1]);
        Assert.Contains("Rank 2: --", shows[1]);
        Assert.Contains("<size=46>around me</size>", shows[2]);
        Assert.Matches("Rank 1: #2.*\n  Name 1: cid.*\n.*\n  Rank 2: #3.*\n  Name 2: ann", shows[2]);
        // The final Horizontal pulse leaves the board, so no header is printed.
        Assert.DoesNotContain("Header:", shows[3]);
    }
}
