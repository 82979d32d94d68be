/*
 * Drives a row of Text buttons with the horizontal axis, highlighting the current one in yellow
 * and wrapping at both ends. Input is read only while TitleScript.selected refers to this object's
 * transform. StartFade fades the CanvasGroup in or out through a coroutine. Holding the stick
 * repeats moves at an increasing rate.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIGroupScript : MonoBehaviour
{
    public Text[] buttons;
    Transform t;
    CanvasGroup cg;

    float h, v;

    /// <summary>
    /// h_delay is 0 until the stick has been released once; Update then sets it to 1.
    /// </summary>
    float h_delay;
    float h_timer;
    int current_button;
    // Use this for initialization
    void Start()
    {
        t = transform;
        cg = GetComponent<CanvasGroup>();

    }

    public void StartFade(bool fade_out) {
        // Stops any earlier fade so that two fades in opposite directions never fight over the
        // alpha.
        StopAllCoroutines();
        StartCoroutine(Fade(fade_out));
    }

    public IEnumerator Fade(bool fade_out)
    {

        int new_alpha = fade_out ? 0 : 1;

        // The exact comparison ends the loop because MoveTowards lands exactly on the target. At
        // 10 per second, a full fade takes about 0.1 s.
        while (cg.alpha != new_alpha)
        {
            cg.alpha = Mathf.MoveTowards(cg.alpha, new_alpha, Time.deltaTime * 10f);
            yield return null;
        }
    }

    public void Next(bool right) {
        SoundManager.PlaySound(0);
        if (right)
            current_button++;
        else
            current_button--;

        // Both checks together wrap the selection: moving right from the last button goes to 0,
        // and moving left from 0 goes to the last.
        if (current_button > buttons.Length - 1) {
            current_button = 0;
        }


        if (current_button < 0) {
            current_button = buttons.Length - 1;
        }

        for (int i = 0; i < buttons.Length; i++)
        {
            if (i == current_button)
                buttons[i].color = Color.yellow;
            else
                buttons[i].color = Color.white;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (TitleScript.selected == t)
        {
            h = Input.GetAxis("Horizontal");
            v = Input.GetAxis("Vertical");

            if (Mathf.Abs(h) > 0.5)
            {
                // The first frame past the threshold moves immediately. After that, a move happens
                // only after h_timer, growing at 5 per second, passes h_delay and resets to 0.
                if (h_timer == 0)
                {
                    if (h > 0)
                        Next(true);
                    else
                        Next(false);
                }
                

                h_timer += Time.deltaTime * 5f;
                if (h_timer > h_delay) {
                    h_timer = 0;
                    // Each repeat shortens the delay by 0.05, from 1 down to a floor of 0.5. The
                    // wait between moves therefore drops from 0.2 s to 0.1 s.
                    h_delay = Mathf.Clamp(h_delay - 0.05f, 0.5f, 1f);
                }
            }
            else {
                h_timer = 0;
                h_delay = 1;
            }
        }
    }

}
