/*
 * Shows a level's target art and lets the player page through other levels' art, or watch a timed
 * slideshow, by swapping sprites loaded from Resources. Awake publishes a single instance. Start
 * records two positions keyed on the sprite's pixels per unit (16 or 32) and adjusts them for the
 * last level. ShowNextLevelArt and ShowPreviousLevelArt move currentGalleryLevel and fade the art
 * out. When the fade completes, OnFadeOutComplete loads the new sprite, picks a camera size and
 * position from its pixels per unit, fades it in and refreshes the gallery buttons. The
 * galleryCounter and isSlideShowMode fields, shared across these methods, decide which buttons are
 * offered.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class TargetArtScript : MonoBehaviour {
	
	public const int BACKWARDS = 0;
	public const int FORWARD = 1;

	/// <summary>
	/// These camera sizes pair with 16 and 32 pixels-per-unit sprites respectively in
	/// OnFadeOutComplete.
	/// </summary>
	private float targetOrtoSize20 = 20;
	private float targetOrtoSize10 = 10;
	public static float SLIDESHOW_TIME = 3f;

	public static TargetArtScript instance;
	private bool isSlideShowMode;
	private SpriteRenderer spriteRenderer;
	private Sprite currentSprite;
	private Vector3 positionTarget10;
	private Vector3 positionTarget20;

	/// <summary>
	/// The level whose art is shown. It is null until the first gallery call, which seeds it and
	/// originGalleryLevel from the current level.
	/// </summary>
	private string currentGalleryLevel;
	private string originGalleryLevel;
	private string nextLevelName;
	/// <summary>
	/// Net count of next steps minus previous steps. Outside slideshow mode, IsNextLevelAvailable
	/// resets it to 0 whenever it is not negative.
	/// </summary>
	private int galleryCounter = 0;

	void Awake () {
		instance = this;
	}
	public float GetSpritePixelSize()
	{
		return spriteRenderer.sprite.pixelsPerUnit;
	}

	void Start()
	{
		spriteRenderer = GetComponent< SpriteRenderer>();
		currentSprite = spriteRenderer.sprite;
		SetSprite (currentSprite);

		// For 16 ppu art on the last level, the size-20 position sits 1.5 units higher. Otherwise
		// the size-10 position sits 6.5 units higher.
		if(currentSprite.pixelsPerUnit == 16)
		{
			positionTarget10 = transform.position;
			positionTarget20 = transform.position;
			if(GameStateManager.IsLastLevel())
			{
				positionTarget20.y = transform.position.y + 1.5f;
			}
			else
			{
				positionTarget10.y = transform.position.y + 6.5f;
			}
		}
		else if(currentSprite.pixelsPerUnit == 32)
		{
			positionTarget10 = transform.position;
			positionTarget20 = transform.position;
			// For 32 ppu art on the last level, the size-10 position is 1.5 units higher and the
			// size-20 position 5 units lower. Otherwise the size-20 position sits 6.5 units lower.
			if(GameStateManager.IsLastLevel())
			{
				positionTarget10.y = transform.position.y + 1.5f;
				positionTarget20.y = transform.position.y - 5;
			}
			else
			{
				positionTarget20.y = transform.position.y - 6.5f;
			}
		}
		CaeraRatioScript.instance.CalculateTargetArtRatio();
	}

	public void StartSlideShow(int mode)
	{
		PlaylistController p = PlaylistController.Instances[0];
		if (p != null)
		{
			// Switches the music to a looping credits playlist before the slides begin.
			p.loopPlaylist = true;
			p.ChangePlaylist("credits", true);
		}


		galleryCounter = 0;
		// The slideshow starts from the first name in the level list and uses the second name as
		// its origin.
		originGalleryLevel = MadLevelManager.MadLevel.GetAllLevelNames((string)null)[1];
		currentGalleryLevel = MadLevelManager.MadLevel.GetAllLevelNames((string)null)[0];
		isSlideShowMode = true;
		var to = GameStateManager.instance.cameraZoomEndFactor;
		var to20 = CaeraRatioScript.instance.sizeDiff;
		
		
		if(currentSprite.pixelsPerUnit == 16)
		{
			if(currentSprite.pixelsPerUnit != 16)
			{
				to/=2f;
				to20/=2f;
			}
		}
		else if(currentSprite.pixelsPerUnit == 16)
		{
			to*=2f;
			to20*=2f;
		}
		
		// The first slide changes immediately, then WaitSlideShow repeats every SLIDESHOW_TIME
		// seconds. Any mode other than BACKWARDS or FORWARD does nothing.
		switch(mode)
		{
		case BACKWARDS:
			ShowPreviousLevelArt();
			StartCoroutine(WaitSlideShow(mode, SLIDESHOW_TIME));
			break;
		case FORWARD:
			ShowNextLevelArt();
			StartCoroutine(WaitSlideShow(mode, SLIDESHOW_TIME));
			break;

		}
	}
	
	private IEnumerator WaitSlideShow(int mode, float time) 
	{
		yield return new WaitForSeconds(time);
		// Each wait schedules the next only while a further level is available, so the chain stops
		// at the first refused step. With SLIDESHOW_TIME at 3, slides change about every 3 s.
		switch(mode)
		{
		case BACKWARDS:
			if(IsPrevLevelAvailable())			
			{
				ShowPreviousLevelArt();
				StartCoroutine(WaitSlideShow(mode, time));
			}
			break;
		case FORWARD:
			if(IsNextLevelAvailable())			
			{
				ShowNextLevelArt();
				StartCoroutine(WaitSlideShow(mode, time));
			}
			break;	
		}
	}
	public void SetSprite(Sprite sprite)
	{
		// Only in x2 mode, this tries a "_2" variant from the loaded scene's folder and shows it
		// at half scale; if none exists, it shows the given sprite at full scale. Outside x2 mode
		// the renderer is left as it is.
		if(GameStateManager.instance.isX2)
		{
			var spriteName = sprite.name + "_2";
			Sprite spt = Resources.Load<Sprite>
				("Sprites/Levels/" + Application.loadedLevelName + "/" + spriteName);
			if(spt != null)
			{
				spriteRenderer.sprite = spt;
				transform.localScale = new Vector3(0.5f,0.5f,1);
			}
			else
			{
				spriteRenderer.sprite = sprite;
				transform.localScale = new Vector3(1,1,1);
			}

			currentSprite = spriteRenderer.sprite;
		}
	}
	void Update () 
	{
	
	}
	
	public void ShowArt(float fadeInTime)
	{
		if (spriteRenderer != null) 
		{
			// After a fade to opaque over fadeInTime, borders, brick sprites and guide lines are
			// hidden.
			spriteRenderer.DOFade (1.0f, fadeInTime).OnComplete (TurnOffBricksAndBorderSprites);
		}
	}
	private void TurnOffBricksAndBorderSprites()
	{
		
		if(TargetArtBordersScript.instance != null)
		{
			TargetArtBordersScript.instance.DisableSprites();
		}
		
		GameStateManager.instance.DisableBricksSprites();
		
		if(TargetLinesScript.instance != null)
		{			
			TargetLinesScript.instance.FadeOut(1f);
		}
		if(TargetLinesDetailScript.instance != null)
		{			
			TargetLinesDetailScript.instance.FadeOut(1f);
		}
	}

	void TweenFloat(float from, float to, float time)
	{
		// Builds an iTween value tween that starts after 0.2 s and calls TweenedSomeValue by name
		// on each update, which writes the value into the sprite's alpha.
		System.Collections.Hashtable sizeTo = new System.Collections.Hashtable();
		sizeTo.Add("delay",0.2f);
		sizeTo.Add("from", from);
		sizeTo.Add("to", to);
		sizeTo.Add("time", time);
		sizeTo.Add("onupdate", "TweenedSomeValue");
		iTween.ValueTo(gameObject, sizeTo);     
	}
	
	public void TweenedSomeValue(float val)
	{
		Color c = spriteRenderer.color;
		c.a = val;
		spriteRenderer.color = c;
	}

	public void AnimateLastLevelOut()
	{
		// Slides the art 50 units down over 2 seconds.
		transform.DOMove (new Vector3 (transform.position.x, transform.position.y - 50, transform.position.z), 2f);
	}

	public void ShowGalleryButtons(bool isInit)
	{
		if(isInit)
		{
			galleryCounter = 0;
		}
		// Buttons appear only outside slideshow mode and never on the last level; otherwise both
		// fade out. The availability checks themselves may reset galleryCounter or seed the
		// gallery levels.
		if(!isSlideShowMode && !GameStateManager.IsLastLevel())
		{
			if(IsPrevLevelAvailable())
			{
				PreviousTargetSpriteScript.instance.FadeIn();
			}
			else
			{
				PreviousTargetSpriteScript.instance.FadeOut();
			}
			if(IsNextLevelAvailable())
			{
				NextTargetSpriteScript.instance.FadeIn();
			}
			else
			{
				NextTargetSpriteScript.instance.FadeOut();
			}
		}
		else
		{
			NextTargetSpriteScript.instance.FadeOut();
			PreviousTargetSpriteScript.instance.FadeOut();
		}
	}
	
	private  bool IsPrevLevelAvailable()
	{
		if(currentGalleryLevel == null)
		{
			originGalleryLevel = MadLevelManager.MadLevel.currentLevelName;
			currentGalleryLevel = MadLevelManager.MadLevel.currentLevelName;
		}
		
		string lastUnlockedLevelName = MadLevelManager.MadLevel.GetPreviousLevelNameTo(currentGalleryLevel);
		
		// A step back is refused when the manager returns an empty name or the Bootstrap scene.
		if(lastUnlockedLevelName.Equals(string.Empty) 
		   || lastUnlockedLevelName.Equals("Bootstrap"))
		{
			return false;
		}
		return true;
	}
	
	private  bool IsNextLevelAvailable()
	{
		if(!isSlideShowMode)
		{
			// Outside slideshow mode, paging forward is possible only after paging back. For
			// example, after two previous steps the counter is -2, so the check continues; at 0 or
			// above it resets to 0 and refuses.
			if(galleryCounter >= 0)
			{
				
				galleryCounter = 0;
				return false;
			}
		}
		else
		{
			// In slideshow mode, reaching LAST_LEVEL wraps the gallery to the list's second level
			// and sets the counter to 1.
			if(galleryCounter == GameStateManager.LAST_LEVEL)
			{
				galleryCounter = 1;
				currentGalleryLevel = MadLevelManager.MadLevel.GetAllLevelNames((string)null)[1];
			}
		}
		
		if(currentGalleryLevel == null)
		{
			originGalleryLevel = MadLevelManager.MadLevel.currentLevelName;
			currentGalleryLevel = MadLevelManager.MadLevel.currentLevelName;
		}
		
		string lastUnlockedLevelName = MadLevelManager.MadLevel.FindLastUnlockedLevelName();
		string nextLbel = MadLevelManager.MadLevel.GetNextLevelNameTo(originGalleryLevel);
		// Next is refused once the shown level equals the last unlocked level.
		if(lastUnlockedLevelName.Equals(currentGalleryLevel))
		{
			return false;
		}
		return true;
	}
	
	public void ShowNextLevelArt()
	{
		if(currentGalleryLevel == null)
		{
			originGalleryLevel = MadLevelManager.MadLevel.currentLevelName;
			currentGalleryLevel = MadLevelManager.MadLevel.currentLevelName;
		}
		
		nextLevelName = MadLevelManager.MadLevel.GetNextLevelNameTo(currentGalleryLevel);
		currentGalleryLevel =nextLevelName;
		
		// Slideshow fades take 0.4 s each way and manual paging takes 0.2 s. The counter moves
		// immediately, before the sprite swap.
		if(isSlideShowMode)
		{
			spriteRenderer.DOFade (0.0f, 0.4f).OnComplete(OnFadeOutComplete);
		}
		else
		{
			spriteRenderer.DOFade (0.0f, 0.2f).OnComplete(OnFadeOutComplete);
		}
		galleryCounter++;
	}
	
	public void ShowPreviousLevelArt()
	{
		if(currentGalleryLevel == null)
		{
			originGalleryLevel = MadLevelManager.MadLevel.currentLevelName;
			currentGalleryLevel = MadLevelManager.MadLevel.currentLevelName;
		}
		
		nextLevelName = MadLevelManager.MadLevel.GetPreviousLevelNameTo(currentGalleryLevel);
		galleryCounter--;
		currentGalleryLevel = nextLevelName;
		
		spriteRenderer.DOFade (0.0f, 0.2f).OnComplete(OnFadeOutComplete);
	}
	
	private void OnFadeOutComplete()
	{
		// Releases the outgoing sprite and its texture before loading the next level's art.
		Resources.UnloadAsset(currentSprite.texture);
		Resources.UnloadAsset(currentSprite);		
		Resources.UnloadUnusedAssets();
		currentSprite = null;
		// In x2 mode, "_target_2" is preferred at half scale, with "_target" at full scale as the
		// fallback; otherwise "_target" is used at full scale. For a level named L, the first path
		// tried is Sprites/Levels/L/L_target_2.
		if(GameStateManager.instance.isX2)
		{
			currentSprite = Resources.Load<Sprite>("Sprites/Levels/" + nextLevelName + "/" + nextLevelName + "_target_2");
			if(currentSprite == null)
			{
				currentSprite = Resources.Load<Sprite>("Sprites/Levels/" + nextLevelName + "/" + nextLevelName + "_target");
				transform.localScale = new Vector3(1f,1f,1);
			}
			else
			{
				transform.localScale = new Vector3(.5f,.5f,1);
			}
		}
		else
		{
			currentSprite = Resources.Load<Sprite>("Sprites/Levels/" + nextLevelName + "/" + nextLevelName + "_target");
			transform.localScale = new Vector3(1f,1f,1);
		}
		
		// If nothing loaded, the renderer keeps its current sprite, which stays the current one.
		if(currentSprite != null)
		{
			spriteRenderer.sprite = currentSprite;
		}
		else
		{
			currentSprite = spriteRenderer.sprite;
		}
		
		if (isSlideShowMode) 
		{
			spriteRenderer.DOFade (1.0f, 0.4f).SetEase(Ease.InQuad);
		}
		else
		{
			spriteRenderer.DOFade (1.0f, 0.2f);
		}
		
		// A 16 ppu sprite gets camera size 20 and positionTarget20; a 32 ppu sprite gets size 10
		// and positionTarget10. Any other value changes neither.
		if(spriteRenderer.sprite.pixelsPerUnit == 16)
		{
			CameraFaderScript.instance.AnimateOrtoSizeTarget(targetOrtoSize20, spriteRenderer.sprite.pixelsPerUnit);
			transform.position = positionTarget20;
		}
		else if(spriteRenderer.sprite.pixelsPerUnit == 32)
		{
			CameraFaderScript.instance.AnimateOrtoSizeTarget(targetOrtoSize10, spriteRenderer.sprite.pixelsPerUnit);
			transform.position = positionTarget10;
		}
		
		
		
		// Refreshes the prev/next buttons after each swap without resetting the counter.
		ShowGalleryButtons(false);
	}
}
