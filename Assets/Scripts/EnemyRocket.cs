/*
 * A pooled enemy rocket is first tossed up and forward with spin under gravity. After one second
 * it turns kinematic, locks the target's x with z set to -1, and shows a ground mark there. It
 * then flies toward that fixed point, turning harder over time. Death settles hit or dodge by
 * where the target is at that moment.
 */
using UnityEngine;
using System.Collections;

public class EnemyRocket : MonoBehaviour {

	public Transform target;
	public Transform t;
	public Rigidbody rb;
	public TrailRenderer tr;
	public AudioSource a;
	float damping;
	public float speed = 5f;
	public AudioClip[] rocketSounds;
	public Transform explode, mark;
	Vector3 targetPos;
	bool follow;
	float timer;
	bool dead;

	void Start()
	{
		t.parent = null;
		// Both the rocket and its mark are unparented so the mark stays where it was placed.
		mark.parent = null;
	}

	void OnEnable()
	{
		tr.time = 0;
		rb.isKinematic = false;
		rb.useGravity = true;
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
		damping = Random.Range(8f, 12f);
		dead = false;
		follow = false;
		timer = 0;
		speed = Random.Range(75, 100);
		StartCoroutine(Activate());
	}

	public IEnumerator Activate()
	{
		rb.AddForce(new Vector3(0, Random.Range(0.75f, 1.25f), Random.Range(0.5f, 1f)) * 15f, ForceMode.Impulse);
		rb.AddTorque(Vector3.left * Random.Range(250, 500));
		yield return new WaitForSeconds(1);
		transform.rotation = Quaternion.identity;
		tr.time = 1;
		rb.useGravity = false;
		rb.isKinematic = true;
		// The aim point is captured once, so later target movement only counts when Death compares
		// positions.
		targetPos = target.position;
		targetPos.z = -1;
		mark.position = new Vector3(targetPos.x, -1, 1);
		mark.gameObject.SetActive(true);
		mark.GetComponent<Animation>().Play();
		GetComponent<ParticleSystem>().Play();
		tr.time = 2;
		follow = true;
	}

	void Update()
	{
		if (follow) {
			if (!dead)
				if (t.position.z < 0) {
					Death ();
				}
			// Damping starts between 8 and 12 and grows by 2.5 per second, so the turn tightens
			// the longer it flies.
			damping += Time.deltaTime * 2.5f;
			t.Translate (Vector3.forward * Time.deltaTime * speed);
			Quaternion r = Quaternion.LookRotation (targetPos - t.position);
			t.rotation = Quaternion.Slerp (t.rotation, r, Time.deltaTime * damping);
		}
	}

	public void PlaySound(int i)
	{
		a.clip = rocketSounds[i];
		a.pitch = Random.Range(0.8f, 1.2f);
		a.Play();
	}

	public void Death()
	{
		CameraScript.shakeMgt = 2;
		// The gap is truncated to int: a 0.9 unit shift counts as a hit, while a 10 unit shift
		// tilts the camera 25 to 74 degrees toward it and counts a dodge.
		int gap = (int)(target.position.x - targetPos.x);
		if (Mathf.Abs(gap) > 0)
			CameraScript.zAngle += Random.Range(25, 75) * Mathf.Sign(gap);
		if (gap == 0 && Vector3.Distance(t.position, target.position) < 5)
			CameraScript.player.gameObject.SendMessage("Death");
		else {
			int dodges = PlayerPrefs.GetInt("RocketDodge");
			dodges += 1;
			PlayerPrefs.SetInt("RocketDodge", dodges);
		}
		dead = true;
		follow = false;
		explode.position = new Vector3(t.position.x, 0, t.position.z);
		explode.GetComponent<ExplodeScript>().Boom();
		mark.gameObject.SetActive(false);
		gameObject.SetActive (false);
	}

	void OnDisable()
	{
		// Hides the mark when the rocket is disabled by anything other than Death.
		if (mark && mark.gameObject.activeInHierarchy)
			mark.gameObject.SetActive(false);
	}

}
