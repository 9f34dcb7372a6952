using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fits the outline's BoxCollider2D around the brick's body colliders (for a group parent, around all
/// its bricks), so a touch anywhere in that box finds the brick.
/// </summary>
public class OutlineCreator : MonoBehaviour {

	public static string TAG = "Outline";
	public static string LAYER_NAME = "Outlines";

	void Start () {
		CreateOutline();
	}

	public void CreateOutline() {
		Transform brick = transform.parent;
		List<Vector2> vertices = BrickMirror.GetAllColliderVertices(brick, brick.GetComponent<BrickBehaviourScript>());
		// A group parent has no bricks before the first join.
		if (vertices.Count == 0) {
			return;
		}
		for (int i = 0; i < vertices.Count; i++) {
			vertices[i] = transform.InverseTransformPoint(vertices[i]);
		}
		Rect box = BrickMirror.BoundingBox(vertices);
		// BrickScaler keeps the outline at the full size brick's extent, so a shrunk brick gets the
		// size it would have at full scale.
		float scaleFactor = BrickScaler.growTargetScale / Mathf.Abs(brick.localScale.x);
		BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
		boxCollider.size = new Vector2(box.width * scaleFactor, box.height * scaleFactor);
		boxCollider.offset = box.center;
	}
}
