/*
 * Slides a title image between its scene position and a point 400 units past the screen's right
 * edge, and can fade it out. Start stores the original X and then parks it off-screen, so it is
 * hidden until SlideIn.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ZengeTitleMenuScript : MonoBehaviour
{
    public static ZengeTitleMenuScript instance;
    Image image;
    float originX;

    void Start()
    {
        image = GetComponent<Image>();
        // Must be read before the move below, or the slide-in target would be the off-screen
        // point.
        originX = transform.position.x;
        transform.position = new Vector3(Screen.width + 400, transform.position.y, transform.position.z);
    }

    void Awake()
    {
        instance = this;
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void SlideIn()
    {
        // Moves over 0.5 seconds and keeps the current Y and Z, so only the horizontal position
        // changes.
        iTween.MoveTo(gameObject, new Vector3(originX, transform.position.y, transform.position.z), 0.5f);
    }

    public void SlideOut()
    {
        iTween.MoveTo(gameObject, new Vector3(Screen.width + 400, transform.position.y, transform.position.z), 0.5f);
    }

    public void FadeOut()
    {
        // Fades alpha to zero over 0.4 seconds and leaves the position unchanged.
        image.DOFade(0,0.4f);
    }
}
