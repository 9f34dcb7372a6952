using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharpfirstpass;

/// <summary>
/// Owns a brick's possible move lines (AnimatedPossibleLineScript components on the brick): from
/// its center to both ends of every active movement line through the center. They grow at rest
/// and pulse while the brick is selected; activable lines take their activator colour.
/// </summary>
public class BrickLineManager : MonoBehaviour {

	public Texture selectedLineHighlightTexture;
	public float selectedLineWidth = LineConfig.selectedLineWidth;

	/// <summary>
	/// World units: a center this close to a line or a line end counts as on it.
	/// </summary>
	private static float onLineTolerance = 0.05f;

	private BrickBehaviourScript brickBehaviourScript;
	private List<AnimatedPossibleLineScript> possibleMoveLines = new List<AnimatedPossibleLineScript>();

	private void Awake () {
		brickBehaviourScript = GetComponent<BrickBehaviourScript>();
	}

	/// <summary>
	/// The switched-on movement lines (children of LineManagerMachine) passing through the center.
	/// </summary>
	public List<MovementLineScript> GetMovementLinesThroughCenter() {
		List<MovementLineScript> linesThroughCenter = new List<MovementLineScript>();
		Transform center = brickBehaviourScript.centerPointToMove;
		MovementLineScript[] movementLines = LineManagerMachine.instance.GetComponentsInChildren<MovementLineScript>();
		for (int i = 0; i < movementLines.Length; i++) {
			if (IsLineOnAt(movementLines[i], center.position) && DistanceToSegment(center.position, movementLines[i].pointA.transform.position, movementLines[i].pointB.transform.position) < onLineTolerance) {
				linesThroughCenter.Add(movementLines[i]);
			}
		}
		return linesThroughCenter;
	}

	/// <summary>
	/// EnableActivableLine grows the moves of the bricks on its points before it sets
	/// isActivableLineActive, so the line's point under the center tells first.
	/// </summary>
	private static bool IsLineOnAt(MovementLineScript movementLine, Vector3 position) {
		LinePointScript[] linePoints = movementLine.GetComponentsInChildren<LinePointScript>();
		for (int i = 0; i < linePoints.Length; i++) {
			if (Vector2.Distance(linePoints[i].transform.position, position) < onLineTolerance) {
				return linePoints[i].isActivated;
			}
		}
		return movementLine.isActivableLineActive;
	}

	public void GrowPossibleMoveLines() {
		CreatePossibleMoveLines(false);
	}

	public void PulsePossibleMoveLines() {
		CreatePossibleMoveLines(true);
	}

	private void CreatePossibleMoveLines(bool isPulse) {
		RemoveAllPossibleMoveLines();
		if (brickBehaviourScript.centerPointToMove == null) {
			return;
		}
		List<MovementLineScript> movementLines = GetMovementLinesThroughCenter();
		Vector3 center = brickBehaviourScript.centerPointToMove.position;
		for (int i = 0; i < movementLines.Count; i++) {
			Vector3[] lineEnds = { movementLines[i].pointA.transform.position, movementLines[i].pointB.transform.position };
			for (int j = 0; j < lineEnds.Length; j++) {
				if (Vector2.Distance(center, lineEnds[j]) > onLineTolerance) {
					CreatePossibleMoveLine(movementLines[i], center, lineEnds[j], isPulse);
				}
			}
		}
	}

	private void CreatePossibleMoveLine(MovementLineScript movementLine, Vector3 start, Vector3 end, bool isPulse) {
		AnimatedPossibleLineScript possibleMoveLine = gameObject.AddComponent<AnimatedPossibleLineScript>();
		float cameraRatio = GameStateManager.instance.cameraRatioLines;
		if (isPulse) {
			Color color = ColorConfigScript.instance.theme.colorConfig.linePossibleMove;
			if (movementLine.isActivableLine) {
				possibleMoveLine.CreateLinePulse(start, end, selectedLineHighlightTexture, color, color, selectedLineWidth * cameraRatio, movementLine, movementLine.eActivableLineColor);
			} else {
				possibleMoveLine.CreateLinePulse(start, end, selectedLineHighlightTexture, color, color, selectedLineWidth * cameraRatio, movementLine);
			}
		} else {
			Color color = ColorConfigScript.instance.theme.colorConfig.linePossibleMoveGrow;
			if (movementLine.isActivableLine) {
				possibleMoveLine.CreateLineGrow(start, end, selectedLineHighlightTexture, color, color, LineConfig.lineGrowWidthThin * cameraRatio, movementLine, movementLine.eActivableLineColor);
			} else {
				possibleMoveLine.CreateLineGrow(start, end, selectedLineHighlightTexture, color, color, LineConfig.lineGrowWidthThin * cameraRatio, movementLine);
			}
		}
		possibleMoveLines.Add(possibleMoveLine);
	}

	public void RemoveAllPossibleMoveLines() {
		for (int i = 0; i < possibleMoveLines.Count; i++) {
			if (possibleMoveLines[i] != null) {
				possibleMoveLines[i].DestroyLine();
			}
		}
		possibleMoveLines.Clear();
	}

	/// <summary>
	/// Removes the lines that run along switched-off lines of this activator colour.
	/// </summary>
	public void RemoveActivablePossibleMoveLines(ELineActivatorColor lineActivatorColor) {
		for (int i = possibleMoveLines.Count - 1; i >= 0; i--) {
			if (possibleMoveLines[i] == null) {
				possibleMoveLines.RemoveAt(i);
			} else if (possibleMoveLines[i].IsLineActivable() && possibleMoveLines[i].eLineActivatorColor == lineActivatorColor) {
				possibleMoveLines[i].DestroyLine();
				possibleMoveLines.RemoveAt(i);
			}
		}
	}

	private static float DistanceToSegment(Vector2 point, Vector2 segmentStart, Vector2 segmentEnd) {
		Vector2 segment = segmentEnd - segmentStart;
		float lengthSquared = Vector2.Dot(segment, segment);
		if (lengthSquared == 0f) {
			return Vector2.Distance(point, segmentStart);
		}
		float t = Mathf.Clamp01(Vector2.Dot(point - segmentStart, segment) / lengthSquared);
		return Vector2.Distance(point, segmentStart + segment * t);
	}
}
