using UnityEngine;

/// <summary>
/// Scene access point for the colour theme; Awake sets instance.
/// </summary>
public class ColorConfigScript : MonoBehaviour {

	public static ColorConfigScript instance;

	public ColorConfigTheme theme;

	void Awake () {
		instance = this;
	}
}
