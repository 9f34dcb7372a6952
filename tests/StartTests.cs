/*
 * Tests the game's start. A fresh start loads InitRoot and LevelLoad and reaches Cross ready to
 * play. A start with a saved last level resumes that level, showing its number and quoted name and
 * starting playlist 1-39. A saved "Bootstrap" or an empty name starts Cross, and the saved name is
 * then set to "Cross". Input given before the fader ends has no effect. Text reads a named UI
 * text.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartReachesTheFirstLevelReadyToPlay()
	{
		string output = Play.Start().ToString();

		Assert.Contains("scene InitRoot loaded", output);
		Assert.Contains("scene LevelLoad loaded", output);
		Assert.Equal("Cross", Application.loadedLevelName);
		Assert.True(GameStateManager.instance.isGameReadyToPlay);
		Assert.DoesNotContain("error", output);
	}

	[Fact]
	public void AStartResumesTheLastLevelPlayed()
	{
		string output = Play.Start("Join").ToString();

		// Resuming skips the LevelLoad scene.
		Assert.DoesNotContain("scene LevelLoad loaded", output);
		Assert.Equal("Join", Application.loadedLevelName);
		Assert.True(GameStateManager.instance.isGameReadyToPlay);
		Assert.Equal("Level 2", Text("LevelNumber"));
		Assert.Equal("\"Join\"", Text("LevelText"));
		Assert.Contains("playlist 1-39", MasterAudio.History);
		Assert.DoesNotContain("error", output);
	}

	[Theory]
	[InlineData("Bootstrap")]
	[InlineData("")]
	public void ABootstrapOrEmptyLastLevelStartsTheFirstLevel(string lastLevel)
	{
		Play.Start(lastLevel);

		Assert.Equal("Cross", Application.loadedLevelName);
		// The first level shows an empty number, its name without quotes, and no playlist 1-39.
		Assert.Equal("", Text("LevelNumber"));
		Assert.Equal("Cross", Text("LevelText"));
		Assert.DoesNotContain("playlist 1-39", MasterAudio.History);
		Assert.Equal("Cross", PlayerPrefs.GetString(BootstrapScript.PREF_LAST_LEVEL_NAME));
	}

	[Fact]
	public void InputBeforeTheFaderEndsDoesNothing()
	{
		// The start is done by hand so that only 150 frames run, not the 400 that Play.Start runs.
		Commands.Out = new System.IO.StringWriter();
		Commands.Start(null);
		Play.Run("frames 150");
		Assert.Equal("Cross", Application.loadedLevelName);
		Assert.False(GameStateManager.instance.isGameReadyToPlay);
		// LevelText is still partly visible and the game is not ready to play.
		Assert.True(GameObject.Find("LevelText").GetComponent<Text>().color.a > 0.3f);

		// The drag is ignored: the brick stays at (0,0) and no brick_move sound is recorded.
		Play.Run("drag 0 0 0 -3");

		Play.At(0, 0, Play.Find("Brick"));
		Assert.DoesNotContain("sound brick_move", MasterAudio.History);
	}

	static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<Text>().text;
	}
}
