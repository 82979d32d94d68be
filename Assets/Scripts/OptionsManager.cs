/*
 * Runs the options menu while TitleScript.selected is this transform. Horizontal input changes the
 * global or music volume bar, vertical input moves between bars with auto-repeat, and Accept
 * reloads scene 0. The volumes are static fields that other scripts such as MusicVolume read. They
 * are loaded from PlayerPrefs in Start and saved whenever the shown percent changes. Moving past
 * either end of the bars returns selection to the top menu and broadcasts StartFade(true).
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsManager : MonoBehaviour
{
    public static float global_volume;
    public static float music_volume;

    Transform t;
    float h, v, v_timer, v_delay;
    public Image[] bars;
    public Text[] labels;
    int current_bar;
    public Transform top_menu;

    int percent, current_percent;
    void Start () {
        // Unset keys read as the splash's first-run default, 0.75.
        global_volume = PlayerPrefs.GetFloat("Volume", 0.75f);
        music_volume = PlayerPrefs.GetFloat("MusicVolume", 0.75f);

        AudioListener.volume = global_volume;
        // A bar's fill never drops below 0.01, even at zero volume.
        bars[0].fillAmount = Mathf.Clamp(global_volume, 0.01f, 1);
        bars[1].fillAmount = Mathf.Clamp(music_volume, 0.01f, 1);

        labels[0].text = "global volume " + Mathf.RoundToInt(global_volume * 100) + "%";
        labels[1].text = "music volume " + Mathf.RoundToInt(music_volume * 100) + "%";

        current_bar = 0;
        t = transform;
    }

    void Next(bool up) {
        SoundManager.index = 4;
        int index = current_bar;
        // Up moves to the previous bar. From the -1 set while deselected, Next(false) goes to bar
        // 0 and Next(true) leaves the menu.
        index += (up ? -1 : 1);
        if(index >= bars.Length || index < 0) {
            top_menu.GetComponent<UIManagerTitle>().Select(true);
            BroadcastMessage("StartFade", true);
        } else current_bar = index;
    }
	void Update () {
        // When this transform is not selected, current_bar becomes -1, so no bar is highlighted
        // until the player moves down again.
        if(TitleScript.selected == t) {
            h = Input.GetAxis("Horizontal");
            v = Input.GetAxis("Vertical");
            if(Input.GetButtonDown("Accept / Fire")) {
                // With the third bar selected, levelIndex becomes -2, which makes
                // ResolutionManager's Start show its menu instead of loading scene 1.
                if(current_bar == 2) TitleScript.levelIndex = -2;
                UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            }

            // Volume changes only when horizontal input is stronger than vertical and past 0.5.
            if(Mathf.Abs(v) < Mathf.Abs(h)) {
                if(Mathf.Abs(h) > 0.5f) {
                    if(current_bar == 0) {
                        // The change rate is h per second, so full deflection takes the volume
                        // from 0 to 1 in about one second.
                        global_volume = Mathf.Clamp01(global_volume + h * Time.deltaTime);
                        bars[current_bar].fillAmount = Mathf.Clamp(global_volume, 0.01f, 1);
                        percent = Mathf.RoundToInt(global_volume * 100);
                        // PlayerPrefs is written only when the rounded percent changes, e.g. 0.754
                        // to 0.756 moves from 75 to 76 and saves once.
                        if(current_percent != percent) {
                            current_percent = percent;
                            labels[current_bar].text = "global volume " + Mathf.RoundToInt(global_volume * 100) + "%";
                            PlayerPrefs.SetFloat("Volume", global_volume);
                        }
                        AudioListener.volume = global_volume;
                    } else if(current_bar == 1) {
                        music_volume = Mathf.Clamp01(music_volume + h * Time.deltaTime);
                        bars[current_bar].fillAmount = Mathf.Clamp(music_volume, 0.01f, 1);
                        percent = Mathf.RoundToInt(music_volume * 100);
                        if(current_percent != percent) {
                            current_percent = percent;
                            labels[current_bar].text = "music volume " + Mathf.RoundToInt(music_volume * 100) + "%";
                            PlayerPrefs.SetFloat("MusicVolume", music_volume);
                        }
                    }
                }
            } else {
                if(Mathf.Abs(v) > 0.9f) {
                    if(v_timer == 0) {
                        if(v > 0) {
                            Next(true);
                        } else Next(false);
                    }
                    // After a release resets v_delay to 1, the timer grows by 5 per second, so the
                    // first repeat comes after about 0.2 s. Each repeat lowers the delay by 0.05,
                    // down to 0.5 (about 0.1 s).
                    v_timer += Time.deltaTime * 5;
                    if(v_timer > v_delay) {
                        v_timer = 0;
                        v_delay = Mathf.Clamp(v_delay - 0.05f, 0.5f, 1);
                    }
                } else {
                    v_timer = 0;
                    v_delay = 1;
                }
            }

            for(int i = 0; i < bars.Length; i++) {
                if(i == current_bar) {
                    // The selected bar shades from magenta when empty to blue when full; the
                    // others are dark grey.
                    bars[i].color = Color.Lerp(Color.magenta, Color.blue, bars[i].fillAmount);
                } else bars[i].color = new Color(0.2f, 0.2f, 0.2f, 1);
            }
        } else current_bar = -1;
	}
}
