using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's commands, one a line, in world coordinates; after each, what changed is written:
/// scenes loaded, sounds and playlists (MasterAudio), logs and errors. Frames run at 60 a second.
/// </summary>
public static class Commands
{
	/// <summary>
	/// After a tap, a drag, a release, a click or a key at least settleFrames run, then more while a
	/// brick still slides, turns, scales, mirrors or teleports (at most maxSettleFrames in all).
	/// </summary>
	const int settleFrames = 60;
	const int maxSettleFrames = 600;
	const int dragSteps = 10;

	public static TextWriter Out = Console.Out;

	static int soundsSeen;
	static int logsSeen;
	static Vector3 pointer;

	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public const string HELP = "commands: tap X Y | drag X1 Y1 X2 Y2 | down X Y | move X Y | up | click OBJECT | key Escape | frames N | show | quit";

	/// <summary>
	/// A fresh start: everything reset, PlayerPrefs from prefsFile when given, the scenes
	/// registered and "Bootstrap" loaded.
	/// </summary>
	public static void Start(string prefsFile)
	{
		Host.Reset();
		MasterAudio.ResetState();
		KTGameCenter.Reset();
		if (prefsFile != null)
		{
			Host.PrefsFile = prefsFile;
		}
		soundsSeen = 0;
		logsSeen = 0;
		pointer = Vector3.zero;
		Scenes.RegisterAll();
		Host.LoadScene(Scenes.BOOTSTRAP);
		Report();
	}

