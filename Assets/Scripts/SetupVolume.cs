using UnityEngine;

public class SetupVolume : MonoBehaviour
{

	// Use this for initialization
	void Start () {
        // A missing key reads as 0; music that was never saved starts at the splash's default, 0.75.
        OptionsManager.global_volume   = PlayerPrefs.GetFloat("GlobalVolume");
        OptionsManager.music_volume = PlayerPrefs.GetFloat("MusicVolume", 0.75f);


    }

}
