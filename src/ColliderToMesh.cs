using UnityEngine;

/// <summary>
/// Fills the polygon collider's path with a mesh of one colour.
/// </summary>
[RequireComponent (typeof (PolygonCollider2D), typeof (MeshFilter), typeof (MeshRenderer))]
public class ColliderToMesh : MonoBehaviour {

	public Material meshRendererMaterial;
	public Color color;

	public void draw () {
		Vector2[] path = GetComponent<PolygonCollider2D> ().GetPath (0);
		Vector3[] vertices = new Vector3[path.Length];
		Color[] colors = new Color[path.Length];
		for (int i = 0; i < path.Length; i++) {
			vertices [i] = path [i];
			colors [i] = color;
		}
		// A fan of triangles from the first point.
		int[] triangles = new int[System.Math.Max (0, path.Length - 2) * 3];
		for (int i = 0; i < path.Length - 2; i++) {
			triangles [i * 3] = 0;
			triangles [i * 3 + 1] = i + 1;
			triangles [i * 3 + 2] = i + 2;
		}
		Mesh mesh = new Mesh ();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.colors = colors;
		GetComponent<MeshFilter> ().mesh = mesh;
		GetComponent<MeshRenderer> ().sharedMaterial = meshRendererMaterial;
	}
}
