/*
 * Per-scene singleton that chooses the music playlist from the loaded scene index, gathers the
 * scene's bricks, brick centers, UI and treasure, and decides when the level is finished. Awake
 * caches objects found by tag or name and stores the current level name in PlayerPrefs, and Start
 * looks up the treasure. CheckLevelFinished receives a brick. When every non-group brick is on
 * target, it marks the level completed and runs the finish sequence: it fades lines, brick centers
 * and bricks, plays the finish sound, shows the next-level button and starts the camera and art
 * animations.
 */
using UnityEngine;
using System.Collections;
using MadLevelManager;
using DarkTonic.MasterAudio;

public class GameStateManager : MonoBehaviour {

	/// <summary>
	/// The scene index that IsLastLevel treats as the final level.
	/// </summary>
	public static int LAST_LEVEL = 70;
	public static GameStateManager instance;

	public bool isLevelFinished;

	public bool isGameReadyToPlay;

    public bool isMenuOpened;

    private TreasureScript treasure;

    public float cameraZoomEndFactor;
    public bool isX2;

    public float cameraRatioFeatures = 1.0f;
    public float cameraRatioLines = 1.0f;

    private BrickBehaviourScript[] bricks;

    private BrickCenterScript[] brickCenterScripts;

    private UIScript uiScript;

    private PlaylistController playlistController;

	void Awake () 
    {
		// The last instance to wake is the one other scripts reach through the static field.
		instance = this;

		if(PlaylistController.Instances.Count > 0)
		{
			playlistController = PlaylistController.Instances[0];
		}

		// Scene index ranges choose a looping playlist: 2–39, 40–56 and 57–70. Index 1 gets the
		// 1-39 list only when its level finishes, and index 0 gets none here.
		if(Application.loadedLevel > 1 && Application.loadedLevel <= 39)
		{
			if(playlistController != null)
			{
				playlistController.loopPlaylist = true;
				playlistController.ChangePlaylist("1-39", true);
			}
		}

		if(Application.loadedLevel >= 40 && Application.loadedLevel <= 56)
		{
			if(playlistController != null)
			{
				playlistController.loopPlaylist = true;
				playlistController.ChangePlaylist("40-57", true);
			}
		}

		if(Application.loadedLevel >= 57 && Application.loadedLevel <= 70)
		{
			if(playlistController != null)
			{
				playlistController.loopPlaylist = true;
				playlistController.ChangePlaylist("57-70", true);
			}
		}

		float cameraSize = Camera.main.orthographicSize;

		// Example: an orthographic size of 10 gives a feature ratio of 0.6.
		cameraRatioFeatures = cameraSize * 0.06f;

        // This is zero at an aspect of 1.77 and positive for narrower screens. For 1024x768: (1.77
        // − 1.333) × 5 ≈ 2.18. Wider screens give a negative value.
        cameraZoomEndFactor = (1.77f - ((float)Screen.width / Screen.height)) * 5;

        isX2 = true;

        // The tag lookup includes group-parent bricks; CheckLevelFinished skips them through
        // isGroupParentScript.
        GameObject[] bricksObj = GameObject.FindGameObjectsWithTag(BrickBehaviourScript.TAG);
        bricks = new BrickBehaviourScript[bricksObj.Length];
        for (int i = 0; i < bricksObj.Length; i++)
        {
            bricks[i] = bricksObj[i].GetComponent<BrickBehaviourScript>();
        }

        GameObject bricksGroupObj = GameObject.Find("Bricks");
        if (bricksGroupObj != null)
        {
            brickCenterScripts = bricksGroupObj.GetComponentsInChildren<BrickCenterScript>();
        }

        GameObject uiObj = GameObject.Find("UI Game Object");

        uiScript = uiObj.GetComponent<UIScript>();

        // Stores the level name under BootstrapScript.PREF_LAST_LEVEL_NAME, unless the current
        // level is the Bootstrap scene.
        if (!MadLevel.currentLevelName.Equals("Bootstrap"))
        {
            PlayerPrefs.SetString(BootstrapScript.PREF_LAST_LEVEL_NAME, MadLevel.currentLevelName);
        }
	}

