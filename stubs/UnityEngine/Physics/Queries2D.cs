// Stand-in for the Unity engine: Ray, RaycastHit2D and Collision2D.
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	/// <summary>
	/// Unlike Unity's RaycastHit2D, this stub has no implicit bool conversion for testing whether
	/// anything was hit.
	/// </summary>
	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { Rigidbody2D rb = rigidbody; return rb != null ? rb.transform : collider != null ? collider.transform : null; } }
	}

	public class Collision2D
	{
		internal Collision2D(Collider2D other) { collider = other; }

		public Collider2D collider { get; private set; }
		public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
		public Transform transform { get { Rigidbody2D rb = rigidbody; return rb != null ? rb.transform : collider.transform; } }
		public GameObject gameObject { get { return transform.gameObject; } }
	}
}
