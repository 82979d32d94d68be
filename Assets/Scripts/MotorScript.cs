/*
 * Player lane control. Input, from touch or the horizontal axis, shifts tr 10 units sideways and
 * sets camera tilt. The static engine, h and blocked fields are shared with other scripts. engine
 * records recent moves and fades back to zero, and each move adds 30 times its magnitude to speed.
 * A blocked state freezes movement until the unblock button is pressed.
 */
using UnityEngine;
using System;

public class MotorScript : MonoBehaviour {

	int sWidth, sHeight;

	public static bool pro_mode;
	float startSpeed = 75f;
	public static float speed;
	Transform player;
	public Camera cam;
	public Transform cam_box, tr;
	public AudioSource a;
	public TimerScript ts;
	int level_index;
	public float newSmooth = 15f;
	public int newH;
	bool canMove;
	public static float engine;
	public static bool blocked;
	public AudioClip[] sSounds;
	float wait_timer;
	public Touch t;
	public float hor;
	public bool end_move;
	public static float h;

	void Start () {
		// The root is read before unparenting, so player stays the original root that canMove
		// measures against.
		player = tr.root;
		tr.parent = null;
		level_index = TitleScript.levelIndex;
		newH = 0;
		h = 0;

		// Each level adds 5 to the base speed; for example, level 2 starts at 85.
		startSpeed += level_index * 5;
		speed = startSpeed;
		engine = 0;
		blocked = false;
		sWidth = Screen.width;
		sHeight = Screen.height;
	}

	public void Blocked()
	{
		if (!CarScript.dead && CameraScript.on) {
			blocked = true;
			// Pulls the camera rig 10 units back on z while blocked.
			Camera.main.transform.root.position = Camera.main.transform.root.position.Change (z: Camera.main.transform.root.position.z - 10);
			StartCoroutine (ts.Info_Tut ("press q / space"));
			a.pitch = 1;
			a.clip = sSounds [0];
			a.loop = true;
			a.Play ();
			CameraScript.shakeMgt = 3;
			CameraScript.bColor = Color.blue;
		}
	}

	public void Touch_Control()
	{
		if (Input.touchCount == 1) {
			Touch t1 = Input.GetTouch (0);
			// Only one new touch not over UI counts. The right half of the screen moves right and
			// the left half moves left.
			if (!CarScript.dead && !blocked && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject (t1.fingerId) && t1.phase == TouchPhase.Began && canMove && blocked == false)
				if (Mathf.Abs (engine) < 0.5f) {
					if (t1.position.x > sWidth / 2) {
						TimerScript.time_warp = 0;
						tr.Translate (Vector3.right * 10f, Space.World);
						CameraScript.zAngle = 90;
						h = 1;
						if (engine < 0 && CameraScript.shakeMgt > 1)
							CameraScript.shakeMgt -= 0.75f;
						engine++;
					} else {
						TimerScript.time_warp = 0;
						tr.Translate (-Vector3.right * 10f, Space.World);
						CameraScript.zAngle = -90;
						h = -1;
						if (engine > 0 && CameraScript.shakeMgt > 1)
							CameraScript.shakeMgt -= 0.75f;
						engine--;
					}

				}
			
		} else
			newH = 0;
	}
	
