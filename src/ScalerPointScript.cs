using UnityEngine;

/// <summary>
/// Scaler marker on a line point. Its sprite shows the next action (grow or shrink); a new sprite
/// pops in from a larger or smaller size. Colour and scale show whether a brick is on its point.
/// </summary>
public class ScalerPointScript : MonoBehaviour
{
    public Sprite growSprite;
    public Sprite shrinkSprite;

    private SpriteRenderer spriteRenderer;
    private float restScale;
    private float scalingEndTime;
    private float swapTime = 0.5f;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        SetInactiveColor(true);
    }

    void OnBlinkComplete()
    {
        if (!transform.parent.GetComponent<LinePointScript>().IsBrickOnPoint())
        {
            SetInactiveColor(true);
        }
        else
        {
            SetActiveColor(true);
        }
    }

    // Every caller passes withScale true: colour and scale always change together.
    public void SetActiveColor(bool withScale)
    {
        iTween.ColorTo(gameObject, iTween.Hash("includechildren", true, "time", 0.5f, "color", ColorConfigScript.instance.theme.colorConfig.rotatorActive, "easeType", iTween.EaseType.easeInOutBack));
        ScaleTo(FeatureConfig.featureActiveScale);
    }

    public void SetInactiveColor(bool withScale)
    {
        iTween.ColorTo(gameObject, iTween.Hash("includechildren", true, "time", 0.5f, "color", ColorConfigScript.instance.theme.colorConfig.rotatorInactive, "easeType", iTween.EaseType.easeInOutBack));
        ScaleTo(FeatureConfig.featureInActiveScale);
    }

    public void SetScalerToGrowSprite()
    {
        SwapSprite(growSprite, FeatureConfig.scalerGrowFromScale);
    }

    public void SetScalerToShrinkSprite()
    {
        SwapSprite(shrinkSprite, FeatureConfig.scalerShrinkFromScale);
    }

    public bool IsScaling()
    {
        return Time.time < scalingEndTime;
    }

    private void ScaleTo(float featureScale)
    {
        restScale = featureScale * GameStateManager.instance.cameraRatioFeatures / 2;
        iTween.ScaleTo(gameObject, iTween.Hash("time", 0.5f, "scale", new Vector3(restScale, restScale, restScale), "easeType", iTween.EaseType.easeInOutBack));
    }

    /// <summary>
    /// fromFactor times the resting scale is where the new sprite starts; the same sprite again
    /// changes nothing.
    /// </summary>
    private void SwapSprite(Sprite sprite, float fromFactor)
    {
        if (spriteRenderer.sprite == sprite)
        {
            return;
        }
        spriteRenderer.sprite = sprite;
        transform.localScale = new Vector3(restScale * fromFactor, restScale * fromFactor, restScale * fromFactor);
        iTween.ScaleTo(gameObject, iTween.Hash("time", swapTime, "scale", new Vector3(restScale, restScale, restScale), "easeType", iTween.EaseType.easeInOutBack));
        scalingEndTime = Time.time + swapTime;
    }
}
