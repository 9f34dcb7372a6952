/*
 * Shrinks a brick or brick group to half size, or grows it back to full size, about the centre
 * point of the clicked brick. HandleClick checks for an active centre and a scaler line point at
 * it, stores the target position, and switches the state to SHRINK or GROW. Update then eases the
 * scale frame by frame, scaling the offset from the pivot by the same factor, and snaps to the
 * exact end scale and position. A collision with another brick during the animation flips the
 * state, so the brick scales back and ends at its starting position. Each finished animation
 * starts a 0.1 second cooldown before HandleClick accepts another click.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class BrickScaler : MonoBehaviour {

	// Reference to game object this script is attached to
	private GameObject targetGO;
	/// <summary>
	/// Centre transform the brick scales about. It is set in Start if the brick has a centre and
	/// replaced on each handled click.
	/// </summary>
	private Transform pivotGO;
	/// <summary>
	/// Position before the current scale began, used when isRevert is set.
	/// </summary>
	private Vector3 revertToPosition;
	/// <summary>
	/// Set when a collision reverses the animation; the finishing frame then snaps to
	/// revertToPosition instead of finalPosition.
	/// </summary>
	private bool isRevert;

	public static float shrinkTargetScale = 0.5f;
	public static float growTargetScale = 1f;

	/// <summary>
	/// NORMAL is idle; SHRINK and GROW are animations driven by Update.
	/// </summary>
	private static int NORMAL = 0;
	private static int SHRINK = 1;
	private static int GROW = 2;
	private int scaleState = NORMAL;
	/// <summary>
	/// During an animation this holds the current x scale and decides when Update snaps to the end
	/// value.
	/// </summary>
	private float scaleTime;
	private float growScaleFactor = 2f;

	public LayerMask brickLayer;
	public LayerMask linePointLayer;
	private BrickBehaviourScript brickBehaviourScript;
	private Transform scalerSpriteTransform;
	private Vector3 localOriginalPosition;
	private Vector3 localOriginalRotation;

	/// <summary>
	/// True for 0.1 seconds after an animation ends; during that time HandleClick returns at once.
	/// </summary>
	private bool cooldownScaler = false;
	private string scalerSpriteString = "ScalerGO";
	private Vector3 finalPosition;
	/// <summary>
	/// Multiplies Time.deltaTime to advance timeCumulated, the easing input.
	/// </summary>
	private float speed = 1.5f;
	private float timeCumulated = 0;
	/// <summary>
	/// Scale reached in the previous frame; Update divides the new eased scale by it to get a
	/// relative factor.
	/// </summary>
	private float lastScale;

	private void Start () {
		targetGO = transform.gameObject;
		if (GetComponentInChildren<BrickCenterScript>() != null) {
			pivotGO = GetComponentInChildren<BrickCenterScript>().transform;
		}
		brickLayer = 1 << LayerMask.NameToLayer(BrickBehaviourScript.LAYER_NAME);
		linePointLayer = 1 << LayerMask.NameToLayer(LinePointScript.LAYER_NAME);
		brickBehaviourScript = GetComponent<BrickBehaviourScript>();
	}

	public void HandleClick(Vector3 mousePosition) {
		if (cooldownScaler) {
			return;
		}
		if (scaleState == NORMAL) {
			// A linecast from the click to itself collects the brick colliders under it.
			RaycastHit2D[] hits = Physics2D.LinecastAll (mousePosition, mousePosition, brickLayer);
			bool isScaler = false;
			for (int i = 0; i < hits.Length; i++) {
				if (hits [i].collider.transform != null && !hits [i].collider.transform.CompareTag (BrickCenterScript.TAG)) {
					// Do not test for center point -> ignore TAG search NOTE: There has to be one brick under TAG center!
					if (!hits [i].collider.transform.GetComponent<BrickBehaviourScript> ().isGroupParentScript) {
						// An inactive centre ends the click.
						if (!hits [i].collider.transform.GetComponentInChildren<BrickCenterScript>().IsCenterActive()) {
							return;
						}
						revertToPosition = transform.position;
						pivotGO = hits [i].collider.transform.GetComponentInChildren<BrickCenterScript>().transform;
					}
				}
			}

			// Scaling needs a line point flagged isScaler at the pivot. Its child named by
			// scalerSpriteString is kept so its sprite can be switched when the animation ends.
			RaycastHit2D[] hitsRotator = Physics2D.LinecastAll (pivotGO.position, pivotGO.position, linePointLayer);
			for (int i = 0; i < hitsRotator.Length; i++) {
				if (hitsRotator [i].collider.transform != null) {
					isScaler = hitsRotator [i].collider.transform.GetComponent<LinePointScript> ().isScaler;
					if (isScaler) {
						scalerSpriteTransform = hitsRotator [i].collider.transform.Find (scalerSpriteString).transform;
						break;
					}
				}
			}

			if (!isScaler) {
				return;
			}

			// Group children record their local pose before the parent scales.
			if (brickBehaviourScript.isGroupParentScript) {
				BrickScaler[] brickScalerScripts = GetComponentsInChildren<BrickScaler>();
				for(int i=0; i<brickScalerScripts.Length; i++) {
					brickScalerScripts[i].StoreLocalOriginPosition();
				}
			}
			GetComponent <Rigidbody2D>().isKinematic = false;

			// Exact float comparison: only a scale of exactly 0.5 grows and only exactly 1
			// shrinks, so any other scale starts neither animation.
			if (targetGO.transform.localScale.x == shrinkTargetScale) {
				SetScaleStateTo(GROW);
				lastScale = targetGO.transform.localScale.x;
				scaleTime = 0.5f;
				timeCumulated = 0;
				Vector3 originPosition = targetGO.transform.position;
				Vector3 pivotPosition = pivotGO.transform.position;
				Vector3 deltaField = originPosition - pivotPosition;
				// Example: a brick 1 unit right of the pivot ends 2 units right of it, so the
				// pivot stays in place while the brick doubles.
				Vector3 finalPos = deltaField*growScaleFactor+pivotPosition;
				// The outline's box size is halved below, so once the scale has doubled its world
				// size equals what it is now.
				finalPosition = finalPos;
				// Update collider
				transform.GetComponentInChildren<OutlineCreator>().transform.GetComponent<BoxCollider2D>().size /= 2f;
			} else if (targetGO.transform.localScale.x == growTargetScale) {
				SetScaleStateTo (SHRINK);
				lastScale = targetGO.transform.localScale.x;
				// scaleTime starts at the current scale, 1, and Update keeps shrinking while it
				// stays above 0.55.
				scaleTime = 1f;
				timeCumulated = 0;
				Vector3 originPosition = targetGO.transform.position;
				Vector3 pivotPosition = pivotGO.transform.position;
				Vector3 endScale = targetGO.transform.localScale * shrinkTargetScale;
				Vector3 deltaField = originPosition - pivotPosition;
				// Example: a brick 2 units from the pivot ends 1 unit from it. The outline box
				// size is doubled below, so its world size ends where it started.
				Vector3 finalPos = deltaField*shrinkTargetScale+pivotPosition;
				finalPosition = finalPos;
				// Update collider
				transform.GetComponentInChildren<OutlineCreator>().transform.GetComponent<BoxCollider2D>().size *= 2f;
			}
		}
	}
	
	/// <summary>
	/// Waits two seconds, then halves the scale in one step and moves the brick halfway toward the
	/// pivot. This is the same end state as the SHRINK animation, without easing.
	/// </summary>
	IEnumerator StartShrink() {
		yield return new WaitForSeconds (2f);
		
		Vector3 originPosition = targetGO.transform.position;
		Vector3 pivotPosition = pivotGO.transform.position;
		Vector3 endScale = targetGO.transform.localScale * shrinkTargetScale;
		Vector3 deltaField = originPosition - pivotPosition;
		Vector3 finalPos = deltaField*shrinkTargetScale+pivotPosition;
		targetGO.transform.localScale = endScale;
		targetGO.transform.position = finalPos;
	}

	private void Update() {
		if (scaleState == SHRINK) {
			Vector3 originPosition = targetGO.transform.position;
			Vector3 pivotPosition = pivotGO.transform.position;
			// Easing.easeInOutBack receives 1, 0.5 and timeCumulated, which rises by 1.5 per
			// second. Dividing the result by lastScale turns it into a factor for the current
			// scale, applied to both the scale and the pivot offset. For example, 0.8 after 0.9
			// gives about 0.889, so a brick 2 units from the pivot moves to about 1.78.
			float newScale = Easing.easeInOutBack(growTargetScale, shrinkTargetScale, timeCumulated);
			timeCumulated += Time.deltaTime*speed;
			float calcScale = newScale/lastScale;
			// Animates while the scale is above 0.55; the frame that gets there snaps to exactly
			// 0.5.
			if (scaleTime > 0.55f) {
				Vector3 endScale = targetGO.transform.localScale * calcScale;
				scaleTime = endScale.x;
				Vector3 deltaField = originPosition - pivotPosition;
				Vector3 finalPos = deltaField*calcScale+pivotPosition;
				targetGO.transform.localScale = endScale;
				targetGO.transform.position = finalPos;
				lastScale = endScale.x;
			} else {
				scaleTime = 0f;
				Vector3 endScale = new Vector3(shrinkTargetScale, shrinkTargetScale, shrinkTargetScale);
				Vector3 deltaField = originPosition - pivotPosition;
				Vector3 finalPos = deltaField*scaleTime+pivotPosition;
				targetGO.transform.localScale = endScale;
				if(isRevert) {
					targetGO.transform.position = revertToPosition;
				}
				else {
					targetGO.transform.position = finalPosition;
				}
				isRevert = false;
				SetScaleStateTo(NORMAL);
				GetComponent <Rigidbody2D>().isKinematic = true;
				// Target check, join point check and colour reset, then the scaler point is
				// switched to its grow sprite.
				BrickBehaviourScript.IsBrickOnTarget(brickBehaviourScript);
				StartCoroutine(brickBehaviourScript.FireJoinPointsCheckCoroutine());
				brickBehaviourScript.SetBrickColorToOriginal();
				scalerSpriteTransform.GetComponent<ScalerPointScript>().SetScalerToGrowSprite();
				// Children record their pose again under the resized parent.
				if (brickBehaviourScript.isGroupParentScript) {
					BrickScaler[] brickScalerScripts = GetComponentsInChildren<BrickScaler>();
					for(int i=0; i<brickScalerScripts.Length; i++) {
						brickScalerScripts[i].StoreLocalOriginPosition();
					}
				}
			}
		}
		if (scaleState == GROW) {
			Vector3 originPosition = targetGO.transform.position;
			Vector3 pivotPosition = pivotGO.transform.position;
			
			// Same scheme as SHRINK with 0.5 and 1 swapped, running while the scale is below 0.95
			// and then snapping to exactly 1.
			float newScale = Easing.easeInOutBack(shrinkTargetScale, growTargetScale, timeCumulated);
			timeCumulated += Time.deltaTime*speed;
			float calcScale = newScale/lastScale;

			if (scaleTime < 0.95f) {
				Vector3 endScale = targetGO.transform.localScale * calcScale;
				scaleTime = endScale.x;
				Vector3 deltaField = originPosition - pivotPosition;
				Vector3 finalPos = deltaField*calcScale+pivotPosition;
				targetGO.transform.localScale = endScale;
				targetGO.transform.position = finalPos;
				lastScale = endScale.x;
			} else {
				scaleTime = 0f;
				Vector3 endScale = new Vector3(growTargetScale, growTargetScale, growTargetScale);
				Vector3 deltaField = originPosition - pivotPosition;
				targetGO.transform.localScale = endScale;
				if(isRevert) {
					targetGO.transform.position = revertToPosition;
				}
				else {
					targetGO.transform.position = finalPosition;
				}
				isRevert = false;
				SetScaleStateTo(NORMAL);
				GetComponent <Rigidbody2D>().isKinematic = true;
				BrickBehaviourScript.IsBrickOnTarget(brickBehaviourScript);
				StartCoroutine(brickBehaviourScript.FireJoinPointsCheckCoroutine());
				brickBehaviourScript.SetBrickColorToOriginal();
				// A grown brick's scaler point shows the shrink sprite.
				scalerSpriteTransform.GetComponent<ScalerPointScript>().SetScalerToShrinkSprite();
				if (brickBehaviourScript.isGroupParentScript) {
					BrickScaler[] brickScalerScripts = GetComponentsInChildren<BrickScaler>();
					for(int i=0; i<brickScalerScripts.Length; i++) {
						brickScalerScripts[i].StoreLocalOriginPosition();
					}
				}
			}
		}
	}

	/// <summary>
	/// Entering NORMAL starts the cooldown and clears the global scaling flag. Entering SHRINK or
	/// GROW sets the flag and plays the matching sound, including when a collision flips the
	/// direction.
	/// </summary>
	private void SetScaleStateTo(int newScaleState) {
		if (newScaleState == NORMAL) {
			cooldownScaler = true;
			StartCoroutine (CooldownScaler ());
			GlobalFeatureManager.instance.SetScaling(false);
		}
		else if (newScaleState == SHRINK || newScaleState == GROW) {
			GlobalFeatureManager.instance.SetScaling(true);
			if (newScaleState == SHRINK)  {
				DarkTonic.MasterAudio.MasterAudio.PlaySound(AudioConfig.CLIP_SHRINK);
			}
			else if (newScaleState == GROW) {
				DarkTonic.MasterAudio.MasterAudio.PlaySound (AudioConfig.CLIP_GROW);
			}
		}
		scaleState = newScaleState;
	}

	/// <summary>
	/// Waits 0.1 seconds after an animation finishes before HandleClick accepts clicks again.
	/// </summary>
	IEnumerator CooldownScaler() {
		yield return new WaitForSeconds (0.1f);
		cooldownScaler = false;
	}


	/// <summary>
	/// Only non-parent bricks keep a local pose; the log line is written only when C.D is true.
	/// </summary>
	public void StoreLocalOriginPosition() {
		if (!brickBehaviourScript.isGroupParentScript) {
			if (C.D) {
				Debug.Log ("StoreLocalOriginPosition: " + transform.name + " position.x: " + transform.localPosition.x + " position.y: " + transform.localPosition.y);
			}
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
	/// A brick in a group is scaled through its parent, so the parent's x scale is checked instead
	/// of its own.
	/// </summary>
	public bool IsScaleShrinkTarget() {
		if (brickBehaviourScript.isInGroup) {
			return brickBehaviourScript.transform.parent.localScale.x.Equals(shrinkTargetScale);
		}
		else {
			return brickBehaviourScript.transform.localScale.x.Equals(shrinkTargetScale);
		}
	}

	public bool IsScaling() {
		return scaleState == NORMAL ? false : true;
	}

	// If the brick has no Center, but is in group -> then Enter is called on Child!!! therefore use this magic:
	private void OnTriggerEnter2D(Collider2D other) {
		// The two id checks skip bricks in a parent-child relation with this one, so a group's own
		// bricks never stop it, and isRevert allows only one flip per animation. Flipping keeps
		// timeCumulated and lastScale, and the outline box is resized back to suit the new
		// direction.
		if (other.gameObject.CompareTag (BrickBehaviourScript.TAG)) {
			if (!gameObject.GetInstanceID().Equals(other.transform.parent.gameObject.GetInstanceID())) { // Do not scale; same group
				if (!other.transform.gameObject.GetInstanceID().Equals(transform.parent.gameObject.GetInstanceID())
				    && scaleState != NORMAL && !isRevert) {
					other.transform.GetComponent<BrickBehaviourScript>().YouShallNotPassAnimation();
					isRevert = true;
					if(scaleState == SHRINK) {
						SetScaleStateTo(GROW);
						transform.GetComponentInChildren<OutlineCreator>().transform.GetComponent<BoxCollider2D>().size /= 2f;
					}
					else if(scaleState == GROW) {
						SetScaleStateTo(SHRINK);
						transform.GetComponentInChildren<OutlineCreator>().transform.GetComponent<BoxCollider2D>().size *= 2f;
					}
				}
			}
		}
	}

	/// <summary>
	/// Leaving a scaler line point while nothing is scaling and IsInitVelovity holds refreshes the
	/// point's sprite from this brick's own scale: grow at 0.5, shrink otherwise.
	/// </summary>
	private void OnTriggerExit2D(Collider2D other) {
		if (other.CompareTag(LinePointScript.TAG)) {
			LinePointScript linePointScript = other.transform.GetComponent<LinePointScript>();
			if (linePointScript != null && linePointScript.isScaler && !IsScaling() 
			    && !linePointScript.GetComponentInChildren<ScalerPointScript>().IsScaling()
			    && brickBehaviourScript.IsInitVelovity()) {
					if (transform.localScale.x.Equals(shrinkTargetScale)) {
						linePointScript.GetComponentInChildren<ScalerPointScript>().SetScalerToGrowSprite();
					}
					else {
						linePointScript.GetComponentInChildren<ScalerPointScript>().SetScalerToShrinkSprite();
					}
			}
		}
	}
}
