/*
 * Plays an explosion sound at random pitch and volume and emits five particles.
 */
using UnityEngine;

public class ExplodeScript : MonoBehaviour {

	public AudioSource a;
	public ParticleSystem p;

	public void Boom()
	{
		a.pitch = Random.Range(0.75f, 1.25f);
		a.volume = Random.Range(.75f, 1);
		a.Play();
		p.Emit(5);
	}
}
