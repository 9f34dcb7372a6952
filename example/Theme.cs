/*
 * Builds one shared colour theme and names colours against it. Get creates the theme on its first
 * call, fills each colour and the line textures and materials, and caches it in a static field, so
 * every later caller shares that same instance. Name calls Get itself, so it works without the
 * theme having been built first. It reads the theme's colour fields by reflection and turns a
 * colour into the name of the first field it matches, or into a hex string when none matches.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// The plain colour theme of every scene: each colour a distinct plain value, so `show` can name
/// the theme colour a brick has.
/// </summary>
public static class Theme
{
	static ColorConfigTheme theme;

	public static ColorConfigTheme Get()
	{
		// The first call builds the theme; each later call returns the same object.
		if (theme != null)
		{
			return theme;
		}
		theme = ScriptableObject.CreateInstance<ColorConfigTheme>();
		theme.name = "Plain Theme";
		ColorConfigThemeElement c = theme.colorConfig;
		c.background = new Color(0.10f, 0.10f, 0.20f, 1);
		c.gradientTop = new Color(0.20f, 0.20f, 0.35f, 1);
		c.gradientMiddle = new Color(0.20f, 0.25f, 0.35f, 1);
		c.gradientBottom = new Color(0.20f, 0.30f, 0.35f, 1);
		c.gradientTopFinal = new Color(0.35f, 0.20f, 0.20f, 1);
		c.gradientBottomFinal = new Color(0.35f, 0.25f, 0.20f, 1);
		c.gradientTopInitRoot = new Color(0.15f, 0.15f, 0.15f, 1);
		c.gradientBottomInitRoot = new Color(0.15f, 0.15f, 0.25f, 1);
		c.lineNormal = new Color(0.50f, 0.50f, 0.50f, 1);
		c.linePossibleMove = new Color(0.60f, 0.60f, 0.20f, 1);
		c.linePossibleMoveGrow = new Color(0.60f, 0.60f, 0.30f, 1);
		c.lineSelected = new Color(0.90f, 0.90f, 0.20f, 1);
		c.linePoint = new Color(0.70f, 0.70f, 0.70f, 1);
		c.joinLineRed = new Color(1.00f, 0.00f, 0.00f, 1);
		c.joinLineGreen = new Color(0.00f, 1.00f, 0.00f, 1);
		c.joinLineBlue = new Color(0.00f, 0.00f, 1.00f, 1);
		c.activableLineRed = new Color(0.80f, 0.10f, 0.10f, 1);
		c.activableLineGreen = new Color(0.10f, 0.80f, 0.10f, 1);
		c.activableLineBlue = new Color(0.10f, 0.10f, 0.80f, 1);
		c.activableLineYellow = new Color(0.80f, 0.80f, 0.10f, 1);
		c.brickIdleSprite = new Color(0.90f, 0.90f, 0.90f, 1);
		c.brickOnTarget = new Color(0.20f, 0.90f, 0.40f, 1);
		c.brickTouchedSprite = new Color(1.00f, 0.80f, 0.60f, 1);
		c.brickCenterActive = new Color(1.00f, 1.00f, 1.00f, 1);
		c.brickCenterInactive = new Color(0.40f, 0.40f, 0.40f, 1);
		c.youShallNotPass = new Color(1.00f, 0.30f, 0.30f, 1);
		c.brickCenterTrailrenderer = new Color(0.80f, 0.80f, 1.00f, 1);
		c.brckTargetSpriteIdle = new Color(0.30f, 0.30f, 0.30f, 1);
		c.brckTargetSpriteHighlighted = new Color(0.45f, 0.45f, 0.45f, 1);
		c.rotatorActive = new Color(1.00f, 0.60f, 0.00f, 1);
		c.rotatorInactive = new Color(0.60f, 0.40f, 0.20f, 1);
		c.rotatorContextMenu = new Color(0.90f, 0.50f, 0.90f, 1);
		c.availableTeleport = new Color(0.30f, 0.80f, 1.00f, 1);
		c.pointToStop = new Color(1.00f, 1.00f, 0.50f, 1);
		c.titleText = new Color(0.95f, 0.95f, 0.85f, 1);
		// The textures are blank 4 by 4 placeholders named for their use, and all three materials
		// use the Sprites/Default shader.
		Shader shader = Shader.Find("Sprites/Default");
		c.joinLineTexture = new Texture2D(4, 4) { name = "join line" };
		c.joinLineEndCap = new Texture2D(4, 4) { name = "join line end cap" };
		c.joinLineMaterial = new Material(shader) { name = "join line" };
		c.lineTexture = new Texture2D(4, 4) { name = "line" };
		c.lineMaterial = new Material(shader) { name = "line" };
		c.selectedLineTexture = new Texture2D(4, 4) { name = "selected line" };
		c.selectedLineMaterial = new Material(shader) { name = "selected line" };
		return theme;
	}

	/// <summary>
	/// The name of the theme colour equal to this one (alpha apart, then given), else its hex value.
	/// </summary>
	public static string Name(Color color)
	{
		// Only fields of type Color are compared, and the first one that matches, in the order
		// GetFields returns them, gives the name.
		foreach (FieldInfo field in typeof(ColorConfigThemeElement).GetFields())
		{
			if (field.FieldType != typeof(Color))
			{
				continue;
			}
			Color c = (Color)field.GetValue(Get().colorConfig);
			// Each of r, g and b must lie within 0.005 of the field's value. Alpha is left out
			// here, so a faded theme colour still matches.
			if (Mathf.Abs(c.r - color.r) < 0.005f && Mathf.Abs(c.g - color.g) < 0.005f && Mathf.Abs(c.b - color.b) < 0.005f)
			{
				// For example, (0.20, 0.90, 0.40, 0.5) matches brickOnTarget and gives
				// "brickOnTarget alpha 0.50". At full alpha it gives just "brickOnTarget".
				return Mathf.Abs(color.a - 1) < 0.005f ? field.Name : field.Name + " alpha " + color.a.ToString("0.00");
			}
		}
		// No field matched, so the result is "#" followed by RRGGBBAA.
		return "#" + Hex(color.r) + Hex(color.g) + Hex(color.b) + Hex(color.a);
	}

	static string Hex(float value)
	{
		// Each channel is clamped to 0..1, scaled to 255, rounded and written as two uppercase hex
		// digits: 0.2 gives 51, written "33", and 1 gives "FF".
		return Mathf.RoundToInt(Mathf.Clamp01(value) * 255).ToString("X2");
	}
}
