/*
 * Holds this object at a fixed height, upright, and periodically jumps it sideways around the
 * object named Motor.
 */
using UnityEngine;
using System.Collections;

public class MotorEnemy : MonoBehaviour {

	public float offsetX = 8f;
	float newX;
	public GameObject bolide;
	public float z;
	float randomX;
	public Rigidbody bol;
	public float motorZ = 30;
	public float motorY;
	public float minRandomX = 2f, maxRandomX = 4f;

	void Start()
	{
		transform.position = transform.position.Change(z: 20);
		bolide = GameObject.Find("Motor");
		transform.parent = null;
		StartCoroutine(MotorRandomX());
	}

	public IEnumerator MotorRandomX()
	{
		while (true) {
			// The int Random.Range(-1, 1) yields -1 or 0, so a jump happens only on -1, about half
			// the time. The jump offset is -20, -10, 0 or 10.
			newX = bolide.transform.position.x + Random.Range (-1, 1) * 5;
			if (newX != bolide.transform.position.x) {
				transform.position = transform.position.Change (x: bolide.transform.position.x + Random.Range (-2, 2) * 10);
			}
			// Waits 0.1 to 1 second between tries.
			yield return new WaitForSeconds (Random.Range (0.1f, 1f));
		}
	}

	void Update()
	{
		transform.position = transform.position.Change (y: motorY);
	}
	
	void FixedUpdate()
	{
		transform.eulerAngles = transform.eulerAngles.Change (z: 0);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(transform.position, Vector3.one );
	}
}
