using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;

/// <summary>
/// A brick (or a group parent of joined bricks): selection and colours, one slide per drag along
/// the movement line the drag points along, the stop on the next line point, joins after every
/// move, and whether it rests on its target.
/// </summary>
public class BrickBehaviourScript : MonoBehaviour {

	public static string TAG = "Brick";
	public static string LAYER_NAME = "Bricks";

	/// <summary>
	/// World units and degrees within which a brick counts as on its target.
	/// </summary>
	private static float onTargetDistance = 0.05f;
	private static float onTargetAngle = 1f;

	/// <summary>
	/// World units: a line point this close to the center is the one the brick starts from.
	/// </summary>
	private static float pointTolerance = 0.05f;

	/// <summary>
	/// A drag must point along a line at least this well (cosine of the angle) to slide on it.
	/// </summary>
	private static float minDragAlignment = 0.5f;

	private static float youShallNotPassTime = 0.3f;

	// The goal pose: position, rotation and scale the brick must match.
	public Transform target;
	public Transform brickSetSpritePrefab;

	public bool isGroupParentScript;
	public bool isInGroup;
	public bool isBrickMirrorCollider;

	public Transform centerPointToMove;
	public Transform lastBrickPosition;

	private Rigidbody2D rigidbody2d;
	private SpriteRenderer spriteRenderer;
	private BrickLineManager brickLineManager;
	private BrickRotator brickRotator;
	private BrickScaler brickScaler;
	private BrickMirror brickMirror;

	private bool isSelected;
	private bool isSearchForLine;
	private bool isMoving;
	private bool isReverseMove;
	private Vector3 pressPosition;
	private MovementLineScript movementLine;
	private Transform moveStartPoint;
	private Transform pointToStopMarker;

	private void Awake () {
		rigidbody2d = GetComponent<Rigidbody2D>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		brickLineManager = GetComponent<BrickLineManager>();
		brickRotator = GetComponent<BrickRotator>();
		brickScaler = GetComponent<BrickScaler>();
		brickMirror = GetComponent<BrickMirror>();
		BrickCenterScript brickCenter = GetComponentInChildren<BrickCenterScript>();
		if (brickCenter != null) {
			centerPointToMove = brickCenter.transform;
		}
	}

	private void Start () {
		if (!isGroupParentScript) {
			SetBrickColorToOriginal();
		}
	}

	/// <summary>
	/// A reverse slide stops where it started, also when the center never left that point.
	/// </summary>
	private void FixedUpdate () {
		if (isMoving && isReverseMove) {
			Vector2 toStartPoint = moveStartPoint.position - centerPointToMove.position;
			if (Vector2.Dot(toStartPoint, rigidbody2d.velocity) <= 0f) {
				HandleBrickStopAtMiddleTargetPoint(moveStartPoint, centerPointToMove);
			}
		}
	}

	/*************************Target**************************/

	public static bool IsBrickOnTarget(BrickBehaviourScript brick) {
		return brick.IsOnTarget();
	}

	/// <summary>
	/// The brick matches its target's position, rotation and scale; a group parent is on target
	/// when all its bricks are. A brick without target is never on target.
	/// </summary>
	public bool IsOnTarget() {
		if (isGroupParentScript) {
			BrickBehaviourScript[] bricks = GetComponentsInChildren<BrickBehaviourScript>();
			for (int i = 0; i < bricks.Length; i++) {
				if (bricks[i] != this && !bricks[i].IsOnTarget()) {
					return false;
				}
			}
			return true;
		}
		if (target == null) {
			return false;
		}
		return Vector2.Distance(transform.position, target.position) < onTargetDistance
			&& Quaternion.Angle(transform.rotation, target.rotation) < onTargetAngle
			&& Vector2.Distance(transform.lossyScale, target.lossyScale) < onTargetDistance;
	}

	/*************************Group**************************/

	public bool IsGroupParentScript() {
		return isGroupParentScript;
	}

	public bool IsInGroup() {
		return isInGroup;
	}

