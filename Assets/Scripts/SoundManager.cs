/*
 * Plays short sound effects through a pool of AudioSource components on this object, using clips
 * copied into a static array so any script can call PlaySound. Requests also arrive through the
 * static index field or Crashed.sound_index, each consumed once per frame in Update. Repeating the
 * same sound within about a quarter second raises its pitch step by step.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip[] sounds;
    public static AudioClip[] static_sounds;

    /// <summary>
    /// Start must run before any PlaySound call, or these arrays are still null.
    /// </summary>
    public static AudioSource[] sources;
    /// <summary>
    /// Set to 1 per play and drained at 4 per second, so the "same sound again" window lasts 0.25
    /// s.
    /// </summary>
    public static float timer = 0;
    public static int old_index;
    public static int index = -1;

    // Use this for initialization
    void Start()
    {
        sources = GetComponents<AudioSource>();
        static_sounds = new AudioClip[sounds.Length];
        for (int i = 0; i < sounds.Length; i++)
        {
            static_sounds[i] = sounds[i];
        }
    }

    public static void PlaySound(int index)
    {
        int play_index = 0;
        // Pitch is changed on every source, not just the chosen one. The last idle source wins; if
        // all are busy, source 0 is cut off and reused.
        for (int i = 0; i < sources.Length; i++) {
            if (timer > 0 && index == old_index)
                sources[i].pitch += 0.05f;
            else
                sources[i].pitch = Random.Range(0.9f, 1.1f);

            if (!sources[i].isPlaying)
                play_index = i;
        }

        
        sources[play_index].Stop();
        sources[play_index].clip = static_sounds[index];

        // Clip 5 is played at a random volume between 0.1 and 0.5.
        if (index == 5)
            sources[play_index].volume = Random.Range(0.1f, 0.5f);
        else
            sources[play_index].volume = 1;

        sources[play_index].Play();

        old_index = index;
        timer = 1;
    }

    void Update()
    {
        if (timer > 0)
            timer -= Time.deltaTime * 4;

        if (index != -1) {
            PlaySound(index);
            index = -1;
        }

        if (Crashed.sound_index != -1)
        {
            PlaySound(Crashed.sound_index);
            Crashed.sound_index = -1;
        }
    }

}