	void Update()
	{
		// Example: base 85, lvlTimer 40 gives floor(40/15) = 2 steps, so +10; with engine at 0.5,
		// +15, for a speed of 110. Level 6 and up adds only 2.5 per step.
		if (level_index < 6)
			speed = startSpeed + Mathf.FloorToInt (TimerScript.lvlTimer / 15) * 5 + Mathf.Abs (engine) * 30;
		else
			speed = startSpeed + Mathf.FloorToInt(TimerScript.lvlTimer / 15) * 2.5f + Mathf.Abs (engine) * 30;

		// The looping clip is the blocked sound, so it stops as soon as the block ends.
		if (!blocked && a.loop)
			a.Stop ();

		if (Input.GetButtonDown("Back / Unblocking") && blocked) {
			blocked = false;
			// Unblocking also sets a wide field of view and near-frozen time, and adds one to the
			// "BlockedBreak" count.
			cam.fieldOfView = 160f;
			cam_box.position = cam_box.position.Change (z: 2);
			Time.timeScale = 0.05f;
			CameraScript.bc = Color.blue;
			CameraScript.tc = Color.blue;
			CameraScript.shakeMgt = 2;
			ts.StopInfo ();
			a.loop = false;
			a.clip = sSounds [1];
			a.pitch = UnityEngine.Random.Range(0.75f, 1f);
			a.Play ();

			int breaks = PlayerPrefs.GetInt ("BlockedBreak");
			breaks += 1;
			PlayerPrefs.SetInt ("BlockedBreak", breaks);
			
		}
		if (blocked && CarScript.dead)
			blocked = false;

		// A new move is allowed only after the player has caught up to within 5 units of tr on x.
		if (Mathf.Abs (tr.position.x - player.position.x) < 5)
			canMove = true;
		else
			canMove = false;

		// A move against engine's current sign clears it at once; otherwise it decays toward zero.
		// Mathf.Sign(0) is 1.
		if (Mathf.Sign(engine) != Mathf.Sign(h) && engine != 0)
			engine = 0;
		else
			engine = Mathf.Lerp(engine, 0, Time.deltaTime * 5);

		tr.eulerAngles = tr.eulerAngles.Change (z: h * 90);
		// h eases toward newH, which is 0 outside touch input, so the 90-degree-per-unit tilt
		// fades back upright.
		h = Mathf.Lerp (h, newH, Time.deltaTime * 5);

		if (CarScript.tablet)
			Touch_Control ();
		else if (canMove && blocked == false)
			
			if (Mathf.Abs(engine) < 0.5f) {
			hor = Input.GetAxis ("Horizontal");

			if (Mathf.Abs (hor) > 0.25f) {
				// end_move latches after a move, so the axis has to fall back to 0.25 or below
				// before the next one.
				if (!end_move) {
					if (Mathf.Round (hor) == -1) {
						if (pro_mode) {
							// In pro mode, moves are refused past x -5 or 5; at the edge the
							// camera only shakes and tilts the other way.
							if (tr.position.x > -5) {

								
								end_move = true;
								h--;
								TimerScript.time_warp = 0;
								if (engine > 0 && CameraScript.shakeMgt > 1)
									CameraScript.shakeMgt -= 0.25f;
								engine--;
								CameraScript.zAngle = 45;
								tr.Translate (Vector3.left * 10f, Space.World);
							} else {
								CameraScript.shakeMgt = 2;
								CameraScript.zAngle = -45;
							}
						} else {
							end_move = true;
							h--;
							TimerScript.time_warp = 0;
							if (engine > 0 && CameraScript.shakeMgt > 1)
								CameraScript.shakeMgt -= 0.25f;
							engine--;
							CameraScript.zAngle = 45;
							tr.Translate (Vector3.left * 10f, Space.World);

						}
					} else if (Mathf.Round (hor) == 1) {
						if (pro_mode) {
							if (tr.position.x < 5) {

								
								end_move = true;
								h++;
								TimerScript.time_warp = 0;
								if (engine < 0 && CameraScript.shakeMgt > 1)
									CameraScript.shakeMgt -= 0.25f;
								engine++;
								CameraScript.zAngle = -45;
								tr.Translate (Vector3.right * 10f, Space.World);
							} else {
								CameraScript.shakeMgt = 2;
								CameraScript.zAngle = 45;
							}
						} else {
							end_move = true;
							h++;
							TimerScript.time_warp = 0;
							if (engine < 0 && CameraScript.shakeMgt > 1)
								CameraScript.shakeMgt -= 0.25f;
							engine++;
							CameraScript.zAngle = -45;
							tr.Translate (Vector3.right * 10f, Space.World);

						}
					}
				}
			} else
				end_move = false;
		}
	}

	/// <summary>
	/// Arrow-key variant with the same edge limits and engine and shake updates, but no end_move
	/// latch or canMove check.
	/// </summary>
	void OldControl()
	{
		if (Input.GetKeyDown (KeyCode.LeftArrow)) {
			if (tr.position.x > -5) {

				h--;
				TimerScript.time_warp = 0;
				if (engine > 0 && CameraScript.shakeMgt > 1)
					CameraScript.shakeMgt -= 0.25f;
				engine--;
				CameraScript.zAngle = 45;
				tr.Translate (Vector3.left * 10f, Space.World);
			}
		}

		if (Input.GetKeyDown (KeyCode.RightArrow)) {
			if (tr.position.x < 5) {

				h++;
				TimerScript.time_warp = 0;
				if (engine < 0 && CameraScript.shakeMgt > 1)
					CameraScript.shakeMgt -= 0.25f;
				engine++;
				CameraScript.zAngle = -45;
				tr.Translate (Vector3.right * 10f, Space.World);
			}
		}
	}

}
