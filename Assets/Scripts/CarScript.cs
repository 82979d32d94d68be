/*
 * Moves the car body toward a motor transform each frame, fires pooled rockets on the fire button,
 * and handles death and restart. Start resets the level timer and flags, colors the particles for
 * the level, and detaches the rockets. Rocket and Death push effects into CameraScript's statics.
 * Death is a coroutine: it counts deaths in PlayerPrefs, switches to slow motion and explodes the
 * car, then after a short wait hides the scenery and leaves the chase view.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class CarScript : MonoBehaviour {
	public Transform motor;
	float smooth;
	/// <summary>
	/// Static, so CameraScript can read it to stop toggling views and to stop tracking targets.
	/// </summary>
	[NonSerialized] public static bool dead;

	public GameObject rocketPrefab;
	Vector3 rPose;
	/// <summary>
	/// Becomes true once any touch is seen and is reset only by Start.
	/// </summary>
	[NonSerialized] public static bool tablet;

	public AudioSource a;
	public Transform tr;
	public MeshRenderer mr;
	public Transform[] rockets;
	public Transform explode;
	public Transform car_pieces;
	public BarrierScript bs;
	public GameObject dust;
	public GameObject borders;
	public GameObject crash_cam;
	public TimerScript ts;
	ParticleSystem p;
	public ParticleSystem p_01, p_02;
	GameObject ground;

	public Color[] colors;
	Color particleColor;

	public GameObject target;
	Transform target_t;

	public int sign;

	public virtual void Start() {
		TimerScript.lvlTimer = 0;
		target_t = target.transform;
		ground = GameObject.Find("Ground");

		smooth = 5;
		dead = false;
		tablet = false;

		particleColor = colors[TitleScript.levelIndex];

		p = GetComponent<ParticleSystem>();
		p_01.startColor = particleColor;
		p_02.startColor = particleColor;

		for (int i = 0; i < rockets.Length; i++) {
			rockets[i].gameObject.SetActive(false);
			// Unparented so launched rockets move independently of the car.
			rockets[i].parent = null;
		}
	}

	public virtual void Rocket() {
		if (MotorScript.blocked)
			return;

		rPose = tr.position;
		rPose.y = rPose.y+1;

		CameraScript.shakeMgt = 1.5f;
		CameraScript.bc = new Color(1, UnityEngine.Random.Range(0f, 0.25f), 0);
		// Doubling brightens the top band for a flash that GradientUpdate then eases back.
		CameraScript.tc *= 2f;
		// Activates the first inactive rocket only; if all are active, nothing launches, but the
		// camera effects above still apply.
		for (int i = 0; i < rockets.Length; i++) {
			if (!rockets[i].gameObject.activeInHierarchy) {
				rockets[i].gameObject.SetActive(true);
				rockets[i].position = rPose;

				rockets[i].rotation = Quaternion.identity;
				break;
			}
		}
	}

	public virtual void Restart() {
		TimerScript.lvlTimer = 0;
		MotorScript.blocked = false;
		dead = false;
		motor.position = Vector3.zero;
		bs.Restart();
		explode.position = transform.position;
		explode.SendMessage("Boom");
		p.Play();
	}

	public virtual IEnumerator Death() {
		// Runs only once per life and only while in the chase view.
		if (!dead && CameraScript.on) {
			dead = true;
			int death_count = PlayerPrefs.GetInt("Death");
			death_count++;
			PlayerPrefs.SetInt("Death", death_count);
			ts.StopInfo();

			a.pitch = UnityEngine.Random.Range(0.5f, 1f);
			a.volume = UnityEngine.Random.Range(0.9f, 1f);
			a.Play();
			p.Play();

			CameraScript.shakeMgt = 4;
			CameraScript.zAngle = 90;
			CameraScript.bc = new Color(UnityEngine.Random.Range(1, 0.75f), 0, UnityEngine.Random.Range(0, 0.25f));
			CameraScript.tc = new Color(UnityEngine.Random.Range(1, 0.75f), 0, UnityEngine.Random.Range(0, 0.25f));

			// With time scale 0.05, the 0.1 s wait below lasts about 2 real seconds, because
			// WaitForSeconds uses scaled time.
			Time.timeScale = 0.05f;

			explode.position = transform.position;
			explode.SendMessage("Boom");

			car_pieces.position = tr.position;
			car_pieces.SendMessage("Boom");

			// Pushes the camera rig 10 units back on z to frame the crash.
			float dieZ = Camera.main.transform.root.position.z - 10;
			Vector3 dP = Camera.main.transform.root.position;
			dP.z = dieZ;

			Camera.main.transform.root.position = dP;

			mr.enabled = false;

			yield return new WaitForSeconds(0.1f);

			dust.SetActive(false);
			borders.SetActive(false);

			if (ground.activeInHierarchy)
				ground.SetActive(false);

			mr.enabled = false;

			CameraScript.on = false;

			p.Play();

			if (target.activeInHierarchy)
				target.SendMessage("Die");

			crash_cam.SetActive(true);
		}
	}

	public virtual void Update() {
		if (!tablet && Input.touchCount > 0)
			tablet = true;

		if (!dead) {
			// Restores the ground and car renderer that Death hid, once alive again.
			if (!ground.activeInHierarchy) {
				ground.SetActive(true);
				mr.enabled = true;
			}

			if (Input.GetButtonDown ("Accept / Fire"))
				Rocket();
			// Rotation follows on scaled time while position uses unscaled time, so position keeps
			// up even in slow motion.
			tr.rotation = Quaternion.Lerp(tr.rotation, motor.rotation, Time.deltaTime * 15);
			tr.position = Vector3.Lerp(tr.position, motor.position, Time.unscaledDeltaTime * 15);
		}
	}
}
