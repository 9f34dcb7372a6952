/*
 * Shows a rotator marker at a line point and opens its context menu. Awake gives it the inactive
 * look, and SetActiveColor and SetInactiveColor each tween its colour and scale over 0.5 seconds.
 * OnBlinkComplete chooses between the two according to whether the parent LinePointScript holds a
 * brick. ShowContextMenu spawns the menu prefab at this point, hands it the BrickRotator and shows
 * it.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class RotatorPointScript : MonoBehaviour
{
    public Transform rotatorContextMenuPrefab;

    private RotatorContextMenuScript rotatorContextMenu;

    void Awake()
    {
        SetInactiveColor();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowContextMenu(BrickRotator brickRotatorCalling)
    {
        rotatorContextMenu = InstantiateContextGO(rotatorContextMenuPrefab).GetComponent<RotatorContextMenuScript>();

        rotatorContextMenu.SetBrickRotatorCalling(brickRotatorCalling);
        rotatorContextMenu.Show();
    }

    private Transform InstantiateContextGO(Transform prefab)
    {
        // Spawned at the origin, renamed without the "(Clone)" suffix so its name matches the
        // prefab, then moved onto this point.
        Transform go = (Instantiate(prefab, Vector2.zero, Quaternion.identity) as Transform);
        go.gameObject.name = go.gameObject.name.Replace("(Clone)", string.Empty);
        go.position = transform.position;
        return go;
    }


    void OnBlinkComplete()
    {
        // Needs a LinePointScript on the parent object.
        if (!transform.parent.GetComponent<LinePointScript>().IsBrickOnPoint())
        {
            SetInactiveColor();
        }
        else {
            SetActiveColor();
        }
    }

    public void SetActiveColor() {

        iTween.ColorTo(gameObject, iTween.Hash("includechildren", true, "time", 0.5f, "color", ColorConfigScript.instance.theme.colorConfig.rotatorActive, "easeType", iTween.EaseType.easeInOutBack));
        // The target scale is half of the feature scale times cameraRatioFeatures:
        // featureActiveScale 2 at a ratio of 1 gives 1.
        iTween.ScaleTo(gameObject, iTween.Hash("time", 0.5f, "scale", new Vector3(FeatureConfig.featureActiveScale * GameStateManager.instance.cameraRatioFeatures / 2,
            FeatureConfig.featureActiveScale * GameStateManager.instance.cameraRatioFeatures / 2, FeatureConfig.featureActiveScale  * GameStateManager.instance.cameraRatioFeatures / 2),
            "easeType", iTween.EaseType.easeInOutBack));
    }

    public void SetInactiveColor()
    {
        iTween.ColorTo(gameObject, iTween.Hash("time", 0.5f, "color", ColorConfigScript.instance.theme.colorConfig.rotatorInactive, "easeType", iTween.EaseType.easeInOutBack));
        iTween.ScaleTo(gameObject, iTween.Hash("time", 0.5f, "scale", new Vector3(FeatureConfig.featureInActiveScale * GameStateManager.instance.cameraRatioFeatures / 2,
            FeatureConfig.featureInActiveScale * GameStateManager.instance.cameraRatioFeatures / 2, FeatureConfig.featureInActiveScale * GameStateManager.instance.cameraRatioFeatures / 2),
            "easeType", iTween.EaseType.easeInOutBack));
    }
}
