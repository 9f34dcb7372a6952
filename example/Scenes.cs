using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using MadLevelManager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes the engine's scene files would hold, built from code with blank placeholder art:
/// "Bootstrap" (index 0), the levels (1 to GameStateManager.LAST_LEVEL), the
/// menu root "InitRoot" (LAST_LEVEL + 1, loaded additively by BootstrapScript), "LevelLoad" and
/// "Game Finished".
/// </summary>
public static class Scenes
{
	public const string BOOTSTRAP = "Bootstrap";
	public const string INIT_ROOT = "InitRoot";
	public const string LEVEL_LOAD = "LevelLoad";
	public const string GAME_FINISHED = "Game Finished";

	/// <summary>
	/// The fade speed of the Bootstrap scene's fader (not 1: BootstrapScript's start sequence).
	/// </summary>
	const float bootstrapFadeRatio = 2f;

	/// <summary>
	/// Scene names in the order the engine loaded them since the last call of TakeLoaded.
	/// </summary>
	static List<string> loaded = new List<string>();

	public static List<string> TakeLoaded()
	{
		List<string> names = loaded;
		loaded = new List<string>();
		return names;
	}

	/// <summary>
	/// Gives Mad Level Manager its level list, registers every scene and the gallery art, and
	/// builds the prefabs. Call after Host.Reset. Extra levels (a test's own) come after the last
	/// level in the list.
	/// </summary>
	public static void RegisterAll(params Levels.Info[] extraLevels)
	{
		Levels.Info[] levels = Levels.All.Concat(extraLevels).ToArray();
		loaded.Clear();
		LayerCollisions();
		Prefabs.Build();
		List<MadLevelConfiguration.Level> config = new List<MadLevelConfiguration.Level>();
		config.Add(new MadLevelConfiguration.Level(BOOTSTRAP, BOOTSTRAP, MadLevel.Type.Other));
		foreach (Levels.Info level in levels)
		{
			config.Add(new MadLevelConfiguration.Level(level.name, level.name, MadLevel.Type.Level));
		}
		config.Add(new MadLevelConfiguration.Level(LEVEL_LOAD, LEVEL_LOAD, MadLevel.Type.Other));
		config.Add(new MadLevelConfiguration.Level(GAME_FINISHED, GAME_FINISHED, MadLevel.Type.Other));
		MadLevelConfiguration.Set(config.ToArray());

		Register(BOOTSTRAP, 0, Bootstrap);
		foreach (Levels.Info level in levels)
		{
			Levels.Info info = level;
			Register(info.name, info.buildIndex, () => Levels.Build(info));
			Host.RegisterResource("Sprites/Levels/" + info.name + "/" + info.name + "_target", Levels.Art(info.name));
		}
		Register(INIT_ROOT, GameStateManager.LAST_LEVEL + 1, InitRoot);
		Register(LEVEL_LOAD, GameStateManager.LAST_LEVEL + 2, LevelLoad);
		Register(GAME_FINISHED, GameStateManager.LAST_LEVEL + 3, GameFinished);
	}

