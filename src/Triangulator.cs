using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ear clipping of a simple polygon. Each triangle lists its indices into the path in path order,
/// so the triangles keep the path's winding.
/// </summary>
public class Triangulator {

	private Vector2[] points;

	public Triangulator(Vector2[] points) {
		this.points = points;
	}

	public int[] Triangulate() {
		List<int> indices = new List<int>();
		List<int> remaining = new List<int>();
		for (int i = 0; i < points.Length; i++) {
			remaining.Add(i);
		}
		float winding = Mathf.Sign(Area());

		while (remaining.Count > 3) {
			int ear = FindEar(remaining, winding);
			if (ear >= 0) {
				indices.Add(remaining[(ear + remaining.Count - 1) % remaining.Count]);
				indices.Add(remaining[ear]);
				indices.Add(remaining[(ear + 1) % remaining.Count]);
				remaining.RemoveAt(ear);
				continue;
			}
			// No ear left: a vertex lying on the line of its neighbours adds no area and is dropped.
			int straight = FindStraight(remaining);
			if (straight < 0) {
				break;
			}
			remaining.RemoveAt(straight);
		}

		if (remaining.Count == 3 && Cross(points[remaining[0]], points[remaining[1]], points[remaining[2]]) != 0f) {
			indices.Add(remaining[0]);
			indices.Add(remaining[1]);
			indices.Add(remaining[2]);
		}
		return indices.ToArray();
	}

	/// <summary>
	/// Twice the signed area: positive for a counter-clockwise path.
	/// </summary>
	private float Area() {
		float area = 0f;
		for (int i = 0; i < points.Length; i++) {
			Vector2 a = points[i];
			Vector2 b = points[(i + 1) % points.Length];
			area += a.x * b.y - b.x * a.y;
		}
		return area;
	}

	private int FindEar(List<int> remaining, float winding) {
		int count = remaining.Count;
		for (int i = 0; i < count; i++) {
			Vector2 a = points[remaining[(i + count - 1) % count]];
			Vector2 b = points[remaining[i]];
			Vector2 c = points[remaining[(i + 1) % count]];
			if (Cross(a, b, c) * winding <= 0f) {
				continue;
			}
			bool isEar = true;
			for (int j = 0; j < count && isEar; j++) {
				Vector2 p = points[remaining[j]];
				if (p == a || p == b || p == c) {
					continue;
				}
				isEar = !IsInTriangle(p, a, b, c);
			}
			if (isEar) {
				return i;
			}
		}
		return -1;
	}

	private int FindStraight(List<int> remaining) {
		int count = remaining.Count;
		for (int i = 0; i < count; i++) {
			if (Cross(points[remaining[(i + count - 1) % count]], points[remaining[i]], points[remaining[(i + 1) % count]]) == 0f) {
				return i;
			}
		}
		return -1;
	}

	private static float Cross(Vector2 a, Vector2 b, Vector2 c) {
		return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
	}

	/// <summary>
	/// Points on an edge count as inside, so no vertex ends up on a clipped diagonal.
	/// </summary>
	private static bool IsInTriangle(Vector2 p, Vector2 a, Vector2 b, Vector2 c) {
		float ab = Cross(a, b, p);
		float bc = Cross(b, c, p);
		float ca = Cross(c, a, p);
		bool hasNegative = ab < 0f || bc < 0f || ca < 0f;
		bool hasPositive = ab > 0f || bc > 0f || ca > 0f;
		return !(hasNegative && hasPositive);
	}
}
