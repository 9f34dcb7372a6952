using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Teleporter marker on a line point. Its collider sits on LAYER_NAME, where OnTouchDownMy looks
/// for teleport targets under the pointer.
/// </summary>
public class TeleportPointScript : MonoBehaviour
{
    public static string LAYER_NAME = "TeleportPoints";

    void Awake()
    {
        SetInactiveColor();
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
        iTween.ColorTo(gameObject, iTween.Hash("includechildren", true, "time", 0.5f, "color", ColorConfigScript.instance.theme.colorConfig.rotatorActive, "easeType", iTween.EaseType.easeInOutBack));
        ScaleTo(FeatureConfig.teleportActiveScale);
    }

    public void SetInactiveColor()
    {
        iTween.ColorTo(gameObject, iTween.Hash("includechildren", true, "time", 0.5f, "color", ColorConfigScript.instance.theme.colorConfig.rotatorInactive, "easeType", iTween.EaseType.easeInOutBack));
        ScaleTo(FeatureConfig.teleportInActiveScale);
    }

    /// <summary>
    /// The target under the pointer grows; its colour stays as the teleport manager set it.
    /// </summary>
    public void HighlightPotentialTarget()
    {
        MasterAudio.PlaySound(AudioConfig.CLIP_NODE_AIMED);
        ScaleTo(FeatureConfig.teleportHighlightedAvailableScale);
    }

    public void ScaleTo(float featureScale)
    {
        float scale = featureScale * GameStateManager.instance.cameraRatioFeatures / 2;
        iTween.ScaleTo(gameObject, iTween.Hash("time", 0.5f, "scale", new Vector3(scale, scale, scale), "easeType", iTween.EaseType.easeInOutBack));
    }
}