	public BrickGroupParent GetGroupParentScript() {
		return transform.parent.GetComponent<BrickGroupParent>();
	}

	private BrickBehaviourScript GetMovingBrick() {
		if (isInGroup) {
			return transform.parent.GetComponent<BrickBehaviourScript>();
		}
		return this;
	}

	/// <summary>
	/// Called after the brick was put under a group parent: from now on the parent moves it and
	/// owns the possible move lines.
	/// </summary>
	public void AddToGroup() {
		isInGroup = true;
		isSelected = false;
		isSearchForLine = false;
		brickLineManager.RemoveAllPossibleMoveLines();
		rigidbody2d.velocity = Vector2.zero;
		rigidbody2d.isKinematic = true;
	}

	public BrickLineManager GetBrickLineManager() {
		return brickLineManager;
	}

	/*************************State**************************/

	public bool IsMoving() {
		return isMoving;
	}

	public bool IsRotating() {
		if (isInGroup) {
			return GetMovingBrick().IsRotating();
		}
		return brickRotator.IsRotating() || brickScaler.IsScaling() || brickMirror.IsRotating();
	}

	public bool IsInitVelovity() {
		return rigidbody2d.velocity == Vector2.zero;
	}

	/*************************Colours**************************/

	/// <summary>
	/// The resting colour: on target or idle. A group parent sets each brick's own.
	/// </summary>
	public void SetBrickColorToOriginal() {
		if (isGroupParentScript) {
			BrickBehaviourScript[] bricks = GetComponentsInChildren<BrickBehaviourScript>();
			for (int i = 0; i < bricks.Length; i++) {
				if (bricks[i] != this) {
					bricks[i].SetBrickColorToOriginal();
				}
			}
			return;
		}
		if (IsOnTarget()) {
			SetSpriteColor(ColorConfigScript.instance.theme.colorConfig.brickOnTarget);
		} else {
			SetSpriteColor(ColorConfigScript.instance.theme.colorConfig.brickIdleSprite);
		}
	}

	public void SetBrickColorToOnTarget() {
		SetSpriteColor(ColorConfigScript.instance.theme.colorConfig.brickOnTarget);
	}

	private void SetBrickColorToTouched() {
		Color touchedColor = ColorConfigScript.instance.theme.colorConfig.brickTouchedSprite;
		touchedColor.a = ColorConfigScript.instance.theme.colorConfig.brickHighlightedColorAlpha;
		SetSpriteColor(touchedColor);
	}

	/// <summary>
	/// A group parent has no sprite of its own; its bricks take the colour.
	/// </summary>
	private void SetSpriteColor(Color color) {
		if (isGroupParentScript) {
			BrickBehaviourScript[] bricks = GetComponentsInChildren<BrickBehaviourScript>();
			for (int i = 0; i < bricks.Length; i++) {
				if (bricks[i] != this) {
					bricks[i].SetSpriteColor(color);
				}
			}
			return;
		}
		spriteRenderer.DOKill();
		spriteRenderer.color = color;
	}

	/// <summary>
	/// Flashes the brick that blocked another one's move, then back to its resting colour.
	/// </summary>
	public void YouShallNotPassAnimation() {
		MasterAudio.PlaySound(AudioConfig.CLIP_COLLISION);
		StartCoroutine(YouShallNotPassCo());
	}

	private IEnumerator YouShallNotPassCo() {
		SetSpriteColor(ColorConfigScript.instance.theme.colorConfig.youShallNotPass);
		yield return new WaitForSeconds(youShallNotPassTime);
		// A finished level's bricks are fading out; the flash does not bring them back.
		if (!GameStateManager.instance.isLevelFinished) {
			SetBrickColorToOriginal();
		}
	}

	/*************************Sprites**************************/

