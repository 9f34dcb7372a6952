using UnityEngine;

/// <summary>
/// Mirror marker on a line point; colour and scale show whether a brick is on its point. A vertical
/// mirror is the horizontal prefab turned by 90 degrees.
/// </summary>
public class MirrorPointScript : MonoBehaviour
{
    void Awake()
    {
        SetInactiveColor();
    }

    void SetVertical()
    {
        transform.localEulerAngles = new Vector3(0, 0, 90);
    }

    void OnBlinkComplete()
    {
        if (!transform.parent.GetComponent<LinePointScript>().IsBrickOnPoint())
        {
            SetInactiveColor();
        }
        else
        {
            SetActiveColor();
        }
    }

    public void SetActiveColor()
    {
        AnimateTo(ColorConfigScript.instance.theme.colorConfig.rotatorActive, FeatureConfig.featureActiveScale);
    }

    public void SetInactiveColor()
    {
        AnimateTo(ColorConfigScript.instance.theme.colorConfig.rotatorInactive, FeatureConfig.featureInActiveScale);
    }

    private void AnimateTo(Color color, float featureScale)
    {
        float scale = featureScale * GameStateManager.instance.cameraRatioFeatures / 2;
        iTween.ColorTo(gameObject, iTween.Hash("includechildren", true, "time", 0.5f, "color", color, "easeType", iTween.EaseType.easeInOutBack));
        iTween.ScaleTo(gameObject, iTween.Hash("time", 0.5f, "scale", new Vector3(scale, scale, scale), "easeType", iTween.EaseType.easeInOutBack));
    }
}
