/*
 * Shared static line widths; the selected-line width of 10 is the widest of them.
 */
using UnityEngine;

public static class LineConfig
{
	public static float lineGrowWidthThin = 4.0f;
	public static float lineGrowWidthThick = 6.0f;
	public static float joinLineWidth = 4.0f;
	public static float selectedLineWidth = 10.0f;
	public static float lineNormalWidth = 3.0f;
	public static float linePossibleMoveWidth = 5.5f;
}
