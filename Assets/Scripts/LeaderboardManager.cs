/*
 * Fades in a panel of ScoreCard children and fills them from a list of Score entries, one card at
 * a time with a sound per card; HideLeaderboard fades the panel out and clears every card. Both
 * coroutines hold the local wait flag and UIManager.global_wait while they run, and a fill request
 * that arrives while wait is set is dropped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class LeaderboardManager : MonoBehaviour
{
    public GameObject score_card;
    public Transform content;
    public CanvasGroup cg;

    ScoreCard[] cards;
    LeaderboardHeader header;
    string[] names;
    float[] records;
    float delay;
    int count;
    bool filled;
    bool wait;
    void Start() {
        cg.alpha = 0;
        cards = GetComponentsInChildren<ScoreCard>();
        header = GetComponentInChildren<LeaderboardHeader>();
        names = new string[cards.Length];
        records = new float[cards.Length];
    }

    public void AddList(List<Score> new_records) {
        foreach(var v in new_records) print(v.rank + " " + v.name + " " + v.record);
        StartCoroutine(FillLeaderboardFromList(new_records));
    }

    public IEnumerator HideLeaderboard() {
        wait = true;
        UIManager.global_wait = true;
        while(cg.alpha != 0) {
            cg.alpha = Mathf.MoveTowards(cg.alpha, 0,Time.deltaTime * 5);
            yield return null;
        }
        header.ClearHeader();
        foreach(var v in cards) v.ClearCard();
        wait = false;
        UIManager.global_wait = false;
    }
    IEnumerator FillLeaderboardFromList(List<Score> new_records) {
        // A fill that starts while another fill or a hide is running does nothing, so its list is
        // never shown.
        if(!wait) {
            wait = true;
            UIManager.global_wait = true;
            yield return new WaitForSeconds(0.25f);
            if(cg.alpha != 1) {
                while(cg.alpha != 1) {
                    cg.alpha = Mathf.MoveTowards(cg.alpha, 1, Time.deltaTime * 2.5f);
                    yield return null;
                }
            }
            Debug.Log(new_records.Count);
            // Which of the three header texts appears depends on SteamScript.lb_index.
            header.UpdateHeader(SteamScript.lb_index);
            // Cards are filled from last to first. With, say, 10 cards and 3 scores, cards 9 to 3
            // get dashes and cards 2 to 0 get scores, which takes 10 × 0.075 = 0.75 s.
            for(int i = cards.Length - 1; i > -1; i--) {
                if(i < new_records.Count) {
                    cards[i].UpdateCard(new_records[i].rank, new_records[i].name, new_records[i].record);
                } else {
                    cards[i].EmptyCard();
                }
                SoundManager.PlaySound(4);
                yield return new WaitForSeconds(0.075f);
            }
            UIManager.global_wait = false;
            wait = false;
        }
    }
}