    void Start()
    {
        GameObject treasureObj = GameObject.Find("Treasure");
        if (treasureObj != null)
        {
            treasure = treasureObj.GetComponent<TreasureScript>();
        }
    }
    
    // Update is called once per frame
	void Update () 
    {

	}

    public bool CheckLevelFinished(BrickBehaviourScript brickToCheck)
    {
        bool result = true;

        // The brick passed in is checked first with the static test, and all bricks are scanned
        // only when it is on target.
        bool isOnTarget = BrickBehaviourScript.IsBrickOnTarget(brickToCheck);

        if (isOnTarget)
        {
            for (int i = 0; i < bricks.Length; i++)
            {
                if (!bricks[i].isGroupParentScript)
                {
                    // A single non-group brick off target is enough to make the result false.
                    if (!bricks[i].IsOnTarget())
                    {
                        result = false;
                    }
                }
            }
        }
        else
        {
            result = false;
        }

        if (result)
        {
			isLevelFinished = true;

            MadLevelProfile.SetCompleted(MadLevel.currentLevelName, true);

			LineManagerMachine.instance.FadeOutLines();

			// Scene 1 gets no playlist in Awake, so the 1-39 list starts only when that level
			// finishes.
			if(Application.loadedLevel == 1)
			{
				if(playlistController != null)
				{
					playlistController.loopPlaylist = true;
					playlistController.ChangePlaylist("1-39", true);
				}
			}

            for (int i = 0; i < brickCenterScripts.Length; i++)
            {
                brickCenterScripts[i].FadeOut();
            }

			DarkTonic.MasterAudio.MasterAudio.PlaySound(AudioConfig.CLIP_LEVEL_FINISHED);

			NextLevelButtonScript.instance.FadeIn(0);
			if(TargetArtScript.instance != null)
			{
				TargetArtScript.instance.ShowGalleryButtons(true);
			}
			
			if(GlobalFeatureManager.instance != null)
			{
				GlobalFeatureManager.instance.HideContextMenu();
			}

			MenuButtonScript.instance.FadeOut();
            CameraFaderScript.instance.AnimateLevelFinish(3);

			CameraGradientColorFinishScript.instance.FadeIn(4);

			// When target art exists, either the borders animate or, if there is no borders
			// object, the art is shown and the target lines fade.
			if(TargetArtScript.instance != null)
			{
				if(TargetArtBordersScript.instance != null)
				{
					TargetArtBordersScript.instance.AnimateBordersOnLevelFinish();
				}
				else
				{
					TargetArtScript.instance.ShowArt(1);
					TargetLinesScript.instance.FadeOut(1);
					if(TargetLinesDetailScript.instance != null)
					{
						TargetLinesDetailScript.instance.FadeOut(1);
					}
				}
			}
			
			for (int i = 0; i < bricks.Length; i++)
            {
				bricks[i].TryAnimateFadeOut();
			}
        }

        return result;
    }

    public void DisableBricksSprites()
    {
        for (int i = 0; i < bricks.Length; i++)
        {
            bricks[i].DisableSpriteRenderer();
        }
    }

    /// <summary>
    /// Coroutine that waits the given number of seconds and then asks the UI for the next level.
    /// </summary>
    private IEnumerator StartNewLevel(float time)
    {
        yield return new WaitForSeconds(time);
        uiScript.NextLevel();
    }

    /// <summary>
    /// Returns false when Start found no "Treasure" object.
    /// </summary>
    public bool TryAnimateTreasure()
    {
        if (treasure != null)
        {
            treasure.AnimateTreasureFind();
            return true;
        }

        return false;
    }

	 /// <summary>
	 /// Compares the scene build index, not the MadLevel name, with LAST_LEVEL.
	 /// </summary>
	 public static bool IsLastLevel()
    {
		return Application.loadedLevel == LAST_LEVEL;
    }
}
