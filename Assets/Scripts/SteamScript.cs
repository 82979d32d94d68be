/*
 * Connects the game to Steam for achievements and per-level leaderboards. OnEnable registers
 * Callback handlers, which fire for matching Steam events, and CallResult handlers, which fire for
 * the specific API call handle passed to Set. Start, if Steam is initialized, logs the player and
 * friends, requests current stats and looks up the leaderboard for the current level. Download
 * needs that lookup to have finished, since it queries m_SteamLeaderboard. Each Download call
 * cycles through three views: global top ten, friends, and around the player. The results are
 * turned into Score objects and passed to manager. UIManager.global_wait is cleared here when
 * Steam is unavailable or a download fails, so the menu is not left blocked.
 */
using UnityEngine;
using Steamworks;
using System.Collections.Generic;

public class SteamScript : MonoBehaviour
{
    /// <summary>
    /// Receives each downloaded page of scores through AddList.
    /// </summary>
    public LeaderboardManager manager;

    /// <summary>
    /// Starts at -1 so the first Download goes to view 0. It is static, so the rotation position is
    /// shared by all instances and survives scene changes.
    /// </summary>
    public static int lb_index = -1;

    // Stats
    private int m_NumGamesStat = 0;
    private float m_FeetTraveledStat = 0.0f;
    private bool m_AchievedWinOneGame = false;

    // Leaderboard
    private SteamLeaderboard_t m_SteamLeaderboard;
    /// <summary>
    /// Handle to the most recent downloaded entry set, read entry by entry in
    /// OnLeaderboardScoresDownloaded.
    /// </summary>
    private SteamLeaderboardEntries_t m_SteamLeaderboardEntries;

    // Icon
    private Texture2D m_Icon;

    #region CallResults


    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserStatsStored_t> m_UserStatsStored;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;
    protected Callback<UserStatsUnloaded_t> m_UserStatsUnloaded;
    protected Callback<UserAchievementIconFetched_t> m_UserAchievementIconFetched;

    private CallResult<UserStatsReceived_t> UserStatsReceived;
    private CallResult<LeaderboardFindResult_t> LeaderboardFindResult;
    private CallResult<LeaderboardScoresDownloaded_t> LeaderboardScoresDownloaded;
    private CallResult<LeaderboardScoreUploaded_t> LeaderboardScoreUploaded;
    private CallResult<LeaderboardUGCSet_t> LeaderboardUGCSet;
    private CallResult<NumberOfCurrentPlayers_t> NumberOfCurrentPlayers;
    private CallResult<GlobalAchievementPercentagesReady_t> GlobalAchievementPercentagesReady;
    private CallResult<GlobalStatsReceived_t> GlobalStatsReceived;

    /// <summary>
    /// Unity runs OnEnable before Start, so every handler is registered before Start issues its
    /// first Steam calls.
    /// </summary>
    void OnEnable()
    {
        m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnUserAchievementStored);
        m_UserStatsUnloaded = Callback<UserStatsUnloaded_t>.Create(OnUserStatsUnloaded);
        m_UserAchievementIconFetched = Callback<UserAchievementIconFetched_t>.Create(OnUserAchievementIconFetched);


