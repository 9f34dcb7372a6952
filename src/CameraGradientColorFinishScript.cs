using UnityEngine;

/// <summary>
/// The background gradient behind the level: two sprites, top and bottom, that take the theme's
/// final colours when the level is finished.
/// </summary>
public class CameraGradientColorFinishScript : MonoBehaviour
{
	public static CameraGradientColorFinishScript instance;

	public SpriteRenderer gradientTop;
	public SpriteRenderer gradientBottom;

	void Awake()
	{
		instance = this;
	}

	public void FadeIn(float time)
	{
		ColorConfigThemeElement colorConfig = ColorConfigScript.instance.theme.colorConfig;
		iTween.ColorTo(gradientTop.gameObject, iTween.Hash("color", colorConfig.gradientTopFinal, "time", time));
		iTween.ColorTo(gradientBottom.gameObject, iTween.Hash("color", colorConfig.gradientBottomFinal, "time", time));
	}
}
