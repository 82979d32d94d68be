using UnityEngine;

/// <summary>
/// Sits under the crash menu; UIManager calls CheckAchievements each time the menu opens. Each rule
/// reads a counter that the game keeps in PlayerPrefs. Steam ignores an achievement set twice.
/// </summary>
public class AchievementsManager : MonoBehaviour
{
    public SteamScript steam;

    public void CheckAchievements() {
        if(PlayerPrefs.GetInt("Death") >= 1) steam.SetAchievement(BarrierFree.achievement_lets_start_the_journey);
        if(PlayerPrefs.GetInt("Death") >= 10) steam.SetAchievement(BarrierFree.achievement_one_more_time);
        if(PlayerPrefs.GetInt("Enemy") >= 1) steam.SetAchievement(BarrierFree.achievement_let_the_hunt_begin);
        if(PlayerPrefs.GetInt("Enemy") >= 50) steam.SetAchievement(BarrierFree.achievement_grand_exterminator);
        // Every level unlocked, the bonus level included.
        if(PlayerPrefs.GetInt("Progress Int") >= 7) steam.SetAchievement(BarrierFree.achievement_unstoppable);
    }
}
