// Stand-in for the Unity engine: Rigidbody2D (state only; Physics2D.Simulate moves non-kinematic bodies).
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float angularDrag = 0.05f;
		public bool isKinematic;

		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
		}
	}
}
