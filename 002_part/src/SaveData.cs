/// <summary>
/// What SD.dat holds: progress, then the best times of the seven levels.
/// </summary>
public class SaveData
{
    public int p;
    public float d, e, h, s, a, r, c;
}
