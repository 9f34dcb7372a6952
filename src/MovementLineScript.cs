/*
 * Draws a two-point Vectrosity line between pointA and pointB, registers it with
 * LineManagerMachine and pushes a brick's Rigidbody2D along that line. FindAndSetTargetPoint has
 * to run first: it picks pointA or pointB as the target from where the mouse lies relative to the
 * brick and caches a unit direction. MoveTowardTargetPoint then turns the mouse distance into a
 * capped velocity along that direction, and it returns false when there is no target.
 * StopBrickMovement snaps the brick onto a point, freezes it and clears the moving brick.
 * Activable lines fade their alpha and toggle each LinePointScript under this object.
 */
using AssemblyCSharpfirstpass;
using DarkTonic.MasterAudio;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;


public class MovementLineScript : MonoBehaviour
{
    private bool debug;

    public string sortingLayerName = "MovementLines";

	public GameObject pointA;
	public GameObject pointB;
	public Texture lineTexture;
	public Material lineMaterial;
	public Texture2D endCapTexture = null;
    public int canvasId = 0;
    public int sortingOrder = -1;
    private VectorLine myLine = null;
    private bool blockFurtherMovement;
    /// <summary>
    /// These drag fields start at Vector3.up or zero, and ResetPossibleMoveSelection and
    /// OnMouseDragEnd put them back to exactly these values.
    /// </summary>
    private Vector3 originPointBPosition = Vector3.up;
    private Vector3 mOriginMousePosition = Vector3.zero;
    private Vector3 mCurrentMousePosition = Vector3.up;
    private Vector3 mLastMousePosition = Vector3.zero;
    private Vector3 mSplinePoint = Vector3.up;
    public Vector3 mLastKnownPosition = Vector3.zero;
    public Vector2 mLastMoveDirection = Vector2.zero;
    /// <summary>
    /// Both speeds are multiplied by cameraRatioFeatures in Start, so a ratio of 0.5 gives 70.
    /// Because speed and maxSpeed start equal, any mouse offset of one unit or more hits the cap.
    /// </summary>
    private float speed = 140;
    private float maxSpeed = 140;
    private bool isMoveBoxOnLine = false;
    /// <summary>
    /// Set by SetBrick or MoveTowardTargetPoint and cleared at the end of StopBrickMovement.
    /// IsMovingBrick reports whether it is set, and ReverseTargetPoints needs it to be non-null.
    /// </summary>
    private Transform mBrickToMove = null;
    public bool isActivableLineActive = true;

    private float lastDistanceMouseClick2originClick = 0f;
    /// <summary>
    /// Unit vector from the target point to the brick's centre point, so MoveTowardTargetPoint
    /// negates it to head toward the target.
    /// </summary>
    private Vector2 mDirectionToMove = Vector2.zero;
    private Vector3 mOriginBrickPosition = Vector2.zero;

    /// <summary>
    /// Chosen by FindTargetPoint as one of pointA or pointB, with originPoint as the other end.
    /// ReverseTargetPoints swaps the two, and ResetPossibleMoveSelection clears only targetPoint.
    /// </summary>
    public GameObject targetPoint;
    public GameObject originPoint;

	/**
	 * array which holds all our line points its fixed to 2 points
	 */
    List<Vector3> linePoints;

    /**
	 * helper array which stores all line segments
	 */
    private LinePointScript[] linePointScripts;

    public LayerMask mlsLayer;

    public ELineActivatorColor eActivableLineColor;
    /// <summary>
    /// Built in Awake from eActivableLineColor and used as the base colour for both activable
    /// fades.
    /// </summary>
    private LineActivatorColor activableLineColor;
    public bool isActivableLine;

	void Awake()
	{
        // The theme's texture and material replace any values set in the inspector before Start
        // builds the line.
        lineTexture = ColorConfigScript.instance.theme.colorConfig.lineTexture;
        lineMaterial = ColorConfigScript.instance.theme.colorConfig.lineMaterial;
        activableLineColor = new LineActivatorColor(eActivableLineColor);
    }

