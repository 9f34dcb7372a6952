using UnityEngine;

/// <summary>
/// On the main camera: owns its orthographic size (level-finish zoom, gallery sizes, zoom buttons).
/// </summary>
public class CameraFaderScript : MonoBehaviour
{
	public static CameraFaderScript instance;

	public float zoomStep = 1f;

	private Camera mainCamera;
	private float originSize;
	private float levelFinishZoom;
	private float artPixelsPerUnit;

	void Awake()
	{
		instance = this;
		mainCamera = GetComponent<Camera>();
		originSize = mainCamera.orthographicSize;
	}

	public void AnimateLevelFinish(float time)
	{
		// The wider of the two zoom-outs: the screen-ratio factor or the one that fits the art.
		levelFinishZoom = Mathf.Max(GameStateManager.instance.cameraZoomEndFactor, CaeraRatioScript.instance.sizeDiff);
		if (TargetArtScript.instance != null)
		{
			artPixelsPerUnit = TargetArtScript.instance.GetSpritePixelSize();
		}

		// From the level's own size, so a repeated finish check does not zoom out twice.
		AnimateOrtoSize(originSize + levelFinishZoom, time);
	}

	/// <summary>
	/// size is the gallery's size for art of that density (20 for 16 px/unit, 10 for 32); the
	/// level-finish zoom is added, scaled from the level's own art density to this one.
	/// </summary>
	public void AnimateOrtoSizeTarget(float size, float pixelsPerUnit)
	{
		AnimateOrtoSize(size + levelFinishZoom * artPixelsPerUnit / pixelsPerUnit, 0.4f);
	}

	public void ZoomIn()
	{
		// Never down to zero or below.
		if (mainCamera.orthographicSize > zoomStep)
		{
			AnimateOrtoSize(mainCamera.orthographicSize - zoomStep, 0.2f);
		}
	}

	public void ZoomOut()
	{
		AnimateOrtoSize(mainCamera.orthographicSize + zoomStep, 0.2f);
	}

	/// <summary>
	/// One value tween on this object at a time: a new one replaces the running one.
	/// </summary>
	private void AnimateOrtoSize(float size, float time)
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", mainCamera.orthographicSize, "to", size, "time", time, "onupdate", "UpdateOrtoSize"));
	}

	private void UpdateOrtoSize(float size)
	{
		mainCamera.orthographicSize = size;
	}
}
