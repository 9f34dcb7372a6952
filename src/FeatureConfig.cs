/*
 * Static scale values for feature visuals: active, inactive and blink states, the rotator menu,
 * scaler start scales, teleport states, line activator points and the stop marker. They are fields
 * and not constants, so a change at run time reaches every reader.
 */
using UnityEngine;

public static class FeatureConfig
{	
	public static float featureActiveScale = 3.5f;
	public static float featureInActiveScale = 2.5f;
	public static float featureBlinkScale = 2.5f;

    public static float featureBlinkScaleLineActivator = 1.5f;
    public static float rotatorContextMenuScale = 2.5f;

    /// <summary>
    /// The shrink start value is above 1 and the grow start value is below 1.
    /// </summary>
    public static float scalerShrinkFromScale = 2.0f;
    public static float scalerGrowFromScale = 0.5f;

    public static float teleportHighlightedAvailableScale = 2.5f;
    public static float teleportOriginScale = 2.0f;
    public static float teleportActiveScale = 2.0f;
    public static float teleportInActiveScale = 1.5f;

    //    LINE ACTIVATOR CONFIG
    public static float activatorLinePointScale = 1.5f;

    //    POINT TO STOP CONFIG
    public static float pointToStopMarkerScaleFrom = 0.1f;
}