	void Start()
	{
        speed = speed * GameStateManager.instance.cameraRatioFeatures;
        maxSpeed = maxSpeed * GameStateManager.instance.cameraRatioFeatures;

        // Includes a LinePointScript on this object itself as well as those on its descendants;
        // the activation and brick-centre checks loop over this array.
        linePointScripts = GetComponentsInChildren<LinePointScript>();

		// initialize arrays
		linePoints = new List<Vector3>(2);

		// set all line points
		linePoints.Add(pointA.transform.position - transform.localPosition);
		linePoints.Add(pointB.transform.position - transform.localPosition);

		// The id from LineManagerMachine gives the line a distinct name, which the GameObject.Find
		// by name below relies on.
		myLine = new VectorLine("MovementLine" + LineManagerMachine.GetNextLineId(), linePoints, lineTexture, LineManagerMachine.lineNormalWidth, LineType.Discrete);
		myLine.material = lineMaterial;
		myLine.textureScale = 1;
        myLine.drawTransform = transform;
        // Detect collisions between this line and other objects
		myLine.trigger = true;
        // Set the object to be selectable
		myLine.collider = true;

        LineManagerMachine.AddLine(myLine);

        SetupLineColors(myLine, LineColor.normal);

        // draw line
		myLine.Draw3D();

        // Finds the GameObject created for the line so it can be tagged and layered. If the name
        // matched nothing, l would be null and the next line would throw.
        GameObject l = GameObject.Find(myLine.name);
        l.tag = "MovementLine";
        l.layer = 9;

        originPointBPosition = pointB.transform.position;

        // Activable lines begin switched off and faded until EnableActivableLine is called.
        if (isActivableLine) {
            DisableActivableLine(eActivableLineColor);
        }
    }

	private void LateUpdate()
	{
        if (myLine != null) {
        }
	}

    /// <summary>
    /// Marks every line point inactive. For each point holding a brick, it removes possible-move
    /// lines of lineColor from the BrickLineManager on the brick, or on its parent when the brick
    /// is in a group. It then fades the line to alpha 0.1.
    /// </summary>
    public void DisableActivableLine(ELineActivatorColor lineColor) {
        for (int i = 0; i < linePointScripts.Length; i++) {
            linePointScripts[i].isActivated = false;
            if (linePointScripts[i].IsBrickOnPoint()) {
                    if (linePointScripts[i].brickOnPoint.isInGroup) {
                        linePointScripts[i].brickOnPoint.transform.parent.GetComponent<BrickLineManager>().RemoveActivablePossibleMoveLines(lineColor);
                    } else {
                        linePointScripts[i].brickOnPoint.GetComponent<BrickLineManager>().RemoveActivablePossibleMoveLines(lineColor);
                    }
            }
        }
        FadeOut();
        isActivableLineActive = false;
    }

    /// <summary>
    /// Reverses DisableActivableLine. It activates every point and regrows possible lines for a
    /// brick on a point, or for each BrickBehaviourScript under it when it is a group parent, then
    /// fades the line back to full alpha.
    /// </summary>
    public void EnableActivableLine() {
        for (int i = 0; i < linePointScripts.Length; i++) {
            linePointScripts[i].isActivated = true;
            if (linePointScripts[i].IsBrickOnPoint()) {
                if (linePointScripts[i].brickOnPoint.isGroupParentScript) {
                    BrickBehaviourScript[] eachBSscripts = linePointScripts[i].brickOnPoint.GetComponentsInChildren<BrickBehaviourScript>();
                    for (int j = 0; j < eachBSscripts.Length; j++) {
                        eachBSscripts[j].GrowPossibleLines();
                    }
                } else {
                    linePointScripts[i].brickOnPoint.GrowPossibleLines();
                }
            }
        }
        FadeIn();
        isActivableLineActive = true;
    }

    private void FadeOut() {
        if (myLine != null) {
            // Tweens carry myLine as their id, so this kill stops any fade still running before a
            // new one starts and the two do not fight over the colour.
            DOTween.Kill(myLine);
            myLine.color = activableLineColor.lineColor;
            // Resets to the activable colour first, then fades alpha from it to 0.1 over 0.5
            // seconds.
            DOTween.ToAlpha(() => myLine.color, x => myLine.color = x, 0.1f, 0.5f).SetId(myLine);
        }
    }

