using UnityEngine;

/// <summary>
/// Works out how much the main camera's orthographic size must change to fit the level's target
/// art to the screen.
/// </summary>
public class CaeraRatioScript : MonoBehaviour
{
	public static CaeraRatioScript instance;

	public float sizeDiff;

	void Awake()
	{
		instance = this;
	}

	public void CalculateTargetArtRatio()
	{
		Bounds art = TargetArtScript.instance.GetComponent<SpriteRenderer>().bounds;
		float screenRatio = (float)Screen.width / (float)Screen.height;

		// The art fits when both its half height and its half width (in height units) are shown.
		sizeDiff = Mathf.Max(art.extents.y, art.extents.x / screenRatio) - Camera.main.orthographicSize;
	}
}
