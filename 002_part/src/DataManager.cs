using UnityEngine;
using System.IO;

/// <summary>
/// Copies progress and seven best times between PlayerPrefs and SD.dat. Layout: one Int32 then
/// seven Singles, 4 + 7*4 = 32 bytes.
/// </summary>
static class DataManager
{
    public static TextAsset textFile;
    public static void Save() {
        // FileMode.Open below needs an existing file, so an empty one is created first.
        if(!File.Exists(Application.persistentDataPath + "/SD.dat")) {
            File.WriteAllText(Application.persistentDataPath + "/SD.dat", string.Empty);
        }

        FileStream file = File.Open(Application.persistentDataPath + "/SD.dat", FileMode.Open);
        BinaryWriter bw = new BinaryWriter(file);

        SaveData data = new SaveData();
        // Keys missing from PlayerPrefs read as 0, so a first save writes zeros.
        data.p = PlayerPrefs.GetInt("Progress Int");
        data.d = PlayerPrefs.GetFloat("NewRecord0");
        data.e = PlayerPrefs.GetFloat("NewRecord1");
        data.h = PlayerPrefs.GetFloat("NewRecord2");
        data.s = PlayerPrefs.GetFloat("NewRecord3");
        data.a = PlayerPrefs.GetFloat("NewRecord4");
        data.r = PlayerPrefs.GetFloat("NewRecord5");
        data.c = PlayerPrefs.GetFloat("NewRecord6");

        // The write order must match the read order in Load. The file holds no field names or
        // version.
        bw.Write(data.p);
        bw.Write(data.d);
        bw.Write(data.e);
        bw.Write(data.h);
        bw.Write(data.s);
        bw.Write(data.a);
        bw.Write(data.r);
        bw.Write(data.c);
        bw.Flush();
        file.Close();

        Debug.Log("--- Save ---" + data);
    }

    public static void Load() {
        // With no file, PlayerPrefs stay as they are. A file under 32 bytes makes the reads throw
        // EndOfStreamException.
        if(File.Exists(Application.persistentDataPath + "/SD.dat")) {
            FileStream file = File.Open(Application.persistentDataPath + "/SD.dat", FileMode.Open);
            BinaryReader br = new BinaryReader(file);
            SaveData data = new SaveData();
            data.p = br.ReadInt32();
            data.d = br.ReadSingle();
            data.e = br.ReadSingle();
            data.h = br.ReadSingle();
            data.s = br.ReadSingle();
            data.a = br.ReadSingle();
            data.r = br.ReadSingle();
            data.c = br.ReadSingle();
            file.Close();

            PlayerPrefs.SetInt("Progress Int", data.p);
            PlayerPrefs.SetFloat("NewRecord0", data.d);
            PlayerPrefs.SetFloat("NewRecord1", data.e);
            PlayerPrefs.SetFloat("NewRecord2", data.h);
            PlayerPrefs.SetFloat("NewRecord3", data.s);
            PlayerPrefs.SetFloat("NewRecord4", data.a);
            PlayerPrefs.SetFloat("NewRecord5", data.r);
            PlayerPrefs.SetFloat("NewRecord6", data.c);

            Debug.Log("--- Load ---");
        }
    }
}
