/*
 * Singleton that tracks which brick feature, if any, is active and controls the rotator context
 * menu. Features register through AddFeatureToList and are told to blink on level entry by a
 * message to their parents. ChangeActiveFeatureTo handles each switch. It ends teleporting mode,
 * and if the same teleporter is chosen again it clears the selection. Picking a different object
 * while a rotator is active hides the rotator's menu. Reset and HideContextMenu also clear the
 * menu-visible flag on OnTouchDownMy to keep it in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalFeatureManager : MonoBehaviour {

	public static GlobalFeatureManager instance;

	public static string FEATURE_TAG = "Feature";

	private Transform activeFeatureTransform;
	private int activeFeatureType = BrickFeatureManager.NONE;
	public RotatorContextMenuScript rotatorContextMenu;

    private bool isScaling;

	private List<GameObject> featuresList = new List<GameObject>();

	void Awake () 
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void AnimateFeaturesOnLevelEnter()
	{
		for(int i = 0 ; i < featuresList.Count; i++)
		{
			GameObject featureObj = featuresList[i];
			// SendMessage goes to the feature's parent with the feature object as its argument.
			// With the default options, a parent that has no BlinkOnLevelEnter method logs an
			// error.
			featureObj.transform.parent.SendMessage("BlinkOnLevelEnter", featureObj);
		}
	}

	public void AddFeatureToList(GameObject feature)
	{
		featuresList.Add(feature);
	}

    public void SetScaling(bool scaling)
    {
        isScaling = scaling;
    }

    public bool IsScaling()
    {
        return isScaling;
    }

	public void Reset()
	{
		activeFeatureTransform = null;
		activeFeatureType = BrickFeatureManager.NONE;
		OnTouchDownMy.instance.isRotatorContextMenuVisible = false;
	}

	public void ChangeActiveFeatureTo(int newFeatureType, Transform newActiveFeatureTransform)
	{
		// Becomes false only when the active teleporter is picked again, which leaves no feature
		// active.
		bool overrideChange = true;
		if(this.activeFeatureType != BrickFeatureManager.NONE)
		{
			if(this.activeFeatureType == BrickFeatureManager.TELEPORTER &&  BrickTeleportManager.instance.IsTeleportingMode())
			{
				BrickTeleportManager.instance.Reset();
				// Instance IDs are compared, so only the very same GameObject counts as a
				// re-selection.
				if(this.activeFeatureTransform.gameObject.GetInstanceID().Equals(newActiveFeatureTransform.gameObject.GetInstanceID()))
				{
					activeFeatureTransform = null;
					activeFeatureType = BrickFeatureManager.NONE;
					overrideChange = false;
				}
			}
			if(this.activeFeatureType == BrickFeatureManager.ROTATOR)
			{
				// Picking the same rotator again keeps its menu open; any other object hides it.
				if(!this.activeFeatureTransform.gameObject.GetInstanceID().Equals(newActiveFeatureTransform.gameObject.GetInstanceID()))
				{
					if(rotatorContextMenu != null)
					{
						rotatorContextMenu.Hide();
						OnTouchDownMy.instance.isRotatorContextMenuVisible = false;
					}
				}
			}
		}

		if(overrideChange)
		{
			this.activeFeatureType = newFeatureType;
			this.activeFeatureTransform = newActiveFeatureTransform;
		}
	}
	
	public void HideContextMenu()
	{
		if(rotatorContextMenu != null)
		{
			rotatorContextMenu.Hide();
			OnTouchDownMy.instance.isRotatorContextMenuVisible = false;
		}
	}
}
