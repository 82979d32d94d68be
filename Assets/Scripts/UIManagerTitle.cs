/*
 * Runs a title-screen menu of text buttons from Update. Vertical input passes focus between this
 * menu and crashed_cam, and the static TitleScript.selected records which one has it. While the
 * menu has focus, horizontal input steps through the buttons with auto-repeat. Accept opens the
 * options or controls panel through ControlScript.StartFade, or broadcasts Quit. The same frame
 * loop also slides a track card on and off screen and handles a Shift+R reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManagerTitle : MonoBehaviour
{
	
	private Transform t;
	/// <summary>
	/// Reset to false in Awake and OnEnable. While it is true, Update ignores navigation and
	/// Accept, and the highlighted button fades toward grey.
	/// </summary>
	public static bool global_wait;
	public UnityEngine.UI.Text[] buttons;
	public GameObject controls;

	public string[] default_names;
	public GameObject timer_script;
	public GameObject steamScript;
	public GameObject leaderboard;
	private bool selected;
	private int current_button;
	private float h;
	private float v;
	private float h_timer;
	private float h_delay;
	private float tc_timer;
	public GameObject crashed_cam;
	public Text track_card;
	public Image track_bar;
	public RectTransform track_card_t;
	public GameObject options;

	private void Awake()
	{
		t = transform;
		global_wait = false;

		// Captures each button's text so the appended "\n^" marker can be removed later by
		// restoring these strings.
		default_names = new string[buttons.Length];
		for(int i = 0; i < buttons.Length; i++)
		{
			default_names [i] = buttons [i].text;
		}
	}

	private void OnEnable()
	{
		global_wait = false;

		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install also shows the track
		// card for 8 seconds.
		if (PlayerPrefs.GetInt ("Progress Int") < 1) {
			tc_timer = 8f;
		}
	}

	private void OnDisable()
	{
		tc_timer = 0f;
		// Snaps the card below the screen so it does not reappear mid-slide.
		track_card_t.position = new Vector2 (track_card_t.position.x, -72f);
	}

	public void Next(bool right)
	{
		SoundManager.PlaySound(0);
		// StartFade(true) goes to the panel of the button being left: 0 is options, 1 is controls.
		if (current_button == 0) {
			options.GetComponent<ControlScript>().StartFade(true);
		}
		if (current_button == 1) {
			controls.GetComponent<ControlScript>().StartFade(true);
		}

		if(right)
		{
			current_button++;
		}
		else
		{
			current_button--;
		}
		// Wraps the index. With 3 buttons, right on index 2 gives 3, which becomes 0; left on 0
		// gives -1, which becomes 2.
		if (current_button > buttons.Length - 1) {
			current_button = 0;
		}
		if (current_button < 0) {
			current_button = buttons.Length - 1;
		}
		for(int i = 0; i < buttons.Length; i++)
		{
			if (i == current_button) {
				buttons [i].text += "\n^";
				buttons [i].color = Color.yellow;
				buttons [i].lineSpacing = 1.5f;
			} else {
				
				buttons [i].color = Color.white;
				buttons [i].lineSpacing = 1f;
				buttons[i].text = default_names [i];
			}
		}
	}

	public void Select(bool on)
	{
		if (on) {
			selected = true;
			TitleScript.selected = t;
			current_button = 0;
			for(int i = 0; i < buttons.Length; i++)
			{
				if (i == current_button) {
					buttons [i].text += "\n^";
					buttons [i].color = Color.yellow;
					buttons [i].lineSpacing = 1.5f;
				} else {

					buttons [i].color = Color.white;
					buttons [i].lineSpacing = 1f;
					buttons[i].text = default_names [i];
				}
			}
			crashed_cam.BroadcastMessage ("Select", false);
		} else {
			selected = false;
			TitleScript.selected = crashed_cam.transform;
			if (current_button == 0) {
				options.GetComponent<ControlScript>().StartFade(true);
			}
			if (current_button == 1) {
				controls.GetComponent<ControlScript>().StartFade(true);
			}
			for(int i = 0; i < buttons.Length; i++)
			{

					buttons [i].color = Color.white;
					buttons [i].lineSpacing = 1f;
					buttons[i].text = default_names [i];
			}
			crashed_cam.BroadcastMessage ("Select", true);
		}
	}

	public void SelectCrashed()
	{
		selected = false;
		// Focus on options makes Update skip vertical navigation until another script changes
		// TitleScript.selected.
		TitleScript.selected = options.transform;
		if (current_button == 0) {
			options.GetComponent<ControlScript>().StartFade(true);
		}
		if (current_button == 1) {
			controls.GetComponent<ControlScript>().StartFade(true);
		}

		for(int i = 0; i < buttons.Length; i++)
		{

			buttons [i].color = Color.white;
			buttons [i].lineSpacing = 1f;
			buttons[i].text = default_names [i];
		}
	}

	private void Music(string track_name)
	{
		track_card.text = track_name;
	}

	public void PlaySound(int index){
		SoundManager.PlaySound(index);
	}

	private void Update()
	{

		if (Input.GetKey (KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.R))
		{
			PlayerPrefs.DeleteAll();
			DataManager.Save ();
			crashed_cam.BroadcastMessage ("Refresh");
		}

		if (tc_timer > 0) {
			// Screen.height / 10 is integer division, so at 1080 pixels the card settles at y 108.
			track_card_t.position = new Vector2 (track_card_t.position.x, Mathf.Lerp (track_card_t.position.y, Screen.height / 10, Time.deltaTime * 10f));
			tc_timer -= Time.deltaTime;
		} else {
			track_card_t.position = new Vector2 (track_card_t.position.x, Mathf.Lerp (track_card_t.position.y, -72f, Time.deltaTime * 10f));
		}
		if (!global_wait) {
			h = Input.GetAxis ("Horizontal");
			if (TitleScript.selected != options.transform) {
				// Vertical input is read only while horizontal stays under 0.25, and Round(v)
				// equals 1 once v reaches 0.5.
				if (Mathf.Abs (h) < 0.25f) {
					v = Input.GetAxis ("Vertical");

					if (Mathf.Round (v) == 1 && TitleScript.selected != t) {
						Select (true);
					}
					if (Mathf.Round (v) == -1 && TitleScript.selected == t) {
						Select (false);
					}
				}
			}
		}

		if (TitleScript.selected == t) {
			
			// Eases the 1.5 spacing or the cyan press back to 1 and to yellow.
			buttons [current_button].lineSpacing = Mathf.Lerp (buttons [current_button].lineSpacing, 1f, Time.deltaTime * 5f);
				buttons [current_button].color = Color.Lerp (buttons [current_button].color, global_wait ? Color.grey : Color.yellow, Time.deltaTime * 5f);

			if (!global_wait) {
				if (Mathf.Abs (h) > 0.5) {
					// Auto-repeat: Next fires whenever h_timer is 0, and the timer grows 5 per
					// second. After a release h_delay is 1, so the first repeat comes after 0.2 s.
					// Each repeat cuts h_delay by 0.05, down to 0.5, or 0.1 s.
					if (h_timer == 0) {
						if(h > 0)
						{
							Next(true);
						}
						else
						{
							Next(false);
						}
					}

					h_timer += Time.deltaTime * 5f;
					if (h_timer > h_delay) {
						h_timer = 0f;
							h_delay = Mathf.Clamp (h_delay - 0.05f, 0.5f, 1f);
					}
				} else {
					h_timer = 0f;
					h_delay = 1f;
				}




				// Plays a sound, sets Crashed.shakeMgt, and flashes the button cyan with tighter
				// spacing. Button 0 also moves focus to options.
				if (Input.GetButtonDown ("Accept / Fire")) {
					SoundManager.PlaySound (1);
					Crashed.shakeMgt = 1f;
					buttons [current_button].color = Color.cyan;
					buttons [current_button].lineSpacing = 0.9f;

					if (current_button == 0) {
						SelectCrashed ();
						options.GetComponent<ControlScript>().StartFade(false);
					}

					if (current_button == 1) {
						controls.GetComponent<ControlScript>().StartFade(false);
					}
					if (current_button == 2) {
						crashed_cam.BroadcastMessage ("Quit");
					}
				}
			}
		}
	}
}