        // OnUserStatsReceived is overloaded; this delegate type selects the two-argument version,
        // while the Callback above uses the one-argument version.
        this.UserStatsReceived = CallResult<UserStatsReceived_t>.Create(new CallResult<UserStatsReceived_t>.APIDispatchDelegate(this.OnUserStatsReceived));
        this.LeaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(new CallResult<LeaderboardFindResult_t>.APIDispatchDelegate(this.OnLeaderboardFindResult));
        this.LeaderboardScoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(new CallResult<LeaderboardScoresDownloaded_t>.APIDispatchDelegate(this.OnLeaderboardScoresDownloaded));
        this.LeaderboardScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(new CallResult<LeaderboardScoreUploaded_t>.APIDispatchDelegate(this.OnLeaderboardScoreUploaded));
        this.NumberOfCurrentPlayers = CallResult<NumberOfCurrentPlayers_t>.Create(new CallResult<NumberOfCurrentPlayers_t>.APIDispatchDelegate(this.OnNumberOfCurrentPlayers));
        this.GlobalAchievementPercentagesReady = CallResult<GlobalAchievementPercentagesReady_t>.Create(new CallResult<GlobalAchievementPercentagesReady_t>.APIDispatchDelegate(this.OnGlobalAchievementPercentagesReady));
        this.LeaderboardUGCSet = CallResult<LeaderboardUGCSet_t>.Create(new CallResult<LeaderboardUGCSet_t>.APIDispatchDelegate(this.OnLeaderboardUGCSet));
        this.GlobalStatsReceived = CallResult<GlobalStatsReceived_t>.Create(new CallResult<GlobalStatsReceived_t>.APIDispatchDelegate(this.OnGlobalStatsReceived));
    }
    #endregion

    // Use this for initialization
    void Start()
    {


        if (SteamManager.Initialized)
        {
            string name = SteamFriends.GetPersonaName();
            Debug.Log(name);

            // Only immediate friends are counted and logged, for diagnostics.
            int friendCount = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);
            Debug.Log("Listing " + friendCount + " Friends.");
            for (int i = 0; i < friendCount; ++i)
            {
                CSteamID friendSteamId = SteamFriends.GetFriendByIndex(i, EFriendFlags.k_EFriendFlagImmediate);
                string friendName = SteamFriends.GetFriendPersonaName(friendSteamId);
                EPersonaState friendState = SteamFriends.GetFriendPersonaState(friendSteamId);
                Debug.Log(friendName + " is " + friendState);
            }


            // Steam rejects achievement changes until current stats have been received, so this
            // request comes before any SetAchievement call can succeed.
            SteamUserStats.RequestCurrentStats();

            Find();

        }

        // These paths are logged whether or not Steam is available.
        Debug.Log(Application.persistentDataPath);
        Debug.Log(Application.dataPath);
    }

    /// <summary>
    /// Leaderboard names are one-based while levelIndex is zero-based: levelIndex 0 looks up
    /// "Leaders on Level 1". There is no Initialized check here, so callers must make sure Steam is
    /// running.
    /// </summary>
    public void Find()
    {
        int level_index = TitleScript.levelIndex + 1;
        string leaderboard_name = "Leaders on Level " + level_index;
        SteamAPICall_t hSteamAPICall = SteamUserStats.FindLeaderboard(leaderboard_name);
        // A null delegate keeps the OnLeaderboardFindResult handler given in OnEnable.
        this.LeaderboardFindResult.Set(hSteamAPICall, null);

        print("FindLeaderboard" + leaderboard_name + " " + hSteamAPICall);
    }

    /// <summary>
    /// The unlock is only pushed to Steam's servers by the StoreStats call in Store. It returns
    /// false before stats have been received.
    /// </summary>
    public void SetAchievement(string achievement_name)
    {
        if (SteamManager.Initialized)
        {
            bool set_achivement = SteamUserStats.SetAchievement(achievement_name);
            print("SetAchievement " + achievement_name + " " + set_achivement);
            Store();
        }
    }

    /// <summary>
    /// Unlike SetAchievement, this neither checks Initialized nor calls Store, so the cleared state
    /// is uploaded only on a later Store.
    /// </summary>
    public void ClearAchievement(string achievement_name)
    {
        bool set_achivement = SteamUserStats.ClearAchievement(achievement_name);
        print("ClearAchievement " + achievement_name + " " + set_achivement);
    }

    public void Store()
    {
        bool set_achivement = SteamUserStats.StoreStats();
        print("StoreStats() - " + set_achivement);
    }

    /// <summary>
    /// Each call moves to the next view: -1 goes to 0, 0 to 1, 1 to 2, and 2 wraps back to 0. View
    /// 0 asks for global ranks 1 to 10, view 1 for friends, and view 2 for offsets 0 to 9 around
    /// the player's own rank.
    /// </summary>
    public void Download()
    {
        if (!SteamManager.Initialized)
        {
            // Without Steam no callback will ever clear the menu's wait flag, so it is cleared
            // here.
            UIManager.global_wait = false;
            return;
        }

        if (lb_index == 2) {
            lb_index = 0;
        }
        else {
            lb_index += 1;
        }

        SteamAPICall_t hSteamAPICall;
        if (lb_index == 0) {
            hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 10);
        } else if (lb_index == 1) {
            hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends, 0, 9);
        } else {
            hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, 0, 9);
        }
        // The result is delivered to OnLeaderboardScoresDownloaded.
        this.LeaderboardScoresDownloaded.Set(hSteamAPICall, null);
        print("DownloadLeaderboardEntries(" + m_SteamLeaderboard + ", ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 10) - " + hSteamAPICall);
    }

    private void UploadNewRecord(int new_record)
    {


        // ForceUpdate replaces the stored score even when the new one is lower.
        SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(m_SteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, new_record, null, 0); //UploadLeaderboardScore
        this.LeaderboardScoreUploaded.Set(hSteamAPICall, null);

        Debug.Log("Upload New Record");
    }

    #region CallResultCallbacks
    /// <summary>
    /// Fires for any stats-received event, through the Callback registered in OnEnable.
    /// </summary>
    void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        Debug.Log("[" + UserStatsReceived_t.k_iCallback + " - UserStatsReceived] - " + pCallback.m_nGameID + " -- " + pCallback.m_eResult + " -- " + pCallback.m_steamIDUser);

    }

    /// <summary>
    /// Fires only for a call handle passed to the UserStatsReceived CallResult.
    /// </summary>
    void OnUserStatsReceived(UserStatsReceived_t pCallback, bool bIOFailure)
    {
        Debug.Log("[" + UserStatsStored_t.k_iCallback + " - UserStatsReceived] - " + pCallback.m_nGameID + " -- " + pCallback.m_eResult + " -- " + pCallback.m_steamIDUser);

    }

    void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        Debug.Log("[" + UserStatsStored_t.k_iCallback + " - UserStatsStored] - " + pCallback.m_nGameID + " -- " + pCallback.m_eResult);
    }

    void OnUserAchievementStored(UserAchievementStored_t pCallback)
    {
        Debug.Log("[" + UserAchievementStored_t.k_iCallback + " - UserAchievementStored] - " + pCallback.m_nGameID + " -- " + pCallback.m_bGroupAchievement + " -- " + pCallback.m_rgchAchievementName + " -- " + pCallback.m_nCurProgress + " -- " + pCallback.m_nMaxProgress);
    }

    void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
    {
        Debug.Log("[" + LeaderboardFindResult_t.k_iCallback + " - LeaderboardFindResult] - " + pCallback.m_hSteamLeaderboard + " -- " + pCallback.m_bLeaderboardFound);
        // Nonzero means found. Otherwise m_SteamLeaderboard keeps its previous value, which is the
        // default handle if no earlier lookup succeeded.
        if (pCallback.m_bLeaderboardFound != 0) {
            m_SteamLeaderboard = pCallback.m_hSteamLeaderboard;
            Debug.Log("Current Leaderboard " + m_SteamLeaderboard.ToString());

        }
    }

    /// <summary>
    /// Entries are read in download order, from index 0 to m_cEntryCount - 1. A count of 0 hands
    /// the manager an empty list; a failed download hands it nothing and frees the menu.
    /// </summary>
    void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
    {
        if (bIOFailure) {
            // The entries handle would be invalid, so the handler leaves before reading entries
            // and frees the menu.
            UIManager.global_wait = false;
            return;
        }

        Debug.Log("[" + LeaderboardScoresDownloaded_t.k_iCallback + " - LeaderboardScoresDownloaded] - " + pCallback.m_hSteamLeaderboard + " -- " + pCallback.m_hSteamLeaderboardEntries + " -- " + pCallback.m_cEntryCount);
        m_SteamLeaderboardEntries = pCallback.m_hSteamLeaderboardEntries;

        LeaderboardEntry_t LeaderboardEntry;
        List<Score> score_list = new List<Score>();

        for (int index = 0; index < pCallback.m_cEntryCount; ++index) {
            // The null buffer with size 0 skips the optional per-entry detail integers. Only rank,
            // user and score are used.
            bool entry_read = SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, index, out LeaderboardEntry, null, 0);
            print("GetDownloadedLeaderboardEntry(" + m_SteamLeaderboardEntries + ", 0, out LeaderboardEntry, null, 0) - " + entry_read + " -- " + LeaderboardEntry.m_steamIDUser + " -- " + LeaderboardEntry.m_nGlobalRank + " -- " + LeaderboardEntry.m_nScore + " -- " + LeaderboardEntry.m_cDetails + " -- " + LeaderboardEntry.m_hUGC);
            int rank = LeaderboardEntry.m_nGlobalRank;
            // The persona name is looked up for every entry, whether or not that user is a friend.
            string nickname = SteamFriends.GetFriendPersonaName(LeaderboardEntry.m_steamIDUser);
            int score = LeaderboardEntry.m_nScore;

            score_list.Add(new Score(rank, nickname, score));
        }

        // The list is handed over even when it is empty. UIManager.global_wait is not cleared in
        // this method.
        manager.AddList(score_list);
        Debug.Log(bIOFailure);
    }

    /// <summary>
    /// This handler and the ones below only log the fields they receive.
    /// </summary>
    void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
    {
        Debug.Log("[" + LeaderboardScoreUploaded_t.k_iCallback + " - LeaderboardScoreUploaded] - " + pCallback.m_bSuccess + " -- " + pCallback.m_hSteamLeaderboard + " -- " + pCallback.m_nScore + " -- " + pCallback.m_bScoreChanged + " -- " + pCallback.m_nGlobalRankNew + " -- " + pCallback.m_nGlobalRankPrevious);

    }

    void OnNumberOfCurrentPlayers(NumberOfCurrentPlayers_t pCallback, bool bIOFailure)
    {
        Debug.Log("[" + NumberOfCurrentPlayers_t.k_iCallback + " - NumberOfCurrentPlayers] - " + pCallback.m_bSuccess + " -- " + pCallback.m_cPlayers);
    }

    void OnUserStatsUnloaded(UserStatsUnloaded_t pCallback)
    {
        Debug.Log("[" + UserStatsUnloaded_t.k_iCallback + " - UserStatsUnloaded] - " + pCallback.m_steamIDUser);
    }

    void OnUserAchievementIconFetched(UserAchievementIconFetched_t pCallback)
    {
        Debug.Log("[" + UserAchievementIconFetched_t.k_iCallback + " - UserAchievementIconFetched_t] - " + pCallback.m_nGameID + " -- " + pCallback.m_rgchAchievementName + " -- " + pCallback.m_bAchieved + " -- " + pCallback.m_nIconHandle);
    }

    void OnGlobalAchievementPercentagesReady(GlobalAchievementPercentagesReady_t pCallback, bool bIOFailure)
    {
        Debug.Log("[" + GlobalAchievementPercentagesReady_t.k_iCallback + " - GlobalAchievementPercentagesReady] - " + pCallback.m_nGameID + " -- " + pCallback.m_eResult);

    }

    void OnLeaderboardUGCSet(LeaderboardUGCSet_t pCallback, bool bIOFailure)
    {
        Debug.Log("[" + LeaderboardUGCSet_t.k_iCallback + " - LeaderboardUGCSet] - " + pCallback.m_eResult + " -- " + pCallback.m_hSteamLeaderboard);
    }

    /// <summary>
    /// Registered in OnEnable, but only runs for a call handle passed to GlobalStatsReceived.Set.
    /// </summary>
    void OnGlobalStatsReceived(GlobalStatsReceived_t pCallback, bool bIOFailure)
    {
        Debug.Log("[" + GlobalStatsReceived_t.k_iCallback + " - GlobalStatsReceived] - " + pCallback.m_nGameID + " -- " + pCallback.m_eResult);
    }
    #endregion
}