    public void FadeOutCompletely() {
        if (myLine != null) {
            DOTween.Kill(myLine);
            // Fades from whatever colour the line has now to alpha 0 over one second.
            DOTween.ToAlpha(() => myLine.color, x => myLine.color = x, 0f, 1f).SetId(myLine);
        }
    }

    private void FadeIn() {
        if (myLine != null) {
            var c = activableLineColor.lineColor;
            // Starts at the same 0.1 alpha FadeOut ends on, then rises to 1 over 0.5 seconds.
            c.a = 0.1f;
            myLine.color = c;
            DOTween.Kill(myLine);
            DOTween.ToAlpha(() => myLine.color, x => myLine.color = x, 1f, 0.5f).SetId(myLine);
        }
    }

    public bool IsMovingBrick() {
        if (mBrickToMove == null) {
            return false;
        } else {
            return true;
        }
    }

    public bool IsBrickCenterOnLinePointScript(Vector3 brickCenter) {
        for (int i = 0; i < linePointScripts.Length; i++) {
            // Vector3.Equals compares components exactly, unlike ==, so a centre that is off by
            // any tiny amount does not match.
            if (linePointScripts[i].transform.position.Equals(brickCenter)) {
                return true;
            }
        }
        return false;
    }

	public void SetupLineWidth(float lineWidth)
	{
        if (myLine != null) {
            myLine.SetWidth(lineWidth);
        }
    }

	public void SetupLineColors(LineColor color)
	{
        if (myLine != null) {
            SetupLineColors(myLine, color);
        }
    }

	public void SetupLineColorsTransparent(LineColor color)
	{
        if (myLine != null) {
            Color c = ColorUtil.HexToColor("#00000000");
            myLine.SetColor(c);
        }
    }

	/// <summary>
	/// Picks the LineManagerMachine colour for the state and applies it to the whole line. Black
	/// remains only if the value matches none of the cases.
	/// </summary>
	private void SetupLineColors(VectorLine line, LineColor color)
	{
        Color32 c = Color.black;
		switch (color)
		{

			case LineColor.normal:
				c = LineManagerMachine.lineColor;
				break;
		
			case LineColor.possibleMove:
                c = LineManagerMachine.possibleMoveColor;
				break;
            case LineColor.selected:
                c = LineManagerMachine.selectedColor;
                break;
        }
		line.SetColor(c);
	}

	/**
	 * mouse events to check if line was selected
	 */
	private void OnMouseDown()
	{
        if (C.D) {
            Debug.Log("OnMouseDown LINE");
        }
    }

    /// <summary>
    /// Law of cosines for the angle at c between p0 and p1, in radians; only x and
    /// y are used. Example: c at (0,0), p0 (1,0), p1 (0,1) gives a=b=1, d=√2, acos(0) = π/2.
    /// </summary>
    private float AngleFrom3PointsInRadians(Vector3 p0, Vector3 p1, Vector3 c) {
        var a = Mathf.Sqrt(Mathf.Pow((c.x - p0.x), 2) + Mathf.Pow((c.y - p0.y), 2));
        var b = Mathf.Sqrt(Mathf.Pow((c.x - p1.x), 2) + Mathf.Pow((c.y - p1.y), 2));
        var d = Mathf.Sqrt(Mathf.Pow((p1.x - p0.x), 2) + Mathf.Pow((p1.y - p0.y), 2));
        return Mathf.Acos((b * b + a * a - d * d) / (2 * b * a));
    }

    /// <summary>
    /// Reuses the cached targetPoint unless forceSearch is set or none is cached, then stores the
    /// unit direction from the target to the brick's centre point. It returns false when no target
    /// is found, and mDirectionToMove keeps its old value.
    /// </summary>
    public bool FindAndSetTargetPoint(Transform brickToMove, bool forceSearch) {
        bool foundRay = false;
        if (forceSearch || targetPoint == null) {
            targetPoint = FindTargetPoint(brickToMove);
        }
        if (targetPoint != null) {
            mDirectionToMove = (brickToMove.GetComponent<BrickBehaviourScript>().centerPointToMove.position - targetPoint.transform.position).normalized;
            foundRay = true;
        }
        return foundRay;
    }

