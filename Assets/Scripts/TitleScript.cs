/*
 * Runs a title screen where seven letter objects act as level picks. Start caches components,
 * builds a second camera that draws a three-band vertex-colored gradient behind the main view, and
 * then starts the Intro coroutine. Update eases camera zoom, position, shake and music pitch each
 * frame, reads input while the wait flag is clear, and otherwise scrambles the caption. Letter
 * colors show saved records from PlayerPrefs, and the field x (the focused letter's world x, 0
 * when none) is the shared state most methods branch on. SelectLevel focuses a letter, launches
 * the Bridge scene, or falls back to Refresh; Quit plays the same fade before exiting.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

[Serializable]
public class TitleScript  : MonoBehaviour {
	
	public virtual void Leaderboard()
	{
	}
	
	public virtual void PlaySound(int index)
	{
		// Only stores the index in the static Crashed.sound_index; no clip is played in this
		// method.
		Crashed.sound_index = index;
	}
	
	[NonSerialized]
	 public static Transform selected = null;
	
	 public virtual void Start()
	{
		t = transform;
		// Claims input focus: Update reads buttons and the axis only while selected is this
		// camera's transform.
		selected = t;
		c = GetComponent<Camera>();
		ar = 1.20f - Mathf.Clamp01(Screen.width * 1f / Screen.height - 1.3f) / 4;
		ar = 1.20f;
		// rend is indexed in step with letters; later loops walk indices 6 down to 0, so they
		// expect seven letters.
		rend = new Renderer[letters.Length];
		for (int i = 0; i < letters.Length; i++)
		{
			rend[i] = letters[i].GetComponent<Renderer>();
		}
		
		material.SetColor("_TintColor", Color.black);
		sc = Color.black;
		off = false;
		Time.timeScale = 1f;
		text.color = new Color(text.color.r, text.color.g, text.color.b, 0f);
		c.orthographicSize = 0.1f;
		// Starts zoomed in at 0.1 with a target of ar - 0.2; Intro changes the target to ar, and
		// Update eases orthographicSize toward it.
		newFOV = ar - 0.2f;
		blinked = -1;
		progressInt = PlayerPrefs.GetInt("Progress Int");
		newText = "super fast avoid-‘em-up";
		text.text = newText;
		wait = true;
		TimerScript.oldM = 0;
		// Must come after the lines above, because GradientStart reads c and sc and then starts
		// Intro.
		GradientStart();
	}
	
	 public virtual void GradientUpdate()
	{
		// Each band fades toward sc (black from Start) at rate 2, so colors set by Intro, Shake or
		// Refresh flash and then die out; inside FixedUpdate Time.deltaTime is the fixed step.
		tc = Color.Lerp(tc, sc, Time.deltaTime * 2);
		cc = Color.Lerp(cc, sc, Time.deltaTime * 2);
		bc = Color.Lerp(bc, sc, Time.deltaTime * 2);
		// Vertex order matches the mesh from GradientStart: two top, two middle, two bottom.
		mesh.colors = new Color[]{tc, tc, cc, cc, bc, bc};
		// Tilts the gradient five degrees per unit of the focused letter's x, and back to level
		// when x is 0.
		gradientCam.transform.eulerAngles = new Vector3(gradientCam.transform.eulerAngles.x, gradientCam.transform.eulerAngles.y, x * 5);
	}
	
	 public virtual void GradientStart()
	{
		// The clamp and the & 31 keep the shift within the 32 layer bits; with the default 7 the
		// mask is 128.
		gradientLayer = Mathf.Clamp(gradientLayer, 0, 31);
		// The main camera clears only depth and skips the gradient layer, while the new camera,
		// two depth steps lower, draws only that layer, so the gradient appears behind everything.
		c.clearFlags = CameraClearFlags.Depth;
		c.cullingMask = c.cullingMask & ~(1 << (gradientLayer & 31));
		gradientCam = new GameObject("GradientCam", typeof(Camera)).GetComponent<Camera>();
		gradientCam.depth = c.depth - 2;
		gradientCam.farClipPlane = 2f;
		gradientCam.orthographic = true;
		gradientCam.orthographicSize = 2.5f;
		gradientCam.cullingMask = 1 << (gradientLayer & 31);
		gradientCam.backgroundColor = Color.black;
		mesh = new Mesh();
		// Six vertices in rows at y 4, 0 and -4, 20 units wide; the triangles form one quad
		// between top and middle and one between middle and bottom, so the colors blend in two
		// bands.
		mesh.vertices = new Vector3[]{new Vector3(-10, 4, 1),new Vector3(10, 4, 1),new Vector3(-10, 0, 1),new Vector3(10, 0, 1),new Vector3(-10, -4, 1),new Vector3(10, -4, 1)};
		mesh.triangles = new int[]{0, 1, 2, 1, 3, 2, 2, 3, 4, 3, 5, 4};
		mat = gradient_material;
		gradientPlane = new GameObject("Gradient", typeof(MeshFilter), typeof(MeshRenderer));
		gradientPlane.GetComponent<MeshFilter>().mesh = mesh;
		gradientPlane.GetComponent<Renderer>().material = mat;
		gradientPlane.layer = gradientLayer;
		mesh.colors = new Color[]{sc, sc, sc, sc, sc, sc};
		StartCoroutine_Auto(Intro());
	}
	
	public virtual IEnumerator Intro()
	{
		newFOV = ar;
		progressInt = PlayerPrefs.GetInt("Progress Int");
		t = transform;
		Vector3 pos = t.position;
		pos.y = 1;
		t.position = pos;
		shakeMgt = 1f;
		yield return new WaitForSeconds(0.25f);
		xOffset = UnityEngine.Random.Range(10, 20);
		// Integer Random.Range(-1, 1) returns -1 or 0, and Mathf.Sign gives 1 for 0, so yOffset is
		// -14..-10 or 10..14, while xOffset is 10..19.
		yOffset = Mathf.Sign(UnityEngine.Random.Range(-1,1)) * UnityEngine.Random.Range(10, 15);
		offset = new Vector3(xOffset, yOffset, 0);
		// Flashes each letter's second material yellow for 0.05 s in turn, with a tick sound per
		// letter.
		for (i = 0;i < letters.Length; i++)
		{
			
				rend[i].materials[1].color = Color.yellow;
				yield return new WaitForSeconds(0.05f);
				PlaySound(4);
				rend[i].materials[1].color = Color.white;
		}
		yield return new WaitForSeconds(0.05f);
		PlaySound(3);
		text.color = Color.white;
		c.orthographicSize = 0.1f;
		for (i = 0;i < letters.Length; i++)
		{
			// Unlocked letters (index up to progressInt) get a first-material color from their
			// saved record: 60 or more is yellow, any other nonzero value is cyan, and 0 is green
			// and set to blink; locked letters are black.
			if (i <= progressInt)
			{
				float progressFloat = PlayerPrefs.GetFloat("NewRecord" + i);
				if (progressFloat >= 60)
				{
					rend[i].materials[0].color = Color.yellow;
				}
				else if (progressFloat != 0)
				{
					rend[i].materials[0].color = Color.cyan;
				}
				else
				{
					rend[i].materials[0].color = Color.green;
					blinked = i;
				}
			}
			else
			{
				rend[i].materials[0].color = Color.black;
			}
			letters[i].eulerAngles = new Vector3(0f, 180f, 0f) + offset;
			rend[i].materials[1].color = Color.white;
		}
		a_music.Play();
		p_sparks.Emit(50);
		a_sparks.pitch = UnityEngine.Random.Range(0.75f, 1.25f);
		a_sparks.Play();
		newFOV = ar;
		cc = new Color(UnityEngine.Random.Range(0.5f, 0.25f), 0, UnityEngine.Random.Range(0.5f, 1f));
		bc = new Color(UnityEngine.Random.Range(1f, 0.75f), UnityEngine.Random.Range(0f, 0.25f), 0) * 2f;
		material.SetColor("_TintColor", new Color(1,0.2f,0));
		pos = t.position;
		pos.y = 0.9f;
		t.position = pos;
		a_music.pitch = 1f;
		// Clearing wait enables input in Update and stops the caption glitch.
		wait = false;
		shakeMgt = 2f;
		// The barriers sit at x 0 while the menu is live; SelectLevel and Quit move them to -500.
		Vector3 barriersPos = barriers.position;
		barriersPos.x = 0;
		barriers.position = barriersPos;
		top_menu.SetActive(true);
	}
	
	public virtual void Shake()
	{
		// Does nothing while a transition holds wait.
		if (! wait)
		{
			p_sparks.Emit(20);
			cc = new Color(UnityEngine.Random.Range(0.5f, 0.25f), 0, UnityEngine.Random.Range(0.5f, 1f));
			bc = new Color(UnityEngine.Random.Range(1f, 0.75f), UnityEngine.Random.Range(0f, 0.25f), 0) * 2f;
			shakeMgt = UnityEngine.Random.Range(0.5f, 1.25f);
		}
	}
	
	public virtual IEnumerator Refresh()
	{
		wait = true;
		text.text = string.Empty;
		// Returns to the overview: Update, NextLetter, Accept and Select treat x == 0 as no letter
		// focused.
		x = 0;
		Vector3 pos = t.position;
		pos.x = t.position.x - UnityEngine.Random.Range(0f, 0.25f);
		t.position = pos;
		a_music.pitch = 0.5f;
		p_sparks.Emit(25);
		a_sparks.pitch = 0.5f;
		a_sparks.Play();
		cc = new Color(UnityEngine.Random.Range(0.5f, 0.25f), 0, UnityEngine.Random.Range(0.5f, 1f));
		bc = new Color(UnityEngine.Random.Range(1f, 0.75f), UnityEngine.Random.Range(0f, 0.25f), 0) * 2f;
		newFOV = ar;
		shakeMgt = UnityEngine.Random.Range(1.25f, 1.75f);
		xOffset = UnityEngine.Random.Range(10, 20);
		yOffset = Mathf.Sign(UnityEngine.Random.Range(-1,1)) * UnityEngine.Random.Range(10, 15);
		offset = new Vector3(xOffset, yOffset, 0);
		// Walks the letters from 6 down to 0, showing each one face-on in white for 0.05 s before
		// turning it back and recoloring it by record.
		for (i = 6;i > -1; i--)
		{
			PlaySound(3);
			letters[i].eulerAngles = new Vector3(0f, 180f, 0f);
			rend[i].materials[1].color = Color.black;
			rend[i].materials[0].color = Color.white;
			yield return new WaitForSeconds(0.05f);
			letters[i].eulerAngles = new Vector3(0f, 180f, 0f) + offset;
			rend[i].materials[1].color = Color.white;
			if (i <= progressInt)
			{
				float progressFloat = PlayerPrefs.GetFloat("NewRecord" + i);
				// A record above 30 unlocks the next letter by raising the saved Progress Int to i
				// + 1. The loop runs downward, so letter i + 1 has already been colored and shows
				// the unlock only on a later pass.
				if (progressFloat > 30)
				{
					if (PlayerPrefs.GetInt("Progress Int") < i + 1)
					{
						PlayerPrefs.SetInt("Progress Int", i + 1);
						progressInt = i + 1;
					}
				}
				if (progressFloat >= 60)
				{
					rend[i].materials[0].color = Color.yellow;
				}
				else if (progressFloat != 0)
				{
					rend[i].materials[0].color = Color.cyan;
				}
				else
				{
					rend[i].materials[0].color = Color.green;
					// The letter just played (levelIndex) is not picked to blink, even when its
					// record is 0.
					if (i != levelIndex)
					{
						blinked = i;
					}
				}
			}
			else
			{
				rend[i].materials[0].color = Color.black;
			}
		}
		newText = "super fast avoid-‘em-up";
		wait = false;
	}
	
	public virtual IEnumerator SelectLevel(Transform next_obj)
	{
		wait = true;
		text.text = string.Empty;
		if (x == 0)
		{
			a_music.pitch = 0.5f;
		}
		text.lineSpacing = 0.25f;
		Transform hit_obj = null;
		// With no next_obj, the transform comes from the stored raycast hit.
		if (!next_obj)
		{
			hit_obj = hit.transform;
		}
		else
		{
			hit_obj = next_obj;
		}
		shakeMgt = 0.25f;
		// A gray first material means a locked letter is focused, so selecting it again returns to
		// the overview.
		if (hit_obj.GetComponent<Renderer>().materials[0].color == Color.gray)
		{
			StartCoroutine_Auto(Refresh());
			yield break;
		}
		// Green marks either a focused unlocked letter (set below) or an unplayed one, so
		// selecting it starts the level.
		if (hit_obj.GetComponent<Renderer>().materials[0].color == Color.green)
		{
			top_menu.SetActive(false);
			a_music.Stop();
			off = true;
			Vector3 barriersPos = barriers.position;
			barriersPos.x = -500;
			barriers.position = barriersPos;
			PlaySound(1);
			bc = Color.black;
			cc = Color.black;
			tc = Color.black;
			material.SetColor("_TintColor", Color.black);
			y = 0;
			// Finds the chosen letter's index and stores it in the static levelIndex before the
			// scene loads.
			while (y < 7)
			{
				if (hit_obj == letters[y])
				{
					levelIndex = y;
					blinked = y;
				}
				y++;
			}
			newFOV = ar;
			Color textColor = text.color;
			textColor.a = 0;
			text.color = textColor;
			shakeMgt = 3;
			a_music.pitch = 0.5f;
			p_sparks.Emit(25);
			a_sparks.pitch = 0.5f;
			a_sparks.Play();
			for (i = 6;i > -1; i--)
			{
				if (letters[i] != hit_obj)
				{
					Vector3 localPos = letters[i].localPosition;
					localPos.y = 0.4f;
					letters[i].localPosition = localPos;
					rend[i].materials[1].color = Color.white;
					rend[i].materials[0].color = Color.clear;
					letters[i].localEulerAngles = new Vector3(0f, 180f, 0f);
				}
			}
			yield return new WaitForSeconds(0.50f);
			for (i = 6;i > -1; i--)
			{
				PlaySound(2);
				if (i == blinked)
				{
					blinked = -1;
				}
				rend[i].materials[0].color = Color.clear;
				rend[i].materials[1].color = Color.clear;
				yield return new WaitForSeconds(0.05f);
			}
			yield return new WaitForSeconds(1f);
			// Loads the scene named Bridge after about 0.5 + 7 × 0.05 + 1 = 1.85 s of fade.
			Application.LoadLevel("Bridge");
			yield break;
		}
		y = 0;
		while (y < 7)
		{
			if (rend[y].materials[0].color != new Color(0,0.9f,0) || rend[y].materials[0].color != Color.gray)
			{
				rend[y].materials[1].color = Color.white;
				if (y <= progressInt)
				{
					float progressFloat = PlayerPrefs.GetFloat("NewRecord" + y);
					if (progressFloat >= 60)
					{
						rend[y].materials[0].color = Color.yellow;
					}
					else if (progressFloat != 0)
					{
						rend[y].materials[0].color = Color.cyan;
					}
					else
					{
						rend[y].materials[0].color = Color.green;
						blinked = y;
					}
				}
				else
				{
					rend[y].materials[0].color = Color.black;
				}
			}
			// Focusing a letter: x takes the letter's world x, which moves the camera, caption and
			// gradient tilt in Update, and newFOV zooms in by 0.2.
			if (hit_obj == letters[y])
			{
				current = y;
				PlaySound(2);
				rend[y].materials[1].color = Color.white;
				x = letters[y].position.x;
				newFOV = ar - 0.2f;
				index = y;
				if (y <= progressInt)
				{
					rend[y].materials[0].color = Color.green;
					float record = PlayerPrefs.GetFloat("NewRecord" + y);
					float minutes = Mathf.Floor(record);
					// The record's fractional part times 100 becomes the seconds; for example,
					// 1.25 gives minutes 1 and seconds floor(125) - 100 = 25, shown as "best
					// 1:25", and values under 10 get a leading "0".
					float seconds = Mathf.Floor(record * 100) - minutes * 100;
					string sec = null;
					if (seconds < 10)
					{
						sec = "0";
					}
					else
					{
						sec = null;
					}
					if (record != 0)
					{
						newText = "^\nbest " + minutes + ":" + sec + seconds;
					}
					else if (progressInt == 0)
					{
						newText = "^\nand again";
					}
					else
					{
						newText = "^\nnew";
					}
				}
				else
				{
					// A locked letter turns gray with a gray bottom band; gray is what sends the
					// next select on it to Refresh.
					bc = Color.gray;
					cc = Color.black;
					tc = Color.black;
					newText = "^\nlocked";
					rend[y].materials[0].color = Color.gray;
				}
			}
			else
			{
				// Any letter other than the chosen one clears wait, so with seven letters this
				// path ends with input enabled again.
				wait = false;
			}
			y++;
		}
		
	}
	
	public virtual void FixedUpdate()
	{
		GradientUpdate();
	}
	
	public virtual void NextLetter(bool right)
	{
		// From the overview (x 0) the first step lands on letter 0. Otherwise the index wraps: 6
		// stepping right goes to 0, and 0 stepping left goes to 6.
		if (x != 0)
		{
			selected_letter = selected_letter + (!right ? - 1 : 1);
			if (selected_letter > 6)
			{
				selected_letter = 0;
			}
			else if (selected_letter < 0)
			{
				selected_letter = 6;
			}
		}
		else
		{
			selected_letter = 0;
		}
		StartCoroutine_Auto(SelectLevel(letters[selected_letter].transform));
	}
	
	 public virtual void Accept()
	{
		// Acts only when a letter is focused; SelectLevel on that now-green letter then launches
		// it.
		if (x != 0)
		{
			StartCoroutine_Auto(SelectLevel(letters[selected_letter].transform));
		}
	}
	
	 public virtual void Select(bool on)
	{
		if (on)
		{
			select = true;
			NextLetter(true);
		}
		else
		{
			select = false;
			// Leaving selection returns to the overview only if a letter was focused.
			if (x != 0)
			{
				StartCoroutine_Auto(Refresh());
			}
		}
	}
	
	public virtual IEnumerator Quit()
	{
		top_menu.SetActive(false);
		off = true;
		a_music.Stop();
		Vector3 barriersPos = barriers.position;
		barriersPos.x = -500;
		barriers.position = barriersPos;
		PlaySound(1);
		bc = Color.black;
		cc = Color.black;
		tc = Color.black;
		material.SetColor("_TintColor", Color.black);
		newFOV = ar;
		Color textColor = text.color;
		textColor.a = 0;
		text.color = textColor;
		shakeMgt = 3;
		a_music.pitch = 0.5f;
		p_sparks.Emit(25);
		a_sparks.pitch = 0.5f;
		a_sparks.Play();
		// Same fade as a level launch, applied to all seven letters and ending in Application.Quit
		// instead of a scene load.
		for (i = 6;i > -1; i--)
		{
			rend[i].materials[1].color = Color.white;
			rend[i].materials[0].color = Color.clear;
			letters[i].localEulerAngles = new Vector3(0f, 180f, 0f);
		}
		yield return new WaitForSeconds(0.50f);
		for (i = 6;i > -1; i--)
		{
			PlaySound(2);
			if (i == blinked)
			{
				blinked = -1;
			}
			rend[i].materials[0].color = Color.clear;
			rend[i].materials[1].color = Color.clear;
			yield return new WaitForSeconds(0.05f);
		}
		Application.Quit();
	}
	
	 public virtual void Update()
	{
		// _Shake is a global shader value, so any shader that reads it shakes along with the
		// camera.
		Shader.SetGlobalFloat("_Shake", 0.50f + shakeMgt);
		if (x == 0)
		{
			text.characterSize = 0.020f;
		}
		else
		{
			text.characterSize = 0.015f;
		}
		text.lineSpacing = Mathf.Lerp(text.lineSpacing, 0.5f, Time.deltaTime * 7.5f);
		a_music.pitch = Mathf.Lerp(a_music.pitch, 1, Time.deltaTime * 5f);
		c.orthographicSize = Mathf.Lerp(c.orthographicSize, newFOV, Time.deltaTime * 15f);
		// shakeMgt decays 5 per second to a floor of 0.1; for example, the 3 set on launch reaches
		// the floor in about 0.58 s.
		if (shakeMgt > 0.1f)
		{
			shakeMgt -= Time.deltaTime * 5f;
		}
		else
		{
			shakeMgt = 0.1f;
		}
		
		// Random tilt up to ±shakeMgt around yaw 180, with half that amount on the x and z axes.
		shakeV = new Vector3(UnityEngine.Random.Range(-shakeMgt, shakeMgt) / 2, 180 + UnityEngine.Random.Range(-shakeMgt, shakeMgt), UnityEngine.Random.Range(-shakeMgt, shakeMgt) / 2);
		t.eulerAngles = shakeV;
		Vector3 textPos = text.transform.position;
		textPos.x = x;
		text.transform.position = textPos;
		Vector3 pos = t.position;
		// The camera eases toward half the focused letter's x and toward z = 2.
		pos.x = Mathf.Lerp(t.position.x, x / 2, Time.deltaTime * 5);
		t.position = pos;
		pos = t.position;
		pos.z = Mathf.Lerp(t.position.z, 2f, Time.deltaTime * 5);
		t.position = pos;
		// The blinking letter flickers among black, red, blue and magenta, because integer
		// Random.Range(0, 2) is 0 or 1. It holds still while the caption reads new or and again,
		// unless a transition has set off.
		if ((newText != "^\nnew" && newText != "^\nand again") || off)
		{
			if (blinked > -1)
			{
				letters[blinked].GetComponent<Renderer>().materials[0].color = new Color(UnityEngine.Random.Range(0, 2), 0, UnityEngine.Random.Range(0, 2));
			}
		}
		if (! wait)
		{
			if (selected == t)
			{
				if (Input.GetButtonDown("Accept / Fire"))
				{
					Accept();
				}
				if (Input.GetButtonDown("Back / Unblocking"))
				{
					StartCoroutine_Auto(Refresh());
				}
				if (Input.GetButtonDown("Cancel / Quit"))
				{
					StartCoroutine_Auto(Quit());
				}
				// Auto-repeat: the first push past 0.5 steps once, and h_timer then grows 5 per
				// second. Each time it passes h_delay it resets, so the next frame steps again.
				// h_delay starts at 1 (0.2 s) and drops 0.05 per step to 0.5 (0.1 s); releasing
				// the stick resets both.
				h = Input.GetAxis("Horizontal");
				if (Mathf.Abs(h) > 0.5f)
				{
					if (h_timer == 0)
					{
						if (h > 0)
						{
							NextLetter(true);
						}
						else
						{
							NextLetter(false);
						}
					}
					h_timer += Time.deltaTime * 5;
					if (h_timer > h_delay)
					{
						h_timer = 0;
						h_delay = Mathf.Clamp(h_delay - 0.05f, 0.5f, 1f);
					}
				}
				else
				{
					h_delay = 1;
					h_timer = 0;
				}
			}
			// The caption updates only while not waiting; during transitions TextGlitch overwrites
			// it.
			if (text.text != newText)
			{
				text.text = newText;
			}
		}
		else
		{
			TextGlitch();
		}
	}
	
	 public virtual void TextGlitch()
	{
		glitch_timer += Time.deltaTime * 20;
		// The rounded value passes once glitch_timer reaches 0.5, so at 20 per second the text changes
		// about every 0.025 s.
		if (Mathf.RoundToInt(glitch_timer) > 0.1f)
		{
			persents = "%" + UnityEngine.Random.Range(0f, 100f);
			text.text = persents;
			glitch_timer = 0;
		}
	}

	/// <summary>
	/// Layer given to the gradient plane; only the gradient camera draws it.
	/// </summary>
	private int gradientLayer = 7;

	private Camera gradientCam;
	private Mesh mesh;
	private GameObject gradientPlane;
	private Material mat;
	private Transform timer;
	/// <summary>
	/// sc is the color all three bands fade toward; tc, cc and bc are the top, middle and bottom
	/// vertex colors.
	/// </summary>
	private Color sc;
	private Color tc;
	private Color cc;
	private Color bc;
	static public bool on = false;
	private int current;
	private bool started = false;
	private float h;
	private float h_timer;
	private float h_delay = 1.0f;
	public Transform barriers;
	public AudioSource a_music;
	public AudioSource a;
	public AudioSource a_sparks;
	public ParticleSystem p_sparks;
	public AudioClip[] sounds;
	public Transform[] letters;
	private Renderer[] rend;
	private bool wait;
	private Transform t;
	private Camera c;
	private float ar;
	private int index;
	private int i;
	/// <summary>
	/// Highest unlocked letter index, read from and saved to the PlayerPrefs key Progress Int.
	/// </summary>
	static public int progressInt;
	private float xOffset;
	private float yOffset;
	private Vector3 offset;
	public GameObject sparks;
	public Material gradient_material;
	/// <summary>
	/// Index of the letter whose color flickers in Update; -1 means none.
	/// </summary>
	private int blinked;
	public GameObject top_menu;
	private float newFOV;
	private int newLevel;
	private bool loading;
	/// <summary>
	/// Index of the launched letter, kept static so it survives the scene load.
	/// </summary>
	static public int levelIndex;
	public TextMesh text;
	private RaycastHit hit;
	private int y;
	private Vector3 shakeV;
	public float shakeMgt;
	/// <summary>
	/// World x of the focused letter, or 0 in the overview.
	/// </summary>
	private float x;
	private string newText;
	private bool off;
	public Material material;
	public int selected_letter;
	public bool select;
	private float glitch_timer;
	private string persents;
}
