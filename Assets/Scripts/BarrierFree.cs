/*
 * Holds the achievement and per-level leaderboard identifiers as compile-time string constants, so
 * callers can refer to them by name instead of repeating the literals.
 */
using UnityEngine;

public static class BarrierFree
{
	public const string achievement_lets_start_the_journey = "ACHIEVEMENT_ID_LETS_START_THE_JOURNEY";
	public const string achievement_one_more_time = "ACHIEVEMENT_ID_ONE_MORE_TIME";
	public const string achievement_unstoppable = "ACHIEVEMENT_ID_UNSTOPPABLE";
	/// <summary>
	/// The leaderboard constants cover levels 1 to 7 but are declared out of order, and nothing
	/// here depends on their order.
	/// </summary>
	public const string leaderboard_best_on_level_2 = "LEADERBOARD_ID_BEST_ON_LEVEL_2";
	public const string achievement_grand_exterminator = "ACHIEVEMENT_ID_GRAND_EXTERMINATOR";
	public const string leaderboard_best_on_level_1 = "LEADERBOARD_ID_BEST_ON_LEVEL_1";
	public const string achievement_let_the_hunt_begin = "ACHIEVEMENT_ID_LET_THE_HUNT_BEGIN";
	public const string leaderboard_best_on_level_3 = "LEADERBOARD_ID_BEST_ON_LEVEL_3";
	public const string leaderboard_best_on_level_4 = "LEADERBOARD_ID_BEST_ON_LEVEL_4";
	public const string leaderboard_best_on_level_5 = "LEADERBOARD_ID_BEST_ON_LEVEL_5";
	public const string leaderboard_best_on_level_6 = "LEADERBOARD_ID_BEST_ON_LEVEL_6";
	public const string leaderboard_best_on_level_7 = "LEADERBOARD_ID_BEST_ON_LEVEL_7";
	public const string achievement_i_just_love_to_watch_ad = "ACHIEVEMENT_ID_I_JUST_LOVE_TO_WATCH_AD";
}
