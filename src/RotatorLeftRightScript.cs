/*
 * Drives one arrow button of a rotate menu beside a brick, with isRight choosing whether it
 * rotates right or left. SetBrickRotatorCalling must come first, since Show measures that brick
 * and HandleClick calls it. Show sets the sprite and offset, then scales the arrow in. HandleClick
 * rotates the brick only while no rotation is running and plays a bounce. Hide shrinks the arrow
 * and then destroys its parent object.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class RotatorLeftRightScript : MonoBehaviour
{
    public static string LAYER_NAME = "RotatorLeftRightLayer";

    public bool isRight;
    private SpriteRenderer spriteRenderer;
    public Sprite leftSprite;
    public Sprite rightSprite;
    public float xOffset = 2;
    public float initScale = 0.1f;
    private BrickRotator brickRotatorCalling;


    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.color = ColorConfigScript.instance.theme.colorConfig.rotatorContextMenu;
    }

    public void SetBrickRotatorCalling(BrickRotator brickRotatorCalling) {
        this.brickRotatorCalling = brickRotatorCalling;
    }

    public void HandleClick()
    {
        // Clicks during a rotation are ignored, so rotations do not overlap.
        if (!brickRotatorCalling.IsRotating()) {
            brickRotatorCalling.Rotate(isRight);
            AnimateClick();
        }
    }

    public void AnimateClick()
    {
        // ScaleFrom jumps to 0.9 times cameraRatioFeatures and animates back to the current scale
        // over 0.1 seconds.
        iTween.ScaleFrom(gameObject, iTween.Hash("time", 0.1f, "scale", new Vector3(0.9f * GameStateManager.instance.cameraRatioFeatures, 0.9f * GameStateManager.instance.cameraRatioFeatures, 0.9f * GameStateManager.instance.cameraRatioFeatures),
            "easeType", iTween.EaseType.easeInOutBounce));
    }

    public void Hide() {
        if (gameObject != null)
        {
            // iTween calls DestroySelf by name on this GameObject when the shrink finishes, so
            // renaming that method stops the destroy.
            iTween.ScaleTo(gameObject, iTween.Hash("time", 0.5f, "scale", new Vector3(0.1f, 0.1f, 0.1f), "oncompletetarget", gameObject, "oncomplete", "DestroySelf",
                "easeType", iTween.EaseType.easeInOutBack));
        }
    }

    void DestroySelf() {
        // Removes the parent GameObject together with every child under it, including this arrow.
        DestroyImmediate(gameObject.transform.parent.gameObject);
    }

    public void Show() {
        Rect visibleSquare = BrickMirror.BoundingBox(BrickMirror.GetAllColliderVertices(brickRotatorCalling.transform, brickRotatorCalling.transform.GetComponent<BrickBehaviourScript>()));
        
        // circle around brick based on larger width or height
        float radius = visibleSquare.height / 2f;
        // The radius is half the larger side of the brick's collider bounding box. A 4 by 2 box
        // gives 2, so the right arrow sits at x = 2 + 2.5 × cameraRatioFeatures.
        if (visibleSquare.width > visibleSquare.height)
        {
            radius = visibleSquare.width / 2f;
        }
        // Only the right arrow swaps its sprite; the left one keeps whatever sprite the renderer
        // already has.
        if (isRight) {
            spriteRenderer.sprite = rightSprite;
            transform.localPosition = new Vector3(radius + 2.5f * GameStateManager.instance.cameraRatioFeatures, 0, 0);
        }
        else
        {
            transform.localPosition = new Vector3(-radius - 2.5f * GameStateManager.instance.cameraRatioFeatures, 0, 0);
        }

        transform.eulerAngles = new Vector3(0, 0, 0);
        transform.localEulerAngles = new Vector3(0, 0, 0);

        FadeIn();
    }

    public void SetIsRight(bool isRight) {
        this.isRight = isRight;
    }

    /// <summary>
    /// Scales up to FeatureConfig.rotatorContextMenuScale times cameraRatioFeatures over 0.2
    /// seconds.
    /// </summary>
    private void FadeIn() {
        iTween.ScaleTo(gameObject, iTween.Hash("time", 0.2f, "scale", new Vector3(FeatureConfig.rotatorContextMenuScale * GameStateManager.instance.cameraRatioFeatures,
            FeatureConfig.rotatorContextMenuScale * GameStateManager.instance.cameraRatioFeatures, FeatureConfig.rotatorContextMenuScale * GameStateManager.instance.cameraRatioFeatures),
            "easeType", iTween.EaseType.easeInOutBack));
    }   

    // Update is called once per frame
    void Update()
    {

    }
}
