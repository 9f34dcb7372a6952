using UnityEngine;

/// <summary>
/// A menu button parked off-screen at -400 that the menu slides in and out, like MuteButtonMusic.
/// </summary>
public class SlideButtonScript : MonoBehaviour
{
	private float originX;

	protected virtual void Start()
	{
		originX = transform.position.x;
		transform.position = new Vector3(-400, transform.position.y, transform.position.z);
	}

	public void SlideIn()
	{
		iTween.MoveTo(gameObject, new Vector3(originX, transform.position.y, transform.position.z), 0.5f);
	}

	public void SlideOut()
	{
		iTween.MoveTo(gameObject, new Vector3(-400, transform.position.y, transform.position.z), 0.5f);
	}

	public void FadeOut()
	{
		SlideOut();
	}
}
