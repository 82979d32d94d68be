/*
 * Copies the shared music volume into an AudioSource every frame.
 */
using UnityEngine;

public class MusicVolume : MonoBehaviour
{
    public AudioSource a;
    void Start() {
        if(!a) a = GetComponent<AudioSource>();
    }
	void Update () {
        a.volume = OptionsManager.music_volume;
	}
}
