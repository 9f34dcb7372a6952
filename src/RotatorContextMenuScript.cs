using UnityEngine;

/// <summary>
/// The rotate menu of a brick on a rotator point: holds the left and right RotatorLeftRightScript
/// buttons as children. Once shown, OnTouchDownMy and GlobalFeatureManager know it, so a tap
/// elsewhere or another feature hides it; the buttons destroy it after hiding.
/// </summary>
public class RotatorContextMenuScript : MonoBehaviour
{
    private BrickRotator brickRotatorCalling;

    public void SetBrickRotatorCalling(BrickRotator brickRotatorCalling)
    {
        this.brickRotatorCalling = brickRotatorCalling;
    }

    public BrickRotator GetBrickCallingRotator()
    {
        return brickRotatorCalling;
    }

    public void Show()
    {
        foreach (RotatorLeftRightScript button in GetComponentsInChildren<RotatorLeftRightScript>())
        {
            button.SetBrickRotatorCalling(brickRotatorCalling);
            button.Show();
        }
        OnTouchDownMy.instance.rotatorContextMenu = this;
        OnTouchDownMy.instance.isRotatorContextMenuVisible = true;
        GlobalFeatureManager.instance.rotatorContextMenu = this;
    }

    public void Hide()
    {
        foreach (RotatorLeftRightScript button in GetComponentsInChildren<RotatorLeftRightScript>())
        {
            button.Hide();
        }
    }
}
