using UnityEngine;

/// <summary>
/// Theme asset holding one set of colours, textures and materials; a scene's ColorConfigScript
/// points at one.
/// </summary>
public class ColorConfigTheme : ScriptableObject {

	public ColorConfigThemeElement colorConfig = new ColorConfigThemeElement();
}