	/// <summary>
	/// Puts the BrickSetSpriteScript child in place of the brick's own sprite, showing the level's
	/// version of that sprite; the child's renderer then takes the brick colours.
	/// </summary>
	private void InstantiateBrickSetSpritePrefab() {
		Transform brickSetSprite = Instantiate(brickSetSpritePrefab, transform.position, transform.rotation) as Transform;
		brickSetSprite.gameObject.name = brickSetSprite.gameObject.name.Replace("(Clone)", string.Empty);
		brickSetSprite.parent = transform;
		brickSetSprite.localPosition = Vector3.zero;
		brickSetSprite.localScale = Vector3.one;
		brickSetSprite.GetComponent<BrickSetSpriteScript>().Init(spriteRenderer.sprite);
		SpriteRenderer setSpriteRenderer = brickSetSprite.GetComponent<SpriteRenderer>();
		setSpriteRenderer.color = spriteRenderer.color;
		setSpriteRenderer.sortingLayerName = spriteRenderer.sortingLayerName;
		setSpriteRenderer.sortingOrder = spriteRenderer.sortingOrder;
		spriteRenderer.enabled = false;
		spriteRenderer = setSpriteRenderer;
	}

	public void TryAnimateFadeOut() {
		spriteRenderer.DOKill();
		spriteRenderer.DOFade(0f, 1f);
	}

	public void DisableSpriteRenderer() {
		spriteRenderer.enabled = false;
	}

	/*************************Possible lines**************************/

	/// <summary>
	/// Shows the moves from the center at rest; a grouped brick's group parent shows them.
	/// </summary>
	public void GrowPossibleLines() {
		if (isInGroup) {
			GetMovingBrick().GrowPossibleLines();
			return;
		}
		if (isMoving) {
			return;
		}
		brickLineManager.GrowPossibleMoveLines();
	}

	/// <summary>
	/// The press aims at a teleporter (OnTouchDownMy): this press no longer slides the brick.
	/// </summary>
	private void ResetPossibleMoveSelection() {
		isSearchForLine = false;
		if (!isMoving) {
			brickLineManager.RemoveAllPossibleMoveLines();
		}
	}

	/*************************Input**************************/

	/// <summary>
	/// Selects the brick: touched colour and pulsing moves. For a group the touched brick's center
	/// (the position given) becomes the center to move.
	/// </summary>
	private void OnMouseDownMsg(Vector3 mousePosition) {
		if (isMoving || IsRotating()) {
			return;
		}
		if (isGroupParentScript) {
			GetComponent<BrickGroupParent>().SetCenterPointToMoveNear(mousePosition);
		}
		pressPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		isSelected = true;
		isSearchForLine = true;
		SetBrickColorToTouched();
		brickLineManager.PulsePossibleMoveLines();
	}

	/// <summary>
	/// Each drag frame until a slide starts: the lines through the center are tried from the one
	/// the drag points along best; the first with a target ahead in the drag direction takes the
	/// brick. One drag, one slide.
	/// </summary>
	private void StartSearchForLine() {
		if (!isSearchForLine || isMoving || IsRotating()) {
			return;
		}
		Vector2 dragDirection = ((Vector2)(Camera.main.ScreenToWorldPoint(Input.mousePosition) - pressPosition)).normalized;
		List<MovementLineScript> movementLines = brickLineManager.GetMovementLinesThroughCenter();
		movementLines.Sort(delegate(MovementLineScript line1, MovementLineScript line2) {
			return DragAlignment(line2, dragDirection).CompareTo(DragAlignment(line1, dragDirection));
		});
		for (int i = 0; i < movementLines.Count; i++) {
			if (DragAlignment(movementLines[i], dragDirection) < minDragAlignment) {
				return;
			}
			movementLines[i].ResetPossibleMoveSelection();
			if (movementLines[i].FindAndSetTargetPoint(transform, true)) {
				Vector2 toTarget = movementLines[i].targetPoint.transform.position - centerPointToMove.position;
				if (Vector2.Dot(toTarget, dragDirection) > 0f && StartMove(movementLines[i])) {
					return;
				}
			}
		}
	}

	private float DragAlignment(MovementLineScript line, Vector2 dragDirection) {
		Vector2 lineDirection = (line.pointB.transform.position - line.pointA.transform.position).normalized;
		return Mathf.Abs(Vector2.Dot(lineDirection, dragDirection));
	}

