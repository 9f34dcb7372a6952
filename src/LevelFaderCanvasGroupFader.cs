/*
 * Runs a level intro on a UI canvas in phases: the level text and border fade in, hold briefly and
 * fade out, then a group phase triggers the background fade, marks the game ready, tells every
 * brick to grow lines and hides the canvas group. Update drives the phases through boolean flags,
 * and they share the counter t, which is reset to 0 at each phase change. Start must run first: it
 * finds the named children, makes them transparent, fills the texts from the camera's
 * LevelNameScript and asks each tagged brick to set its sprite prefab. When bootStrapFadeInRatio
 * is not 1, the text phases are skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// Don't forget to set interactable/blocksRaycasts/ignoreParentGroups
// in the Inspector as you want them during and after the fade.
public class LevelFaderCanvasGroupFader : MonoBehaviour
{
	private bool startGroupFadeOut = false;
	private bool startTextFadeOut = false;
	private bool startLevelFadeOut = false;
	private bool startTextFadeIn = true;

	public float alphaEnd = 1f;
	public float bootStrapFadeInRatio = 1f;
	
	/// <summary>
	/// The CanvasGroup this component will fade.
	/// </summary>
	private CanvasGroup canvasGroup;
	private Text levelNumberText;
	private Text levelText;
	private Image imageBorder;

	/// <summary>
	/// The current time of the fade.
	/// </summary>
	private float t;

	/// <summary>
	/// The current alpha this is fading from.
	/// </summary>
	public float alphaStart;

	private Color originalColor;
	private Color originalColorNoAlpha;
	private bool growMessageSent = false;
	private GameObject[] bricks;

	void Start()
	{
		// A ratio other than 1 skips straight to the group phase. The same test later decides
		// whether the bootstrap root load starts.
		if (bootStrapFadeInRatio != 1) 
		{
			startTextFadeIn = false;
			startGroupFadeOut = true;
		} 
		else 
		{
		}
		// Requires children named LevelNumber, LevelText and Border. If a name appears more than
		// once, the last match found wins.
		Text[] texts = gameObject.GetComponentsInChildren<Text>();
		foreach (Text t in texts) 
		{
			if (t.name.Equals("LevelNumber")) 
			{
				this.levelNumberText = t;
			}
			if (t.name.Equals("LevelText")) 
			{
				this.levelText = t;
			}
		}
		

		Image[] images = gameObject.GetComponentsInChildren<Image>();
		foreach (Image i in images) 
		{
			if (i.name.Equals("Border")) 
			{
				imageBorder = i;
			}
		}
		this.canvasGroup = GetComponent< CanvasGroup>();
		// Both colours take the level text's RGB and differ only in alpha (1 versus 0). As a
		// result, the border and both texts all lerp between one transparent and one opaque
		// colour.
		originalColor = this.levelText.color;
		originalColor.a = 1f;

		originalColorNoAlpha = this.levelText.color;
		originalColorNoAlpha.a = 0f;

		
		this.imageBorder.color = originalColorNoAlpha;
		this.levelNumberText.color = originalColorNoAlpha;
		this.levelText.color = originalColorNoAlpha;

		levelText.text = GameObject.Find("Main Camera").GetComponent< LevelNameScript>().GetLevelName();
		levelNumberText.text = GameObject.Find("Main Camera").GetComponent<LevelNameScript>().GetLevelNumber();

		GetComponentInChildren<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
		GetComponentInChildren<CanvasScaler> ().referenceResolution 
			= new Vector2 (600f, 353f);

		// The brick array is kept so that the group phase can later send GrowPossibleLines to the
		// same objects.
		bricks = GameObject.FindGameObjectsWithTag(BrickBehaviourScript.TAG);

		for (var i = 0; i < bricks.Length; i++) 
		{
			bricks[i].SendMessage("InstantiateBrickSetSpritePrefab");
		}
	}

	private IEnumerator StartTextFadeOut() 
	{
		// Holds the fully shown text for half a second. Update has already reset t to 0 before
		// starting this.
		yield return new WaitForSeconds(0.5f);
		startTextFadeOut = true;
	}
	
	void Update()
	{
		if (startTextFadeIn)
		{

			if (t >= 1f) 
			{
				startTextFadeIn = false;
				t = 0;
				StartCoroutine(StartTextFadeOut());
			} 
			else 
			{
				// At 4 per second the fade-in lasts about 0.25 s. For example, at 60 fps t rises
				// by about 0.067 per frame, and the frame after t reaches 1 ends the phase.
				t += Time.deltaTime * 4f;
				imageBorder.color = levelNumberText.color = levelText.color = Color.Lerp(originalColorNoAlpha, originalColor, t);
			}
		}

		if (startTextFadeOut)
		{
			if (t >= 1f) 
			{
				t=0;
				startTextFadeOut = false;
				startGroupFadeOut = true;

			} 
			else 
			{
				t += Time.deltaTime*4f;
				imageBorder.color = levelNumberText.color = levelText.color = Color.Lerp(originalColor, originalColorNoAlpha, t);
			}
		}

		if (startGroupFadeOut) 
		{
		
			// t is 0 only on this phase's first frame, because the previous phase reset it and
			// this branch then adds to it. This is what makes the background fade-out start at the
			// beginning of the phase.
			if(t == 0f && UIBackgroundColorScript.instance != null)
			{
				UIBackgroundColorScript.instance.FadeOut();
			}
		
			// From t = 0.3 onward the game is marked ready on every frame, until the final step
			// sets growMessageSent.
			if(t >=0.3f && !growMessageSent)
			{
				GameStateManager.instance.isGameReadyToPlay = true;
			}


			if (t >= 1f) 
			{
				startGroupFadeOut = false;
				if (bootStrapFadeInRatio != 1) 
				{
					BootstrapScript.instance.StartLoadInitRoot();
				}
				
				GlobalFeatureManager.instance.AnimateFeaturesOnLevelEnter();

				for (var i =0; i < bricks.Length; i++)
				{
					bricks[i].SendMessage("GrowPossibleLines");
				}
				growMessageSent = true;
				this.canvasGroup.alpha = 0;
			}
			else 
			{
				// The speed is 2 per second scaled by the ratio. With a ratio of 1 the phase takes
				// about 0.5 s; with 0.5 it takes about 1 s.
				t += Time.deltaTime*2f*bootStrapFadeInRatio;
			}
		}

		if (startLevelFadeOut) 
		{
		}
	}

	/// <summary>
	/// While the level fade-out runs, the canvas blocks raycasts but is not interactable. The fade
	/// itself begins only after startDelay seconds.
	/// </summary>
	public void StartLevelFadeOut(float startDelay) 
	{
		if (this.canvasGroup != null) 
		{
			canvasGroup.interactable = false;
			canvasGroup.blocksRaycasts = true; 
		}
		
		StartCoroutine(StartLevelFadeOutCoroutine(startDelay));
	}

	private IEnumerator StartLevelFadeOutCoroutine(float startDelay) 
	{
		yield return new WaitForSeconds(startDelay);

		// The flag stops repeated calls from resetting t or starting the background fade-in twice.
		// The argument tells FadeIn whether this is a bootstrap run (ratio not 1).
		if (!startLevelFadeOut) 
		{
			t = 0;
			startLevelFadeOut = true;
			if(UIBackgroundColorScript.instance != null)
			{
				UIBackgroundColorScript.instance.FadeIn(bootStrapFadeInRatio!=1);
			}
		}
	}
}
