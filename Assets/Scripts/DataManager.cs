/*
 * Copies progress and seven record values between PlayerPrefs and the binary file SD.dat in
 * Application.persistentDataPath. Save reads the PlayerPrefs keys and writes one Int32 followed by
 * seven singles. Load reads the same fields back and stores them under the same keys, and does
 * nothing when the file is absent. The file holds no field names, so both methods must keep the
 * same field order.
 */
using UnityEngine;
using System.IO;

static class DataManager
{
    public static TextAsset textFile;
    public static void Save() {
        // File.Open with FileMode.Open throws when the file is missing, so an empty file is
        // created first.
        if(!File.Exists(Application.persistentDataPath + "/SD.dat")) {
            File.WriteAllText(Application.persistentDataPath + "/SD.dat", string.Empty);
        }

        FileStream file = File.Open(Application.persistentDataPath + "/SD.dat", FileMode.Open);
        BinaryWriter bw = new BinaryWriter(file);

        SaveData data = new SaveData();
        // Keys that were never set read as 0, so a first save writes zeros.
        data.progress = PlayerPrefs.GetInt("Progress Int");
        data.record0 = PlayerPrefs.GetFloat("NewRecord0");
        data.record1 = PlayerPrefs.GetFloat("NewRecord1");
        data.record2 = PlayerPrefs.GetFloat("NewRecord2");
        data.record3 = PlayerPrefs.GetFloat("NewRecord3");
        data.record4 = PlayerPrefs.GetFloat("NewRecord4");
        data.record5 = PlayerPrefs.GetFloat("NewRecord5");
        data.record6 = PlayerPrefs.GetFloat("NewRecord6");

        bw.Write(data.progress);
        bw.Write(data.record0);
        bw.Write(data.record1);
        bw.Write(data.record2);
        bw.Write(data.record3);
        bw.Write(data.record4);
        bw.Write(data.record5);
        bw.Write(data.record6);
        bw.Flush();
        file.Close();

        Debug.Log("--- Save ---" + data);
    }

    public static void Load() {
        if(File.Exists(Application.persistentDataPath + "/SD.dat")) {
            FileStream file = File.Open(Application.persistentDataPath + "/SD.dat", FileMode.Open);
            BinaryReader br = new BinaryReader(file);
            SaveData data = new SaveData();
            // Reads follow the write order exactly: 4 bytes of int, then seven 4-byte floats, 32
            // bytes in all.
            data.progress = br.ReadInt32();
            data.record0 = br.ReadSingle();
            data.record1 = br.ReadSingle();
            data.record2 = br.ReadSingle();
            data.record3 = br.ReadSingle();
            data.record4 = br.ReadSingle();
            data.record5 = br.ReadSingle();
            data.record6 = br.ReadSingle();
            file.Close();

            // The values read from the file replace whatever PlayerPrefs held under these keys.
            PlayerPrefs.SetInt("Progress Int", data.progress);
            PlayerPrefs.SetFloat("NewRecord0", data.record0);
            PlayerPrefs.SetFloat("NewRecord1", data.record1);
            PlayerPrefs.SetFloat("NewRecord2", data.record2);
            PlayerPrefs.SetFloat("NewRecord3", data.record3);
            PlayerPrefs.SetFloat("NewRecord4", data.record4);
            PlayerPrefs.SetFloat("NewRecord5", data.record5);
            PlayerPrefs.SetFloat("NewRecord6", data.record6);

            Debug.Log("--- Load ---");
        }
    }
}
