/*
 * Shows one of three header texts for the current level's leaderboard view on a child Text. Update
 * eases the header colour toward white every frame, so the black or grey set by UpdateHeader or
 * ClearHeader shows as a short flash.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardHeader : MonoBehaviour
{
    string[] texts;
    Text header;
    void Start() {
        header = GetComponentInChildren<Text>();
        texts = new string[3];
        int index = TitleScript.levelIndex;
        // levelIndex counts from zero, so index 0 is shown as level #1.
        index++;
        texts[0] = "leaders on level #" + index + "\n<size=46>global rating</size> <color=yellow>e - next</color>";
        texts[1] = "leaders on level #" + index + "\n<size=46>friends list</size> <color=yellow>e - next</color>";
        texts[2] = "leaders on level #" + index + "\n<size=46>around me</size> <color=yellow>e - next</color>";
    }

    public void UpdateHeader(int index) {
        // An index of 3 or more leaves the text unchanged.
        if(index < texts.Length) {
            header.text = texts[index];
            header.color = Color.black;
        }
    }

    public void ClearHeader() {
        header.text = "--";
        header.color = Color.grey;
    }

    void Update() {
        header.color = Color.Lerp(header.color, Color.white, Time.deltaTime * 5);
    }
}
