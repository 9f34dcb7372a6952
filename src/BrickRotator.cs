/*
 * Turns a brick, or a whole brick group, a quarter turn around the centre point of the clicked
 * brick. HandleClick finds that centre and a rotator line point lying on it, then opens the
 * rotator's context menu. Rotate fixes the direction, the target position and the exact end
 * angles, and sets isRotating. From then on, Update animates the turn each frame and snaps
 * everything to exact values at the end. If the brick enters another brick's trigger during the
 * turn, Update runs the turn backwards to the starting angle and position. Group parents have
 * their child bricks record their local pose before the turn and put it back afterwards.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class BrickRotator : MonoBehaviour {

	private BrickBehaviourScript brickBehaviourScript;
	private Vector3 targetPosition;
	/// <summary>
	/// Position the reverse path snaps back to. It is set when a click is handled and moved to the
	/// new position after each finished forward turn.
	/// </summary>
	private Vector3 revertToPosition;
	/// <summary>
	/// Angles at the start of the turn, restored when the turn is reversed.
	/// </summary>
	private Vector3 originAngle;
	private Vector3 rotationPoint;
	private Transform rotatorSpriteTransform;
	private Vector3 rotatorSpriteOriginPosition;
	private Vector3 localOriginalPosition;
	private Vector3 localOriginalRotation;

	/// <summary>
	/// Degrees per second; at 60 frames per second, one frame turns 4.5 degrees.
	/// </summary>
	private float rotationSpeed = 270f;
	/// <summary>
	/// Sign multiplier, 1 or -1, applied to the rotation axis and used to pick the 270 or 90 degree
	/// target. It is reset to 1 after every finished turn.
	/// </summary>
	private int isLeftRotation = 1;
	private float targetAngle;
	private bool isRotating = false;
	private bool isReverseRotation = false;
	/// <summary>
	/// Degrees turned so far in the current turn. It counts up going forward and back down toward
	/// zero when reversing.
	/// </summary>
	private float totalAngleRotated = 0f;
	/// <summary>
	/// Exact end angles computed before the turn starts, written over the animated angles once it
	/// finishes.
	/// </summary>
	private Vector3 rotatedTargetVector;

	public LayerMask brickLayer;
	public LayerMask linePointLayer;

	private string rotatorSpriteString = "RotatorGO";
	private string dummyRotatorGOName = "DummyRotator"; // Used for calculating the new angle

	private void Start () {
		brickBehaviourScript = GetComponent<BrickBehaviourScript> ();
		// Shifts 1 by the layer index to build a one-layer mask for the point casts in
		// HandleClick.
		brickLayer = 1 << LayerMask.NameToLayer(BrickBehaviourScript.LAYER_NAME);
		linePointLayer = 1 << LayerMask.NameToLayer(LinePointScript.LAYER_NAME);
	}

	private void Update () {
		if (isRotating) {
			if (!isReverseRotation) {
				// Vector3.back is the negative z axis, so the sign in isLeftRotation flips the
				// turning direction. The rotator sprite is turned about the same pivot by the same
				// angle.
				transform.RotateAround (rotationPoint, Vector3.back * isLeftRotation, rotationSpeed * Time.deltaTime);
				rotatorSpriteTransform.RotateAround (rotationPoint, Vector3.back * isLeftRotation, rotationSpeed * Time.deltaTime);
				totalAngleRotated += rotationSpeed * Time.deltaTime;

				// The turn stops at 88 rather than 90 because frames move in steps. At 60 frames
				// per second each frame adds 4.5 degrees, so the 20th frame reaches 90, and then
				// angles and position are snapped to exact values.
				if (totalAngleRotated >= 88) { // Set the brick straight at the finished position 
					transform.eulerAngles = rotatedTargetVector;


					// GetComponentsInChildren also returns the parent's own rotator, which
					// RestoreLocalOriginPosition skips, so only the children return to the local
					// pose stored in Rotate.
					if(brickBehaviourScript.isGroupParentScript) {
						BrickRotator[] brickRotatorScripts = GetComponentsInChildren<BrickRotator>();
						foreach(BrickRotator brickRotatorScript in brickRotatorScripts) {
							brickRotatorScript.RestoreLocalOriginPosition();
						}
					}
					

					BrickBehaviourScript.IsBrickOnTarget(brickBehaviourScript);
					StartCoroutine(brickBehaviourScript.FireJoinPointsCheckCoroutine());
					brickBehaviourScript.SetBrickColorToOriginal();
					// Rounding to one decimal removes the small error left by turning in per-frame
					// steps.
					transform.position = MovementLineScript.RoundVectorToOneDecimal(targetPosition);
					// The new position becomes the point that a later reversed turn returns to.
					revertToPosition = transform.position;

					// The rotator sprite was moved along with the brick, so its position is reset
					// to where HandleClick found it.
					rotatorSpriteTransform.position = MovementLineScript.RoundVectorToOneDecimal(rotatorSpriteOriginPosition);

					StartCoroutine(ChangeIsRotating()); // Set isRotating to false after 1 Update() -> If checked immediatly after finished rotation sometimes not rotated to 90 degress
					totalAngleRotated = 0;
					isLeftRotation = 1;
					GetComponent<Rigidbody2D>().isKinematic = true;
				}
			} else {
				// Reverse path: turns the opposite way and counts totalAngleRotated down, undoing
				// exactly the angle already turned.
				transform.RotateAround (rotationPoint, -Vector3.back * isLeftRotation, rotationSpeed * Time.deltaTime);
				rotatorSpriteTransform.RotateAround (rotationPoint, -Vector3.back * isLeftRotation, rotationSpeed * Time.deltaTime);
				totalAngleRotated -= rotationSpeed * Time.deltaTime;
				
				if (totalAngleRotated <= 0f) {
					Vector3 finalAngles = new Vector3 (originAngle.x, originAngle.y, originAngle.z);
					transform.eulerAngles = finalAngles;
					if(brickBehaviourScript.isGroupParentScript) {
						BrickRotator[] brickRotatorScripts = GetComponentsInChildren<BrickRotator>();
						foreach(BrickRotator brickRotatorScript in brickRotatorScripts) {
							brickRotatorScript.RestoreLocalOriginPosition();
						}
					}
					
					StartCoroutine(brickBehaviourScript.FireJoinPointsCheckCoroutine());
					BrickBehaviourScript.IsBrickOnTarget(brickBehaviourScript);
					brickBehaviourScript.SetBrickColorToOriginal();
					// revertToPosition still holds the position from before the turn, so the brick
					// lands where it began.
					transform.position = MovementLineScript.RoundVectorToOneDecimal(revertToPosition);
					revertToPosition = transform.position;
					rotatorSpriteTransform.position = MovementLineScript.RoundVectorToOneDecimal(rotatorSpriteOriginPosition);
					StartCoroutine(ChangeIsRotating()); // Set isRotating to false after 1 Update() -> If checked immediatly after finished rotation sometimes not rotated to 90 degress
						// Clearing the flag lets a collision during a later turn start a new
						// reversal.
						isReverseRotation = false;
					totalAngleRotated = 0;
					isLeftRotation = 1;
					GetComponent<Rigidbody2D>().isKinematic = true;
				}
			}
		}
	}

	// We need to wait a few frames otherwise brick might not be turned totally
	IEnumerator ChangeIsRotating() {
		// Until the next physics step, IsRotating keeps returning true and HandleClick ignores
		// clicks.
		yield return new WaitForFixedUpdate();
		isRotating = false;
	}

	public bool IsRotating() {
		return isRotating;
	}

	private void OnRealDoubleClick(Vector3 mousePosition) {
		// Sets the sign to -1 before HandleClick, so its target position uses the 90 degree
		// variant.
		isLeftRotation = -1;
		HandleClick (mousePosition);
	}

	public void HandleClick(Vector3 mousePosition) {
		Vector2 touchPos = mousePosition;
		if (!isRotating) {
			// A linecast from a point to itself returns every collider on the brick layer under
			// the click.
			RaycastHit2D[] hits = Physics2D.LinecastAll(touchPos, touchPos, brickLayer);
			bool isRotator = false;
			for (int i=0; i<hits.Length; i++) {
				if (hits[i].collider.transform != null && !hits[i].collider.transform.CompareTag(BrickCenterScript.TAG)) { // Do not test for center point -> ignore TAG search NOTE: There has to be one brick under TAG center!
					if (!hits[i].collider.transform.GetComponent<BrickBehaviourScript>().isGroupParentScript) {
						// A hit brick whose centre is inactive ends the click without opening a
						// menu.
						if (!hits[i].collider.transform.GetComponentInChildren<BrickCenterScript>().IsCenterActive()) {
							return;
						}
						revertToPosition = transform.position;
						// The hit brick's centre becomes the pivot. Group parents are skipped
						// above, so in a group this is the child brick that was hit.
						rotationPoint = hits[i].collider.transform.GetComponentInChildren<BrickCenterScript>().transform.position;

						if (isLeftRotation == -1) {
							// A 90 degree turn about z is used for the -1 sign and 270 for 1.
							// Rotate computes this value again before the turn.
							targetPosition = BrickGroupParent.RotatePointAroundPivot (transform.position, rotationPoint, new Vector3 (0, 0, 90f));
						} else {
							targetPosition = BrickGroupParent.RotatePointAroundPivot (transform.position, rotationPoint, new Vector3 (0, 0, 270f));
						}
					}
				}
			}

			// Looks for a line point at the pivot. Only one flagged isRotator allows rotation, and
			// its child named by rotatorSpriteString is the sprite turned with the brick.
			RaycastHit2D[] hitsRotator = Physics2D.LinecastAll(rotationPoint, rotationPoint, linePointLayer);
			for (int i=0; i<hitsRotator.Length; i++) {
				if (hitsRotator[i].collider.transform != null) {
					isRotator = hitsRotator[i].collider.transform.GetComponent<LinePointScript>().isRotator;
					if (isRotator) {
						rotatorSpriteTransform = hitsRotator[i].collider.transform.Find(rotatorSpriteString).transform;
						rotatorSpriteOriginPosition = rotatorSpriteTransform.position;
						break;
					}
				}
			}

			if (!isRotator) {
				return;
			}
			rotatorSpriteTransform.GetComponent<RotatorPointScript>().ShowContextMenu(this);
		}
	}

	private void PlayRandomClockSond() {
		// The integer Range excludes its maximum, so each of the four sounds is as likely.
		int random = Random.Range (0, 4);
		if (random == 0) {
			DarkTonic.MasterAudio.MasterAudio.PlaySound (AudioConfig.CLIP_CLOCK_1);
		} else if (random == 1) {
			DarkTonic.MasterAudio.MasterAudio.PlaySound (AudioConfig.CLIP_CLOCK_2);
		} else if (random == 2) {
			DarkTonic.MasterAudio.MasterAudio.PlaySound (AudioConfig.CLIP_CLOCK_3);
		} else if (random == 3) {
			DarkTonic.MasterAudio.MasterAudio.PlaySound (AudioConfig.CLIP_CLOCK_4);
		}
	}

	/// <summary>
	/// Relies on rotationPoint and rotatorSpriteTransform set by a preceding HandleClick. It plays
	/// a random clock sound plus a direction sound, fixes targetPosition, then starts the animation
	/// through calculateNewTargetAngle.
	/// </summary>
	public void Rotate(bool isRight) {
		if (!isRight) {
			isLeftRotation = -1;
			PlayRandomClockSond();
			DarkTonic.MasterAudio.MasterAudio.PlaySound (AudioConfig.CLIP_ROTATE_LEFT);
		} else {
			isLeftRotation = 1;
			PlayRandomClockSond();
			DarkTonic.MasterAudio.MasterAudio.PlaySound (AudioConfig.CLIP_ROTATE_RIGHT);
		}

		if (isLeftRotation == -1) {
			targetPosition = BrickGroupParent.RotatePointAroundPivot (transform.position, rotationPoint, new Vector3 (0, 0, 90f));
		} else {
			targetPosition = BrickGroupParent.RotatePointAroundPivot (transform.position, rotationPoint, new Vector3 (0, 0, 270f));
		}
		// Children record their local pose now, so Update can restore it when the turn ends.
		if (brickBehaviourScript.isGroupParentScript) {
			BrickRotator[] brickRotatorScripts = GetComponentsInChildren<BrickRotator>();
			for(int i=0; i<brickRotatorScripts.Length; i++) {
				brickRotatorScripts[i].StoreLocalOriginPosition();
			}
		}

		// Saved for the reverse path in Update.
		originAngle = transform.eulerAngles;
		// The body stays non-kinematic for the whole turn; Update makes it kinematic again at the
		// end.
		brickBehaviourScript.GetComponent<Rigidbody2D>().isKinematic = false;
		calculateNewTargetAngle(transform.eulerAngles);
		transform.GetComponentInChildren<BrickCenterScript>().FadeOutDO(0.2f);
	}

	/// <summary>
	/// Only bricks that are not group parents record or restore a local pose; the parent's pose is
	/// moved by the turn itself.
	/// </summary>
	public void StoreLocalOriginPosition() {
		if(!brickBehaviourScript.isGroupParentScript) {
			localOriginalPosition = transform.localPosition;
			localOriginalRotation = transform.localEulerAngles;
		}
	}

	public void RestoreLocalOriginPosition() {
		if(!brickBehaviourScript.isGroupParentScript) {
			transform.localPosition = localOriginalPosition;
			transform.localEulerAngles = localOriginalRotation;
		}
	}

	/// <summary>
	/// Rotates a throwaway object, copied from the brick's pose, by the full 90 degrees about the
	/// same pivot and axis as Update, and keeps its angles rounded to whole degrees. For example, a
	/// brick at z 0 turned with sign 1 comes out near 270 and is stored as exactly 270.
	/// </summary>
	private void calculateNewTargetAngle(Vector3 eulerAngles) {
		// Create dummy object here and correctly rotate it
		GameObject rotatorDummyGO = new GameObject(dummyRotatorGOName);
		rotatorDummyGO.transform.position = brickBehaviourScript.transform.position;
		rotatorDummyGO.transform.rotation = brickBehaviourScript.transform.rotation;

		rotatorDummyGO.transform.RotateAround(rotationPoint, Vector3.back * isLeftRotation, 90f);
		rotatedTargetVector = new Vector3 (Mathf.RoundToInt (rotatorDummyGO.transform.eulerAngles.x)
		                                   , Mathf.RoundToInt (rotatorDummyGO.transform.eulerAngles.y)
		                                   ,Mathf.RoundToInt (rotatorDummyGO.transform.eulerAngles.z));
		Destroy (rotatorDummyGO);
		// Setting the flag here starts the animation in Update; the brick's possible move lines
		// are removed.
		isRotating = true;
		brickBehaviourScript.GetBrickLineManager ().RemoveAllPossibleMoveLines();
	}

	// If the brick has no Center, but is in group -> then Enter is called on Child!!! therefore use this magic:
	private void OnTriggerEnter2D(Collider2D other) {
		// The first id check skips bricks whose parent is this object, and the second skips this
		// brick's own parent, so bricks of one group never stop each other. isReverseRotation
		// allows only one reversal per turn.
		if (isRotating && other.gameObject.CompareTag (BrickBehaviourScript.TAG)) {
			if (!gameObject.GetInstanceID().Equals(other.transform.parent.gameObject.GetInstanceID())) { // Do not rotate; same group
				if (!other.transform.gameObject.GetInstanceID().Equals(transform.parent.gameObject.GetInstanceID())
				    && isRotating && !isReverseRotation) {
					other.transform.GetComponent<BrickBehaviourScript>().YouShallNotPassAnimation();
					isReverseRotation = true;
				}
			}
		}
	}
}
