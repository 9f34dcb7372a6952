using UnityEngine;

public class GCButtonScript : MonoBehaviour
{
	public static GCButtonScript instance;

	private float originX;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Parked off-screen at -400 like the mute buttons; SlideIn returns to the scene's x.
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
