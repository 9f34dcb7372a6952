/*
 * Handles the in-game UI buttons by forwarding clicks to scene singletons, the camera and the Game
 * Center wrapper. It finds its button transforms by object name and reuses them for the menu
 * slide-in/slide-out, mute and Game Center actions. Level changes store the target level name and
 * background colour in static fields, then load the "LevelLoad" scene. On the last level, repeated
 * Next clicks run a three-step ending sequence tracked by a counter. A short lock stops the art
 * browsing buttons from firing faster than every 0.2 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIScript : MonoBehaviour
{
    public static UIScript instance;

    public GameObject uiCanvasGroup;
    public GameObject levelFaderCanvasGroup;
    private Color originalResetColor;
    private float originalResetPositionX;
    /// <summary>
    /// Static, so these values outlive the scene load into "LevelLoad".
    /// </summary>
    public static string nextLevelName;
    public static Color nextLoadLevelColor;

    private Transform buttonMenu;
    private Transform buttonMute;
    private Transform buttonGC;
    private Transform buttonMuteMusic;
    private Transform zengeTitle;
    private GameObject initRoot;

    /// <summary>
    /// Counts Next clicks on the last level: 0 starts the ending animation, 1 starts the slide
    /// show, 2 loads a level.
    /// </summary>
    private int lastLevelClickCounter = 0;
    bool isArtButtonsLock;

    void Start()
    {

        uiCanvasGroup.SetActive(true);
        levelFaderCanvasGroup.SetActive(true);
        InitButtonReferences();

    }

    /// <summary>
    /// Lookups run only while initRoot is unset, so they repeat on later calls if no "InitRoot"
    /// object exists.
    /// </summary>
    private void InitButtonReferences()
    {
        if (initRoot == null)
        {
            buttonMenu = GameObject.Find("Button Menu").transform;
            buttonMute = GameObject.Find("Button Mute").transform;
            buttonMuteMusic = GameObject.Find("Button Mute Music").transform;
            buttonGC = GameObject.Find("Button GC").transform;
            zengeTitle = GameObject.Find("Zenge Title").transform;
            initRoot = GameObject.Find("InitRoot");
        }
    }

    void Awake()
    {
        // Awake runs before any Start, so other scripts can reach this instance from their own
        // Start.
        instance = this;
    }

    public void RestartLevel()
    {
        MadLevelManager.MadLevel.ReloadCurrent();
    }

    public void ZoomIn()
    {
        Camera.main.gameObject.SendMessage("ZoomIn");
    }

    public void Mute()
    {
        buttonMute.GetComponent<MuteButtonScriptMy>().ToggleMute();
    }

    public void MuteMusic()
    {
        buttonMuteMusic.GetComponent<MuteButtonMusic>().ToggleMute();
    }

    public void ZoomOut()
    {
        Camera.main.gameObject.SendMessage("ZoomOut");
    }

    public void StartFirstLevel()
    {
        StartCoroutine(StartNewLevel(0));
    }

    public void NextLevel()
    {
        NextLevelButtonScript.instance.FadeOut();
        NextTargetSpriteScript.instance.FadeOut();
        PreviousTargetSpriteScript.instance.FadeOut();

        // On the last level the click only advances the ending sequence; other levels go through
        // the fader instead.
        if (GameStateManager.IsLastLevel())
        {
            if (lastLevelClickCounter == 0)
            {
                lastLevelClickCounter++;

                KTGameCenter.SharedCenter().SubmitScore(Application.loadedLevel, GCConfig.LEADERBOARD_ID);
                KTGameCenter.SharedCenter().SubmitAchievement(100, GCConfig.ACHIEVEMENT_BACK_AT_THE_GATE, true);

                NextLevelButtonScript.instance.FadeIn(3.0f);
                TargetArtBordersScript.instance.FadeOutSprites();
                CreditsScript.instance.AnimateBordersOnLevelFinish();
                TargetArtScript.instance.AnimateLastLevelOut();

            } else if (lastLevelClickCounter == 1)
            {
                NextLevelButtonScript.instance.FadeIn(7.0f);
                lastLevelClickCounter++;
                CreditsScript.instance.FadeOutSprites();
                TargetArtScript.instance.StartSlideShow(1);
            } else if (lastLevelClickCounter == 2)
            {
                // The counter is not increased here, so every later click loads the level at index
                // 1 again.
                nextLevelName = MadLevelManager.MadLevel.GetAllLevelNames()[1];
                nextLoadLevelColor = ColorConfigScript.instance.theme.colorConfig.background;
                MadLevelManager.MadLevel.LoadLevelByName("LevelLoad");
            }

        } else
        {
            // Searches by name on each click rather than keeping a cached reference.
            GameObject.Find("UI Game Object").GetComponentInChildren<LevelFaderCanvasGroupFader>().StartLevelFadeOut(0);
        }
    }

    public void StartNewLevelCo()
    {
        StartCoroutine(StartNewLevel(0));
    }

    IEnumerator StartNewLevel(float time)
    {
        yield return new WaitForSeconds(time);

        if (initRoot != null)
        {
            // Switching InitRoot off and on again makes its components run OnDisable and OnEnable
            // before the scene changes.
            initRoot.SetActive(false);
            initRoot.SetActive(true);
        }

        // When no further level of type Level exists, the game-finished scene loads and no score
        // is submitted.
        if (MadLevelManager.MadLevel.HasNext(MadLevelManager.MadLevel.Type.Level))
        {
            KTGameCenter.SharedCenter().SubmitScore(Application.loadedLevel, GCConfig.LEADERBOARD_ID);
            nextLevelName = MadLevelManager.MadLevel.GetNextLevelName();
            nextLoadLevelColor = ColorConfigScript.instance.theme.colorConfig.background;

            MadLevelManager.MadLevel.LoadLevelByName("LevelLoad");
        }
        else
        {
            MadLevelManager.MadLevel.LoadLevelByName("Game Finished");
        }
    }

    public void Menu()
    {
        // Ignores menu clicks once the level is finished; otherwise each click toggles the menu
        // open or closed.
        if (GameStateManager.instance.isLevelFinished)
        {
            return;
        }
        InitButtonReferences();

        // Opening shows the menu, stops the teleporter loop sound and slides in the title and side
        // buttons.
        if (!GameStateManager.instance.isMenuOpened)
        {
            LoadLevelInitScript.Instance.ShowMenu();
            MasterAudio.StopAllOfSound(AudioConfig.CLIP_TELEPORTERS_ACTIVE);
            GameStateManager.instance.isMenuOpened = true;
            buttonMute.GetComponent<MuteButtonScriptMy>().SlideIn();
            buttonMuteMusic.GetComponent<MuteButtonMusic>().SlideIn();
            buttonGC.GetComponent<GCButtonScript>().SlideIn();
            zengeTitle.GetComponent<ZengeTitleMenuScript>().SlideIn();
        }
        else
        {
            GameStateManager.instance.isMenuOpened = false;
            ShowGame();
        }
    }

    public void ShowMenuButton()
    {
        if (MenuButtonScript.instance != null)
        {
            MenuButtonScript.instance.FadeIn();
        }
        
    }

    public void HideMenuButton ()
    {
        // A cached buttonMenu stands for the menu UI being present, so the singleton fade-outs run
        // only then.
        if (buttonMenu != null)
        {
            MenuButtonScript.instance.FadeOut();
            ZengeTitleMenuScript.instance.FadeOut();
            MuteButtonScriptMy.instance.FadeOut();
            MuteButtonMusic.instance.FadeOut();
            GCButtonScript.instance.FadeOut();

        } else
        {
            // If the menu button cannot be found, nothing fades; when it is found, the recursive
            // call ends at once because buttonMenu is now set.
            GameObject menuButtonObject = GameObject.Find("Button Menu");
            if (menuButtonObject != null)
            {
                buttonMenu = menuButtonObject.transform;
                HideMenuButton();
            }
        }
    }

    public void ShowGame()
    {
        InitButtonReferences();
        // Sets the flag without checking it, so ShowGame can be called directly as well as from
        // Menu.
        GameStateManager.instance.isMenuOpened = false;

        buttonMute.GetComponent<MuteButtonScriptMy>().SlideOut();
        zengeTitle.GetComponent<ZengeTitleMenuScript>().SlideOut();
        buttonMuteMusic.GetComponent<MuteButtonMusic>().SlideOut();
        buttonGC.GetComponent<GCButtonScript>().SlideOut();

        LoadLevelInitScript.Instance.HideMenu();

    }

    public void PrevLevelArt()
    {
        // On the last level the borders fade on every click, even while the lock blocks the art
        // change.
        if (GameStateManager.IsLastLevel())
        {
            TargetArtBordersScript.instance.FadeOutSprites();
        }
        // The lock stays set until UnlockArtButtons clears it after 0.2 s, so faster repeat clicks
        // are dropped.
        if (!isArtButtonsLock)
        {
            TargetArtScript.instance.ShowPreviousLevelArt();
            isArtButtonsLock = true;
            StartCoroutine(UnlockArtButtons(0.2f));
        }
        
    }

    public void GCButtonClick ()
    {
        // An unauthenticated player is asked to sign in first; the leaderboard opens on a later
        // click.
        if(KTGameCenter.SharedCenter().IsGameCenterAuthenticated())
        {
            KTGameCenter.SharedCenter().ShowLeaderboard(null);
        } else
        {
            KTGameCenter.SharedCenter().Authenticate();
        }
    }

    public void NextLevelArt()
    {

        if(!isArtButtonsLock)
        {
            TargetArtScript.instance.ShowNextLevelArt();
            isArtButtonsLock = true;
            StartCoroutine(UnlockArtButtons(0.2f));
        }
    }

    /// <summary>
    /// The shared unlock coroutine for both art buttons; it clears the flag after the given delay.
    /// </summary>
    IEnumerator UnlockArtButtons(float time)
    {
        yield return new WaitForSeconds(time);
        isArtButtonsLock = false;
    }
}
