/*
 * Tests the close of the Finale level through presses of "Button Next Level" after Finale is
 * finished: first the credits come in, then a slideshow of completed levels' art plays, and at
 * last the game returns to the first level with the score and an achievement submitted.
 * FinishFinale starts at Finale and finishes it with one drag, and Art reads the name of the
 * sprite now shown. Each step waits a set number of frames, so these counts are part of what is
 * checked.
 */
using System.IO;
using DarkTonic.MasterAudio;
using MadLevelManager;
using UnityEngine;
using Xunit;

public class FinaleTests
{
	[Fact]
	public void TheThreePressesEndInTheFirstLevelWithTheScoreSubmitted()
	{
		FinishFinale();

		// The first press brings in the credits and the second starts the slideshow. The third
		// leaves for the first level, and the frames after each press let that transition finish.
		Play.Run("click Button Next Level", "frames 200", "click Button Next Level", "frames 420", "click Button Next Level", "frames 400");

		Assert.Equal("Cross", Application.loadedLevelName);
		Assert.True(GameStateManager.instance.isGameReadyToPlay);
		KTGameCenter center = KTGameCenter.SharedCenter();
		// The submitted score is GameStateManager.LAST_LEVEL under the leaderboard id, and the
		// achievement is reported at 100.
		Assert.Contains(new System.Collections.Generic.KeyValuePair<string, int>(GCConfig.LEADERBOARD_ID, GameStateManager.LAST_LEVEL), center.Scores);
		Assert.Contains(new System.Collections.Generic.KeyValuePair<string, float>(GCConfig.ACHIEVEMENT_BACK_AT_THE_GATE, 100), center.Achievements);
	}

	[Fact]
	public void CreditsComeInThenTheSlideshowShowsEachCompletedLevelInTurn()
	{
		StringWriter output = FinishFinale();
		// Cross and Join are marked completed only after the finish, so the slideshow includes
		// their art.
		MadLevelProfile.SetCompleted("Cross", true);
		MadLevelProfile.SetCompleted("Join", true);

		Play.Run("click Button Next Level", "frames 70");
		Play.At(0, -3, Play.Find("Credit Names"));
		// Seventy frames after the first press, the credits are in place, the left border is fully
		// transparent and the target art is still far below the screen.
		Assert.Equal(0, Play.Find("Border Left").GetComponent<SpriteRenderer>().color.a, 2);
		Assert.True(Play.Find("Target Art").position.y < -40);
		// A press while the credits are still coming in is refused, and a line saying so appears
		// in the output.
		Play.Run("click Button Next Level");
		Assert.Contains("\"Button Next Level\" is not clickable now", output.ToString());

		// Ninety frames later the button accepts a press again. That second press fades the
		// credits out and makes "playlist credits" the latest history entry.
		Play.Run("frames 90", "click Button Next Level", "frames 30");
		Assert.Equal(0, Play.Find("Credit Names").GetComponent<SpriteRenderer>().color.a, 2);
		Assert.Equal("playlist credits", MasterAudio.History[MasterAudio.History.Count - 1]);
		Assert.Equal("Cross_target", Art());
		// Each 180 frames the slideshow moves on to the next level's art.
		Play.Run("frames 180");
		Assert.Equal("Join_target", Art());
		Play.Run("frames 180");
		Assert.Equal("Turn_target", Art());
		// After Turn_target the art stays put and Finale stays loaded, so with only these levels
		// completed the slideshow does not wrap.
		Play.Run("frames 180");
		Assert.Equal("Turn_target", Art());
		Assert.Equal("Finale", Application.loadedLevelName);
	}

	[Fact]
	public void WithEveryLevelCompletedTheSlideshowWrapsAfterTheLast()
	{
		FinishFinale();
		foreach (string level in MadLevel.GetAllLevelNames())
		{
			MadLevelProfile.SetCompleted(level, true);
		}

		Play.Run("click Button Next Level", "frames 200", "click Button Next Level", "frames 30");
		// LAST_LEVEL - 1 steps of 180 frames from the first art reach Finale_target. For example,
		// LAST_LEVEL = 5 gives 720 frames, which is four steps.
		Play.Run("frames " + (GameStateManager.LAST_LEVEL - 1) * 180);
		Assert.Equal("Finale_target", Art());
		// One more step wraps around to Join_target, not Cross_target.
		Play.Run("frames 180");
		Assert.Equal("Join_target", Art());
	}

	/// <summary>
	/// Returns the output writer so that callers can search the log. The finish is asserted here so
	/// that every test starts from a finished Finale.
	/// </summary>
	static StringWriter FinishFinale()
	{
		StringWriter output = Play.Start("Finale");
		// The 300 frames after the finishing drag let the finish run its course.
		Play.Run("drag -4 0 4 0", "frames 300");
		Assert.True(GameStateManager.instance.isLevelFinished);
		return output;
	}

	static string Art()
	{
		return TargetArtScript.instance.GetComponent<SpriteRenderer>().sprite.name;
	}
}
