/*
 * Makes a mesh jitter by giving every vertex a new random height on each physics step, then
 * recalculating the bounds; New loops for the object's lifetime.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TitleLine : MonoBehaviour {
	 public MeshFilter mf ;

	Mesh mesh ;
	Vector3[] vertices ;

	public void Start () {
		StartCoroutine(New());
	}

	public IEnumerator New (){
		while(true){
		mesh = mf.mesh;
		vertices = mesh.vertices;

			for(int i = 0; i < vertices.Length; i++)
				vertices[i].y = Random.Range(0, Random.Range(-0.25f, 0.25f));

		mesh.vertices = vertices;
		mesh.RecalculateBounds();

		yield return new WaitForFixedUpdate();
		}
	}
}