	private bool StartMove(MovementLineScript line) {
		moveStartPoint = FindLinePointAtCenter();
		if (moveStartPoint == null) {
			moveStartPoint = line.originPoint.transform;
		}
		rigidbody2d.isKinematic = false;
		if (!line.MoveTowardTargetPoint(transform, Input.mousePosition, false)) {
			rigidbody2d.isKinematic = true;
			return false;
		}
		movementLine = line;
		isMoving = true;
		isReverseMove = false;
		isSelected = false;
		isSearchForLine = false;
		brickLineManager.RemoveAllPossibleMoveLines();
		ShowPointToStopMarker();
		MasterAudio.PlaySound(AudioConfig.CLIP_BRICK_MOVE);
		// Sliding away from a teleporter ends teleporting mode.
		if (BrickTeleportManager.instance.IsTeleportingMode()) {
			BrickTeleportManager.instance.Reset();
			GlobalFeatureManager.instance.Reset();
		}
		return true;
	}

	private Transform FindLinePointAtCenter() {
		int linePointLayer = 1 << LayerMask.NameToLayer(LinePointScript.LAYER_NAME);
		RaycastHit2D[] hits = Physics2D.LinecastAll(centerPointToMove.position, centerPointToMove.position, linePointLayer);
		for (int i = 0; i < hits.Length; i++) {
			if (hits[i].collider.GetComponent<LinePointScript>() != null) {
				return hits[i].collider.transform;
			}
		}
		return null;
	}

	/// <summary>
	/// The press ends (release after a drag): back to the resting colour and growing moves.
	/// </summary>
	private void OnMouseUpMSG() {
		EndTouch();
	}

	private void OnShortClick() {
		EndTouch();
	}

	/// <summary>
	/// The touch ends without a slide. With isFeatureReset, a teleporting mode still on ends too;
	/// a tap in teleporting mode passes false and keeps it for the target tap.
	/// </summary>
	private void TouchCanceled(bool isFeatureReset) {
		EndTouch();
		if (isFeatureReset && BrickTeleportManager.instance.IsTeleportingMode()) {
			BrickTeleportManager.instance.Reset();
			GlobalFeatureManager.instance.Reset();
		}
	}

	private void EndTouch() {
		isSearchForLine = false;
		if (isSelected && !isMoving) {
			isSelected = false;
			SetBrickColorToOriginal();
			if (!IsRotating()) {
				GrowPossibleLines();
			}
		}
	}

	/*************************Slide**************************/

	/// <summary>
	/// The next trigger line point ahead on the slide shows its stop marker until the brick stops.
	/// </summary>
	private void ShowPointToStopMarker() {
		Vector3 center = centerPointToMove.position;
		Vector3 end = movementLine.targetPoint.transform.position;
		int linePointLayer = 1 << LayerMask.NameToLayer(LinePointScript.LAYER_NAME);
		RaycastHit2D[] hits = Physics2D.LinecastAll(center, end, linePointLayer);
		LinePointScript stopPoint = null;
		float minDistance = float.MaxValue;
		for (int i = 0; i < hits.Length; i++) {
			LinePointScript linePoint = hits[i].collider.GetComponent<LinePointScript>();
			float distance = Vector2.Distance(hits[i].collider.transform.position, center);
			if (linePoint != null && linePoint.isTrigger && distance > pointTolerance && distance < minDistance) {
				minDistance = distance;
				stopPoint = linePoint;
			}
		}
		if (stopPoint != null && stopPoint.GetPointToStopMarkerPrefab() != null) {
			pointToStopMarker = Instantiate(stopPoint.GetPointToStopMarkerPrefab(), stopPoint.transform.position, Quaternion.identity) as Transform;
		}
	}

