/*
 * Drives a settings screen with three pages chosen by h_index: a scrolling list of
 * Screen.resolutions, a fullscreen toggle, and an exit that fades out and loads the "Bridge"
 * scene. Start builds one card per resolution. It then either fades the panel in or, when
 * NewRecord0 is nonzero and levelIndex is not -2, sets levelIndex to -1 and loads scene 1. Update
 * keeps both scroll views aligned on the selected card and page, and reads input only while no
 * fade-in is running. A held stick repeats with a shrinking delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ResolutionManager : MonoBehaviour
{
    public RectTransform r_card, cards_panel;
    public ScrollRect sr, h_sr;
    public CanvasGroup cg;

    public Text fullscreen;

    Resolution[] res;

    public RectTransform[] all_cards;
    public RectTransform[] all_boxes;
    public Text[] all_texts;

    int index, h_index;

    float v, v_timer, v_delay, h, h_timer, h_delay;

    bool wait;
    void Start () {
        cg.alpha = 0;
        if(!Screen.fullScreen) {
            fullscreen.text = "<color=cyan>2/3</color> fullscreen <color=yellow>off</color>";
        } else fullscreen.text = "<color=cyan>2/3</color> fullscreen <color=yellow>on</color>";
        // sr is taken from this object, replacing any value set in the inspector.
        sr = GetComponent<ScrollRect>();
        res = Screen.resolutions;
        // all_cards and all_texts are rebuilt to match res. all_boxes keeps its inspector value
        // and needs at least 3 entries, because Update indexes it by h_index 0 to 2.
        all_cards = new RectTransform[res.Length];
        all_texts = new Text[res.Length];
        for(int i = 0; i < res.Length; i++) {
            RectTransform a = Instantiate(r_card, Vector2.zero, Quaternion.identity) as RectTransform;
            a.SetParent(cards_panel);
            all_cards[i] = a;
            all_texts[i] = a.GetComponentInChildren<Text>();
            all_texts[i].text = res[i].width + "x" + res[i].height;
        }

        // An unset NewRecord0 reads as 0 and shows this menu; OptionsManager sets levelIndex to -2
        // to force the menu.
        if(PlayerPrefs.GetFloat("NewRecord0") == 0 || TitleScript.levelIndex == -2) {
            StartCoroutine(Fade(false));
        } else {
            TitleScript.levelIndex = -1;
            UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        }
    }

    IEnumerator Fade(bool fade_out) {
        wait = true;
        // A target of 0 fades out and a target of 1 fades in. wait is cleared only after a
        // fade-in; after a fade-out it stays set while the scene changes.
        int alpha = fade_out ? 0 : 1;
        while(cg.alpha != alpha) {
            cg.alpha = Mathf.MoveTowards(cg.alpha, alpha, Time.deltaTime * 4);
            yield return null;
        }
        if(!fade_out)
            wait = false;
        else UnityEngine.SceneManagement.SceneManager.LoadScene("Bridge");
    }

    void Next(bool up) {
        int new_index = index + (up ? -1 : 1);
        // At the first or last card the move is ignored, with no sound and no recolouring.
        if(new_index < 0) return;
        if(new_index > all_texts.Length - 1) return;

        if(up) index--;else index++;
        SoundManager.PlaySound(0);
        for(int i = 0; i < all_texts.Length; i++) {
            if(i == index)
                all_texts[i].color = Color.cyan;
            else
                all_texts[i].color = Color.white;
        }
    }

    void NextH(bool right) {
        SoundManager.PlaySound(2);
        if(right) h_index++;else h_index--;
        // h_index wraps around: moving right from 2 gives 0, and moving left from 0 gives 2.
        if(h_index > 2) h_index = 0;
        if(h_index < 0) h_index = 2;
        // Dropping alpha to 0 and fading in at speed 4 takes 0.25 s, and wait blocks input for
        // that time.
        cg.alpha = 0;
        StartCoroutine(Fade(false));
    }

    void Accept() {
        SoundManager.PlaySound(1);
        if(h_index == 0) {
            // Applies the highlighted resolution and keeps the current fullscreen state.
            Screen.SetResolution(res[index].width, res[index].height, Screen.fullScreen);
            all_texts[index].color = Color.cyan;
            cg.alpha = 0;
            StartCoroutine(Fade(false));
        } else if(h_index == 1) {
            if(Screen.fullScreen) {
                Screen.fullScreen = false;
                fullscreen.text = "<color=cyan>2/3</color> fullscreen <color=yellow>off</color>";
            } else {
                Screen.fullScreen = true;
                fullscreen.text = "<color=cyan>2/3</color> fullscreen <color=yellow>on</color>";
            }
            cg.alpha = 0;
            StartCoroutine(Fade(false));
        } else if(h_index == 2) StartCoroutine(Fade(true));
    }

	void Update () {
        if(h_index == 0) {
            // This is the offset from the selected card to the content origin, in the scroll
            // view's local space. Only y is kept, and the content eases toward it by deltaTime ×
            // 10 each frame.
            Vector2 new_position = sr.transform.InverseTransformPoint(sr.content.position) - sr.transform.InverseTransformPoint(all_cards[index].position);
            new_position = new Vector2(0, new_position.y);
            sr.content.anchoredPosition = Vector2.Lerp(sr.content.anchoredPosition, new_position, Time.deltaTime * 10);
        }
        Vector2 new_position_dropdown = h_sr.transform.InverseTransformPoint(h_sr.content.position) - h_sr.transform.InverseTransformPoint(all_boxes[h_index].position);
        new_position_dropdown = new Vector2(new_position_dropdown.x, 0);
        // The page strip jumps straight to its position, with no easing.
        h_sr.content.anchoredPosition = new_position_dropdown;

        // The selected text eases from the cyan set by Next toward yellow.
        all_texts[index].color = Color.Lerp(all_texts[index].color, Color.yellow, Time.deltaTime * 5);
        if(!wait) {
            v = Input.GetAxis("Vertical");
            h = Input.GetAxis("Horizontal");
            if(Input.GetButtonDown("Accept / Fire")) {
                Accept();
            }

            // Vertical moves need |v| > 0.5 with |h| < 0.25, and page moves need |h| > 0.75 with
            // |v| < 0.25, so diagonal input does neither.
            if(Mathf.Abs(v) > 0.5 && Mathf.Abs(h) < 0.25f) {
                if(v_timer == 0) {
                    if(v > 0) {
                        Next(true);
                    } else Next(false);
                }
                // Same repeat timing as the options menu: after a release the first repeat comes
                // after about 0.2 s, and later repeats shrink to about 0.1 s.
                v_timer += Time.deltaTime * 5;
                if(v_timer > v_delay) {
                    v_timer = 0;
                    v_delay = Mathf.Clamp(v_delay - 0.05f, 0.5f, 1);
                }
            } else {
                v_timer = 0;
                v_delay = 1;
            }

            if(Mathf.Abs(h) > 0.75 && Mathf.Abs(v) < 0.25f) {
                if(h_timer == 0) {
                    if(h > 0) {
                        NextH(true);
                    } else NextH(false);
                }
                h_timer += Time.deltaTime * 5;
                if(h_timer > h_delay) {
                    h_timer = 0;
                    h_delay = Mathf.Clamp(h_delay - 0.05f, 0.5f, 1);
                }
            } else {
                h_timer = 0;
                h_delay = 1;
            }
        }
	}
}
