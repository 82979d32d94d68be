/*
 * Shows one leaderboard row (rank, name and time) in three Text fields. UpdateCard writes data in
 * cyan, EmptyCard writes dashes in cyan, and ClearCard writes dashes in grey.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ScoreCard : MonoBehaviour
{
    public Text rank, name, record;

    Color c;
    bool wait;
    public void UpdateCard(int newRank, string newName, float newRecord) {
        c = Color.cyan;
        rank.color = c;
        name.color = c;
        record.color = c;
        rank.text = "#" + newRank.ToString();
        name.text = newName;
        // The record is scaled by 0.001 before display, e.g. 12345 becomes about 12.345 seconds.
        newRecord *= 0.001f;
        TimeSpan ts = TimeSpan.FromSeconds(newRecord);
        record.text = string.Format("{0}", ts.TotalSeconds);
    }
    public void EmptyCard() {
        c = Color.cyan;
        rank.color = c;
        name.color = c;
        record.color = c;
        rank.text = "--";
        name.text = "--";
        record.text = "--";
    }

    public void ClearCard() {
        c = Color.grey;
        rank.color = c;
        name.color = c;
        record.color = c;
        rank.text = "--";
        name.text = "--";
        record.text = "--";
    }

    /// <summary>
    /// Colors set elsewhere are only start points: rank and name ease to yellow and record to magenta.
    /// </summary>
    void Update() {
        // rank and name take c before it is eased, so they lag its blend by one frame.
        rank.color = c;
        name.color = c;
        record.color = Color.Lerp(record.color, Color.magenta, Time.deltaTime * 10);
        c = Color.Lerp(c, Color.yellow, Time.deltaTime * 10);
    }
}
