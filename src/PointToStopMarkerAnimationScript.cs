/*
 * Animates a stop-point marker. Start sets its scale to FeatureConfig.pointToStopMarkerScaleFrom,
 * tweens it up to 2.5 times cameraRatioFeatures over 0.6 seconds with an overshoot, and applies
 * the theme colour; LateUpdate spins it 2 degrees per frame. ShrinkOutAndDestroy flags the shrink,
 * sets the Animator's shrinkOut bool when an Animator is present, and tweens the scale to 0 over
 * 0.2 seconds before destroying the GameObject.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class PointToStopMarkerAnimationScript : MonoBehaviour {

    public static string TAG = "PointToStopMarker";

    private SpriteRenderer spriteRenderer;
    private Animator animator;
    private bool shrinkOut;

    private float rotatorScale = 2.5f;

    void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();

        transform.localScale = new Vector3(FeatureConfig.pointToStopMarkerScaleFrom, FeatureConfig.pointToStopMarkerScaleFrom, FeatureConfig.pointToStopMarkerScaleFrom);

        transform.DOScale(rotatorScale * GameStateManager.instance.cameraRatioFeatures, 0.6f).SetEase(Ease.OutBack);

        SetColor();
    }

    void Update () {
		
	}

    void LateUpdate() {
        transform.RotateAround(transform.position, Vector3.back, 2);

        // Destroys the object as soon as the shrink has brought the scale under 0.05, before the
        // tween completes.
        if (transform.localScale.x < 0.05 && shrinkOut) {
            DestroyObject();
        }
    }

    public void ShrinkOutAndDestroy() {
        shrinkOut = true;

        if (animator != null) {
            animator.SetBool("shrinkOut", true);
        }
        transform.DOScale(0.0f, 0.2f).OnComplete(DestroyObject);
    }

    private void DestroyObject() {
        DestroyImmediate(transform.gameObject);
    }

    private void SetColor()
    {
        if (spriteRenderer != null) {
            spriteRenderer.color = ColorConfigScript.instance.theme.colorConfig.pointToStop;
        }
    }

    /// <summary>
    /// When run as a coroutine, waits 2.5 seconds and then starts the shrink and destroy.
    /// </summary>
    IEnumerator ShrinkOut() {
        yield return new WaitForSeconds(2.5f);

        ShrinkOutAndDestroy();
    }
}
