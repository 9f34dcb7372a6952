using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

/// <summary>
/// Teleporting mode, on the "LineManagerMachine" object: a brick resting on a teleporter point may
/// jump to any other free teleporter point, its center landing on that point.
/// </summary>
public class BrickTeleportManager : MonoBehaviour {

	public static BrickTeleportManager instance;

	public bool isTeleporting;

	private bool isTeleportingMode;
	private BrickBehaviourScript brickToTeleport;
	private TeleportPointScript originTeleport;
	private List<TeleportPointScript> availableTeleports = new List<TeleportPointScript>();

	private float teleportTime = 0.3f;
	private float teleportMinScale = 0.1f;

	void Awake () {
		instance = this;
	}

	public bool IsTeleportingMode() {
		return isTeleportingMode;
	}

	/// <summary>
	/// fromPoint is the teleporter line point under the brick's center.
	/// A brick in a group teleports with its group parent.
	/// </summary>
	public void StartTeleporting(BrickBehaviourScript brick, Transform fromPoint) {
		Reset();
		TeleportPointScript fromTeleport = fromPoint.GetComponentInChildren<TeleportPointScript>();
		TeleportPointScript[] teleports = GetComponentsInChildren<TeleportPointScript>();
		for (int i = 0; i < teleports.Length; i++) {
			if (teleports[i] != fromTeleport && !teleports[i].transform.parent.GetComponent<LinePointScript>().IsBrickOnPoint()) {
				availableTeleports.Add(teleports[i]);
			}
		}
		if (availableTeleports.Count == 0) {
			return;
		}
		isTeleportingMode = true;
		brickToTeleport = brick.isInGroup ? brick.transform.parent.GetComponent<BrickBehaviourScript>() : brick;
		originTeleport = fromTeleport;
		originTeleport.ScaleTo(FeatureConfig.teleportOriginScale);
		TeleportsToActiveState(null);
		MasterAudio.PlaySound(AudioConfig.CLIP_TELEPORTERS_ACTIVE);
	}

	public bool CanTeleportTo(Transform target) {
		return isTeleportingMode && availableTeleports.Contains(target.GetComponent<TeleportPointScript>());
	}

	/// <summary>
	/// Every free teleporter but the aimed one (null: none) shows the available state; the aimed one
	/// is highlighted by its TeleportPointScript.
	/// </summary>
	public void TeleportsToActiveState(Transform target) {
		for (int i = 0; i < availableTeleports.Count; i++) {
			if (availableTeleports[i].transform != target) {
				iTween.ColorTo(availableTeleports[i].gameObject, iTween.Hash("includechildren", true, "time", 0.5f, "color", ColorConfigScript.instance.theme.colorConfig.availableTeleport, "easeType", iTween.EaseType.easeInOutBack));
				availableTeleports[i].ScaleTo(FeatureConfig.teleportActiveScale);
			}
		}
	}

	public void TeleportTo(Transform target) {
		BrickBehaviourScript brick = brickToTeleport;
		Reset();
		GlobalFeatureManager.instance.Reset();
		MasterAudio.PlaySound(AudioConfig.CLIP_TELEPORT_GO);
		StartCoroutine(Teleport(brick, target.position));
	}

	/// <summary>
	/// Ends teleporting mode; every teleporter shows again whether a brick is on it.
	/// </summary>
	public void Reset() {
		if (isTeleportingMode) {
			ShowPointState(originTeleport);
			for (int i = 0; i < availableTeleports.Count; i++) {
				ShowPointState(availableTeleports[i]);
			}
			MasterAudio.StopAllOfSound(AudioConfig.CLIP_TELEPORTERS_ACTIVE);
		}
		isTeleportingMode = false;
		brickToTeleport = null;
		originTeleport = null;
		availableTeleports.Clear();
	}

	private void ShowPointState(TeleportPointScript teleport) {
		if (teleport.transform.parent.GetComponent<LinePointScript>().IsBrickOnPoint()) {
			teleport.SetActiveColor();
		} else {
			teleport.SetInactiveColor();
		}
	}

	/// <summary>
	/// The brick shrinks into its center, jumps so the center is on the target point and grows back
	/// there; input waits while isTeleporting.
	/// </summary>
	private IEnumerator Teleport(BrickBehaviourScript brick, Vector3 targetPoint) {
		isTeleporting = true;
		brick.GetBrickLineManager().RemoveAllPossibleMoveLines();
		Transform brickTransform = brick.transform;
		Vector3 originScale = brickTransform.localScale;
		Vector3 originCenter = brick.centerPointToMove.position;
		Vector3 centerOffset = brickTransform.position - originCenter;
		float originZ = brickTransform.position.z;
		float halfTime = teleportTime / 2f;

		float time = 0f;
		while (time < teleportTime) {
			time += Time.deltaTime;
			bool hasJumped = time >= halfTime;
			float scale = hasJumped ? Mathf.Lerp(teleportMinScale, 1f, (time - halfTime) / halfTime) : Mathf.Lerp(1f, teleportMinScale, time / halfTime);
			Vector3 center = hasJumped ? targetPoint : originCenter;
			brickTransform.localScale = originScale * scale;
			brickTransform.position = new Vector3(center.x + centerOffset.x * scale, center.y + centerOffset.y * scale, originZ);
			yield return null;
		}

		brickTransform.localScale = originScale;
		Vector3 finalPosition = MovementLineScript.RoundVectorToOneDecimal(targetPoint + centerOffset);
		finalPosition.z = originZ;
		brickTransform.position = finalPosition;
		// The line points see the brick's center at its new place before the checks.
		yield return new WaitForFixedUpdate();

		brick.SetBrickColorToOriginal();
		if (BrickBehaviourScript.IsBrickOnTarget(brick)) {
			MasterAudio.PlaySound(AudioConfig.CLIP_BRICK_ON_TARGET);
		}
		isTeleporting = false;
		// Joins, the level end and the possible lines at the new place.
		StartCoroutine(brick.FireJoinPointsCheckCoroutine());
	}
}
