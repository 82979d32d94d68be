/*
 * Runs the screen shown after a crash. On enable it compares the run's time with the saved best
 * for the current level, stores and uploads the better value, then animates a row of letter
 * objects that also work as a level picker. Crash starts the sequence, and Refresh colors each
 * letter by its saved record. SelectLevel, NextLetter, Accept and Select drive the picking, while
 * Restart, Quit and Tutorial flash the letters out and deactivate the object. Shared fields carry
 * the state (x for the selected letter's position, newText, newFOV and the static wait flag), and
 * Update applies them every frame to the camera rig, the text and the shader globals.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Crashed : MonoBehaviour
	{
	public GameObject audio_manager;
	public GameObject new_canvas;

	public TimerScript timer_script;

	public CameraScript cam_script;
	public CarScript player_script;

	public Transform[] letters;

	public Renderer[] rend;
	public TextMesh textMesh;
	public Transform textMesh_t;
	public Transform t;
	public Transform my_t;
	public Camera c;
	public AudioSource a;
	public AudioSource a_sparks;
	public AudioSource music;

	public float h;
	public float h_timer;
	public float h_delay;

	private float s_height;

	private float ar;

	/// <summary>
	/// Best saved time for the current level, read in OnEnable; PlayerPrefs returns 0 when nothing
	/// is stored, so a first run always counts as a new record.
	/// </summary>
	private float old_time;
	private float new_time;

	private int current;
	/// <summary>
	/// Set by PlayerScore; it picks the letter colors in Crash and Refresh and turns on the
	/// flickering background in Update.
	/// </summary>
	private bool newRec = false;

	public AudioClip[] sounds;
	public int selected;
	public GameObject steam;
	public TimerScript ts;
	private int i;

	private Vector3 shakeV;
	/// <summary>
	/// Shake strength shared through a static field; Update adds it to the _Shake shader value and
	/// decays it by 2.5 per second down to a floor of 0.035.
	/// </summary>
	public static float shakeMgt;

	private int y;

	public Transform sparks;
	/// <summary>
	/// Holds the last index passed to PlaySound; this class only writes it and never plays the
	/// sounds array itself.
	/// </summary>
	public static int sound_index = -1;

	public int newrec_int;
	private bool off;
	public int selected_letter;
	private Vector3 offset;
	private float xOffset;
	private float yOffset;
	private bool with_intro;
	private float glitch_timer;

	public void Start()
		{
		s_height = Screen.height;
		current = TitleScript.levelIndex;
		}

	/// <summary>
	/// Entry 1 is dimmed to half gray when the current level index is above 3, the same bound past
	/// which Intro refuses to restart with the intro.
	/// </summary>
	public void Refresh_Top_Menu()
		{
		if(current > 3)
			{
			top_icons[1].color = Color.gray / 2;
			top_labels[1].color = Color.gray / 2;
			}
		else
			{
			top_icons[1].color = Color.gray;
			top_labels[1].color = Color.gray;
			}
		top_icons[2].color = Color.gray;
		top_labels[2].color = Color.gray;


		top_icons[0].color = Color.gray;
		top_labels[0].color = Color.gray;
		}

	public void PlaySound(int index)
		{sound_index = index;}

	/// <summary>
	/// BroadcastMessage reaches this object and its children, passing the index of the last
	/// unlocked letter chosen in SelectLevel.
	/// </summary>
	public void Leaderboard()
		{BroadcastMessage("Show_Leaderboard",selected);}

	public void OnEnable()
		{
		c = GetComponent<Camera>();
		// ar sets the orthographic size that Refresh aims for; SelectLevel aims for ar minus 0.2,
		// so 1.2 zooms to 1.0 while a letter is selected.
		ar = 1.2f - Mathf.Clamp01(Screen.width*1.0f / Screen.height - 1.3f) / 2 ;
		ar = 1.2f;
		newrec_int = 0;
		current = TitleScript.levelIndex;
		recordName = "NewRecord" + current;

		old_time = PlayerPrefs.GetFloat(recordName);
		new_time =TimerScript.lvlTimer;

		int steamInt;
		// A longer time wins, and a tie also counts, matching PlayerScore's test. The score sent
		// is in thousandths, floored: 12.3456 becomes 12345.
		if(old_time <= new_time)
			{PlayerPrefs.SetFloat(recordName,new_time);
			steamInt = Mathf.FloorToInt(new_time*1000);
			steam.BroadcastMessage("UploadNewRecord",steamInt);
			}
		else
			{
			steamInt = Mathf.FloorToInt(PlayerPrefs.GetFloat(recordName)*1000);
			steam.BroadcastMessage("UploadNewRecord",steamInt);
			}

		// No letter blinks until Refresh or SelectLevel finds an unlocked level with no saved
		// record.
		blinked = -1;

		PlaySound(0);

		zRandom = Random.Range(-5.0f,5.0f);
		// Restores full alpha on both materials of every letter; rend must line up index for index
		// with letters.
		for(i =0; i<letters.Length;i++)
			{
			letters[i].eulerAngles = new Vector3(0,180,0);
			Color color1 = rend[i].materials[1].color;
			color1.a = 1;
			rend[i].materials[1].color = color1;
			Color color0 = rend[i].materials[0].color;
			color0.a = 1;
			rend[i].materials[0].color = color0;
			}

		Crash();
		}

	public void OnDisable()
		{
		// Puts the camera back at the tiny orthographic size that Crash also starts from, so the
		// next zoom-in begins from the same point.
		c.orthographicSize = .1f;
		StopAllCoroutines();
		}
	public void Crash()
		{
		Debug.Log("Crash");

		// x of 0 means no letter is selected, which in Update centers the camera and uses the
		// larger text.
		x = 0;
		shakeMgt = 2;

		Vector3 pos = t.position;
		pos.x = 0;
		t.position = pos;
		pos = t.position;
		pos.z = -40;
		t.position = pos;

		textMesh.color = Color.white;

		wait = true;
		TimerScript.time_warp = 0;
		Time.timeScale = 1;
		// PlayerScore has to run before the loop below, because it sets newRec, which picks the
		// letter color.
		PlayerScore();
		newFOV = .1f;
		Color textColor = textMesh.color;
		textColor.a = 1;
		textMesh.color = textColor;
		c.fieldOfView = 160;
		c.orthographicSize = 0.1f;
		TitleScript.progressInt = PlayerPrefs.GetInt("Progress Int");

		for(i =0; i< letters.Length; i++)
			{
			rend[i].materials[1].color = Color.clear;
			rend[i].materials[0].color = !newRec ? Color.white : new Color(.1f,1,0);
			}
		for(i =0; i < letters.Length; i++)
			{
			// Random.Range with int arguments gives -5 to 4, a small tilt compared with the 10 to
			// 19 degrees used in Refresh.
			xOffset = Random.Range(-5,5);
			yOffset = Random.Range(-5,5);
			offset = new Vector3(xOffset,yOffset,0);

			letters[i].eulerAngles = new Vector3(0,180,0) + offset;

			Vector3 localPos = letters[i].localPosition;
			localPos.y = Random.Range(0.5f,0.55f);
			letters[i].localPosition = localPos;
			PlaySound(2);
			}
		off = false;
		new_canvas.SetActive(true);

		StartCoroutine(Refresh());
		}
	/// <summary>
	/// Reveals the letters one at a time, 0.05 s apart, while wait keeps input off and Update shows
	/// glitch text.
	/// </summary>
	public IEnumerator Refresh()
		{
		Debug.Log("Refresh");
		wait = true;
		textMesh.text = string.Empty;
		newFOV = ar;
		PlayerScore();
		a_sparks.pitch = Random.Range(0.75f,1.25f);
		a_sparks.Play();
		sparks.GetComponent<ParticleSystem>().Play();

		x = 0;
		shakeMgt = Random.Range(.75f,1.25f);
		CameraScript.bc = Color.red;

		zRandom = Random.Range(-5.0f,5.0f);
		for(i =0; i< letters.Length; i++)
			{
			PlaySound(3);
			// The int Random.Range(-1,1) returns -1 or 0, and Mathf.Sign maps 0 to 1, so the tilt
			// is plus or minus 10 to 19 degrees on each axis.
			xOffset = Mathf.Sign(Random.Range(-1,1)) * Random.Range(10,20);
			yOffset = Mathf.Sign(Random.Range(-1,1)) * Random.Range(10,20);
			offset = new Vector3(xOffset,yOffset,0);
			rend[i].materials[1].color = Color.clear;
			if(!newRec)
				rend[i].materials[0].color = Color.white;
			else
				{
				rend[i].materials[0].color = Color.gray;
				}
			Vector3 localPos = letters[i].localPosition;
			localPos.y = Random.Range(0.5f,0.55f);
			letters[i].localPosition = localPos;
			yield return new WaitForSeconds(.05f);
			letters[i].eulerAngles = new Vector3(0,180,0) + offset;
			rend[i].materials[1].color = Color.white;
			// A letter is unlocked when its index is at most progressInt. A record above 30 raises
			// progressInt to i+1 inside the loop, so the next letter is unlocked on the same pass:
			// with progress 0 and letter 0 at 35, letter 1 shows as unlocked.
			if(i<=TitleScript.progressInt)
				{
				float record = PlayerPrefs.GetFloat("NewRecord"+i);
				if(record>30)
					{
					if(PlayerPrefs.GetInt("Progress Int")<i+1)
						{
						PlayerPrefs.SetInt("Progress Int",i+1);
						TitleScript.progressInt = i+1;
						}
					}
				// Yellow marks records of 60 or more and cyan the rest. An unplayed unlocked level
				// other than the current one is stored in blinked, so the last such letter
				// flickers.
				if(record >= 60)
					rend[i].materials[0].color = Color.yellow;

				else if(record == 0)
					{
					rend[i].materials[0].color = Color.cyan;

					if(i!=TitleScript.levelIndex)
						blinked = i;
					}
				else 
					rend[i].materials[0].color = Color.cyan;
				}
			else
				rend[i].materials[0].color = Color.black;
			}

		wait = false;
		}

	/// <summary>
	/// Static input lock. While it is set, Update ignores input and shows glitch text, and it
	/// clears itself after 2 seconds even if nothing resets it.
	/// </summary>
	public static bool wait;
	private float wait_timer;

	public void PlayerScore()
		{Debug.Log("Score");
		newRec = false;
		float mins1;
		float sec1;
		string min_str1;
		string sec_str1;
		float mins2;
		float sec2;
		string min_str2;
		string sec_str2;
		// Time is split into whole units and hundredths, each padded to two digits: 12.345 gives
		// 12 and 34 and shows as "12:34".
		mins1= Mathf.Floor(old_time);
		sec1 = (Mathf.Floor(old_time*100)-mins1*100);
		sec_str1 = "";
		if(sec1<10)
			{sec_str1 = "0";}

		min_str1 = "";
		if(mins1<10)
			{min_str1 = "0";}

		mins2= Mathf.Floor(new_time);
		sec2 = (Mathf.Floor(new_time*100)-mins2*100);
		sec_str2 = "";
		if(sec2<10)
			{sec_str2 = "0";}

		min_str2 = "";
		if(mins2<10)
			{min_str2 = "0";}
		// The old best is above the new time, so the run is shown with the best in cyan. Otherwise
		// the run is a record, which turns on the record particles and the orange background.
		if(old_time > new_time)
			{newText = "time " + min_str2 + mins2 + ":" + sec_str2 + sec2 + "<color=cyan>/" + min_str1 + mins1 + ":" + sec_str1 + sec1 + "</color>";}
		else
			{
			newText = "new record " + min_str2 + mins2 + ":" + sec_str2 + sec2;
			newRec = true;
			nr_ps.Play();
			}

		if(newRec)
			CameraScript.bc = new Color(1,.25f,0);
		else
			CameraScript.bc = Color.red;
		}

	/// <summary>
	/// When nothing is selected (x of 0) the step direction is ignored and selection jumps to the
	/// current level's letter. Otherwise the index wraps between 0 and 6: stepping right from 6
	/// gives 0.
	/// </summary>
	public void NextLetter(bool right)
		{
		if(x!=0)
			{
			if(right)
				selected_letter++;
			else
				selected_letter--;


			if(selected_letter >  6)
				selected_letter = 0;
			else if(selected_letter < 0)
				selected_letter = 6;
			}
		else
			selected_letter = TitleScript.levelIndex;

		Debug.Log("Select Next " + x + "  " + selected_letter);
		SelectLevel(letters[selected_letter].transform);
		}

	/// <summary>
	/// With a letter selected, calling SelectLevel again confirms it, because the letter is now
	/// green; with none selected this restarts the run.
	/// </summary>
	public void Accept()
		{
		if(x!=0)
			{
			Debug.Log("Select Accept");
			SelectLevel(letters[selected_letter].transform);
			}
		else
			{
			Debug.Log("restart accept");
			StartCoroutine(Restart(with_intro));

			}
		}

	/// <summary>
	/// Selection state is kept in the material color. Green marks a selected unlocked letter, and
	/// picking it again loads it, or restarts if it is the current level. Gray marks a selected
	/// locked letter, and picking it again runs Refresh.
	/// </summary>
	public void SelectLevel(Transform hit_obj)
		{
		wait = true;
		textMesh.text = string.Empty;
		// Squeezed line spacing that Update eases back to 0.5, so each new text opens up.
		textMesh.lineSpacing = 0.25f;
		shakeMgt += Random.Range(.1f,.2f);

		if(hit_obj.GetComponent<Renderer>().materials[0].color == Color.green)
			{
			PlaySound(3);

			for(y =0; y<letters.Length; y++)
				{
				if(hit_obj == letters[y])
					{
					if(y != current)
						{
						TitleScript.levelIndex = y;
						cam_script.StartCoroutine("Ending");
						StartCoroutine(Quit());
						}
					else
						{
						Debug.Log("restart select");
						StartCoroutine(Restart(with_intro));
						}
					return;
					}
				}
			}
		if(hit_obj.GetComponent<Renderer>().materials[0].color == Color.gray)
			StartCoroutine(Refresh());
		else
			{
			for(y =0; y<letters.Length; y++)
				{
				// Clears any earlier selection by giving green or gray letters their record color
				// again, using the same rules as Refresh.
				if(rend[y].materials[0].color == Color.green || rend[y].materials[0].color == Color.gray)
					{
					xOffset = Mathf.Sign(Random.Range(-1,1)) * Random.Range(10,20);
					yOffset = Mathf.Sign(Random.Range(-1,1)) * Random.Range(10,20);
					offset = new Vector3(xOffset,yOffset,0);

					letters[y].localEulerAngles = new Vector3(0,180,0) + offset;
					rend[y].materials[1].color = Color.white;
					if(y<=TitleScript.progressInt)
						{
						float record = PlayerPrefs.GetFloat("NewRecord"+y);

						if(record >= 60)
							rend[y].materials[0].color = Color.yellow;
						else if(record == 0)
							{
							rend[y].materials[0].color = Color.cyan;
							if(y!=TitleScript.levelIndex)
								blinked = y;
							}
						else 
							rend[y].materials[0].color = Color.cyan;
						}
					else
						rend[y].materials[0].color = Color.black;
					}

				if(hit_obj == letters[y])
					{
					PlaySound(2);
					letters[y].eulerAngles = new Vector3(15,180,0);
					rend[y].materials[1].color = Color.white;
					// Storing the letter's world x moves the camera and text toward it in Update
					// and marks that a selection exists.
					x = letters[y].position.x;
					newFOV = ar-.2f;

					if(y<=TitleScript.progressInt)
						{
						selected = y;

						rend[y].materials[0].color = Color.green;
		                string newName = "NewRecord" + y;
						float bestTime = PlayerPrefs.GetFloat(newName);
						// A best of 0 means the level has never been played, so the text reads
						// "new" instead of a time.
						if(bestTime>0)
							{
							if(y == current)
								newText = "^\ncurrent";
							else
								{
			                    float mins = Mathf.Floor(bestTime);
			                    float sec = (Mathf.Floor(bestTime*100)-mins*100);
			                    string sec_str;
			                    if(sec<10)
			                        sec_str = "0";
			                    else
			                        sec_str = "";
			                    string mins_str;
			                    if(mins<10)
			                        mins_str = "0";
		                        else
			                        mins_str = "";            

							newText = "^\nbest " + mins_str + mins + ":" + sec_str + sec;
							}
						}
						else
							newText = "^\nnew";
						}
					else
						{
						rend[y].materials[0].color = Color.gray;
						newText = "^\nlocked";
						}
					}
				}
			wait = false;
			}
		}

	/// <summary>
	/// Every letter is flashed white for 0.025 s and then hidden. The object is deactivated last,
	/// because that ends this coroutine and runs OnDisable.
	/// </summary>
	public IEnumerator Restart(bool intro)
		{
		Debug.Log("Restart");
		wait = true;
		textMesh.color = Color.clear;
		shakeMgt = 1;
		nr_ps.Stop();
		if(!music.isPlaying)
			music.Play();

		for(i =0; i<letters.Length; i++)
			{


			PlaySound(2);
			rend[i].materials[1].color = Color.white;
			rend[i].materials[0].color = Color.white;
			yield return new WaitForSeconds(.025f);
			rend[i].materials[0].color = Color.clear;
			rend[i].materials[1].color = Color.clear;
			letters[i].eulerAngles = new Vector3(0,180,0);
			}
		// Without the intro, particles are emitted and the player and timer restart directly. With
		// the intro, the New_Tutorial coroutine on the timer script is started instead.
		if(!intro)
			{
			yield return new WaitForSeconds(.025f);
			ps.Emit(5);
			yield return new WaitForSeconds(.05f);
			player_script.Restart();
			ts.Go();
			}
		else
			{
			yield return new WaitForSeconds(.1f);
			timer_script.StartCoroutine("New_Tutorial");
			player_script.Restart();
			}
		with_intro = false;
		new_canvas.SetActive(false);
		gameObject.SetActive(false);

		}
	/// <summary>
	/// Same flash-out as Restart but with the music paused. The caller sets levelIndex and starts
	/// the Ending coroutine on the camera script.
	/// </summary>
	public IEnumerator Quit()
		{
		wait = true;
		textMesh.color = Color.clear;
		shakeMgt = 1;
		nr_ps.Stop();
		music.Pause();
		for(i =0; i<letters.Length; i++)
			{
			PlaySound(2);
			rend[i].materials[1].color = Color.white;
			rend[i].materials[0].color = Color.white;
			yield return new WaitForSeconds(.025f);
			rend[i].materials[0].color = Color.clear;
			rend[i].materials[1].color = Color.clear;
			letters[i].eulerAngles = new Vector3(0,180,0);
			}
		new_canvas.SetActive(false);
		gameObject.SetActive(false);
		}

	public void Intro()
		{
		if(!wait)
			{
			if(current<4)
				{
				with_intro = true;
				Debug.Log("restart intro");
				StartCoroutine(Restart(with_intro));
				}
			}
		}
	public IEnumerator Tutorial()
		{
		Debug.Log("T");
		wait = true;
		textMesh.color = Color.clear;
		shakeMgt = 1;
		nr_ps.Stop();

		for(i =0; i<letters.Length; i++)
			{
			PlaySound(2);
			rend[i].materials[1].color = Color.white;
			rend[i].materials[0].color = Color.white;
			yield return new WaitForSeconds(.025f);
			rend[i].materials[0].color = Color.clear;
			rend[i].materials[1].color = Color.clear;
			letters[i].eulerAngles = new Vector3(0,180,0);
			}
		yield return new WaitForSeconds(.1f);
		timer_script.StartCoroutine("New_Tutorial");
		player_script.Restart();
		new_canvas.SetActive(false);
		gameObject.SetActive(false);
		}

	public Transform timer;
	public bool select = false;

	/// <summary>
	/// Turning select on enters keyboard or gamepad picking; turning it off only redraws the row
	/// when a letter was selected.
	/// </summary>
	public void Select(bool on)
		{
		if(on)
			{
			select = true;
			NextLetter(true);
			}
		else
			{
			select = false;
			if(x!=0)
				StartCoroutine(Refresh());
			}
		}

	/// <summary>
	/// World x of the selected letter, or 0 when none is selected.
	/// </summary>
	private float x;
	private float newFOV;
	private string newText;

	private int newZ;
	public float zRandom;

	public void Update()
		{
		// _Target is the text's horizontal screen position as a fraction of the width, from 0 at
		// the left to 1 at the right.
		Shader.SetGlobalFloat("_Shake", .5f + shakeMgt);
		float newpx = c.WorldToScreenPoint(textMesh_t.position).x/Screen.width;
		Shader.SetGlobalFloat("_Target", newpx);


		if(wait)
			{
			// Time the lock has been held; after 2 seconds the lock is dropped.
			wait_timer += Time.deltaTime;
			if(wait_timer > 2)
				{
				wait = false;
				wait_timer = 0;
				}
			}
		else
			{
			wait_timer = 0;
			}

		if(newRec)
			{
			// While a record is shown, the background color is replaced with a random reddish one
			// after each random delay of 0.02 to 0.25 s.
			if(rec_float > 0)
				{
				rec_float -= Time.deltaTime;

				}
			else
				{
				rec_float = Random.Range(.02f,.25f);
				CameraScript.bc = new Color(  Random.Range( 1.0f,.75f) ,  Random.Range( .25f,0f),0 );
				}
			}

		if(x==0)
			textMesh.characterSize = .02f;
		else
			textMesh.characterSize = .015f;

		shakeV = new Vector3(Random.Range(-shakeMgt,shakeMgt),Random.Range(-shakeMgt,shakeMgt),Random.Range(-shakeMgt,shakeMgt));


		// Each Lerp with deltaTime times a rate closes a fixed share of the gap every frame,
		// giving an eased approach to the target.
		c.orthographicSize = Mathf.Lerp(c.orthographicSize, newFOV, Time.deltaTime * 15);

		Vector3 pos;
		if(x==0)
			{			
			pos = t.position;
			pos.z = Mathf.Lerp(t.position.z, -15, Time.deltaTime * 15);
			t.position = pos;



			c.fieldOfView = Mathf.Lerp(c.fieldOfView, 20, Time.deltaTime * 15);
			}
		else
			{
			pos = t.position;
			pos.z = Mathf.Lerp(t.position.z, -18.5f, Time.deltaTime * 15);
			t.position = pos;


			c.fieldOfView = Mathf.Lerp(c.fieldOfView, 30, Time.deltaTime * 15);
			}

		// The rig follows the selection: with x at 2 it heads for a position of 1.5, a yaw of 190
		// and a roll of 10 degrees.
		pos = t.position;
		pos.x = Mathf.Lerp(t.position.x, x*.75f, Time.deltaTime * 5);
		t.position = pos;
		Vector3 euler = t.eulerAngles;
		euler.y = Mathf.LerpAngle(t.eulerAngles.y, 180 + x*5, Time.deltaTime * 10);
		t.eulerAngles = euler;
		euler = t.eulerAngles;
		euler.z = Mathf.LerpAngle(t.eulerAngles.z, x*5, Time.deltaTime * 10);
		t.eulerAngles = euler;

		my_t.localEulerAngles = shakeV/2;

		// From the 2 that Crash sets, the shake reaches its floor after about 0.79 s.
		if(shakeMgt > .035f)
			shakeMgt -= Time.deltaTime*2.5f;
		else
			shakeMgt = .035f;

		Vector3 textPos = textMesh_t.position;
		textPos.x = x;
		textMesh_t.position = textPos;

		textMesh.lineSpacing = Mathf.Lerp(textMesh.lineSpacing, .5f, Time.deltaTime*7.5f);

		if(!wait)
			{
			if(Input.GetButtonDown("Cancel / Quit"))
				{
				TitleScript.levelIndex = -1;
				cam_script.StartCoroutine("Ending");
				StartCoroutine(Quit());
				}
			// Shift+B sends levelIndex 7 to the ending, and Shift+P erases every saved preference,
			// including records and progress.
			if(Input.GetKey(KeyCode.LeftShift ) && Input.GetKeyDown(KeyCode.B))
				{
				TitleScript.levelIndex = 7;
				cam_script.StartCoroutine("Ending");
				StartCoroutine(Quit());
				}

			if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.P))
				{
				PlayerPrefs.DeleteAll();
				}

			if(newText != "^\nnew" && blinked > -1)
				letters[blinked].GetComponent<Renderer>().materials[0].color = new Color(Random.Range(0,2),0,Random.Range(0,2));

			textMesh.text = newText;

			if(select)
				{
				if (Input.GetButtonDown ("Accept / Fire"))
					Accept();
				if (Input.GetButtonDown ("Back / Unblocking"))
					StartCoroutine(Refresh());

				h = Input.GetAxis ("Horizontal");

				// While the stick is held, one step fires each time h_timer is 0. The timer grows
				// 5 per second against h_delay, which shrinks by 0.05 per repeat from 1 to 0.5, so
				// the repeat speeds up from 0.2 s to 0.1 s.
				if(Mathf.Abs(h)>.5f)
					{
					if(h_timer == 0)
						{if(h>0) NextLetter(true); 
						else NextLetter(false); }
					h_timer+= Time.deltaTime * 5;
					if(h_timer > h_delay)
						{
						h_timer = 0;
						h_delay = Mathf.Clamp(h_delay-.05f, .5f,1);
						}
					}
				else
					{
					h_delay = 1;
					h_timer = 0;
					}
				}
			}
		else
			TextGlitch();
		}

	/// <summary>
	/// Called only while wait is true. Once glitch_timer rounds to 1 or more (about every 0.025 s
	/// at 20 per second), the text is replaced with a random percentage.
	/// </summary>
	public void TextGlitch() 
		{
		glitch_timer += Time.deltaTime*20;
		if(Mathf.RoundToInt(glitch_timer) > .5f ) 
			{
			textMesh.text = "%" + Random.Range(0f,100f).ToString();
			glitch_timer = 0;
			}
		}

	/// <summary>
	/// Same path as the Cancel button in Update: levelIndex -1, the camera's Ending coroutine, then
	/// Quit.
	/// </summary>
	public void Main_Menu()
		{
		TitleScript.levelIndex = -1;
		cam_script.StartCoroutine("Ending");
		StartCoroutine(Quit());
		}

	public Transform t_ac;

	private RaycastHit hit;
	public TextMesh tm;

	public ParticleSystem ps;
	public ParticleSystem nr_ps;

	private string recordName;
	public float rec_float;

	public Color redColor;
	/// <summary>
	/// Index of the letter that flickers in Update, or -1 for none.
	/// </summary>
	private int blinked;

	public Image[] top_icons;
	public Text[] top_labels;
}
