using UnityEngine;

public class SetupVolume : MonoBehaviour
{

	// Use this for initialization
	void Start () {
        // A missing key reads as 0, so volumes that were never saved start at zero.
        OptionsManager.global_volume   = PlayerPrefs.GetFloat("GlobalVolume");
        OptionsManager.music_volume = PlayerPrefs.GetFloat("MusicVolume");


    }

}
