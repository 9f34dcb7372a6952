/*
 * Builds one Vectrosity line between two world points and animates it each frame in the mode held
 * by lineType. Pulse slides a short drawn window along a pre-sampled line. Grow appends
 * interpolated points until the end point is reached. Fade out reapplies color1 with falling
 * alpha, and shrink drops the last point each frame. A CreateLineGrow or CreateLinePulse call must
 * come first: it stores the endpoints and colors, registers the line with LineManagerMachine and
 * sets drawLine. LateUpdate then runs the active mode and redraws. DestroyLine ends it all, either
 * directly, when fade or shrink finishes, or one second after MarkToDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;
using DG.Tweening;
using AssemblyCSharpfirstpass;

public class AnimatedPossibleLineScript : MonoBehaviour
{
    public static string TAG = "AnimatedPossibleLine";

    public static int canvasIdPulse = 3;
    public static int canvasIdGrow = 4;
    public static int sortingOrderPulse = 4;
    public static int sortingOrderGrow = 3;

    public static string sortingLayerNamePulse = "PulseLine";
    public static string sortingLayerNameDefault = "Default";

    private VectorLine myAnimatedLine;
    /// <summary>
    /// Fraction of the way from start to end reached by grow mode; when it reaches 1 it is reset to
    /// 0 for the next grow.
    /// </summary>
    private float growPercent = 0;
    /// <summary>
    /// Length of the pulse window in point indices. startIndex begins at minus this value, so the
    /// window starts wholly before the first point and slides in.
    /// </summary>
    public int visibleLineSegments = 6;
    /// <summary>
    /// Point indices advanced per second. At 35 and 60 frames per second the window moves about
    /// 0.58 indices per frame.
    /// </summary>
    public float pulseSpeed = 35f;
    public float growSpeed = 3;
    public float fadeOutSpeed = 5f;
    /// <summary>
    /// The value 1 marks a fade that has not started yet. LateUpdate then takes the starting alpha
    /// from color1.
    /// </summary>
    public float fadeOutPercent = 1;

    public Material selectedLineHighlightMaterial;

    private float lineGrowWidth = 2f;
    private float lineWidth = 5;

    /// <summary>
    /// Kept as floats so fractional per-frame advances add up; LateUpdate truncates them to ints
    /// for drawStart and drawEnd.
    /// </summary>
    private float startIndex;
    private float endIndex;
    private List<Vector3> linePointsWorld;

    private bool isMarkedToDestroy = false;

    private Color color1;
    private Color color2;

    private Vector3 start;
    private Vector3 end;

    /// <summary>
    /// Set by both Create methods and cleared by DestroyLine. It gates the per-frame redraw,
    /// MoveGrowLinesDownInZ and FadeOutLineColors.
    /// </summary>
    private bool drawLine;

    private void Awake()
    {
        // Replaces any inspector-assigned material with the theme's selected-line material; both
        // Create methods put it on the new line.
        selectedLineHighlightMaterial = ColorConfigScript.instance.theme.colorConfig.selectedLineMaterial;
    }

    public void SetIsLineActivable(bool isActivator)
    {
        isLineActivable = isActivator;
    }

    public bool IsLineActivable()
    {
        return isLineActivable;
    }

    void Start()
    {

    }

    public ELineActivatorColor eLineActivatorColor;
    /// <summary>
    /// Ignores the passed colors and uses the themed activator color for both. It also marks the
    /// line as activable before delegating to the plain overload.
    /// </summary>
    public VectorLine CreateLineGrow(Vector3 start, Vector3 end, Texture lineMaterial, Color colorString1, Color colorString2, float lineWidthLocal, MovementLineScript lineToMove, ELineActivatorColor eLineActivatorColor)
    {
        this.eLineActivatorColor = eLineActivatorColor;
        isLineActivable = true;
        
        LineActivatorColor lineActivatorColor = new LineActivatorColor(eLineActivatorColor);
        colorString1 = lineActivatorColor.lineColor;
        colorString2 = lineActivatorColor.lineColor;

        return CreateLineGrow(start, end, lineMaterial, colorString1, colorString2, lineWidthLocal, lineToMove);
    }

    public VectorLine CreateLineGrow(Vector3 start, Vector3 end, Texture lineMaterial, Color colorString1, Color colorString2, float lineWidthLocal, MovementLineScript lineToMove)
    {
        // Grow starts from a single point at start; LateUpdate appends the rest. startIndex and
        // endIndex are set here but only pulse mode reads them.
        this.lineType = GROW;

        this.lineToMove = lineToMove;
        this.start = start;
        this.end = end;
        this.color1 = colorString1;
        this.color2 = colorString2;
        this.lineWidth = lineWidthLocal;
        linePointsWorld = new List<Vector3>();
        linePointsWorld.Add(start);

        startIndex = -visibleLineSegments;
        endIndex = 0;
        VectorLine line3D = new VectorLine("AnimatedPossibleLine" + LineManagerMachine.GetNextAnimatedLineId(), linePointsWorld, lineMaterial, lineWidthLocal, LineType.Continuous);

        line3D.material = selectedLineHighlightMaterial;
        myAnimatedLine = line3D;
        SetupLineColors(line3D);

        line3D.endPointsUpdate = 1;
        line3D.Draw3D();
        LineManagerMachine.AddAnimatedLine(line3D);
        drawLine = true;
        return line3D;
    }

    public VectorLine CreateLinePulse(Vector3 start, Vector3 end, Texture lineMaterial, Color colorString1, Color colorString2, float lineWidthLocal, MovementLineScript lineToMove, ELineActivatorColor eLineActivatorColor)
    {
        this.eLineActivatorColor = eLineActivatorColor;
        isLineActivable = true;

        LineActivatorColor lineActivatorColor = new LineActivatorColor(eLineActivatorColor);
        colorString1 = lineActivatorColor.lineColor;
        colorString2 = lineActivatorColor.lineColor;

        return CreateLinePulse(start, end, lineMaterial, colorString1, colorString2, lineWidthLocal, lineToMove);
    }

    /// <summary>
    /// Pulse needs the whole path up front, so the points are sampled here. The drawn window then
    /// moves over them.
    /// </summary>
    public VectorLine CreateLinePulse(Vector3 start, Vector3 end, Texture lineMaterial, Color colorString1, Color colorString2, float lineWidthLocal, MovementLineScript lineToMove)
    {
        this.lineType = PULSE;

        this.lineToMove = lineToMove;
        this.start = start;
        this.end = end;
        this.color1 = colorString1;
        this.color2 = colorString2;
        this.lineWidth = lineWidthLocal;
        linePointsWorld = new List<Vector3>();
        linePointsWorld.Add(start);

        // Samples at 0, 0.05, 0.1 and onward while below 1, giving about 20 points. The first of
        // them repeats start, and end is appended after the loop.
        for (float i = 0; i < 1; i += .05f)
        {
            linePointsWorld.Add(Lerp(start, end, i));
        }

        linePointsWorld.Add(end);

        List<float> widths = new List<float>();
        // One width per segment, tapering from twice lineWidth toward an eighth of it. The divisor
        // is Count rather than Count - 1, so the last width stops short of lineWidth / 8. Example:
        // lineWidth 5 with 22 points gives 10 for the first segment and about 1.48 at i = 20.
        for (int i = 0; i < linePointsWorld.Count - 1; i++)
        {
            widths.Add(Mathf.Lerp(lineWidth * 2, lineWidth / 8, (float)i / linePointsWorld.Count));
        }

        startIndex = -visibleLineSegments;
        endIndex = 0;
        VectorLine line3D = new VectorLine("AnimatedPossibleLine" + LineManagerMachine.GetNextAnimatedLineId(), linePointsWorld, lineMaterial, lineWidth, LineType.Continuous);

        line3D.material = selectedLineHighlightMaterial;
        line3D.SetWidths(widths);
        line3D.smoothWidth = true;
        myAnimatedLine = line3D;
        LineManagerMachine.AddAnimatedLine(line3D);

        line3D.Draw3D();

        drawLine = true;
        SetupLineColors(line3D);
        return line3D;
    }

    /// <summary>
    /// Moves the renderer to the pulse sorting layer at order 10 so it draws above lines on the
    /// default layer. Unlike MoveGrowLinesDownInZ, it does not check drawLine.
    /// </summary>
    public void MoveGrowLinesUpInZ()
    {
        if (myAnimatedLine != null)
        {
            myAnimatedLine.rectTransform.GetComponent<MeshRenderer>().sortingOrder = 10;
            myAnimatedLine.rectTransform.GetComponent<MeshRenderer>().sortingLayerName = sortingLayerNamePulse;
            myAnimatedLine.Draw3D();
        }
    }

    public void MoveGrowLinesDownInZ()
    {
        if (myAnimatedLine != null)
        {
            if (drawLine)
            {
                myAnimatedLine.rectTransform.GetComponent<MeshRenderer>().sortingOrder = 0;
                myAnimatedLine.rectTransform.GetComponent<MeshRenderer>().sortingLayerName = sortingLayerNameDefault;
                myAnimatedLine.Draw3D();
            }
        }
    }

    public MovementLineScript GetLineToMove()
    {
        return lineToMove;
    }

    private void SetupLineColors(VectorLine line)
    {
        line.SetColor(color1);
    }

    /// <summary>
    /// Tweens the line's alpha to 0 over one second, with the line as the tween id. Killing by that
    /// id first stops a repeated call from stacking tweens, and it lets DestroyLine stop the tween.
    /// This is separate from the FADE_OUT mode in LateUpdate.
    /// </summary>
    public void FadeOut()
    {
        if (myAnimatedLine != null)
        {
            DG.Tweening.DOTween.Kill(myAnimatedLine);
            DG.Tweening.DOTween.ToAlpha(() => myAnimatedLine.color, x => myAnimatedLine.color = x, 0f, 1.0f).SetId(myAnimatedLine);
        }
    }

    private void FadeOutLineColors(VectorLine line, float alpha)
    {
        if (line == null || drawLine == false)
        {
            return;
        }
        // Works on a copy because Color is a struct, so color1 keeps its own alpha for later
        // frames.
        Color color = color1;
        color.a = alpha;
        line.SetColor(color);
    }

    /// <summary>
    /// Unclamped linear interpolation: percent 0 gives start, 1 gives end, 0.5 the midpoint.
    /// </summary>
    private UnityEngine.Vector3 Lerp(UnityEngine.Vector3 start, UnityEngine.Vector3 end, float percent)
    {
        return (start + (percent * (end - start)));
    }

    /// <summary>
    /// The coroutine gives a one-second delay before DestroyLine runs.
    /// </summary>
    public void MarkToDestroy()
    {
        isMarkedToDestroy = true;
        StartCoroutine(DestroyLineAfterTime());
       
    }

    public bool isThick()
    {
        // Exact float comparison, so this is true only when the line was created with exactly
        // LineConfig.lineGrowWidthThick.
        if (lineWidth == LineConfig.lineGrowWidthThick)
            return true;
        else
            return false;
    }

    private IEnumerator DestroyLineAfterTime()
    {
        yield return new WaitForSeconds(1f);
        DestroyLine();
    }

    /// <summary>
    /// The mode blocks run in sequence. A block that sets lineType to NONE stops later blocks in
    /// the same frame. After DestroyLine, myAnimatedLine is null, so every later check fails.
    /// </summary>
    private void LateUpdate()
    {
        if(myAnimatedLine != null && lineType.Equals(PULSE))
        {
            // Both ends move together, so the window keeps its length of visibleLineSegments
            // indices.
            startIndex += (Time.deltaTime * pulseSpeed);
            endIndex += (Time.deltaTime * pulseSpeed);

            // Example with 22 points and a window of 6: once startIndex reaches 22 the window
            // jumps back to -6..0 and re-enters from the start.
            if (startIndex >= linePointsWorld.Count)
            {
                startIndex = -visibleLineSegments;
                endIndex = 0;
            }
            else if(startIndex < -visibleLineSegments)
            {
                startIndex = linePointsWorld.Count;
                endIndex = linePointsWorld.Count + visibleLineSegments;
            }

            myAnimatedLine.drawStart = (int)startIndex;
            myAnimatedLine.drawEnd = (int)endIndex;

            if (myAnimatedLine != null)
            {
                myAnimatedLine.Draw3D();
            }
        }

        if(myAnimatedLine != null && lineType.Equals(GROW))
        {
            // Each frame appends one point, so the point count depends on frame rate. At growSpeed
            // 3 the growth lasts about a third of a second, which is about 20 points at 60 frames
            // per second.
            growPercent += (Time.deltaTime * growSpeed);

            if (growPercent < 1)
            {
                myAnimatedLine.points3.Add(Lerp(start, end, growPercent));
            }
            else
            {
                growPercent = 0;
                linePointsWorld.Add(end);
                lineType = NONE;
            }

            if (myAnimatedLine != null)
            {
                myAnimatedLine.Draw3D();
            }
            // Reapplied each frame so newly added segments also get color1.
            SetupLineColors(myAnimatedLine);
        }

        if (myAnimatedLine != null && lineType.Equals(FADE_OUT))
        {
            // On the first fade frame the alpha starts from color1. If color1 is fully opaque, one
            // step is taken at once; otherwise its current alpha is applied unchanged. With
            // fadeOutSpeed 5, an opaque line reaches 0 in about 0.2 seconds.
            if (fadeOutPercent == 1)
            {
                fadeOutPercent = color1.a;
                if(fadeOutPercent == 1)
                    fadeOutPercent -= (Time.deltaTime * fadeOutSpeed);
            }
            else
            {
                fadeOutPercent -= (Time.deltaTime * fadeOutSpeed);
            }

            if (fadeOutPercent > 0)
            {
                FadeOutLineColors(myAnimatedLine, fadeOutPercent);
            }
            else
            {
                FadeOutLineColors(myAnimatedLine, 0);
                // Reset to the not-started marker before the line is destroyed.
                fadeOutPercent = 1;
                lineType = NONE;
                DestroyLine();
            }
        }

        if (myAnimatedLine != null && lineType.Equals(SHRINK))
        {
            // Removes one point per frame regardless of elapsed time. Once the list is empty, the
            // line is destroyed.
            if (myAnimatedLine.points3.Count > 0)
            {
                myAnimatedLine.points3.RemoveAt(myAnimatedLine.points3.Count - 1);
                if (myAnimatedLine != null)
                {
                    myAnimatedLine.Draw3D();
                }
            }
            else
            {
                lineType = NONE;
                DestroyLine();
            }
        }

        // Keeps the line drawn in NONE and FADE_OUT frames, whose blocks don't call Draw3D
        // themselves.
        if (myAnimatedLine != null && drawLine)
        {
            myAnimatedLine.Draw3D();
        }
    }

    private int lineType;
    /// <summary>
    /// Mode codes stored in lineType. Its default of 0 is NONE, so no mode runs until a Create or
    /// Start method sets one.
    /// </summary>
    private int NONE = 0, PULSE = 1, GROW = 2, FADE_OUT = 3, SHRINK = 4;
    /// <summary>
    /// Set true by the ELineActivatorColor overloads or by SetIsLineActivable.
    /// </summary>
    bool isLineActivable = false;
    MovementLineScript lineToMove = null;

    public void StartFadeOutLine()
    {
        // Only switches the mode; LateUpdate does the fading frame by frame.
        if (myAnimatedLine != null)
        {
            lineType = FADE_OUT;
        }
    }

    public void StartShrinkLine()
    {
        // Sets the mode even with no line, but the LateUpdate block runs only while the line
        // exists.
        lineType = SHRINK;
    }

    /// <summary>
    /// drawLine is cleared first so later LateUpdate and sorting calls stop drawing. The line is
    /// unregistered and its fade killed before VectorLine.Destroy nulls the reference. Destroy(this)
    /// removes only this component.
    /// </summary>
    public void DestroyLine()
    {
        drawLine = false;
        LineManagerMachine.instance.RemoveAnimatedLine(myAnimatedLine);
        DG.Tweening.DOTween.Kill(myAnimatedLine);
        VectorLine.Destroy(ref myAnimatedLine);
        Destroy(this);
    }

    private List<Vector3> DivideLinePointsWorld(List<Vector3> linePointsWorld)
    {
        List<Vector3> newLinePoints = linePointsWorld;

        List<Vector3> currentLinePoints = new List<Vector3>();

        bool triedButFailed = true;
        int interactions = 3;

        while (interactions > 0)
        {
            triedButFailed = false;
            for (int i = 0; i < newLinePoints.Count; i++)
            {
                if (i + 1 < newLinePoints.Count)
                {
                    float distTo = Vector3.Distance(newLinePoints[i], newLinePoints[i + 1]);
                    distTo = MovementLineScript.RoundToOneDecimal(distTo);
                    if (distTo > 0)
                        currentLinePoints.Add(MovementLineScript.RoundVectorToOneDecimal(newLinePoints[i]));
                    if (distTo >= 2)
                        currentLinePoints.Add(MovementLineScript.RoundVectorToOneDecimal((newLinePoints[i] + newLinePoints[i + 1]) / 2));
                }

                else
                {
                    float distTo = Vector3.Distance(newLinePoints[i], newLinePoints[0]);
                    distTo = MovementLineScript.RoundToOneDecimal(distTo);

                    if (distTo >= 2)
                        currentLinePoints.Add(MovementLineScript.RoundVectorToOneDecimal((newLinePoints[i] + newLinePoints[0]) / 2));

                    currentLinePoints.Add(newLinePoints[newLinePoints.Count - 1]);
                }
            }
            interactions--;

            newLinePoints.Clear();
            newLinePoints = currentLinePoints;
        }
        currentLinePoints.Clear();
        return newLinePoints;
    }
}
