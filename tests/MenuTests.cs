/*
 * Tests the menu. Opening it turns on "Camera 2D" with an opaque background, sets the main
 * camera's culling mask to 0, slides "Button Mute" in and shows the level icons; closing it undoes
 * all of this. Touches on bricks are ignored while the menu is open. Further tests cover picking a
 * level during the fade, a mute that survives a restart, Escape, the game center button, zoom and
 * restart. Icon and Sprite look up the UI objects by name.
 */
using System.IO;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void TheMenuOpensAndClosesAndTouchesWaitMeanwhile()
	{
		Play.Start();
		// The original mask is kept so the test can check that closing restores it.
		int mask = Camera.main.cullingMask;

		Play.Run("click Button Menu");
		Assert.True(GameStateManager.instance.isMenuOpened);
		Assert.True(Play.Find("Camera 2D").GetComponent<Camera>().enabled);
		Assert.Equal(1, Play.Find("Camera 2D").GetComponent<Camera>().backgroundColor.a, 2);
		Assert.Equal(0, Camera.main.cullingMask);
		// The mute button sits at x = 60 while the menu is open and at -400 once it is closed.
		Assert.Equal(60, Play.Find("Button Mute").position.x, 1);
		Assert.NotNull(GameObject.Find("Icon Join"));
		// This drag leaves the brick at (0,0) while the menu is open. After closing, the same drag
		// moves it to (0,-4).
		Play.Run("drag 0 0 0 -3");
		Play.At(0, 0, Play.Find("Brick"));

		Play.Run("click Button Menu");
		Assert.False(GameStateManager.instance.isMenuOpened);
		Assert.False(Play.Find("Camera 2D").GetComponent<Camera>().enabled);
		Assert.Equal(0, Play.Find("Camera 2D").GetComponent<Camera>().backgroundColor.a, 2);
		Assert.Equal(mask, Camera.main.cullingMask);
		Assert.Equal(-400, Play.Find("Button Mute").position.x, 1);
		Assert.Null(GameObject.Find("Icon Join"));
		Play.Run("drag 0 0 0 -3");
		Play.At(0, -4, Play.Find("Brick"));
	}

	[Fact]
	public void ALevelPickedFromTheMenuLoadsOnceTheFadeEnds()
	{
		Play.Start();
		Play.Run("click Button Menu");

		// A second icon clicked during the fade is ignored.
		Icon("Turn").onClick.Invoke();
		Icon("Join").onClick.Invoke();
		// Thirty frames later Cross is still loaded, because the load waits for the fade. After
		// 400 more frames Turn, the first icon clicked, is loaded.
		Play.Run("frames 30");
		Assert.Equal("Cross", Application.loadedLevelName);
		Play.Run("frames 400");

		Assert.Equal("Turn", Application.loadedLevelName);
		Assert.True(GameStateManager.instance.isGameReadyToPlay);
		Assert.False(GameStateManager.instance.isMenuOpened);
		Assert.False(Play.Find("Camera 2D").GetComponent<Camera>().enabled);
		Assert.NotEqual(0, Camera.main.cullingMask);
	}

	[Fact]
	public void AMuteIsKeptAcrossARestart()
	{
		// Both starts share this temporary prefs file so the second start reads the first start's
		// mute, and the file is deleted even if an assertion fails.
		string prefs = Path.GetTempFileName();
		try
		{
			Play.Start(prefsFile: prefs);
			Play.Run("click Button Menu", "click Button Mute", "click Button Mute Music");

			// A second Play.Start restarts the whole game on the same prefs file.
			Play.Start(prefsFile: prefs);

			Assert.True(MasterAudio.MixerMuted);
			// After the restart the playlist has been muted and never unmuted.
			Assert.Contains("playlist muted", MasterAudio.History);
			Assert.DoesNotContain("playlist unmuted", MasterAudio.History);
			Assert.Equal("sounds_off", Sprite("Button Mute"));
			Assert.Equal("music_off", Sprite("Button Mute Music"));

			// Pressing both buttons again turns the mixer back on and switches both sprites to
			// their "on" forms.
			Play.Run("click Button Menu", "click Button Mute", "click Button Mute Music");
			Assert.False(MasterAudio.MixerMuted);
			Assert.Equal("sounds_on", Sprite("Button Mute"));
			Assert.Equal("music_on", Sprite("Button Mute Music"));
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	[Fact]
	public void EscapeClosesTheOpenMenuElseQuits()
	{
		Play.Start();
		// The first Escape only closes the open menu. The second, with no menu open, requests a
		// quit.
		Play.Run("click Button Menu", "key Escape");
		Assert.False(GameStateManager.instance.isMenuOpened);
		Assert.False(Host.QuitRequested);

		Play.Run("key Escape");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void TheGameCenterButtonSignsInFirstThenShowsTheLeaderboard()
	{
		Play.Start();
		// Resetting the game center means the first "Button GC" press signs in and shows no
		// leaderboard; only the second press shows one.
		KTGameCenter.Reset();
		Play.Run("click Button Menu", "click Button GC");
		Assert.True(KTGameCenter.SharedCenter().IsGameCenterAuthenticated());
		Assert.Empty(KTGameCenter.SharedCenter().LeaderboardsShown);

		Play.Run("click Button GC");
		Assert.Single(KTGameCenter.SharedCenter().LeaderboardsShown);
	}

	[Fact]
	public void ZoomAndRestart()
	{
		Play.Start();
		Play.Run("click Button Zoom In");
		// The orthographic size starts at 10 and each zoom press changes it by 1: in gives 9, then
		// two presses out give 11.
		Assert.Equal(9, Camera.main.orthographicSize, 2);
		Play.Run("click Button Zoom Out", "click Button Zoom Out");
		Assert.Equal(11, Camera.main.orthographicSize, 2);

		// The restart reloads Cross with the zoom back at 10 and the brick moved from (4,0) back
		// to the crossing.
		Play.Run("drag 0 0 4 0", "click Button Restart", "frames 400");

		Assert.Equal("Cross", Application.loadedLevelName);
		Assert.Equal(10, Camera.main.orthographicSize, 2);
		Play.At(0, 0, Play.Find("Brick"));
		Assert.True(GameStateManager.instance.isGameReadyToPlay);
	}

	static Button Icon(string level)
	{
		return GameObject.Find("Icon " + level).GetComponent<Button>();
	}

	static string Sprite(string button)
	{
		return GameObject.Find(button).GetComponent<Image>().sprite.name;
	}
}
