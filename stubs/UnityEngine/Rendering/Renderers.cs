// Stand-in for the Unity engine: renderers, mesh filter and mesh (drawing state only).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";

		/// <summary>
		/// MeshRenderer inherits this zero-size box at the object's position in this stub; in Unity
		/// its bounds enclose the mesh.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return base.bounds;
				Bounds local = sprite.bounds;
				var b = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
				for (int i = 1; i < 4; i++)
					b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, 0f)));
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		Mesh shared;

		public Mesh mesh { get { if (shared == null) shared = new Mesh(); return shared; } }
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		int[] tris = new int[0];

		public Mesh() { name = ""; }

		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }

		public void Clear() { verts = new Vector3[0]; tris = new int[0]; }
	}
}
