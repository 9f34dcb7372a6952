/*
 * Serializable set of one theme's colours, materials, textures and two alpha values, grouped under
 * Inspector headers for background, lines, join lines, activable lines, bricks, brick targets,
 * features, points, text and line config. The class is marked [Serializable] and is not a
 * component, so Unity can save an instance as a field of another object and edit it in the
 * Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class ColorConfigThemeElement
{
    [Header("BACKGROUND")]
    public Color background;
    public Color gradientTop;
    public Color gradientMiddle;
    public Color gradientBottom;
    public Color gradientTopFinal;
    public Color gradientBottomFinal;
    public Color gradientTopInitRoot;
    public Color gradientBottomInitRoot;

    [Header("LINES")]
    public Color lineNormal;
    public Color linePossibleMove;
    public Color linePossibleMoveGrow;
    public Color lineSelected;
    public Color linePoint;

    [Header("JOIN LINES")]
    public Color joinLineRed;
    public Color joinLineGreen;
    public Color joinLineBlue;

    [Header("ACTIVABLE LINES")]
    public Color activableLineRed;
    public Color activableLineGreen;
    public Color activableLineBlue;
    public Color activableLineYellow;

    [Header("BRICKS")]
    public Color brickIdleSprite;
    public Color brickOnTarget;
    public Color brickTouchedSprite;
    public Color brickCenterActive;
    public Color brickCenterInactive;
    public Color youShallNotPass;
    public Color brickCenterTrailrenderer;

    [Header("BRICK TARGETS")]
    public Color brckTargetSpriteIdle;
    public Color brckTargetSpriteHighlighted;

    [Header("FEATURES")]
    public Color rotatorActive;
    public Color rotatorInactive;
    public Color rotatorContextMenu;
    public Color availableTeleport;

    [Header("POINTS")]
    public Color pointToStop;

    [Header("TEXT AND UI")]
    public Color titleText;

    [Header("LINE CONFIG")]
    public Material joinLineMaterial;
    public Texture2D joinLineTexture;
    public Texture2D joinLineEndCap;
    public Texture lineTexture;
    public Material lineMaterial;
    public Texture selectedLineTexture;
    public Material selectedLineMaterial;
    /// <summary>
    /// These initial values are defaults for new instances; values saved by Unity replace them when
    /// the data loads.
    /// </summary>
    public float lineGrowAlpha = 0.07f;
    public float brickHighlightedColorAlpha = 1;
}
