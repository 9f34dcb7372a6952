/*
 * Marks a stop point by creating an empty child named PointToStopMarker at this object's position
 * in Start and spinning that child 2 degrees around Vector3.back every LateUpdate. Sprite
 * visibility and colour are set on this object's own SpriteRenderer, using the theme's pointToStop
 * colour.
 */
using UnityEngine;

public class PointToStopMarker : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    private GameObject pointToStopMarker;

    private float rotatorScale = 2.5f;
    private float mirrorScale = 2.5f;

    public bool isTrigger = true;

    void Start()
    {
        Debug.Log("Create PointToStopMakrer @ Position: " + transform.position);

        // The child exists from Start onward, and LateUpdate relies on it.
        pointToStopMarker = new GameObject("PointToStopMarker");
        pointToStopMarker.transform.parent = transform;
        pointToStopMarker.transform.localPosition = Vector2.zero;
    }
    /*
     * Rotate a child object (pointToStopMarker). This avoids fractionated animation pixels.
     */

    void LateUpdate()
    {
        pointToStopMarker.transform.RotateAround(pointToStopMarker.transform.position, Vector3.back, 2);
    }


    private void SetNormalRotatorColor()
    {
        if (spriteRenderer != null)
        {
            if (C.D)
            {
                Debug.Log("DEACTIVATE ROTATOR COLOR");
            }
            spriteRenderer.color = ColorConfigScript.instance.theme.colorConfig.pointToStop;
        }
    }


    /// <summary>
    /// Destroys the spinning child and this component only; the GameObject and its SpriteRenderer
    /// remain.
    /// </summary>
    public void DestroySelf() {
        Destroy(pointToStopMarker);
        Destroy(this);
    }

    public void ToggleSpriteRenderer(bool enable) {
        transform.GetComponent<SpriteRenderer>().enabled = enable;
    }

    private void SetBrickOnLinePointColor() {
        transform.GetComponent<SpriteRenderer>().color = ColorConfigScript.instance.theme.colorConfig.pointToStop;
    }

    private void SetNormalPointColor() {
        transform.GetComponent<SpriteRenderer>().color = ColorConfigScript.instance.theme.colorConfig.pointToStop;
    }
}
