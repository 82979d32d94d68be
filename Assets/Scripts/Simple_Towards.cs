/*
 * Slides two children toward local z 100 each frame, then sends each back to a random distance,
 * lifts their shared holder to a random height and calls ts.Shake().
 */
using System;
using UnityEngine;

[Serializable]
public partial class Simple_Towards : MonoBehaviour
{
	// Two barriers under one holder t; ts is the title camera that shakes on each respawn.
	public Transform child, child_2, t;
	public TitleScript ts;

	public virtual void Update()
	{
		// At 1000 units per second, a child reset to 2000 takes (2000 - 100) / 1000 = 1.9 seconds
		// to arrive.
		if (child.localPosition.z > 100)
		{
			child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, child.localPosition.z - Time.deltaTime * 1000);
		}
		else
		{
			// The float overload puts the new z between 2000 and 3000.
			child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, 2000 * UnityEngine.Random.Range(1, 1.5f));
			// This moves the shared holder, so both children change height.
			t.position = new Vector3(t.position.x, UnityEngine.Random.Range(0.5f, 1.5f), t.position.z);
			ts.Shake();
		}
		if (child_2.localPosition.z > 100)
		{
			child_2.localPosition = new Vector3(child_2.localPosition.x, child_2.localPosition.y, child_2.localPosition.z - Time.deltaTime * 1000);
		}
		else
		{
			child_2.localPosition = new Vector3(child_2.localPosition.x, child_2.localPosition.y, 2000 * UnityEngine.Random.Range(1, 1.5f));
			t.position = new Vector3(t.position.x, UnityEngine.Random.Range(0.5f, 1.5f), t.position.z);
			ts.Shake();
		}
	}
}
