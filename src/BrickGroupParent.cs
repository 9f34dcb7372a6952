using UnityEngine;

/// <summary>
/// The parent of joined bricks (JoinPointScript.brickGroupParentPrefab). Its own Rigidbody2D moves,
/// turns and scales the child bricks as one; it slides along the lines through one active child
/// center, its centerPointToMove.
/// </summary>
public class BrickGroupParent : MonoBehaviour {

	private BrickBehaviourScript brickBehaviourScript;

	private void Awake () {
		brickBehaviourScript = GetComponent<BrickBehaviourScript>();
	}

	/// <summary>
	/// The point turned about the pivot by the euler angles. Example: (2,1) about (1,1) by (0,0,90)
	/// gives (1,2).
	/// </summary>
	public static Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 eulerAngles) {
		return Quaternion.Euler(eulerAngles) * (point - pivot) + pivot;
	}

	/// <summary>
	/// Called after bricks were put under this parent: the children rest on it, the center to move
	/// is picked again and the touch outline is fitted around all children.
	/// </summary>
	public void StartAddBrickToGroup() {
		Rigidbody2D[] rigidbodies = GetComponentsInChildren<Rigidbody2D>();
		for (int i = 0; i < rigidbodies.Length; i++) {
			rigidbodies[i].velocity = Vector2.zero;
			rigidbodies[i].isKinematic = true;
		}
		UpdateCenterPointToMove();
		GetComponentInChildren<OutlineCreator>().CreateOutline();
	}

	/// <summary>
	/// Keeps the current center while it is active, else takes the nearest active one. Returns
	/// whether the center changed.
	/// </summary>
	public bool UpdateCenterPointToMove() {
		Transform oldCenter = brickBehaviourScript.centerPointToMove;
		Vector3 position = oldCenter != null ? oldCenter.position : transform.position;
		SetCenterPointToMoveNear(position);
		return oldCenter != brickBehaviourScript.centerPointToMove;
	}

	/// <summary>
	/// The active child center nearest to the position (the touched brick's center) becomes the
	/// center to move. Without any active center, a first center is kept as a fallback.
	/// </summary>
	public void SetCenterPointToMoveNear(Vector3 position) {
		BrickCenterScript[] centers = GetComponentsInChildren<BrickCenterScript>();
		Transform nearestCenter = null;
		float minDistance = float.MaxValue;
		for (int i = 0; i < centers.Length; i++) {
			float distance = Vector2.Distance(centers[i].transform.position, position);
			if (centers[i].IsCenterActive() && distance < minDistance) {
				minDistance = distance;
				nearestCenter = centers[i].transform;
			}
		}
		if (nearestCenter != null) {
			brickBehaviourScript.centerPointToMove = nearestCenter;
		} else if (brickBehaviourScript.centerPointToMove == null && centers.Length > 0) {
			brickBehaviourScript.centerPointToMove = centers[0].transform;
		}
	}
}