	private void RemovePointToStopMarker() {
		if (pointToStopMarker != null) {
			PointToStopMarkerAnimationScript markerAnimation = pointToStopMarker.GetComponent<PointToStopMarkerAnimationScript>();
			if (markerAnimation != null) {
				markerAnimation.ShrinkOutAndDestroy();
			} else {
				Destroy(pointToStopMarker.gameObject);
			}
			pointToStopMarker = null;
		}
	}

	/// <summary>
	/// A center entering a line point (LinePointScript) stops a sliding brick there: the center is
	/// snapped onto the point, then joins are checked and the moves grown again. For a grouped brick
	/// its group parent stops; a group ignores inactive centers other than the one it moves by.
	/// </summary>
	public void HandleBrickStopAtMiddleTargetPoint(Transform linePoint, Transform center) {
		if (isInGroup) {
			GetMovingBrick().HandleBrickStopAtMiddleTargetPoint(linePoint, center);
			return;
		}
		if (!isMoving) {
			return;
		}
		if (center != centerPointToMove && !center.GetComponent<BrickCenterScript>().IsCenterActive()) {
			return;
		}
		centerPointToMove = center;
		movementLine.HandleBrickStopAtMiddleTargetPoint(linePoint, transform);
		isMoving = false;
		isReverseMove = false;
		movementLine = null;
		RemovePointToStopMarker();
		StartCoroutine(FireJoinPointsCheckCoroutine());
	}

	/// <summary>
	/// Hitting another brick while sliding flashes it and sends this brick back to where it
	/// started. A grouped brick's hit turns its group parent back.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D other) {
		if (!other.CompareTag(TAG)) {
			return;
		}
		BrickBehaviourScript movingBrick = GetMovingBrick();
		if (!movingBrick.isMoving || movingBrick.isReverseMove) {
			return;
		}
		BrickBehaviourScript otherBrick = other.GetComponent<BrickBehaviourScript>();
		if (otherBrick == null || otherBrick == this) {
			return;
		}
		if (otherBrick.isInGroup && otherBrick.transform.parent == movingBrick.transform) {
			return;
		}
		otherBrick.YouShallNotPassAnimation();
		movingBrick.ReverseMove();
	}

	private void ReverseMove() {
		isReverseMove = true;
		RemovePointToStopMarker();
		movementLine.ReverseTargetPoints();
	}

	/*************************Joins**************************/

	/// <summary>
	/// After a fixed step, every join point looks for a touching join point of the same colour. Two
	/// ungrouped bricks get a new group parent (beside them in the hierarchy) holding this one; the
	/// check again then adds the other and records the join. Then the level finish is checked and,
	/// if the level goes on, the moves of the brick or its group are grown again.
	/// </summary>
	public IEnumerator FireJoinPointsCheckCoroutine() {
		yield return new WaitForFixedUpdate();
		// A group parent may be merged into another group and destroyed by the checks, so the
		// result is read from one of its bricks.
		BrickBehaviourScript brick = this;
		if (isGroupParentScript) {
			brick = GetComponentsInChildren<BrickBehaviourScript>()[1];
		}
		GetMovingBrick().GetBrickLineManager().RemoveAllPossibleMoveLines();
		JoinPointScript[] joinPoints = GetComponentsInChildren<JoinPointScript>();
		for (int i = 0; i < joinPoints.Length; i++) {
			if (joinPoints[i].PerformJoinPointsCheck()) {
				BrickBehaviourScript joiningBrick = joinPoints[i].transform.parent.parent.GetComponent<BrickBehaviourScript>();
				BrickGroupParent brickGroupParent = joinPoints[i].InstantiateGroupParent();
				brickGroupParent.transform.parent = joiningBrick.transform.parent;
				joiningBrick.transform.parent = brickGroupParent.transform;
				joiningBrick.AddToGroup();
				brickGroupParent.StartAddBrickToGroup();
				joinPoints[i].PerformJoinPointsCheck();
			}
		}
		BrickBehaviourScript movingBrick = brick.GetMovingBrick();
		if (!GameStateManager.instance.CheckLevelFinished(movingBrick)) {
			movingBrick.GrowPossibleLines();
		}
	}
}