	/// <summary>
	/// The project's layer collision matrix: touch outlines, teleporters and rotator buttons are only
	/// probed by the pointer and touch nothing; join points touch neither bricks nor line points (a
	/// brick's join points must not count as that brick hitting its neighbour).
	/// </summary>
	static void LayerCollisions()
	{
		string[] probed = { OutlineCreator.LAYER_NAME, TeleportPointScript.LAYER_NAME, RotatorLeftRightScript.LAYER_NAME };
		foreach (string name in probed)
		{
			for (int layer = 0; layer < 32; layer++)
			{
				Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(name), layer);
			}
		}
		int joinPoints = LayerMask.NameToLayer(JOIN_POINTS_LAYER);
		Physics2D.IgnoreLayerCollision(joinPoints, LayerMask.NameToLayer(BrickBehaviourScript.LAYER_NAME));
		Physics2D.IgnoreLayerCollision(joinPoints, LayerMask.NameToLayer(LinePointScript.LAYER_NAME));
	}

	/// <summary>
	/// JoinPointScript's (private) layer name.
	/// </summary>
	public const string JOIN_POINTS_LAYER = "JoinPoints";

	static void Register(string name, int buildIndex, Action build)
	{
		Host.RegisterScene(name, buildIndex, () => { loaded.Add(name); build(); });
	}

	/*************************Bootstrap**************************/

	/// <summary>
	/// The start: the frame of a level without lines or bricks, a fader at the bootstrap ratio, the
	/// music (which survives loads and carries the playlist controller) and BootstrapScript.
	/// </summary>
	public static void Bootstrap()
	{
		ColorConfig();
		GameObject music = Make.Obj("Music", null);
		music.AddComponent<AudioSource>();
		music.AddComponent<MusicSingletonMy>();
		music.AddComponent<PlaylistController>();
		Make.Obj("Line Config", null).AddComponent<LineConfigScript>();
		Frame("", bootstrapFadeRatio);
		Make.Obj("Bootstrap", null).AddComponent<BootstrapScript>();
	}

	public static void ColorConfig()
	{
		Make.Obj("Color Config", null).AddComponent<ColorConfigScript>().theme = Theme.Get();
	}

	/// <summary>
	/// What every level scene and Bootstrap hold besides their lines and bricks: the main camera,
	/// the background camera, "UI Game Object" with its buttons and fader, GameStateManager and
	/// GlobalFeatureManager. Call after ColorConfig.
	/// </summary>
	public static void Frame(string levelName, float fadeRatio)
	{
		LevelCamera(levelName);
		BackgroundCamera();
		UI(fadeRatio);
		Make.Obj("Game State Manager", null).AddComponent<GameStateManager>();
		Make.Obj("Global Feature Manager", null).AddComponent<GlobalFeatureManager>();
	}

	/// <summary>
	/// A camera at z -10, orthographic size 10.
	/// </summary>
	static Camera NewCamera(string name, Transform parent)
	{
		Camera camera = Make.Obj(name, parent, 0, 0, -10).AddComponent<Camera>();
		camera.orthographicSize = 10;
		return camera;
	}

	/// <summary>
	/// "Main Camera" (tag MainCamera) on the theme's background.
	/// </summary>
	static GameObject MainCamera()
	{
		Camera camera = NewCamera("Main Camera", null);
		camera.tag = "MainCamera";
		camera.backgroundColor = Theme.Get().colorConfig.background;
		return camera.gameObject;
	}

	/// <summary>
	/// The main camera with the level's name, the zoom, shake and art-ratio scripts and the finish
	/// gradient.
	/// </summary>
	static void LevelCamera(string levelName)
	{
		ColorConfigThemeElement theme = Theme.Get().colorConfig;
		GameObject go = MainCamera();
		go.AddComponent<AudioListener>();
		go.AddComponent<LevelNameScript>().levelName = levelName;
		go.AddComponent<CameraFaderScript>();
		go.AddComponent<CameraShakeScript>();
		go.AddComponent<CaeraRatioScript>();

		GameObject gradient = Make.Obj("Gradient", go.transform, 0, 0, 20);
		CameraGradientColorFinishScript finish = gradient.AddComponent<CameraGradientColorFinishScript>();
		GameObject top = Make.Obj("Gradient Top", gradient.transform, 0, 5);
		finish.gradientTop = Make.Sprite(top, Make.Shared("gradient", 36, 10), theme.gradientTop);
		GameObject bottom = Make.Obj("Gradient Bottom", gradient.transform, 0, -5);
		finish.gradientBottom = Make.Sprite(bottom, Make.Shared("gradient", 36, 10), theme.gradientBottom);
	}

	/// <summary>
	/// A second camera holding the full-screen background sprite that fades before and after each
	/// level (UIBackgroundColorScript turns this camera off when faded out).
	/// </summary>
	static void BackgroundCamera()
	{
		Transform camera = NewCamera("Background Camera", null).transform;
		GameObject background = Make.Obj("UI Background", camera, 0, 0, 1);
		background.transform.localScale = new Vector3(40, 24, 1);
		Make.Sprite(background, null, Color.white);
		background.AddComponent<UIBackgroundColorScript>();
	}

	/// <summary>
	/// "UI Game Object": the buttons (onClick wired to the UIScript methods, as the scene wires
	/// them), the title, the next-level button, the gallery arrows and the level fader.
	/// </summary>
	static void UI(float fadeRatio)
	{
		ColorConfigThemeElement theme = Theme.Get().colorConfig;
		GameObject go = Make.Obj("UI Game Object", null);
		UIScript ui = go.AddComponent<UIScript>();

		GameObject canvas = Make.Obj("UI Canvas", go.transform);
		canvas.AddComponent<CanvasGroup>();
		ui.uiCanvasGroup = canvas;
		Transform c = canvas.transform;

		Button(c, "Button Menu", 1860, 1020, ui.Menu).gameObject.AddComponent<MenuButtonScript>();
		MuteButtonScriptMy mute = Button(c, "Button Mute", 60, 700, ui.Mute).gameObject.AddComponent<MuteButtonScriptMy>();
		mute.muteSprite = Make.Shared("sounds_off", 1, 1);
		mute.unmuteSprite = Make.Shared("sounds_on", 1, 1);
		MuteButtonMusic muteMusic = Button(c, "Button Mute Music", 60, 560, ui.MuteMusic).gameObject.AddComponent<MuteButtonMusic>();
		muteMusic.muteSprite = Make.Shared("music_off", 1, 1);
		muteMusic.unmuteSprite = Make.Shared("music_on", 1, 1);
		Button(c, "Button GC", 60, 420, ui.GCButtonClick).gameObject.AddComponent<GCButtonScript>();
		// UIScript finds the title by its script's name: "<name> Title".
		GameObject title = Make.Obj(typeof(ZengeTitleMenuScript).Name.Replace("TitleMenuScript", " Title"), c, 960, 900);
		title.AddComponent<Image>().color = theme.titleText;
		title.AddComponent<ZengeTitleMenuScript>();
		Button(c, "Button Next Level", 1760, 80, ui.NextLevel).gameObject.AddComponent<NextLevelButtonScript>();
		Button(c, "Button Previous Art", 80, 540, ui.PrevLevelArt).gameObject.AddComponent<PreviousTargetSpriteScript>();
		Button(c, "Button Next Art", 1840, 540, ui.NextLevelArt).gameObject.AddComponent<NextTargetSpriteScript>();
		Button(c, "Button Restart", 1720, 1020, ui.RestartLevel);
		Button(c, "Button Zoom In", 1580, 1020, ui.ZoomIn);
		Button(c, "Button Zoom Out", 1440, 1020, ui.ZoomOut);

		GameObject fader = Make.Obj("Level Fader", go.transform);
		fader.AddComponent<CanvasGroup>();
		fader.AddComponent<CanvasScaler>();
		Make.Obj("Border", fader.transform, 960, 540).AddComponent<Image>().color = Make.Transparent(theme.titleText);
		Make.Obj("LevelNumber", fader.transform, 960, 600).AddComponent<Text>().color = Make.Transparent(theme.titleText);
		Make.Obj("LevelText", fader.transform, 960, 500).AddComponent<Text>().color = Make.Transparent(theme.titleText);
		fader.AddComponent<LevelFaderCanvasGroupFader>().bootStrapFadeInRatio = fadeRatio;
		ui.levelFaderCanvasGroup = fader;
	}

	/// <summary>
	/// A UI button (Image and Button) whose onClick calls the given method.
	/// </summary>
	public static Button Button(Transform parent, string name, float x, float y, UnityAction onClick)
	{
		GameObject go = Make.Obj(name, parent, x, y);
		go.AddComponent<Image>().sprite = Make.Shared(name.ToLowerInvariant().Replace(' ', '_'), 1, 1);
		Button button = go.AddComponent<Button>();
		if (onClick != null)
		{
			button.onClick.AddListener(onClick);
		}
		return button;
	}

	/*************************Menu root**************************/

	/// <summary>
	/// The level menu, loaded additively on top of Bootstrap: "InitRoot" (LoadLevelInitScript, which
	/// keeps itself and the menu across loads) with the menu camera "Camera 2D", and "Mad Level Root
	/// 2" with one icon per level; an icon's click asks LoadLevelInitScript to load its level.
	/// </summary>
	public static void InitRoot()
	{
		GameObject initRoot = Make.Obj("InitRoot", null);
		initRoot.AddComponent<LoadLevelInitScript>();
		NewCamera("Camera 2D", initRoot.transform).gameObject.AddComponent<MenuCameraColorScript>();

		GameObject root = Make.Obj("Mad Level Root 2", null, 0, 0, 0);
		int i = 0;
		foreach (Levels.Info level in Levels.All)
		{
			GameObject iconGO = Make.Obj("Icon " + level.name, root.transform, -12 + (i % 4) * 8, 4 - (i / 4) * 8);
			MadLevelIcon icon = iconGO.AddComponent<MadLevelIcon>();
			icon.levelName = level.name;
			Make.Sprite(iconGO, Make.Shared("level_icon", 3, 3), Color.white);
			iconGO.AddComponent<Button>().onClick.AddListener(() => LoadLevelInitScript.Instance.HandleLevelLoad(icon));
			i++;
		}
	}

	/*************************Level load and game finished**************************/

	/// <summary>
	/// The scene between levels: its script loads the level UIScript picked.
	/// </summary>
	public static void LevelLoad()
	{
		MainCamera();
		Make.Obj("Level Load", null).AddComponent<LevelLoadScript>();
	}

	public static void GameFinished()
	{
		MainCamera();
	}
}