	/// <summary>
	/// Runs one command line; false when the player quits (or the game asked to quit).
	/// </summary>
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return true;
		}
		try
		{
			switch (words[0])
			{
				case "tap":
					Down(Point(words, 1));
					Up();
					break;
				case "drag":
					Down(Point(words, 1));
					MoveTo(Point(words, 3));
					Step(5);
					Up();
					break;
				case "down":
					Down(Point(words, 1));
					break;
				case "move":
					MoveTo(Point(words, 1));
					break;
				case "up":
					Up();
					break;
				case "click":
					Click(string.Join(" ", words.Skip(1)));
					break;
				case "key":
					Key(words);
					break;
				case "frames":
					Step(int.Parse(words[1], Inv));
					break;
				case "show":
					Show();
					break;
				case "quit":
					Report();
					return false;
				default:
					Out.WriteLine(HELP);
					break;
			}
		}
		catch (IndexOutOfRangeException)
		{
			Out.WriteLine(HELP);
		}
		catch (FormatException)
		{
			Out.WriteLine(HELP);
		}
		Report();
		if (Host.QuitRequested)
		{
			Out.WriteLine("the game quit");
			return false;
		}
		return true;
	}

	static Vector3 Point(string[] words, int index)
	{
		return new Vector3(float.Parse(words[index], Inv), float.Parse(words[index + 1], Inv), 0);
	}

	/*************************Input**************************/

	/// <summary>
	/// Runs frames one by one, writing each scene as it loads.
	/// </summary>
	public static void Step(int frames)
	{
		for (int i = 0; i < frames && !Host.QuitRequested; i++)
		{
			Host.Step(1);
			WriteLoaded();
		}
	}

	static void WriteLoaded()
	{
		foreach (string scene in Scenes.TakeLoaded())
		{
			Out.WriteLine("scene " + scene + " loaded (" + Time.time.ToString("0.00", Inv) + " s)");
		}
	}

	/// <summary>
	/// The pointer over the world position, on the main camera of this moment.
	/// </summary>
	static void PointAt(Vector3 world)
	{
		pointer = world;
		Camera camera = Camera.main;
		if (camera != null)
		{
			Host.SetPointer(camera.WorldToScreenPoint(world));
		}
	}

	/// <summary>
	/// The button goes down over the world position and is held for two frames.
	/// </summary>
	static void Down(Vector3 world)
	{
		PointAt(world);
		Host.SetMouseButton(true);
		Step(2);
	}

	/// <summary>
	/// The pointer moves from where it is to the position in dragSteps frames.
	/// </summary>
	static void MoveTo(Vector3 world)
	{
		Vector3 from = pointer;
		for (int i = 1; i <= dragSteps; i++)
		{
			PointAt(Vector3.Lerp(from, world, (float)i / dragSteps));
			Step(1);
		}
	}

	static void Up()
	{
		Host.SetMouseButton(false);
		Settle();
	}

	/// <summary>
	/// Runs settleFrames, then frames until no brick moves any more.
	/// </summary>
	public static void Settle()
	{
		Step(settleFrames);
		for (int i = settleFrames; i < maxSettleFrames && IsBusy(); i++)
		{
			Step(1);
		}
	}

	/// <summary>
	/// The components of type T on the live, active objects.
	/// </summary>
	static IEnumerable<T> Live<T>() where T : Component
	{
		return Host.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null);
	}

	static bool IsBusy()
	{
		if (BrickTeleportManager.instance != null && BrickTeleportManager.instance.isTeleporting)
		{
			return true;
		}
		return Live<BrickBehaviourScript>().Any(b => b.IsMoving() || b.IsRotating());
	}

	/// <summary>
	/// The onClick of the live button of that name, as a touch on it would run it (only while the
	/// button is enabled, interactable and, for a screen-space UI button, on screen); an object
	/// without a button is tapped where it is.
	/// </summary>
	static void Click(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			Out.WriteLine("no object \"" + name + "\"");
			return;
		}
		Button button = go.GetComponent<Button>();
		if (button == null)
		{
			Down(go.transform.position);
			Up();
			return;
		}
		if (!IsClickable(button))
		{
			Out.WriteLine("\"" + name + "\" is not clickable now");
			return;
		}
		button.onClick.Invoke();
		Settle();
	}

	/// <summary>
	/// Enabled, interactable and, for a screen-space UI button (one with an Image), on the screen
	/// (the slid-out menu buttons wait off screen).
	/// </summary>
	static bool IsClickable(Button button)
	{
		Vector3 p = button.transform.position;
		if (button.GetComponent<Image>() != null && (p.x < 0 || p.x > Screen.width || p.y < 0 || p.y > Screen.height))
		{
			return false;
		}
		return button.enabled && button.IsInteractable();
	}

	static void Key(string[] words)
	{
		KeyCode key;
		if (!Enum.TryParse(words[1], out key))
		{
			Out.WriteLine("unknown key " + words[1]);
			return;
		}
		Host.PressKey(key);
		Settle();
	}

	/*************************Output**************************/

	/// <summary>
	/// The sounds and logs since the last report.
	/// </summary>
	public static void Report()
	{
		WriteLoaded();
		List<string> sounds = MasterAudio.History;
		if (sounds.Count > soundsSeen)
		{
			Out.WriteLine("audio: " + string.Join(", ", sounds.Skip(soundsSeen)));
		}
		soundsSeen = sounds.Count;
		foreach (string log in Host.Log.Skip(logsSeen))
		{
			Out.WriteLine("log: " + log);
		}
		logsSeen = Host.Log.Count;
	}

	/// <summary>
	/// The scene as text: the current scene, every brick, the level state, Game Center and the
	/// PlayerPrefs.
	/// </summary>
	public static void Show()
	{
		Out.WriteLine("scene " + Application.loadedLevelName + " (index " + Application.loadedLevel + "), " + Time.time.ToString("0.00", Inv) + " s");
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(BrickBehaviourScript.TAG))
		{
			BrickBehaviourScript brick = go.GetComponent<BrickBehaviourScript>();
			if (brick != null)
			{
				Out.WriteLine(Describe(brick));
			}
		}
		GameStateManager state = GameStateManager.instance;
		if (state != null)
		{
			string features = "";
			if (OnTouchDownMy.instance != null && OnTouchDownMy.instance.isRotatorContextMenuVisible)
			{
				features += ", rotator menu open";
			}
			if (BrickTeleportManager.instance != null && BrickTeleportManager.instance.IsTeleportingMode())
			{
				features += ", teleporting mode";
			}
			Out.WriteLine("level: ready " + YesNo(state.isGameReadyToPlay) + ", finished " + YesNo(state.isLevelFinished) + ", menu open " + YesNo(state.isMenuOpened) + features);
		}
		if (TargetArtScript.instance != null)
		{
			SpriteRenderer art = TargetArtScript.instance.GetComponent<SpriteRenderer>();
			Out.WriteLine("art: " + art.sprite.name + ", alpha " + art.color.a.ToString("0.00", Inv) + ", camera size " + Number(Camera.main.orthographicSize));
		}
		string[] buttons = Live<Button>().Where(IsClickable).Select(b => b.name).ToArray();
		Out.WriteLine("buttons: " + string.Join(", ", buttons));
		KTGameCenter center = KTGameCenter.SharedCenter();
		Out.WriteLine("game center: signed in " + YesNo(center.IsGameCenterAuthenticated())
			+ ", scores [" + string.Join(", ", center.Scores.Select(s => s.Key + " " + s.Value)) + "]"
			+ ", achievements [" + string.Join(", ", center.Achievements.Select(a => a.Key + " " + a.Value.ToString(Inv))) + "]"
			+ ", leaderboard shown " + center.LeaderboardsShown.Count);
		Out.WriteLine("prefs: " + Prefs());
	}

	/// <summary>
	/// The PlayerPrefs the game keeps: the last level, the two mute states and the completed levels
	/// (Mad Level Manager's profile).
	/// </summary>
	static string Prefs()
	{
		List<string> prefs = new List<string>();
		if (PlayerPrefs.HasKey(BootstrapScript.PREF_LAST_LEVEL_NAME))
		{
			prefs.Add(BootstrapScript.PREF_LAST_LEVEL_NAME + "=" + PlayerPrefs.GetString(BootstrapScript.PREF_LAST_LEVEL_NAME));
		}
		foreach (string key in new[] { MuteButtonScriptMy.MUTE_PREF, MuteButtonMusic.MUTE_PREF })
		{
			if (PlayerPrefs.HasKey(key))
			{
				prefs.Add(key + "=" + PlayerPrefs.GetInt(key));
			}
		}
		string[] completed = MadLevelManager.MadLevel.GetAllLevelNames().Where(MadLevelManager.MadLevelProfile.IsCompleted).ToArray();
		prefs.Add("completed [" + string.Join(", ", completed) + "]");
		return string.Join("; ", prefs);
	}

	/// <summary>
	/// One line per brick: name, position, rotation, scale, colour, on target (group parents say
	/// which bricks they hold).
	/// </summary>
	public static string Describe(BrickBehaviourScript brick)
	{
		Transform t = brick.transform;
		Vector3 euler = t.eulerAngles;
		string rotation = Mathf.Abs(euler.x) < 0.01f && Mathf.Abs(euler.y) < 0.01f
			? "rotation " + Number(euler.z)
			: "rotation (" + Number(euler.x) + ", " + Number(euler.y) + ", " + Number(euler.z) + ")";
		string text = (brick.isGroupParentScript ? "group " : "brick ") + brick.name
			+ ": position (" + Number(t.position.x) + ", " + Number(t.position.y) + "), " + rotation
			+ ", scale " + Number(t.lossyScale.x) + (Mathf.Abs(t.lossyScale.x - t.lossyScale.y) > 0.001f ? "x" + Number(t.lossyScale.y) : "");
		if (brick.isGroupParentScript)
		{
			BrickBehaviourScript[] members = brick.GetComponentsInChildren<BrickBehaviourScript>().Where(b => b != brick).ToArray();
			text += ", holds " + string.Join(", ", members.Select(b => b.name));
		}
		else
		{
			BrickSetSpriteScript setSprite = brick.GetComponentInChildren<BrickSetSpriteScript>();
			SpriteRenderer sprite = setSprite != null ? setSprite.GetComponent<SpriteRenderer>() : brick.GetComponent<SpriteRenderer>();
			text += ", colour " + (sprite == null ? "none" : Theme.Name(sprite.color) + (sprite.enabled ? "" : " (hidden)"));
			if (brick.isInGroup)
			{
				text += ", in " + brick.transform.parent.name;
			}
		}
		return text + ", on target " + YesNo(brick.IsOnTarget());
	}

	static string Number(float value)
	{
		float rounded = (float)Math.Round(value, 2);
		return (rounded == 0 ? 0f : rounded).ToString("0.##", Inv);
	}

	static string YesNo(bool value)
	{
		return value ? "yes" : "no";
	}
}
