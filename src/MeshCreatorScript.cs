/*
 * Builds a flat mesh on this object from the first path of the parent's PolygonCollider2D,
 * triangulating the path and placing its points at z 0.
 */
using UnityEngine;

public class MeshCreatorScript : MonoBehaviour {

	private PolygonCollider2D polygColParent;

	// Use this for initialization
	void Start () {
		polygColParent = transform.parent.GetComponent<PolygonCollider2D>();

		foreach(Vector2 point in polygColParent.GetPath (0))
		{
			if(C.D)
				Debug.Log("path: " + point.ToString());
		}

		gameObject.AddComponent<MeshFilter>();
		gameObject.AddComponent<MeshRenderer>();
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.Clear();
		
		Triangulator tr = new Triangulator (polygColParent.GetPath (0));
		int[] indices = tr.Triangulate();
		
		// Vertex i is path point i, so the triangulator's indices point straight into this array.
		Vector3[] vertices2 = new Vector3[polygColParent.GetPath (0).Length];
		for (var i = 0; i < vertices2.Length; i++) {
			vertices2[i] = new Vector3(polygColParent.GetPath (0)[i].x, polygColParent.GetPath (0)[i].y, 0f);
		}
		mesh.vertices = vertices2;
		
		mesh.triangles = indices;


	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
