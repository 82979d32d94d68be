/*
 * Detaches itself, then tracks its former root's x each physics step, destroying itself once that
 * root is gone.
 */
using UnityEngine;

public class Scroll : MonoBehaviour {

	Transform t, root;

	void Start()
	{
		t = transform;
		root = t.root;
		t.parent = null;
	}

	void FixedUpdate()
	{
		if (root) {
			t.position = t.position.Change (x: root.position.x);
		} else
			Destroy (gameObject);
	}
}
