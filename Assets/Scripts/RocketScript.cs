/*
 * A pooled player rocket. It launches one frame after being enabled with a random impulse and
 * spin. After 0.75 to 1 second it either explodes, if there is no active target, or stops its
 * physics motion and homes in. Hitting an object whose root is tagged Enemy calls Die on that
 * root. Every ending goes through RocketDeath, which places the explosion and disables the rocket.
 */
using UnityEngine;
using System.Collections;

public class RocketScript : MonoBehaviour {
	
	public Transform target;
	public float damping = 10f;
	public int speed = 5;
	public AudioSource a;
	public AudioClip[] rocketSounds;
	public Transform explode;
	public Transform t;
	public Rigidbody rb;
	public TrailRenderer tr;
	bool follow;
	float timer;

	void OnEnable()
	{
		follow = false;
		tr.time = 0f;
		tr.endWidth = 2;
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
		GetComponent<ParticleSystem> ().Stop ();
		timer = 0;
		// The int ranges give damping 1 to 9 and speed 40 to 49.
		damping = Random.Range (1, 10);
		speed = Random.Range(40, 50);
		StartCoroutine(Activate());
	}

	public IEnumerator Activate()
	{
		// StartCoroutine runs up to the first yield inside OnEnable, so this defers the launch
		// until after the code that enabled the rocket has finished.
		yield return null;
		PlaySound(0);
		rb.AddForce(new Vector3(Random.Range(-10, 10), 7.5f, Random.Range(1f, 2.5f)), ForceMode.Impulse);
		rb.AddTorque(Vector3.one * Random.Range(-360, 360), ForceMode.VelocityChange);
		yield return new WaitForSeconds(Random.Range(0.75f, 1f));
		if (!target || !target.gameObject.activeInHierarchy) {
			RocketDeath ();
		} 


		else {
			tr.time = 1;
			follow = true;
			PlaySound (1);

			GetComponent<ParticleSystem> ().Play ();
			rb.velocity = Vector3.zero;
			rb.angularVelocity = Vector3.zero;


		}
	}

	void Update()
	{
		if (follow) {
			timer += Time.deltaTime;
			// Damping grows by 10 per second, so a rocket that starts at 1 turns at rate 26 after
			// 2.5 seconds.
			damping += Time.deltaTime * 10;
			t.Translate (Vector3.forward * Time.deltaTime * speed);
			if (target) {
				Quaternion r = Quaternion.LookRotation (target.position - t.position);
				t.rotation = Quaternion.Slerp (t.rotation, r, Time.deltaTime * damping);
			}
		}
		// The homing run lasts 2.5 seconds; a target that is gone or has z below 5 ends it too.
		if (timer > 2.5f || !target || target.position.z < 5)
			RocketDeath();
	}

	public void PlaySound(int i)
	{
		a.clip = rocketSounds[i];
		a.pitch = Random.Range(0.75f, 1.1f);
		a.Play();
	}

	void OnCollisionEnter(Collision c)
	{
		// Tags are read on the root, so a hit on any child collider counts.
		if (c.transform.root.tag == "Enemy") {
			c.transform.root.SendMessage ("Die");
			RocketDeath ();
		} else if (c.transform.root.tag == "Rock")
			RocketDeath ();
	}

	public void RocketDeath()
	{
		// The explosion is placed at height 1 under the rocket, whatever the rocket's own height.
		explode.position = new Vector3(t.position.x, 1, t.position.z);
		explode.GetComponent<ExplodeScript>().Boom();
		follow = false;
		timer = 0;
		gameObject.SetActive(false);
	}

}
