/*
 * Draws a welded Vectrosity line through the local positions of the child transforms and tints
 * each segment, hiding the segments where bricks have joined this line. Join points report
 * contacts through RemoveJoinPointOnCollision and AddJoinPointAfterCollision. Both store pairs of
 * brick instance id and rounded point in linePointRemoved, keep the contacting brick ids in
 * attachedBrickIdsList, and start one coroutine. After the next fixed update, that coroutine
 * rebuilds disabledSegmentsList and starts a fade. Once the line exists, LateUpdate advances
 * whichever fade state is set, rebuilds segment colors through SetupLineColors and redraws the
 * line every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Vectrosity;
using DarkTonic.MasterAudio;
using AssemblyCSharpfirstpass;


public class JoinLineScript : MonoBehaviour
{

	private bool debug;

	private List<Transform> points;
	
	public string hexLineColor1;
	
	public Texture2D lineTexture;
	public Material lineMaterial;
	
	private float lineWidth = 4f;

	public int canvasId = 1;
	
	public string sortingLayerName = "Bricks";

	public int sortingOrder = 2;
	private List<Vector3> linePoints = new List<Vector3>();
	/// <summary>
	/// Each pair holds a touching brick's instance id and the rounded local position of this line's
	/// point that it covers; a pair equal to a stored one is not added again.
	/// </summary>
	private List<KeyValuePair<int, Vector3>> linePointRemoved = new List<KeyValuePair<int, Vector3>>();
	
	public EJoinLineColor eJoinLineColors;
	public JoinLineColor joinLineColor;
	
	private VectorLine myLine;
	
	/// <summary>
	/// Instance ids of bricks touching this line; a brick leaves this set only when a check runs
	/// for it after a trigger exit, or when no removed points remain.
	/// </summary>
	private HashSet<int> attachedBrickIdsList = new HashSet<int>();
	/// <summary>
	/// Indices of hidden segments, where segment i runs from linePoints[i] to linePoints[i + 1].
	/// </summary>
	private List<int> disabledSegmentsList = new List<int>();
	/// <summary>
	/// Hidden-segment count from the last check; the next check compares against it to decide
	/// whether to play the join sound and shake.
	/// </summary>
	private int disabledSegmentsListCount;

	
	/// <summary>
	/// Set by ReorderLine so that Start reverses the line once myLine exists.
	/// </summary>
	private bool reorderLine;
	
	private int fadeStatus = NORMAL;
	private static int NORMAL = 0;
	private static int FADE_OUT = 1;
	private static int FADE_IN = 2;
	private static int FADE_OUT_DISABLED = 3;
	private static int FADE_IN_DISABLED = 4;
	
	/// <summary>
	/// Color of hidden segments; it starts as a copy of the line color, and afterwards only its
	/// alpha changes.
	/// </summary>
	private Color transparent;
	
	private float fadeTimeCumulated = 0f;
	
	/// <summary>
	/// Keeps a second CheckJoinLineCollision from starting while one is still waiting.
	/// </summary>
	private bool isJoinLineCollisionCheck = false;
	
	private void Awake() {
		// Width, texture and material come from shared configuration, so the values of these
		// serialized fields are overwritten here.
		lineWidth = LineConfig.joinLineWidth * GameStateManager.instance.cameraRatioLines;
		lineTexture = ColorConfigScript.instance.theme.colorConfig.joinLineTexture;
		lineMaterial = ColorConfigScript.instance.theme.colorConfig.joinLineMaterial;
		joinLineColor = new JoinLineColor(eJoinLineColors);
		transparent = joinLineColor.lineColor;
	}

	// Use this for initialization
	void Start ()
	{
		// Points follow child order, so segment indices follow that order as well.
		for(int i = 0; i < this.transform.childCount; i++) {
			linePoints.Add(this.transform.GetChild(i).localPosition);
		}

		myLine = new VectorLine("JoinLine", linePoints, lineTexture, lineWidth, LineType.Continuous);
		myLine.textureScale = 3f;
		myLine.drawTransform = this.transform;
		myLine.joins = Joins.Weld;

		// A ReorderLine call made before Start only sets the flag; the reversal happens here, once
		// myLine exists.
		if(reorderLine) {
			this.ReverseLine();
			reorderLine = false;
		}
		SetupLineColors(myLine, 1f );
		
		myLine.material = lineMaterial;
		
		myLine.Draw3D();

		// The sorting layer and order are set on the MeshRenderer of the line's rectTransform
		// object.
		MeshRenderer meshRenderer = myLine.rectTransform.GetComponent<MeshRenderer>();
		meshRenderer.sortingOrder = sortingOrder;
		meshRenderer.sortingLayerName = sortingLayerName;
	}

	/// <summary>
	/// Reverses myLine.points3 and recomputes segment colors; it needs myLine, so it must run after
	/// Start.
	/// </summary>
	public void ReverseLine() {
		myLine.points3.Reverse();
		SetupLineColors(myLine, 1f );
	}
	
	public void ReorderLine() {
		reorderLine = true;
	}
	
	public void DestroyLine() {
		// The ref argument lets Vectrosity clear myLine, after which LateUpdate returns early.
		VectorLine.Destroy(ref myLine);
		if (C.D) Debug.Log ("pppPPPPPPPPPPPPPPPPP DESTROY LINE " + this.transform.name);

	}
	
	private void SetupLineColors(VectorLine line, float alpha) {
		SetupLineColors(line, alpha, false);
	}
	
	/// <summary>
	/// Builds one color per segment: hidden segments get the transparent color and the rest get the
	/// line color. With fadeDisabled, the alpha goes to the hidden color and visible segments keep
	/// the line color's own alpha. Without it, the alpha goes to visible segments and hidden ones
	/// keep transparent's current alpha.
	/// </summary>
	private void SetupLineColors(VectorLine line, float alpha, bool fadeDisabled) {

		
		// The list capacity below would be -1 for an empty point list, and that would throw.
		if(linePoints.Count < 1) {
			return;
		}
		
		List<Color32> lineColors = new List<Color32>(linePoints.Count - 1);
		
		Color usedColor = joinLineColor.lineColor;
		
		
		if(fadeDisabled) {
			transparent.a = alpha;
		} else {
			usedColor.a = alpha;
		}
		
		for(int i = 0; i < linePoints.Count - 1; i++) {
			if(disabledSegmentsList.Contains(i) && disabledSegmentsList.IndexOf(i) >= 0) {
				if (C.D) Debug.Log ("QQQQQQQQQQQQQQQQQQ JOINING LINE DISABLE JOIN LINE COLOR SEGMENT: " + i + " brick: " + this.transform.parent.name);
				// Both ends of the Lerp are equal, so every segment of one kind gets the same
				// color whatever i is.
				lineColors.Add(Color.Lerp(transparent, transparent, i / (linePoints.Count - 1f)));
			} else {
				if (C.D) Debug.Log ("QQQQQQQQQQQQQQQQQQ JOINING LINE ENABLE JOIN LINE COLOR SEGMENT: " + i + " brick: " + this.transform.parent.name);
				lineColors.Add(Color.Lerp(usedColor,usedColor,i / (linePoints.Count - 1f)));
			}
			
		}
		line.SetColors(lineColors);
	}
	
	public void SetLineAlpha(float alpha) {
		SetupLineColors(myLine, alpha);
	}
	
	public void FadeDisabledLineOut() {
		fadeTimeCumulated = 0;
		fadeStatus = FADE_OUT_DISABLED;
	}

	public void FadeDisabledLineIn() {
		fadeTimeCumulated = 0;
		fadeStatus = FADE_IN_DISABLED;
	}
	
	/// <summary>
	/// A null argument keeps the current list. The fade starts only when some segment is hidden,
	/// and hidden segments go fully transparent at once.
	/// </summary>
	public void FadeLineOut(List<int> disabledSegmentsListNew) {
		if(disabledSegmentsListNew != null) {
			this.disabledSegmentsList = disabledSegmentsListNew;
		}
		if(disabledSegmentsList.Count > 0) {
			transparent.a = 0f;
			fadeTimeCumulated = 0f;
			fadeStatus = FADE_OUT;
		}
	}
	
	public void FadeLineIn(List<int> disabledSegmentsListNew ) {
		if(disabledSegmentsListNew != null) {
			this.disabledSegmentsList = disabledSegmentsListNew;
		}
		fadeTimeCumulated = 0f;
		fadeStatus = FADE_IN;
	}
	
	/// <summary>
	/// At most one fade state is active. Each adds the frame time and applies an eased alpha.
	/// Fade-outs stop at alpha 0.1 or below and snap to 0; fade-ins stop at 0.95 or above and snap
	/// to 1, then return to NORMAL.
	/// </summary>
	private void LateUpdate() {

		if(myLine == null) {
			return;
		}

		if(fadeStatus == FADE_OUT) {
			fadeTimeCumulated += Time.deltaTime;
			float alpha = Easing.easeOutQuad(1f, 0f, fadeTimeCumulated);
			
			if(alpha > .1f) {
				SetupLineColors(myLine, alpha);
			} else {

				SetupLineColors(myLine, 0f);
				fadeStatus = NORMAL;
			}
		}
		
		
		if(fadeStatus == FADE_IN) {

			fadeTimeCumulated += Time.deltaTime;
			float alpha = Easing.easeOutQuad(0f, 1f, fadeTimeCumulated);
			
			if(alpha < .95f) {
				SetupLineColors(myLine, alpha);
			} else {

				SetupLineColors(myLine, 1f);
				fadeStatus = NORMAL;
			}
		}


		if(fadeStatus == FADE_OUT_DISABLED) {

			fadeTimeCumulated += Time.deltaTime;
			// Hidden segments that are already nearly invisible skip the eased curve and snap to
			// 0.
			if(transparent.a > .1f) {

				
				float alpha = Easing.easeOutQuad(1f, 0f, fadeTimeCumulated);
				
				if(alpha > .1f) {
					SetupLineColors(myLine, alpha, true);
				} else {
					
					SetupLineColors(myLine, 0f, true);
					fadeStatus = NORMAL;
				}
			} else {
				
				SetupLineColors(myLine, 0f, true);
				fadeStatus = NORMAL;
				fadeTimeCumulated = 0;
			}
		}
		
		
		if(fadeStatus == FADE_IN_DISABLED) {
			
			fadeTimeCumulated += Time.deltaTime;
			// Likewise, hidden segments that are already nearly opaque snap straight to 1.
			if(transparent.a < .95f) {

				float alpha = Easing.easeOutQuad(0f, 1f, fadeTimeCumulated);
				
				if(alpha < .95f) {
					SetupLineColors(myLine, alpha, true );
				} else {
					
					SetupLineColors(myLine, 1f, true );
					fadeStatus = NORMAL;
				}
			} else {
				
				SetupLineColors(myLine, 1f, true);
				fadeStatus = NORMAL;
			}
			
		}	
		
		// Redrawn every frame, so color changes show up whether or not a fade is running.
		myLine.Draw3D();
	}
	
	public void RemoveJoinPointOnCollision(int brickId, Vector3 joinPoint) {
		
		// Rounded the same way lookups round the line points, so equal positions compare equal.
		joinPoint = MovementLineScript.RoundVectorToOneDecimal(joinPoint);
		
		KeyValuePair<int, Vector3> keyValuePair = new  KeyValuePair<int, Vector3>(brickId, joinPoint);
		// A contact reported with this line's own brick id is not stored as a removed point, but
		// the id still enters attachedBrickIdsList.
		if (!linePointRemoved.Contains(keyValuePair) && !brickId.Equals( this.transform.parent.gameObject.GetInstanceID())) {
			linePointRemoved.Add (keyValuePair);
		}
		
		attachedBrickIdsList.Add(brickId);
		
		StartJoinLineCollisionCheck(brickId, false);
		
	}
	
	/// <summary>
	/// Removes only pairs whose brick is the leaving brick and whose point equals the rounded
	/// joinPoint, and only while that brick is still attached. The hidden segments are then cleared
	/// so the check rebuilds them from the pairs that remain.
	/// </summary>
	public void AddJoinPointAfterCollision(int deattachingBrickId, Vector3 joinPoint) {
		joinPoint = MovementLineScript.RoundVectorToOneDecimal(joinPoint);

		List<KeyValuePair<int, Vector3>> keyValuePairRemoveMarkedList = new List<KeyValuePair<int, Vector3>>();
		foreach(int brickId in attachedBrickIdsList) {
			
			for(int i= 0; i < linePointRemoved.Count; i++) {
				if(linePointRemoved[i].Key.Equals(brickId)) {
					
					if(linePointRemoved[i].Value.Equals(joinPoint) && brickId.Equals(deattachingBrickId)) {
						keyValuePairRemoveMarkedList.Add(new KeyValuePair<int, Vector3>(brickId, linePointRemoved[i].Value));

					}
				}
			}


		}

		foreach(KeyValuePair<int, Vector3> keyValuePair in keyValuePairRemoveMarkedList) {
			linePointRemoved.Remove(keyValuePair);
		}

		disabledSegmentsList.Clear();

		StartJoinLineCollisionCheck(deattachingBrickId, true);
		
	}
	
	/// <summary>
	/// Calls made while a check is pending are dropped, so the pending check uses the first
	/// caller's brick id and triggerExit.
	/// </summary>
	public void StartJoinLineCollisionCheck(int collidingBrickId, bool triggerExit ) {
		if(!isJoinLineCollisionCheck) {
			isJoinLineCollisionCheck = true;
			StartCoroutine (CheckJoinLineCollision (collidingBrickId, triggerExit));
		}
		
	}
	
	// wait one cycle to check after all collision calls to StartJoinLineCollisionCheck are called
	IEnumerator CheckJoinLineCollision(int collidingBrickId, bool triggerExit) {

		yield return new WaitForFixedUpdate();

		// Kept from before the recount so that a change in the hidden-segment count can be
		// detected.
		int oldDisabledSegmentsListCount = this.disabledSegmentsListCount;
		
		// Cleared after the wait so that contacts from the next physics step can start a new
		// check.
		isJoinLineCollisionCheck = false;

		
		
		// With no removed points left, every segment is shown again and the brick is dropped.
		if(linePointRemoved.Count == 0) {
			
			disabledSegmentsList.Clear();
			disabledSegmentsListCount = 0;
			attachedBrickIdsList.Remove(collidingBrickId);
			FadeDisabledLineIn();
			
			
		} else {
			int counter = 0;
			bool wasLastPointOnJoinLine;

			// For each attached brick, a segment is hidden when both of its end points are stored
			// for that brick. Example: points 1 and 2 stored for brick 7 reach counter 2 with the
			// previous point matched, so segment 1 is hidden. Indices are only added here, never
			// removed.
			foreach(int brickId in attachedBrickIdsList) {
				counter = 0;
				wasLastPointOnJoinLine = false;
				
				foreach(Vector2 lp in linePoints) {
					
					Vector3 roundedPoint = lp;
					
					roundedPoint = MovementLineScript.RoundVectorToOneDecimal(roundedPoint);
					
					KeyValuePair<int,Vector3> keyValuePairLookup = new  KeyValuePair<int, Vector3>(brickId, roundedPoint);
					if (linePointRemoved.Contains ( keyValuePairLookup  )) {
						
						if(wasLastPointOnJoinLine && !disabledSegmentsList.Contains(counter -1)) {
							disabledSegmentsList.Add(counter - 1);
						}

						wasLastPointOnJoinLine = true;
					} else {
						
						wasLastPointOnJoinLine = false;
					}
					
					counter++;
				}
			}

			
			// The leaving brick is removed only after the scan, so any pairs it still has count
			// this time.
			if (triggerExit) { // remove brick from attached list
				attachedBrickIdsList.Remove(collidingBrickId);
			}
			
			FadeDisabledLineOut();
		
			disabledSegmentsListCount = disabledSegmentsList.Count;

			// The sound, the shake and the full-connection call happen only when the count
			// changed, so repeated checks with the same result stay silent.
			if(disabledSegmentsListCount != oldDisabledSegmentsListCount)
			{
				MasterAudio.PlaySound(AudioConfig.CLIP_JOINLINE);
				CameraShakeScript.instance.StartJoinShake();
				
				if (IsFullyConnected ()) 
				{
					transform.parent.GetComponentInChildren<BrickCenterScript>().DisableAfterFullConnection();
				}
				
			}
			
			
		}
		
	}
	
	
	public bool ContainsPoint (Vector3 pointToCheck) {
		
		pointToCheck = MovementLineScript.RoundVectorToOneDecimal(pointToCheck);

		// Both sides are rounded before comparing, so positions that round alike count as
		// contained.
		return linePoints.Exists(point => pointToCheck.Equals((Vector3)MovementLineScript.RoundVectorToOneDecimal(point)));
	}
	
	public bool isBrickInBrickGroup(int brickId) {
		return this.attachedBrickIdsList.Contains(brickId);
	}
	
	
	/// <summary>
	/// Assigns the very collection objects of jlsOrg, so both scripts share and change one set of
	/// collections from then on.
	/// </summary>
	public void CopyJoinLineScriptSegmentsInfo(JoinLineScript jlsOrg) {
		SetAttachedBrickIdsList (jlsOrg.GetAttachedBrickIdsList ());
		SetDisabledSegmentsList (jlsOrg.GetDisabledSegmentsList ());
		SetLinePointRemoved (jlsOrg.GetLinePointRemoved ());
	}
	
	public HashSet<int> GetAttachedBrickIdsList() {
		return this.attachedBrickIdsList;
	}

	/// <summary>
	/// True when every segment is hidden; for example, 4 points give 3 segments and need 3 hidden
	/// indices. It uses the count saved by the last check.
	/// </summary>
	public bool  IsFullyConnected() {
		return disabledSegmentsListCount == this.linePoints.Count - 1;
	}
	
	public void SetAttachedBrickIdsList(HashSet<int> value) {
		attachedBrickIdsList = value;
	}

	
	public List<int> GetDisabledSegmentsList() {
		return disabledSegmentsList;
	}
	
	public void SetDisabledSegmentsList(List<int> value) {
		disabledSegmentsList = value;
	}
	
	public List<KeyValuePair<int, Vector3>> GetLinePointRemoved() {
		return linePointRemoved;
	}
	
	public void SetLinePointRemoved(List<KeyValuePair<int, Vector3>> value) {
		linePointRemoved = value;
	}
}
