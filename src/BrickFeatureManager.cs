using UnityEngine;

/// <summary>
/// Starts the feature of the line point under a brick's center: a tap starts the rotator, scaler
/// or mirror, a press on a teleporter starts teleporting mode. GlobalFeatureManager is told first,
/// so switching features hides the rotator menu and ends teleporting.
/// </summary>
public class BrickFeatureManager : MonoBehaviour {

	/// <summary>
	/// Feature types as LinePointScript.GetFeatureType returns them; -1 is a point without feature.
	/// </summary>
	public static int NONE = -1;
	public static int ROTATOR = 0;
	public static int SCALER = 1;
	public static int MIRROR_HORIZONTAL = 2;
	public static int MIRROR_VERTICAL = 3;
	public static int TELEPORTER = 4;

	// The teleporter whose mode was started last; pressing it again ends the mode.
	private static Transform teleportPoint;

	private BrickBehaviourScript brickBehaviourScript;

	private void Awake () {
		brickBehaviourScript = GetComponent<BrickBehaviourScript>();
	}

	/// <summary>
	/// A single tap; mousePosition is the touched brick's rounded center (the pointer if inactive).
	/// </summary>
	private void OnDoubleClick(Vector3 mousePosition) {
		if (brickBehaviourScript.IsMoving() || brickBehaviourScript.IsRotating()) {
			return;
		}
		LinePointScript linePoint = FindFeaturePointAt(mousePosition);
		if (linePoint == null) {
			return;
		}
		int featureType = linePoint.GetFeatureType();
		// Teleporting mode starts on the press (OnCheckForTeleport), not on the tap.
		if (featureType == TELEPORTER) {
			return;
		}
		GlobalFeatureManager.instance.ChangeActiveFeatureTo(featureType, linePoint.transform);
		if (featureType == ROTATOR) {
			GetComponent<BrickRotator>().HandleClick(mousePosition);
		} else if (featureType == SCALER) {
			GetComponent<BrickScaler>().HandleClick(mousePosition);
		} else if (featureType == MIRROR_HORIZONTAL || featureType == MIRROR_VERTICAL) {
			GetComponent<BrickMirror>().HandleClick(mousePosition);
		}
	}

	/// <summary>
	/// A press; on a teleporter point teleporting mode starts, unless this press ends the mode that
	/// the same teleporter started.
	/// </summary>
	private void OnCheckForTeleport(Vector3 mousePosition) {
		if (brickBehaviourScript.IsMoving() || brickBehaviourScript.IsRotating()) {
			return;
		}
		LinePointScript linePoint = FindFeaturePointAt(mousePosition);
		if (linePoint == null || linePoint.GetFeatureType() != TELEPORTER) {
			return;
		}
		bool isSameTeleportMode = BrickTeleportManager.instance.IsTeleportingMode() && teleportPoint == linePoint.transform;
		if (brickBehaviourScript.isGroupParentScript) {
			GetComponent<BrickGroupParent>().SetCenterPointToMoveNear(mousePosition);
		}
		GlobalFeatureManager.instance.ChangeActiveFeatureTo(TELEPORTER, linePoint.transform);
		if (!isSameTeleportMode) {
			teleportPoint = linePoint.transform;
			BrickTeleportManager.instance.StartTeleporting(brickBehaviourScript, linePoint.transform);
		}
	}

	/// <summary>
	/// The line point with a feature at the position (a point probe on the line point layer).
	/// </summary>
	private LinePointScript FindFeaturePointAt(Vector3 position) {
		int linePointLayer = 1 << LayerMask.NameToLayer(LinePointScript.LAYER_NAME);
		RaycastHit2D[] hits = Physics2D.LinecastAll(position, position, linePointLayer);
		for (int i = 0; i < hits.Length; i++) {
			LinePointScript linePoint = hits[i].collider.GetComponent<LinePointScript>();
			if (linePoint != null && linePoint.GetFeatureType() != NONE) {
				return linePoint;
			}
		}
		return null;
	}
}