    public GameObject FindTargetPoint(Transform brickToMove) {

        // Captured only once per drag, since the reset methods set it back to zero.
        if (mOriginMousePosition == Vector3.zero) {
            mOriginMousePosition = Input.mousePosition;
        }

        // Unit direction of pointA minus pointB after TransformDirection; a positive dot product
        // with it means a direction toward pointA's side.
        Vector2 lineDirection = transform.TransformDirection(pointA.transform.position - pointB.transform.position);
        lineDirection = lineDirection.normalized;

        Vector3 dirBrock2MousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - brickToMove.GetComponent<BrickBehaviourScript>().centerPointToMove.position;

        // Each dot product is a cosine rounded to one decimal. Directions almost perpendicular to
        // the line, with a cosine under 0.05 in size, round to 0 and count as neither side.
        float angleBrick2MousePos = Mathf.Round(Vector2.Dot(lineDirection, ((Vector2)dirBrock2MousePos).normalized) * 10) / 10;

        Vector3 dirBrick2PointA = pointA.transform.position - brickToMove.GetComponent<BrickBehaviourScript>().centerPointToMove.position;

        float angleBrick2PointA = Mathf.Round(Vector2.Dot(lineDirection, dirBrick2PointA.normalized) * 10) / 10;

        Vector3 dirBrick2PointB = pointB.transform.position - brickToMove.GetComponent<BrickBehaviourScript>().centerPointToMove.position;
        float angleBrick2PointB = Mathf.Round(Vector2.Dot(lineDirection, dirBrick2PointB.normalized) * 10) / 10;

        bool isTargetFound = false;
        // The target is the endpoint on the same side of the brick as the mouse; pointA is tested
        // first and wins when both qualify. Example: with A at (10,0), B at (0,0), the brick
        // centre at (5,0) and the mouse at (8,2), the dots are 1 for A, -1 for B and 0.8 for the
        // mouse, so pointA becomes the target and pointB the origin.
        if ((angleBrick2MousePos > 0f && angleBrick2PointA > 0) || (angleBrick2MousePos < 0f && angleBrick2PointA < 0)) {
            targetPoint = pointA;
            originPoint = pointB;
            isTargetFound = true;
        } else if ((angleBrick2MousePos < 0 && angleBrick2PointB < 0) || (angleBrick2MousePos > 0 && angleBrick2PointB > 0)) {
            targetPoint = pointB;
            originPoint = pointA;
            isTargetFound = true;
        }

        // When both endpoints lie on one side of the brick and nothing matched, both points are
        // cleared. Any other unmatched search leaves targetPoint and originPoint as they were and
        // returns that earlier value.
        if (angleBrick2PointA > 0 && angleBrick2PointB > 0 || angleBrick2PointA < 0 && angleBrick2PointB < 0) {
            if (!isTargetFound) {
                targetPoint = null;
                originPoint = null;
            }
        }
            
        return targetPoint;
    }

    /// <summary>
    /// Needs mBrickToMove set by an earlier move. Making the body non-kinematic lets
    /// MoveTowardTargetPoint apply a velocity again after StopBrickMovement froze it, and the
    /// reverse flag sends the brick back at a third of the last forward velocity.
    /// </summary>
    public void ReverseTargetPoints() {
        var tmpTargetPoint = targetPoint;
        targetPoint = originPoint;
        originPoint = tmpTargetPoint;
        mBrickToMove.GetComponent<Rigidbody2D>().isKinematic = false;
        MoveTowardTargetPoint(mBrickToMove, mMmousePositionOnMouseUp, true);
    }

	/**
	 * =========================================================================
	 * INNER CLASSES
	 * =========================================================================
	 */

	public enum LineColor
	{
		normal,
		possibleMove,
        selected
    }

    /*************************Helpers**************************/

    public static Vector2 RoundVectorToOneDecimal(Vector2 inVector) {
        // Returns a Vector2, so the z of a Vector3 argument is dropped; callers restore z
        // themselves.
        Vector2 outVector = Vector2.zero;
        outVector.x = RoundToOneDecimal(inVector.x);
        outVector.y = RoundToOneDecimal(inVector.y);
        return outVector;
    }

