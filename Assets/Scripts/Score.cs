/// <summary>
/// One leaderboard row: global rank, player name and the record in milliseconds.
/// </summary>
public class Score
{
    public int rank;
    public string name;
    public int record;

    public Score(int rank, string name, int record) {
        this.rank = rank;
        this.name = name;
        this.record = record;
    }
}
