/*
 * An enemy that keeps pace with the motor on z, eases toward its x with a matching tilt and fires
 * pooled rockets from just above itself. The Rocket coroutine runs until the enemy dies. Die turns
 * it into a free physics body thrown upward and forward. FixedUpdate then pushes it back until
 * Update disables it behind the camera. Kills are counted in PlayerPrefs under "Enemy" only while
 * the car is alive.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {

	public Transform motor;
	float strafeDir;
	int newStrafeDir;
	public Transform t;
	public Rigidbody rb;
	public AudioSource a;
	int index;
	Vector3 rPose;
	public Transform[] rockets;
	bool dead;
	public Transform target;
	public AudioClip[] enemySounds;
	void Start()
	{
		dead = false;
		// The level index sets the gap between volleys in Rocket, so higher levels fire more
		// often.
		index = TitleScript.levelIndex;
		// Rockets are unparented so they fly on their own instead of following the enemy's
		// transform.
		for (int i = 0; i < rockets.Length; i++)
			rockets[i].parent = null;
	}

	void OnEnable(){
		dead = false;
		// Each time the pooled enemy is re-enabled, the fire loop restarts and the enemy is placed
		// at an int x from -20 to 19.
		StartCoroutine(Rocket());
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
		rb.useGravity = false;
		t.rotation = Quaternion.identity;
		t.position = t.position.Change(x: Random.Range(-20, 20));
	}

	public IEnumerator Rocket()
	{
		yield return new WaitForSeconds(Random.Range(0.25f, 2.5f));
		// If the camera was following this enemy, it is handed back to the player.
		if (CameraScript.target == t)
			CameraScript.target = CameraScript.player;

		while (!dead) {
			Transform oldMotor = null;
			if (!CarScript.dead && CameraScript.on) {
				if (t.position.z > 5 && CameraScript.target.tag != "Rocket") {
					for (int i = 0; i < rockets.Length; i++) {
						// Once a rocket launches, oldMotor equals the target, so the remaining
						// rockets are skipped; each pass of the while loop fires at most the first
						// inactive rocket.
						if (!rockets [i].gameObject.activeInHierarchy && oldMotor != target.transform) {
							CameraScript.shakeMgt = 2;
							CameraScript.bc = Color.red;
							rPose = t.position;
							rPose.y++;
							rockets [i].gameObject.SetActive (true);
							rockets [i].position = rPose;
							rockets [i].rotation = Quaternion.identity;
							oldMotor = target.transform;
							yield return new WaitForSeconds (Random.Range (0.1f, 1f));
						}
					}
				}
			}
			// For example, level index 2 waits 7 / 2.01, about 3.48 seconds, between passes.
			yield return new WaitForSeconds(7f / (index + 0.01f));
		}
	}

	public void Die()
	{
		if (!dead) {
			dead = true;
			GetComponent<ParticleSystem> ().Play ();
			rb.useGravity = true;
			rb.freezeRotation = false;
			rb.velocity = new Vector3 (0, 5f, 80f);
			rb.angularVelocity = rb.angularVelocity.Change (Random.Range (-180, 180));

			for (int i = 0; i < rockets.Length; i++) {
				rockets [i].gameObject.SetActive (false);
			}

			if (CameraScript.on) {
				CameraScript.bc = Color.green;
				CameraScript.shakeMgt = 3;
			}
			a.pitch = Random.Range (.5f, 1);
			a.volume = Random.Range (.75f, 1);
			a.Play ();
			// Slow motion applies only when the kill lands within 25 units of the motor on x;
			// OnDisable puts timeScale back to 1.
			if (Mathf.Abs(motor.position.x - t.position.x) < 25)
				Time.timeScale = 0.1f;

			if (!CarScript.dead) {
				int kills = PlayerPrefs.GetInt ("Enemy");
				kills += 1;
				PlayerPrefs.SetInt ("Enemy", kills);
			}
		}
	}

	void OnDisable()
	{
		Time.timeScale = 1;
	}

	void FixedUpdate()
	{
		// While alive, sideways speed follows strafeDir and vertical and angular speed are damped;
		// once dead, the backward push ignores mass and adds about 500 units per second of
		// rearward speed.
		if (!dead) {
			rb.velocity = rb.velocity.Change (strafeDir * 100);
			rb.velocity = rb.velocity.Change (y: Mathf.Lerp (rb.velocity.y, 0, Time.deltaTime * 10f));
			rb.angularVelocity = Vector3.Lerp (rb.angularVelocity, Vector3.zero, Time.deltaTime * 10f);
		}

		else
			rb.AddForce (Vector3.back * 500f * Time.deltaTime, ForceMode.VelocityChange);
	}

	void Update()
	{
		if (!dead) {
			t.position = t.position.Change (y: Mathf.Lerp (t.position.y, 1, Time.deltaTime * 5f));
			t.position = t.position.Change (z: Mathf.Lerp (t.position.z, motor.position.z, Time.deltaTime * 2.5f));
			t.eulerAngles = t.eulerAngles.Change (z: Mathf.LerpAngle (t.eulerAngles.z, newStrafeDir * 45f, Time.deltaTime));
			// The tilt above uses the previous frame's direction, and Mathf.Sign gives 1 for zero,
			// so an aligned enemy still leans one way.
			newStrafeDir = (int)Mathf.Sign (motor.position.x - t.position.x);
			strafeDir = Mathf.Lerp (strafeDir, newStrafeDir, Time.deltaTime * 0.5f);
		
		} else if (t.position.z < -25f)
			gameObject.SetActive (false);
	}
}
