using UnityEngine;
using UnityEngine.UI;

// This script keeps the a CanvasGroup fading to a certain alpha.
//
// Don't forget to set interactable/blocksRaycasts/ignoreParentGroups
// in the Inspector as you want them during and after the fade.
public class UICanvasGroupFader : MonoBehaviour
{
	private bool startFade = true;

	public float alphaEnd = 1f;
	
	/// <summary>
	/// The CanvasGroup this component will fade.
	/// </summary>
	private CanvasGroup canvasGroup;

	/// <summary>
	/// The current time of the fade.
	/// </summary>
	private float t;

	/// <summary>
	/// The current alpha this is fading from.
	/// </summary>
	public float alphaStart;

	void Start()
	{
		this.canvasGroup = GetComponent< CanvasGroup>();
	}
	
	/// <summary>
	/// The fade starts as soon as the object runs, because startFade is initially true. t advances
	/// at 0.5 per second, so the fade lasts about 2 seconds, and ends at alphaEnd.
	/// </summary>
	void Update()
	{
		// Update the alpha if there is a fade in progress.
		if (startFade)
		{
			// If there is a fade going on...
			if (t >= 1f)
			{
				this.canvasGroup.alpha = this.alphaEnd;
				startFade = false;
			}
			else 
			{
				// ... set the alpha from the current alpha to the
				// final alpha, at the control determined by t.
				this.canvasGroup.alpha = Mathf.Lerp(this.alphaStart, this.alphaEnd, t);
				
				// ... increment the time by the fade speed
				// (if using scaled time, would need to be unscaled).
				t += Time.deltaTime/2;
			}
		}
	}
}
