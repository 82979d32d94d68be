/// <summary>
/// What SD.dat holds: progress, then the best times of the seven levels.
/// </summary>
public class SaveData
{
    public int progress;
    public float record0, record1, record2, record3, record4, record5, record6;
}
