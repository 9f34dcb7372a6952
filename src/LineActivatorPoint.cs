/*
 * Tweens an activator point's color and scale between an active and an inactive look with iTween.
 * The point starts inactive in Awake, and after a blink it picks its look from whether a brick
 * sits on the parent LinePointScript.
 */
using UnityEngine;
using AssemblyCSharpfirstpass;

public class LineActivatorPoint : MonoBehaviour {

	
	public ELineActivatorColor eLineActivatorColor;
	
	
	// Use this for initialization
	void Awake () {
		SetInactiveColor();
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	/// <summary>
	/// The look is chosen from the parent LinePointScript, so the parent must carry one.
	/// </summary>
	void OnBlinkComplete() {
		
		if(!transform.parent.GetComponent<LinePointScript>().IsBrickOnPoint()) {
			SetInactiveColor();
		} else {
			SetActiveColor();
		}
	}
	
	public void SetActiveColor() {

			
		// This color tween includes children, while the one in SetInactiveColor does not.
		iTween.ColorTo(gameObject, iTween.Hash(
											   "includechildren", true,
											   "time", 0.5f,
											   "color", ColorConfigScript.instance.theme.colorConfig.rotatorActive,
											   "easeType", iTween.EaseType.easeInOutBack
											   ));

		// Both looks tween to the same scale: activatorLinePointScale times cameraRatioFeatures,
		// halved; for example, 1 and 1.2 give 0.6 on each axis.
		iTween.ScaleTo(gameObject, iTween.Hash(
											   "time", 0.5f,
											   "scale", new Vector3 (FeatureConfig.activatorLinePointScale * GameStateManager.instance.cameraRatioFeatures/2, FeatureConfig.activatorLinePointScale * GameStateManager.instance.cameraRatioFeatures/2, FeatureConfig.activatorLinePointScale * GameStateManager.instance.cameraRatioFeatures/2),
											   "easeType", iTween.EaseType.easeInOutBack
											   ));
	}
	
	public void SetInactiveColor() {
	
		
			iTween.ColorTo(gameObject, iTween.Hash(
												   "time", 0.5f,
												   "color", ColorConfigScript.instance.theme.colorConfig.rotatorInactive,
												   "easeType", iTween.EaseType.easeInOutBack));

		
		iTween.ScaleTo(gameObject, iTween.Hash(
			"time", 0.5f,
			"scale", new Vector3 (FeatureConfig.activatorLinePointScale * GameStateManager.instance.cameraRatioFeatures/2, FeatureConfig.activatorLinePointScale * GameStateManager.instance.cameraRatioFeatures/2, FeatureConfig.activatorLinePointScale * GameStateManager.instance.cameraRatioFeatures/2),
			"easeType", iTween.EaseType.easeInOutBack
		));
	}
}
