// Stand-in for the Unity engine: 2D physics queries and the per-frame step (motion, triggers, collisions).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		// Longest move of a body per sub-step, so a fast body cannot pass over a small trigger.
		const float MaxSubStepDistance = 0.05f;

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
		}

		// A zero direction probes the origin point.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit2D>();
			bool point = direction.sqrMagnitude == 0f;
			Vector2 dir = point ? Vector2.zero : direction.normalized;
			foreach (Collider2D c in Object.LiveObjects<Collider2D>())
			{
				if (!c.isActiveAndEnabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Shape2D s = c.WorldShape();
				float t = point ? (s.Contains(origin) ? 0f : -1f) : s.Raycast(origin, dir, distance);
				if (t >= 0f) hits.Add(new RaycastHit2D { collider = c, distance = t, point = origin + dir * t });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		// Equal ends probe a point.
		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(start, end - start, (end - start).magnitude, layerMask);
		}

		sealed class Body { public Collider2D c; public Rigidbody2D rb; public Shape2D shape; public int epoch = -1; public bool moving; }
		sealed class Contact { public Collider2D a, b; public bool trigger, isNew; }

		static readonly Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();
		static int epoch;
		// The project's layer collision matrix: pairs of layers that never touch.
		static readonly HashSet<int> ignoredLayers = new HashSet<int>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			int key = System.Math.Min(layer1, layer2) * 32 + System.Math.Max(layer1, layer2);
			if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return ignoredLayers.Contains(System.Math.Min(layer1, layer2) * 32 + System.Math.Max(layer1, layer2));
		}

		// Moves the non-kinematic bodies by their velocity (no gravity, no rotation) in short sub-steps, and
		// sends trigger and collision enter/stay/exit; solid contacts are reported, not resolved.
		public static void Simulate(float step)
		{
			var all = new List<Body>();
			foreach (Collider2D c in Object.LiveObjects<Collider2D>())
				if (c.isActiveAndEnabled) all.Add(new Body { c = c, rb = c.attachedRigidbody });
			var present = new HashSet<Collider2D>(all.Select(b => b.c));
			// A pair whose collider is gone or disabled is dropped here with no Exit message;
			// Unity by default sends the exit callbacks when a collider is disabled.
			foreach (var kv in contacts.ToArray())
				if (!present.Contains(kv.Value.a) || !present.Contains(kv.Value.b)) contacts.Remove(kv.Key);

			epoch++;
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) Check(all[i], all[j]);

			var bodies = Object.LiveObjects<Rigidbody2D>().Where(r => r.gameObject.activeInHierarchy).ToList();
			float remaining = step;
			while (remaining > 0f)
			{
				var moving = bodies.Where(r => r != null && !r.isKinematic && r.velocity != Vector2.zero).ToList();
				if (moving.Count == 0) break;
				float fastest = moving.Max(r => r.velocity.magnitude);
				float dt = fastest * remaining <= MaxSubStepDistance ? remaining : MaxSubStepDistance / fastest;
				remaining -= dt;
				foreach (Rigidbody2D r in moving)
					r.transform.position += new Vector3(r.velocity.x * dt, r.velocity.y * dt, 0f);
				foreach (Body b in all)
				{
					b.moving = b.c != null && moving.Any(r => Under(b.c.transform, r.transform));
					if (b.moving) b.epoch = -1;
				}
				for (int i = 0; i < all.Count; i++)
				{
					if (!all[i].moving) continue;
					for (int j = 0; j < all.Count; j++)
						if (j != i && !(all[j].moving && j < i)) Check(all[i], all[j]);
				}
			}

			foreach (Contact ct in contacts.Values.ToArray())
			{
				if (!ct.isNew) Notify(ct, "Stay");
				ct.isNew = false;
			}
		}

		static bool Under(Transform t, Transform ancestor)
		{
			for (; t != null; t = t.parent) if (t == ancestor) return true;
			return false;
		}

		static Shape2D ShapeOf(Body b)
		{
			if (b.epoch != epoch) { b.shape = b.c.WorldShape(); b.epoch = epoch; }
			return b.shape;
		}

		static void Check(Body x, Body y)
		{
			if (x.c == null || y.c == null) return;
			if (x.rb == null && y.rb == null || x.rb == y.rb) return;
			if (GetIgnoreLayerCollision(x.c.gameObject.layer, y.c.gameObject.layer)) return;
			bool trigger = x.c.isTrigger || y.c.isTrigger;
			bool eligible = trigger || x.rb != null && !x.rb.isKinematic || y.rb != null && !y.rb.isKinematic;
			long key = x.c.GetInstanceID() < y.c.GetInstanceID()
				? ((long)x.c.GetInstanceID() << 32) | (uint)y.c.GetInstanceID()
				: ((long)y.c.GetInstanceID() << 32) | (uint)x.c.GetInstanceID();
			Contact ct;
			contacts.TryGetValue(key, out ct);
			if (!eligible && ct == null) return;
			bool overlap = eligible && ShapeOf(x).Overlaps(ShapeOf(y));
			if (overlap && ct == null)
			{
				ct = new Contact { a = x.c, b = y.c, trigger = trigger, isNew = true };
				contacts[key] = ct;
				Notify(ct, "Enter");
			}
			else if (!overlap && ct != null)
			{
				contacts.Remove(key);
				Notify(ct, "Exit");
			}
		}

		static void Notify(Contact ct, string phase)
		{
			string msg = (ct.trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
			Send(ct.a, ct.b, msg, ct.trigger);
			Send(ct.b, ct.a, msg, ct.trigger);
			epoch++;
		}

		static void Send(Collider2D self, Collider2D other, string msg, bool trigger)
		{
			if (self == null || other == null) return;
			object arg = trigger ? (object)other : new Collision2D(other);
			GameObject go = self.gameObject;
			Rigidbody2D rb = self.attachedRigidbody;
			go.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
			if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