    public static float RoundToOneDecimal(float inFloat) {
        // Scales by ten, rounds with Mathf.Round and scales back: 2.34 becomes 23.4, then 23, then
        // 2.3.
        return Mathf.Round(inFloat * 10) / 10;
    }
    /*************************END - Helpers**************************/

    public void SetBrick(Transform brick)
    {
        // Null is ignored, so this cannot clear the moving brick; only StopBrickMovement does
        // that.
        if (brick != null) {
            mBrickToMove = brick;
        }
    }

    private Vector3 newVelocity;

    public Vector3 GetNewVelocity() {
        return newVelocity;
    }

    /// <summary>
    /// Last forward velocity, kept so a reverse move can send the brick back along it.
    /// </summary>
    private Vector3 mOldVelocity = Vector2.zero;
    private Vector3 mMmousePositionOnMouseUp = Vector2.zero;

    public bool MoveTowardTargetPoint(Transform brickToMove, Vector3 mousePositionOnMouseUp, bool isReverseMove) {
        // Saved for ReverseTargetPoints, which replays the move with the same mouse position.
        mMmousePositionOnMouseUp = mousePositionOnMouseUp;

        mBrickToMove = brickToMove;
        mOriginBrickPosition = mBrickToMove.position;

        bool returnValue = false;

        // The brick and its start position are recorded even when no target exists and false is
        // returned.
        if (targetPoint == null) {
            return false;
        }

        var hitDistance = 0f;
        Ray ray = Camera.main.ScreenPointToRay(mousePositionOnMouseUp);
        // Distance along the camera ray to a 2D hit with a rigidbody. With no such hit it stays 0,
        // and the ray origin is used as the mouse point.
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
        if (hit.rigidbody) {
            hitDistance = hit.distance;
        }

        // Only the length of this vector is used; the direction comes from mDirectionToMove.
        Vector3 velocityToMouse = (ray.GetPoint(hitDistance) - brickToMove.GetComponent<BrickBehaviourScript>().centerPointToMove.position) * speed;

        brickToMove.GetComponent<Rigidbody2D>().angularDrag = 0f;
        brickToMove.GetComponent<Rigidbody2D>().angularVelocity = 0f;

        velocityToMouse.z = 0f;

        // Caps the length at maxSpeed. An offset of 0.5 at speed 140 gives 70 and is kept, while
        // an offset of 2 gives 280 and is scaled down to 140.
        if (velocityToMouse.magnitude > maxSpeed) {
            velocityToMouse *= maxSpeed / velocityToMouse.magnitude;
        }

        var DistanceToReach = velocityToMouse.magnitude;

        newVelocity = -mDirectionToMove * DistanceToReach;

        
        // A reverse move ignores the mouse and flips a third of the last forward velocity, so
        // (140,0) becomes about (-46.7,0). Only forward moves update mOldVelocity.
        if (isReverseMove) {
            newVelocity = -mOldVelocity;
            newVelocity = newVelocity / 3;
        } else {
            mOldVelocity = newVelocity;
        }
        
        // Kinematic bodies are not driven by velocity, so the velocity is applied and true
        // returned only for a dynamic body. newVelocity is stored either way.
        if (!brickToMove.GetComponent<Rigidbody2D>().isKinematic) {
            brickToMove.GetComponent<Rigidbody2D>().velocity = newVelocity;
            returnValue = true;
        }

        return returnValue;
    }

    /// <summary>
    /// Always returns true after stopping the brick at the given point.
    /// </summary>
    public bool HandleBrickStopAtMiddleTargetPoint(Transform middleTargetPoint, Transform brickToMove) {
        StopBrickMovement(middleTargetPoint, brickToMove);

        return true;
    }

