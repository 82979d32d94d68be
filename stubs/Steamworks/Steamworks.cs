// Stand-in for the Steam client and its .NET binding (namespace Steamworks, and SteamManager in the
// global namespace): no Steam here. The signed-in user and the folder that holds the leaderboards
// and achievements are settings (SteamAPI.UserName, SteamAPI.StoreFolder) that the host sets, so runs
// under several names fill one board. Call results and callbacks arrive on the next RunCallbacks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Steamworks
{
    public enum EResult { k_EResultFail = 2, k_EResultOK = 1 }
    public enum EFriendFlags { k_EFriendFlagImmediate = 4 }
    public enum EPersonaState { k_EPersonaStateOffline, k_EPersonaStateOnline }
    public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobal, k_ELeaderboardDataRequestGlobalAroundUser, k_ELeaderboardDataRequestFriends }
    public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodNone, k_ELeaderboardUploadScoreMethodKeepBest, k_ELeaderboardUploadScoreMethodForceUpdate }

    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
        public override string ToString() => m_SteamID.ToString();
    }

    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
        public override string ToString() => m_SteamAPICall.ToString();
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;
        public override string ToString() => m_SteamLeaderboard.ToString();
    }

    public struct SteamLeaderboardEntries_t
    {
        public ulong m_SteamLeaderboardEntries;
        public override string ToString() => m_SteamLeaderboardEntries.ToString();
    }

    public struct UGCHandle_t
    {
        public ulong m_UGCHandle;
        public override string ToString() => m_UGCHandle.ToString();
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank, m_nScore, m_cDetails;
        public UGCHandle_t m_hUGC;
    }

    public struct UserStatsReceived_t { public const int k_iCallback = 1; public ulong m_nGameID; public EResult m_eResult; public CSteamID m_steamIDUser; }
    public struct UserStatsStored_t { public const int k_iCallback = 2; public ulong m_nGameID; public EResult m_eResult; }
    public struct UserAchievementStored_t { public const int k_iCallback = 3; public ulong m_nGameID; public bool m_bGroupAchievement; public string m_rgchAchievementName; public uint m_nCurProgress, m_nMaxProgress; }
    public struct UserStatsUnloaded_t { public const int k_iCallback = 4; public CSteamID m_steamIDUser; }
    public struct UserAchievementIconFetched_t { public const int k_iCallback = 5; public ulong m_nGameID; public string m_rgchAchievementName; public bool m_bAchieved; public int m_nIconHandle; }
    public struct LeaderboardFindResult_t { public const int k_iCallback = 6; public SteamLeaderboard_t m_hSteamLeaderboard; public byte m_bLeaderboardFound; }
    public struct LeaderboardScoresDownloaded_t { public const int k_iCallback = 7; public SteamLeaderboard_t m_hSteamLeaderboard; public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries; public int m_cEntryCount; }
    public struct LeaderboardScoreUploaded_t { public const int k_iCallback = 8; public byte m_bSuccess, m_bScoreChanged; public SteamLeaderboard_t m_hSteamLeaderboard; public int m_nScore, m_nGlobalRankNew, m_nGlobalRankPrevious; }
    public struct LeaderboardUGCSet_t { public const int k_iCallback = 9; public EResult m_eResult; public SteamLeaderboard_t m_hSteamLeaderboard; }
    public struct NumberOfCurrentPlayers_t { public const int k_iCallback = 10; public byte m_bSuccess; public int m_cPlayers; }
    public struct GlobalAchievementPercentagesReady_t { public const int k_iCallback = 11; public ulong m_nGameID; public EResult m_eResult; }
    public struct GlobalStatsReceived_t { public const int k_iCallback = 12; public ulong m_nGameID; public EResult m_eResult; }

    public abstract class Listener
    {
        internal abstract bool Deliver(ulong call, object result);

        // A handler whose script was destroyed with its scene hears nothing more.
        internal static bool Gone(Delegate d) => d.Target is UnityEngine.Object o && !o;
    }

    public sealed class Callback<T> : Listener
    {
        public delegate void DispatchDelegate(T param);
        DispatchDelegate func;

        public static Callback<T> Create(DispatchDelegate func)
        {
            var c = new Callback<T> { func = func };
            SteamAPI.listeners.Add(c);
            return c;
        }

        internal override bool Deliver(ulong call, object result)
        {
            if (Gone(func)) return false;
            if (call == 0 && result is T t) func(t);
            return true;
        }
    }

    public sealed class CallResult<T> : Listener
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);
        APIDispatchDelegate func;
        ulong handle;

        public static CallResult<T> Create(APIDispatchDelegate func)
        {
            var c = new CallResult<T> { func = func };
            SteamAPI.listeners.Add(c);
            return c;
        }

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null) this.func = func;
            handle = hAPICall.m_SteamAPICall;
        }

        internal override bool Deliver(ulong call, object result)
        {
            if (Gone(func)) return false;
            if (call != 0 && call == handle && result is T t) { handle = 0; func(t, false); }
            return true;
        }
    }

    public static class SteamAPI
    {
        // Settings from the host: the signed-in user and where the boards and achievements live.
        public static string UserName = "player";
        public static string StoreFolder = ".";

        internal static readonly List<Listener> listeners = new List<Listener>();
        static readonly List<(ulong call, object result)> queue = new List<(ulong, object)>();
        static ulong nextCall;

        /// <summary>
        /// Always returns true here. The real SteamAPI.Init returns false when the Steam client is
        /// not running or the app cannot attach to it.
        /// </summary>
        public static bool Init() => true;

        internal static SteamAPICall_t Queue(object result)
        {
            queue.Add((++nextCall, result));
            return new SteamAPICall_t { m_SteamAPICall = nextCall };
        }

        internal static void Post(object callback) => queue.Add((0, callback));

        public static void RunCallbacks()
        {
            var due = queue.ToList();
            queue.Clear();
            foreach (var (call, result) in due)
                foreach (var l in listeners.ToList())
                    if (!l.Deliver(call, result)) listeners.Remove(l);
        }

        internal static readonly Dictionary<ulong, string> names = new Dictionary<ulong, string>();

        internal static CSteamID Id(string name)
        {
            ulong h = 14695981039346656037;
            foreach (char ch in name) h = (h ^ ch) * 1099511628211;
            ulong id = 76561197960265728UL + (h & 0xFFFFFFF);
            names[id] = name;
            return new CSteamID(id);
        }

        internal static string Path(string file)
        {
            Directory.CreateDirectory(StoreFolder);
            return System.IO.Path.Combine(StoreFolder, file);
        }

        internal static List<string[]> Read(string file) =>
            File.Exists(Path(file)) ? File.ReadAllLines(Path(file)).Select(l => l.Split('\t')).ToList() : new List<string[]>();

        internal static void Write(string file, IEnumerable<string[]> rows) =>
            File.WriteAllLines(Path(file), rows.Select(r => string.Join("\t", r)));
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() => SteamAPI.UserName;
        // The stand-in user has no friends.
        public static int GetFriendCount(EFriendFlags flags) => 0;
        /// <summary>
        /// Throws for every index, since the count is always 0. The real call returns an invalid ID
        /// (k_steamIDNil) for a bad index instead of throwing.
        /// </summary>
        public static CSteamID GetFriendByIndex(int index, EFriendFlags flags) => throw new ArgumentOutOfRangeException(nameof(index));
        public static string GetFriendPersonaName(CSteamID id) => SteamAPI.names.TryGetValue(id.m_SteamID, out var n) ? n : "[unknown]";
        /// <summary>
        /// Every user reads as offline here. The real call reports each friend's actual persona
        /// state.
        /// </summary>
        public static EPersonaState GetFriendPersonaState(CSteamID id) => EPersonaState.k_EPersonaStateOffline;
    }

    public static class SteamUserStats
    {
        const string Boards = "leaderboards.txt", Achievements = "achievements.txt";
        static readonly List<string> boardNames = new List<string>();
        static readonly List<LeaderboardEntry_t[]> downloads = new List<LeaderboardEntry_t[]>();
        static readonly List<string> unstored = new List<string>();

        public static bool RequestCurrentStats()
        {
            SteamAPI.Post(new UserStatsReceived_t { m_eResult = EResult.k_EResultOK, m_steamIDUser = SteamAPI.Id(SteamAPI.UserName) });
            return true;
        }

        /// <summary>
        /// Any name is added and reported as found, with its handle being its 1-based position in
        /// boardNames. The real FindLeaderboard reports a board that does not exist as not found
        /// (m_bLeaderboardFound 0) and creates nothing.
        /// </summary>
        public static SteamAPICall_t FindLeaderboard(string name)
        {
            if (!boardNames.Contains(name)) boardNames.Add(name);
            var board = new SteamLeaderboard_t { m_SteamLeaderboard = (ulong)boardNames.IndexOf(name) + 1 };
            return SteamAPI.Queue(new LeaderboardFindResult_t { m_hSteamLeaderboard = board, m_bLeaderboardFound = 1 });
        }

        static string BoardName(SteamLeaderboard_t b) =>
            b.m_SteamLeaderboard >= 1 && (int)b.m_SteamLeaderboard <= boardNames.Count ? boardNames[(int)b.m_SteamLeaderboard - 1] : null;

        // The board's entries, highest score first, with their global ranks.
        static List<LeaderboardEntry_t> Ranked(string board) => SteamAPI.Read(Boards).Where(r => r[0] == board)
            .OrderByDescending(r => int.Parse(r[2]))
            .Select((r, i) => new LeaderboardEntry_t { m_steamIDUser = SteamAPI.Id(r[1]), m_nGlobalRank = i + 1, m_nScore = int.Parse(r[2]) })
            .ToList();

        static int RankOf(string board) => Ranked(board).FirstOrDefault(e => SteamFriends.GetFriendPersonaName(e.m_steamIDUser) == SteamAPI.UserName).m_nGlobalRank;

        /// <summary>
        /// The detail ints are ignored, and the board is always ranked with the highest score
        /// first. A real board stores the details and ranks by the sort method set for it, which
        /// may be ascending.
        /// </summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod method, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            var board = BoardName(hSteamLeaderboard);
            var result = new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore };
            if (board != null)
            {
                var rows = SteamAPI.Read(Boards);
                var mine = rows.FirstOrDefault(r => r[0] == board && r[1] == SteamAPI.UserName);
                result.m_bSuccess = 1;
                result.m_nGlobalRankPrevious = RankOf(board);
                bool better = mine == null || nScore > int.Parse(mine[2]);
                if (better || method == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate)
                {
                    result.m_bScoreChanged = (byte)(mine == null || nScore != int.Parse(mine[2]) ? 1 : 0);
                    rows.Remove(mine);
                    rows.Add(new[] { board, SteamAPI.UserName, nScore.ToString() });
                    SteamAPI.Write(Boards, rows);
                }
                result.m_nGlobalRankNew = RankOf(board);
            }
            return SteamAPI.Queue(result);
        }

        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest request, int nRangeStart, int nRangeEnd)
        {
            var board = BoardName(hSteamLeaderboard);
            var all = board == null ? new List<LeaderboardEntry_t>() : Ranked(board);
            int mine = board == null ? 0 : RankOf(board);
            var list = request switch
            {
                ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal => all.Where(e => e.m_nGlobalRank >= nRangeStart && e.m_nGlobalRank <= nRangeEnd),
                ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser => all.Where(e => mine > 0 && e.m_nGlobalRank >= mine + nRangeStart && e.m_nGlobalRank <= mine + nRangeEnd),
                _ => all.Where(e => e.m_nGlobalRank == mine),
            };
            downloads.Add(list.ToArray());
            var entries = new SteamLeaderboardEntries_t { m_SteamLeaderboardEntries = (ulong)downloads.Count };
            return SteamAPI.Queue(new LeaderboardScoresDownloaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_hSteamLeaderboardEntries = entries, m_cEntryCount = downloads[^1].Length });
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            int h = (int)hSteamLeaderboardEntries.m_SteamLeaderboardEntries - 1;
            bool ok = h >= 0 && h < downloads.Count && index >= 0 && index < downloads[h].Length;
            pLeaderboardEntry = ok ? downloads[h][index] : default;
            return ok;
        }

        /// <summary>
        /// Returns true and writes to the file at once, even before RequestCurrentStats has
        /// delivered its result. The real call returns false until the user's stats have been
        /// received, and its change is only uploaded by StoreStats.
        /// </summary>
        public static bool SetAchievement(string pchName)
        {
            var rows = SteamAPI.Read(Achievements);
            if (rows.Any(r => r[0] == SteamAPI.UserName && r[1] == pchName)) return true;
            rows.Add(new[] { SteamAPI.UserName, pchName });
            SteamAPI.Write(Achievements, rows);
            unstored.Add(pchName);
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            SteamAPI.Write(Achievements, SteamAPI.Read(Achievements).Where(r => !(r[0] == SteamAPI.UserName && r[1] == pchName)));
            unstored.Add(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            SteamAPI.Post(new UserStatsStored_t { m_eResult = EResult.k_EResultOK });
            foreach (var a in unstored) SteamAPI.Post(new UserAchievementStored_t { m_rgchAchievementName = a });
            unstored.Clear();
            return true;
        }
    }
}

// Made on first use and kept across scenes; its Update runs the Steam callbacks.
public class SteamManager : MonoBehaviour
{
    static SteamManager instance;

    public static bool Initialized
    {
        get
        {
            if (!instance)
            {
                var go = new GameObject("SteamManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SteamManager>();
            }
            return Steamworks.SteamAPI.Init();
        }
    }

    void Update() => Steamworks.SteamAPI.RunCallbacks();
}
