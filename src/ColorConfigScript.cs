using UnityEngine;

/// <summary>
/// Scene access point for the colour theme; Awake assigns instance so other scripts' Awake and
/// Start can read the theme.
/// </summary>
public class ColorConfigScript : MonoBehaviour {

	public static ColorConfigScript instance;

	public ColorConfigTheme theme;

	void Awake () {
		instance = this;
	}
}