    public void StopBrickMovement(Transform targetPointToStop, Transform brickToMove) {
        if (brickToMove != null) {
            // Zeroing the velocity and making the body kinematic keep physics from moving the
            // brick once it is snapped.
            brickToMove.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            brickToMove.GetComponent<Rigidbody2D>().isKinematic = true;

            // A null stop point falls back to the current targetPoint, which must then be set.
            if (targetPointToStop == null) {
                targetPointToStop = targetPoint.transform;
            }

            var brickScript = brickToMove.GetComponent<BrickBehaviourScript>();
            if (brickScript.IsGroupParentScript()) {

                Vector3 targetPosition = brickScript.centerPointToMove.position;

                // Offset from the brick's pivot to its centre point. Subtracting it from the stop
                // point places the pivot so the centre lands on the point. Example: stop
                // (4.02,1.98) with offset (0.5,0.5) gives (3.52,1.48), rounded to (3.5,1.5).
                Vector3 diffTargetPivot = targetPosition - brickScript.transform.position;
                
                float originZ = brickToMove.position.z;

                brickToMove.position = RoundVectorToOneDecimal(targetPointToStop.position - diffTargetPivot);
                Vector3 tmpBrickPosition = brickToMove.position;

                // The rounding returns a Vector2, so the original z is put back here.
                tmpBrickPosition.z = originZ;
                brickToMove.position = tmpBrickPosition;

                // A brick that ends on a target gets the on-target colour and sound; any other
                // brick gets its original colour and the stop sound.
                if (BrickBehaviourScript.IsBrickOnTarget(brickToMove.GetComponent<BrickBehaviourScript>())) {
                    brickToMove.GetComponent<BrickBehaviourScript>().SetBrickColorToOnTarget();
                    MasterAudio.PlaySound(AudioConfig.CLIP_BRICK_ON_TARGET);
                } else {
                    brickToMove.GetComponent<BrickBehaviourScript>().SetBrickColorToOriginal();
                    MasterAudio.PlaySound(AudioConfig.CLIP_BRICK_STOP);
                }
            } else {
                Vector3 targetPosition = brickScript.centerPointToMove.position;

                Vector3 diffTargetPivot = targetPosition - brickScript.transform.position;

                float originZ = brickToMove.position.z;

                brickToMove.position = RoundVectorToOneDecimal(targetPointToStop.position - diffTargetPivot);
                Vector3 tmpBrickPosition = brickToMove.position;

                tmpBrickPosition.z = originZ;
                brickToMove.position = tmpBrickPosition;

                if (BrickBehaviourScript.IsBrickOnTarget(brickToMove.GetComponent<BrickBehaviourScript>())) {
                    brickToMove.GetComponent<BrickBehaviourScript>().SetBrickColorToOnTarget();
                    MasterAudio.PlaySound(AudioConfig.CLIP_BRICK_ON_TARGET);
                } else {
                    brickToMove.GetComponent<BrickBehaviourScript>().SetBrickColorToOriginal();
                    MasterAudio.PlaySound(AudioConfig.CLIP_BRICK_STOP);
                }
            }
        }

        // Cleared even when brickToMove is null, which makes IsMovingBrick return false.
        mBrickToMove = null;
    }

    /// <summary>
    /// Valid only after Start has created myLine.
    /// </summary>
    public string GetMyLineName() {
        return myLine.name;
    }

    /// <summary>
    /// Returns the drag fields to their starting values and also clears targetPoint, so the next
    /// FindAndSetTargetPoint searches afresh.
    /// </summary>
    public void ResetPossibleMoveSelection() {
        
        isMoveBoxOnLine = false;
        mLastKnownPosition = Vector3.zero;
        blockFurtherMovement = false;
        originPointBPosition = Vector3.up;
        mOriginMousePosition = Vector3.zero;
        mCurrentMousePosition = Vector3.up;
        mLastMousePosition = Vector3.zero;
        targetPoint = null;
        mSplinePoint = Vector3.up;
        mLastMoveDirection = Vector2.zero;
        lastDistanceMouseClick2originClick = 0;

    }

    /// <summary>
    /// Same reset as ResetPossibleMoveSelection, except that targetPoint is kept, so a later
    /// FindAndSetTargetPoint without forceSearch reuses it.
    /// </summary>
    public void OnMouseDragEnd() {
        isMoveBoxOnLine = false;
        mLastKnownPosition = Vector3.zero;
        blockFurtherMovement = false;
        originPointBPosition = Vector3.up;
        mOriginMousePosition = Vector3.zero;
        mCurrentMousePosition = Vector3.up;
        mLastMousePosition = Vector3.zero;
        mSplinePoint = Vector3.up;
        mLastMoveDirection = Vector2.zero;
        lastDistanceMouseClick2originClick = 0;

    }
}
