// Stand-in for the Unity engine: 2D colliders (box, circle, polygon) as world-space shapes.
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		internal abstract Shape2D WorldShape();

		internal Vector2 World(Vector2 local) { return transform.TransformPoint(local + offset); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Shape2D WorldShape()
		{
			float x = size.x * 0.5f, y = size.y * 0.5f;
			return Shape2D.Polygon(new[] { new[] { World(new Vector2(-x, -y)), World(new Vector2(x, -y)), World(new Vector2(x, y)), World(new Vector2(-x, y)) } });
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Shape2D WorldShape()
		{
			Vector3 s = transform.lossyScale;
			return Shape2D.Circle(World(Vector2.zero), radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)));
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		// Paths are replaced, never written in place, so a memberwise copy never shares changes.
		Vector2[][] paths = { new Vector2[0] };
		Vector2[][] trianglesFor;
		int[][] triangles;

		public Vector2[] points { get { return GetPath(0); } set { paths = new[] { (Vector2[])value.Clone() }; } }

		public Vector2[] GetPath(int index) { return (Vector2[])paths[index].Clone(); }

		internal override Shape2D WorldShape()
		{
			if (trianglesFor != paths)
			{
				triangles = new int[paths.Length][];
				for (int i = 0; i < paths.Length; i++) triangles[i] = Shape2D.Triangulate(paths[i]);
				trianglesFor = paths;
			}
			var parts = new List<Vector2[]>();
			for (int i = 0; i < paths.Length; i++)
			{
				var w = new Vector2[paths[i].Length];
				for (int k = 0; k < w.Length; k++) w[k] = World(paths[i][k]);
				int[] t = triangles[i];
				for (int k = 0; k + 2 < t.Length; k += 3) parts.Add(new[] { w[t[k]], w[t[k + 1]], w[t[k + 2]] });
			}
			return Shape2D.Polygon(parts.ToArray());
		}
	}
}
