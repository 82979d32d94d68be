/*
 * Round-trips Progress Int and seven NewRecord floats through DataManager.Save, which writes
 * SD.dat, and DataManager.Load.
 */
using UnityEngine;
using Xunit;

[Collection("engine")]
public class SaveFileTests
{
    [Fact]
    public void SaveWritesProgressAndTimesThatLoadPutsBack()
    {
        Run.Isolate();
        PlayerPrefs.SetInt("Progress Int", 3);
        for (int i = 0; i < 7; i++) PlayerPrefs.SetFloat("NewRecord" + i, 10.5f * (i + 1));

        DataManager.Save();
        // 32 bytes matches one 4-byte int plus seven 4-byte floats.
        Assert.Equal(32, new FileInfo(Path.Combine(Application.persistentDataPath, "SD.dat")).Length);

        PlayerPrefs.DeleteAll();
        // NewRecord2 set to 99 must be overwritten by Load.
        PlayerPrefs.SetFloat("NewRecord2", 99);
        DataManager.Load();
        Assert.Equal(3, PlayerPrefs.GetInt("Progress Int"));
        for (int i = 0; i < 7; i++) Assert.Equal(10.5f * (i + 1), PlayerPrefs.GetFloat("NewRecord" + i));
    }
}
