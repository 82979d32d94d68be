/*
 * Runs a four-button horizontal menu: 0 restarts, 1 skips to the next music track, 2 downloads a
 * leaderboard page, and 3 returns to the main menu. Pushing up enters the menu and pushing down
 * leaves it. Entering or leaving broadcasts Select to crashed_cam with the opposite flag, handing
 * input over between the two. The static global_wait flag, together with Crashed.wait, blocks menu
 * input while an action is pending. A track card slides up from below the screen while tc_timer is
 * positive and slides back down when it runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set by actions 0, 2 and 3. It is cleared in Awake and OnEnable, and by SteamScript when
    /// Steam is unavailable or a download fails.
    /// </summary>
    public static bool global_wait;

    public Text[] buttons;
    public string[] default_names;

    public GameObject timer_script;
    public GameObject steamScript;
    public GameObject leaderboard;
    bool selected;

    int current_button;
    float h, v;
    float h_timer;
    float h_delay;

    float tc_timer;
    public GameObject crashed_cam;

    public Text track_card;

    public Image track_bar;
    public RectTransform track_card_t;
    void Awake()
    {
        global_wait = false;
        // Captured in Awake, before any caret is added, so each label can be restored later. This
        // overwrites any value set in the Inspector.
        default_names = new string[buttons.Length];

        for (int i = 0; i < buttons.Length; i++)
        {
            default_names[i] = buttons[i].text;
        }
    }

    void OnEnable()
    {
        global_wait = false;
        // Every enable starts with the menu unselected and control broadcast back to crashed_cam.
        Select(false);
        GetComponentInChildren<AchievementsManager>().CheckAchievements();
    }

    void OnDisable()
    {
        tc_timer = 0;
        // Parks the card at y = -72, below the screen, so it slides up fresh the next time it is
        // shown.
        track_card_t.position = new Vector2(track_card_t.position.x, -72);
    }

    public void Next(bool right)
    {
        SoundManager.PlaySound(0);

        // Leaving button 2 hides the leaderboard it may have opened. This check happens before
        // current_button changes. The coroutine is started by name on the LeaderboardManager.
        if (current_button == 2) {
            leaderboard.GetComponent<LeaderboardManager>().StartCoroutine("HideLeaderboard");

        }

        if (right)
            current_button++;
        else
            current_button--;

        if (current_button > buttons.Length - 1)
        {
            current_button = 0;
        }


        if (current_button < 0)
        {
            current_button = buttons.Length - 1;
        }

        for (int i = 0; i < buttons.Length; i++)
        {
            if (i == current_button)
            {
                // The highlighted label gets a caret on a new line. Every other label is reset
                // from default_names, which removes the caret from the button being left.
                buttons[i].text += "\n^";

                buttons[i].color = Color.yellow;
                buttons[i].lineSpacing = 1.5f;
            }
            else
            {
                buttons[i].color = Color.white;
                buttons[i].lineSpacing = 1;
                buttons[i].text = default_names[i];
            }
        }
    }

    /// <summary>
    /// Entering always starts on button 0, shown in grey. Update then eases it to yellow while
    /// input is not blocked.
    /// </summary>
    public void Select(bool on)
    {
        if (on)
        {
            selected = true;

            current_button = 0;
            for (int i = 0; i < buttons.Length; i++)
            {
                if (i == current_button)
                {
                    buttons[i].text += "\n^";

                    buttons[i].color = Color.grey;
                    buttons[i].lineSpacing = 1.5f;
                }
                else
                {
                    buttons[i].color = Color.white;
                    buttons[i].lineSpacing = 1;
                    buttons[i].text = default_names[i];
                }
            }
            crashed_cam.BroadcastMessage("Select", false);
        }
        else
        {
            selected = false;

            // Leaving the menu while on the leaderboard button also hides the leaderboard.
            if (current_button == 2) {
                leaderboard.GetComponent<LeaderboardManager>().StartCoroutine("HideLeaderboard");

            }

            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].color = Color.white;
                buttons[i].lineSpacing = 1.0f;
                buttons[i].text = default_names[i];
            }

            crashed_cam.BroadcastMessage("Select", true);
        }
    }

    /// <summary>
    /// Only changes the card text. Whether and when the card is shown depends on tc_timer.
    /// </summary>
    void Music(string track_name) {
        track_card.text = track_name;
    }

    public void PlaySound(int index) {
        SoundManager.PlaySound(index);
    }

    // Update is called once per frame
    void Update()
    {

        if (tc_timer > 0)
        {
            // The card eases toward a tenth of the screen height, using integer division (for
            // example, 1080 gives 108). At 60 fps, each frame covers about a sixth of the
            // remaining distance.
            track_card_t.position = new Vector2(track_card_t.position.x, Mathf.Lerp(track_card_t.position.y, Screen.height / 10, Time.deltaTime * 10));
            tc_timer -= Time.deltaTime;

        }
        else {
            track_card_t.position = new Vector2(track_card_t.position.x, Mathf.Lerp(track_card_t.position.y, -72, Time.deltaTime * 10));

        }

        if (!global_wait && !Crashed.wait)
        {
            h = Input.GetAxis("Horizontal");

            // Vertical input counts only when the stick is nearly centered horizontally, so a
            // diagonal push does not enter or leave the menu. Rounding to ±1 needs a push of at
            // least 0.5.
            if (Mathf.Abs(h) < 0.25f)
            {
                v = Input.GetAxis("Vertical");
                if (Mathf.Round(v) == 1 && !selected)
                {
                    Select(true);
                }

                if (Mathf.Round(v) == -1 && selected)
                {
                    Select(false);
                }
            }
        }

        if (selected)
        {
            // Lets the 1.5 spacing of a new highlight, or the 0.9 spacing of a press, settle back
            // to 1.
            buttons[current_button].lineSpacing = Mathf.Lerp(buttons[current_button].lineSpacing, 1, Time.deltaTime * 5);
            if (!global_wait && !Crashed.wait)
            {
                buttons[current_button].color = Color.Lerp(buttons[current_button].color, Color.yellow, Time.deltaTime * 5);

                // Uses the same hold-to-repeat timing as UIGroupScript: the first move is
                // immediate, then the wait between moves shrinks from 0.2 s to 0.1 s.
                if (Mathf.Abs(h) > 0.5)
                {
                    if (h_timer == 0)
                    {
                        if (h > 0)
                            Next(true);
                        else
                            Next(false);
                    }


                    h_timer += Time.deltaTime * 5f;
                    if (h_timer > h_delay)
                    {
                        h_timer = 0;
                        h_delay = Mathf.Clamp(h_delay - 0.05f, 0.5f, 1f);
                    }
                }
                else
                {
                    h_timer = 0;
                    h_delay = 1;
                }


                if (Input.GetButtonDown("Accept / Fire"))
                {
                    SoundManager.PlaySound(1);
                    Crashed.shakeMgt += 0.1f;
                    buttons[current_button].color = Color.cyan;
                    buttons[current_button].lineSpacing = 0.9f;

                    if (current_button == 0)
                    {
                        // Input stays blocked until something else clears global_wait.
                        global_wait = true;
                        crashed_cam.BroadcastMessage("Restart", true);

                        

                        Debug.Log("trt");
                    }

                    if (current_button == 1)
                    {
                        // The card shows for 2.5 s and restarts from below the screen, even if it
                        // is already visible.
                        tc_timer = 2.5f; 
                        track_card_t.position = new Vector2(track_card_t.position.x, -72);
                        timer_script.BroadcastMessage("Music_Next");
                    }

                    if (current_button == 2)
                    {
                        global_wait = true;
                        // Each press shows "loading" for 1 s. Download moves to the next
                        // leaderboard view on every press.
                        tc_timer = 1f;
                        track_card_t.position = new Vector2(track_card_t.position.x, -72);
                        track_card_t.GetComponentInChildren<Text>().text = "<color=yellow>loading...</color> please wait";
                        steamScript.GetComponent<SteamScript>().Download();

                    }

                    if (current_button == 3)
                    {
                        global_wait = true;
                        // SendMessage reaches only components on crashed_cam itself, unlike the
                        // BroadcastMessage calls, which also reach its children.
                        crashed_cam.SendMessage("Main_Menu");
                    }

                }
            }
            else
            {
                // While input is blocked, the highlighted button fades to grey.
                buttons[current_button].color = Color.Lerp(buttons[current_button].color, Color.grey, Time.deltaTime * 5);
            }
        }
    }
}
