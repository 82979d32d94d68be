/*
 * Every physics step sets each vertex height to random noise scaled by camera shake and the
 * vertex's distance from z zero.
 */
using UnityEngine;

public class Horz : MonoBehaviour {
	
	public Mesh mesh;
	public Vector3[] vertices;

	void Start()
	{
		mesh = GetComponent<MeshFilter>().mesh;
		vertices = mesh.vertices;
	}

	void FixedUpdate()
	{
		
			for (int i = 0; i < vertices.Length; i++)
			vertices[i].y = Random.Range(-5f, 5f) * (1+CameraScript.shakeMgt) * Mathf.Abs(vertices[i].z);
		
		mesh.vertices = vertices;
		mesh.RecalculateBounds();

	}
}
