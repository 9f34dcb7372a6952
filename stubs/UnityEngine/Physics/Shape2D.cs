// Stand-in for the Unity engine: world-space 2D shape geometry behind the colliders and queries.
using System.Collections.Generic;

namespace UnityEngine
{
	internal sealed class Shape2D
	{
		// Touching shapes overlap only when they penetrate deeper than this.
		const float Eps = 0.001f, PointTolerance = 0.00001f;

		public bool isCircle;
		public Vector2 center;
		public float radius;
		public Vector2[][] parts;
		public Vector2 min, max;

		public static Shape2D Circle(Vector2 c, float r)
		{
			return new Shape2D { isCircle = true, center = c, radius = r, min = c - new Vector2(r, r), max = c + new Vector2(r, r) };
		}

		public static Shape2D Polygon(Vector2[][] parts)
		{
			var s = new Shape2D { parts = parts, min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue) };
			foreach (Vector2[] p in parts)
				foreach (Vector2 v in p) { s.min = Vector2.Min(s.min, v); s.max = Vector2.Max(s.max, v); }
			return s;
		}

		static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

		public bool Contains(Vector2 p)
		{
			if (isCircle) return (p - center).sqrMagnitude <= (radius + PointTolerance) * (radius + PointTolerance);
			foreach (Vector2[] part in parts) if (ConvexContains(part, p, PointTolerance)) return true;
			return false;
		}

		static bool ConvexContains(Vector2[] poly, Vector2 p, float tol)
		{
			bool neg = false, pos = false;
			for (int i = 0; i < poly.Length; i++)
			{
				Vector2 e = poly[(i + 1) % poly.Length] - poly[i];
				float len = e.magnitude;
				if (len < 1e-9f) continue;
				float c = Cross(e, p - poly[i]) / len;
				if (c < -tol) neg = true;
				if (c > tol) pos = true;
			}
			return !(neg && pos);
		}

		public bool Overlaps(Shape2D o)
		{
			if (min.x > o.max.x || o.min.x > max.x || min.y > o.max.y || o.min.y > max.y) return false;
			if (isCircle && o.isCircle) return radius + o.radius - (center - o.center).magnitude > Eps;
			if (isCircle) return o.Overlaps(this);
			foreach (Vector2[] a in parts)
			{
				if (o.isCircle) { if (PolyCircle(a, o.center, o.radius)) return true; continue; }
				foreach (Vector2[] b in o.parts)
					if (!Separated(a, b) && !Separated(b, a)) return true;
			}
			return false;
		}

		static bool Separated(Vector2[] a, Vector2[] b)
		{
			for (int i = 0; i < a.Length; i++)
			{
				Vector2 e = a[(i + 1) % a.Length] - a[i];
				float len = e.magnitude;
				if (len < 1e-9f) continue;
				Vector2 axis = new Vector2(-e.y / len, e.x / len);
				float minA = float.MaxValue, maxA = float.MinValue, minB = float.MaxValue, maxB = float.MinValue;
				foreach (Vector2 v in a) { float d = Vector2.Dot(v, axis); minA = Mathf.Min(minA, d); maxA = Mathf.Max(maxA, d); }
				foreach (Vector2 v in b) { float d = Vector2.Dot(v, axis); minB = Mathf.Min(minB, d); maxB = Mathf.Max(maxB, d); }
				if (Mathf.Min(maxA, maxB) - Mathf.Max(minA, minB) <= Eps) return true;
			}
			return false;
		}

		static bool PolyCircle(Vector2[] poly, Vector2 c, float r)
		{
			if (ConvexContains(poly, c, 0f)) return true;
			float d = float.MaxValue;
			for (int i = 0; i < poly.Length; i++)
			{
				Vector2 a = poly[i], e = poly[(i + 1) % poly.Length] - a;
				float t = e.sqrMagnitude < 1e-12f ? 0f : Mathf.Clamp01(Vector2.Dot(c - a, e) / e.sqrMagnitude);
				d = Mathf.Min(d, (a + e * t - c).magnitude);
			}
			return r - d > Eps;
		}

		// Distance along the ray (dir normalised) where it first meets the shape, 0 when the origin is inside; -1 for a miss.
		public float Raycast(Vector2 o, Vector2 dir, float maxDistance)
		{
			if (Contains(o)) return 0f;
			float best = -1f;
			if (isCircle)
			{
				Vector2 m = o - center;
				float b = Vector2.Dot(m, dir), c = m.sqrMagnitude - radius * radius, disc = b * b - c;
				if (disc >= 0f) { float t = -b - Mathf.Sqrt(disc); if (t >= 0f && t <= maxDistance) best = t; }
				return best;
			}
			foreach (Vector2[] poly in parts)
				for (int i = 0; i < poly.Length; i++)
				{
					Vector2 p = poly[i], e = poly[(i + 1) % poly.Length] - p;
					float den = Cross(dir, e);
					if (Mathf.Abs(den) < 1e-12f) continue;
					float t = Cross(p - o, e) / den, u = Cross(p - o, dir) / den;
					if (t >= 0f && t <= maxDistance && u >= 0f && u <= 1f && (best < 0f || t < best)) best = t;
				}
			return best;
		}

		// Ear clipping into triangle indices; the triangles cover concave paths for the convex tests above.
		public static int[] Triangulate(Vector2[] p)
		{
			var idx = new List<int>();
			for (int i = 0; i < p.Length; i++) idx.Add(i);
			var tris = new List<int>();
			if (p.Length < 3) return tris.ToArray();
			float area = 0f;
			for (int i = 0; i < p.Length; i++) area += Cross(p[i], p[(i + 1) % p.Length]);
			float s = area >= 0f ? 1f : -1f;
			while (idx.Count > 3)
			{
				int n = idx.Count, ear = -1;
				for (int i = 0; i < n && ear < 0; i++)
				{
					Vector2 a = p[idx[(i + n - 1) % n]], b = p[idx[i]], c = p[idx[(i + 1) % n]];
					if (Cross(b - a, c - b) * s <= 0f) continue;
					bool inside = false;
					for (int j = 0; j < n && !inside; j++)
					{
						Vector2 q = p[idx[j]];
						inside = Cross(b - a, q - a) * s > 0f && Cross(c - b, q - b) * s > 0f && Cross(a - c, q - c) * s > 0f;
					}
					if (!inside) ear = i;
				}
				if (ear < 0) break;
				tris.Add(idx[(ear + n - 1) % n]); tris.Add(idx[ear]); tris.Add(idx[(ear + 1) % n]);
				idx.RemoveAt(ear);
			}
			for (int i = 1; i + 1 < idx.Count; i++) { tris.Add(idx[0]); tris.Add(idx[i]); tris.Add(idx[i + 1]); }
			return tris.ToArray();
		}
	}
}
