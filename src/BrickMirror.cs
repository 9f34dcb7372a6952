/*
 * Handles the mirror feature. HandleClick finds the touched brick's active center and the mirror
 * line point under it, and Mirror stores both the start pose and the exact end pose, then starts
 * the turn. Update turns the object a step each frame about rotationPoint. The forward turn ends
 * in FinishMirror with the end pose; a trigger contact switches to the reverse turn, which ends
 * with the start pose. isTurning, isReverseRotation and totalAngleRotated carry the turn between
 * these calls, and the two static helpers give world collider geometry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Mirrors a brick, or a group parent with its child bricks, about the active center under a mirror
/// line point: a half turn about the world Y axis (left to right) or X axis (top to bottom), so the
/// scale stays positive. If it hits another brick it turns back to where it started.
/// </summary>
public class BrickMirror : MonoBehaviour {

	private BrickBehaviourScript brickBehaviourScript;
	/// <summary>
	/// Set to the center's x and y at the object's own z, so the turn does not change depth.
	/// </summary>
	private Vector3 rotationPoint;
	private Vector3 mirrorAxis;
	private Vector3 targetPosition;
	/// <summary>
	/// With originRotation, the pose that a reversed turn snaps back to.
	/// </summary>
	private Vector3 revertToPosition;
	private Quaternion targetRotation;
	private Quaternion originRotation;

	/// <summary>
	/// Degrees per second, so a half turn takes about half a second.
	/// </summary>
	private float rotationSpeed = 360f;
	/// <summary>
	/// Counts up on the forward turn and down on the reverse, so the reverse turn retraces exactly
	/// the angle already turned.
	/// </summary>
	private float totalAngleRotated = 0f;
	/// <summary>
	/// Stays true one physics step after isTurning ends (see ChangeIsRotating); isTurning alone
	/// drives Update.
	/// </summary>
	private bool isRotating = false;
	private bool isTurning = false;
	private bool isReverseRotation = false;

	private LayerMask brickLayer;
	private LayerMask linePointLayer;

	private void Awake () {
		brickBehaviourScript = GetComponent<BrickBehaviourScript>();
	}

	private void Start () {
		brickLayer = 1 << LayerMask.NameToLayer(BrickBehaviourScript.LAYER_NAME);
		linePointLayer = 1 << LayerMask.NameToLayer(LinePointScript.LAYER_NAME);
	}

	private void Update () {
		if (!isTurning) {
			return;
		}
		// The step depends on frame time: at 60 fps it is 6 degrees, so the forward turn can pass
		// 178 by up to one step before the snap.
		float step = rotationSpeed * Time.deltaTime;
		if (!isReverseRotation) {
			transform.RotateAround(rotationPoint, mirrorAxis, step);
			totalAngleRotated += step;
			// Stops near the end and snaps to the precomputed pose, like BrickRotator.
			if (totalAngleRotated >= 178f) {
				FinishMirror(targetRotation, targetPosition);
			}
		} else {
			transform.RotateAround(rotationPoint, -mirrorAxis, step);
			totalAngleRotated -= step;
			if (totalAngleRotated <= 0f) {
				FinishMirror(originRotation, revertToPosition);
			}
		}
	}

	/// <summary>
	/// A brick in a group turns with its group parent, so it answers for the parent.
	/// </summary>
	public bool IsRotating() {
		if (brickBehaviourScript.isInGroup) {
			return isRotating || transform.parent.GetComponent<BrickMirror>().IsRotating();
		}
		return isRotating;
	}

	public void HandleClick(Vector3 mousePosition) {
		Vector2 touchPos = (Vector2)mousePosition;
		Transform center = null;
		// A linecast from the touch to itself returns every brick-layer collider under that point.
		RaycastHit2D[] hits = Physics2D.LinecastAll(touchPos, touchPos, brickLayer);
		for (int i = 0; i < hits.Length; i++) {
			Transform hitTransform = hits[i].collider.transform;
			// Center objects and group parents are skipped; if several bricks match, the last
			// one's center is used, and an inactive center cancels the mirror.
			if (!hitTransform.CompareTag(BrickCenterScript.TAG) && !hitTransform.GetComponent<BrickBehaviourScript>().isGroupParentScript) {
				BrickCenterScript brickCenter = hitTransform.GetComponentInChildren<BrickCenterScript>();
				if (!brickCenter.IsCenterActive()) {
					return;
				}
				center = brickCenter.transform;
			}
		}
		if (center == null) {
			return;
		}

		// The first mirror point found under the center decides the axis; on a point with both
		// flags, horizontal wins.
		RaycastHit2D[] hitsMirror = Physics2D.LinecastAll(center.position, center.position, linePointLayer);
		for (int i = 0; i < hitsMirror.Length; i++) {
			LinePointScript linePointScript = hitsMirror[i].collider.GetComponent<LinePointScript>();
			if (linePointScript.isMirrorHorizontal) {
				Mirror(center.position, true);
				return;
			}
			if (linePointScript.isMirrorVertical) {
				Mirror(center.position, false);
				return;
			}
		}
	}

	private void Mirror(Vector3 center, bool isHorizontal) {
		Vector3 position = transform.position;
		rotationPoint = new Vector3(center.x, center.y, position.z);
		mirrorAxis = isHorizontal ? Vector3.up : Vector3.right;
		revertToPosition = position;
		originRotation = transform.rotation;

		// Example: from the identity rotation, a half turn about Y gives euler (0,180,0); rounding
		// to whole degrees keeps float noise out of the snapped rotation.
		Vector3 angles = (Quaternion.AngleAxis(180f, mirrorAxis) * originRotation).eulerAngles;
		targetRotation = Quaternion.Euler(Mathf.RoundToInt(angles.x), Mathf.RoundToInt(angles.y), Mathf.RoundToInt(angles.z));
		if (isHorizontal) {
			// The x is reflected about the center: position.x 3 with center.x 2 gives 1; y stays
			// the same.
			targetPosition = MovementLineScript.RoundVectorToOneDecimal(new Vector2(2f * center.x - position.x, position.y));
		} else {
			targetPosition = MovementLineScript.RoundVectorToOneDecimal(new Vector2(position.x, 2f * center.y - position.y));
		}
		// The helper takes a Vector2, so the original z is put back.
		targetPosition.z = position.z;

		// Each child BrickRotator stores its local origin here, and FinishMirror restores it after
		// the snap.
		if (brickBehaviourScript.isGroupParentScript) {
			BrickRotator[] brickRotatorScripts = GetComponentsInChildren<BrickRotator>();
			for (int i = 0; i < brickRotatorScripts.Length; i++) {
				brickRotatorScripts[i].StoreLocalOriginPosition();
			}
		}
		GetComponent<Rigidbody2D>().isKinematic = false;
		brickBehaviourScript.GetBrickLineManager().RemoveAllPossibleMoveLines();
		transform.GetComponentInChildren<BrickCenterScript>().FadeOutDO(0.2f);
		totalAngleRotated = 0f;
		isTurning = true;
		isRotating = true;
		DarkTonic.MasterAudio.MasterAudio.PlaySound(AudioConfig.CLIP_MIRROR);
	}

	private void FinishMirror(Quaternion rotation, Vector3 position) {
		// Snapping removes the drift left by the frame-sized steps.
		transform.rotation = rotation;
		transform.position = position;
		if (brickBehaviourScript.isGroupParentScript) {
			BrickRotator[] brickRotatorScripts = GetComponentsInChildren<BrickRotator>();
			for (int i = 0; i < brickRotatorScripts.Length; i++) {
				brickRotatorScripts[i].RestoreLocalOriginPosition();
			}
		}
		isTurning = false;
		isReverseRotation = false;
		totalAngleRotated = 0f;
		GetComponent<Rigidbody2D>().isKinematic = true;

		// Runs only after the pose is final, so the join check sees the brick where it ended.
		brickBehaviourScript.SetBrickColorToOriginal();
		StartCoroutine(brickBehaviourScript.FireJoinPointsCheckCoroutine());
		StartCoroutine(ChangeIsRotating());
	}

	// Stays rotating until the physics step has seen the final pose.
	IEnumerator ChangeIsRotating() {
		yield return new WaitForFixedUpdate();
		isRotating = false;
	}

	private void OnTriggerEnter2D(Collider2D other) {
		// Only the forward turn reacts; once reversing, further contacts are ignored.
		if (isTurning && !isReverseRotation && other.gameObject.CompareTag(BrickBehaviourScript.TAG)) {
			// Contact with this object's own child brick or its group parent is ignored.
			if (other.transform.parent != transform && other.transform != transform.parent) {
				other.transform.GetComponent<BrickBehaviourScript>().YouShallNotPassAnimation();
				isReverseRotation = true;
			}
		}
	}

	/// <summary>
	/// Needs at least one vertex, because the first one seeds the bounds. Example: (0,0) and (2,1)
	/// give Rect(0,0,2,1).
	/// </summary>
	public static Rect BoundingBox(List<Vector2> vertices) {
		float xMin = vertices[0].x;
		float xMax = vertices[0].x;
		float yMin = vertices[0].y;
		float yMax = vertices[0].y;
		for (int i = 1; i < vertices.Count; i++) {
			xMin = Mathf.Min(xMin, vertices[i].x);
			xMax = Mathf.Max(xMax, vertices[i].x);
			yMin = Mathf.Min(yMin, vertices[i].y);
			yMax = Mathf.Max(yMax, vertices[i].y);
		}
		return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
	}

	/// <summary>
	/// World vertices of the box and polygon colliders on the brick, or on every brick of a group.
	/// </summary>
	public static List<Vector2> GetAllColliderVertices(Transform brickTransform, BrickBehaviourScript brickBehaviourScript) {
		List<Vector2> vertices = new List<Vector2>();
		BrickBehaviourScript[] bricks = brickBehaviourScript.isGroupParentScript
			? brickTransform.GetComponentsInChildren<BrickBehaviourScript>()
			: new BrickBehaviourScript[] { brickBehaviourScript };
		for (int i = 0; i < bricks.Length; i++) {
			Transform brick = bricks[i].transform;
			BoxCollider2D[] boxColliders = brick.GetComponents<BoxCollider2D>();
			for (int j = 0; j < boxColliders.Length; j++) {
				// The four box corners are built in local space around the offset, then
				// TransformPoint carries the brick's rotation and scale into world space.
				Vector2 half = boxColliders[j].size / 2f;
				Vector2 offset = boxColliders[j].offset;
				vertices.Add(brick.TransformPoint(offset + new Vector2(-half.x, -half.y)));
				vertices.Add(brick.TransformPoint(offset + new Vector2(half.x, -half.y)));
				vertices.Add(brick.TransformPoint(offset + new Vector2(half.x, half.y)));
				vertices.Add(brick.TransformPoint(offset + new Vector2(-half.x, half.y)));
			}
			PolygonCollider2D[] polygonColliders = brick.GetComponents<PolygonCollider2D>();
			for (int j = 0; j < polygonColliders.Length; j++) {
				Vector2[] points = polygonColliders[j].points;
				for (int k = 0; k < points.Length; k++) {
					// The collider offset is added before the transform, as with the box corners.
					vertices.Add(brick.TransformPoint(points[k] + polygonColliders[j].offset));
				}
			}
		}
		return vertices;
	}
}
