/*
 * Tests what happens when a level ends. The last move onto a target finishes the level, saves its
 * completion and plays the finish sound, and "Button Next Level" then loads the next level. Once
 * the level is finished, bricks take no input, and the gallery arrows step through the art of
 * completed earlier levels but stop at the first. A missing art sprite leaves the current art
 * shown. A finished level with no level after it leads to Scenes.GAME_FINISHED.
 */
using System.IO;
using MadLevelManager;
using UnityEngine;
using Xunit;

/// <summary>
/// Cross is finished by one move down, to (0,-4); Join by five moves (see JoinTests); the gallery
/// shows "<level>_target" art.
/// </summary>
public class FinishTests
{
	static string ArtName()
	{
		return TargetArtScript.instance.GetComponent<SpriteRenderer>().sprite.name;
	}

	[Fact]
	public void TheLastMoveOntoATargetFinishesAndSavesTheLevelAndTheNextLevelButtonLoadsTheNext()
	{
		StringWriter output = Play.Start();

		// One point below the crossing is (0,-4), so this drag puts the Cross brick on its target.
		Play.Run("drag 0 0 0 -6");

		Assert.True(GameStateManager.instance.isLevelFinished);
		Assert.True(MadLevelProfile.IsCompleted("Cross"));
		Assert.Contains("sound " + AudioConfig.CLIP_LEVEL_FINISHED, output.ToString());
		Play.Run("click Button Next Level", "frames 300");
		Assert.Equal("Join", Application.loadedLevelName);
		Assert.False(GameStateManager.instance.isLevelFinished);
	}

	[Fact]
	public void AfterTheFinishNoBrickTakesInputAndTheFirstLevelHasNoEarlierArt()
	{
		StringWriter output = Play.Start();
		Play.Run("drag 0 0 0 -6");

		// The drag back up is ignored because the level is finished. "Previous Art" is refused
		// because Cross is the first level.
		Play.Run("drag 0 -4 0 6", "click Button Previous Art");

		Play.At(0, -4, Play.Find("Brick"));
		Assert.Contains("\"Button Previous Art\" is not clickable now", output.ToString());
		Assert.Equal("Cross_target", ArtName());
	}

	[Fact]
	public void TheGalleryArrowsBrowseTheEarlierLevelsArtAndBack()
	{
		StringWriter output = Play.Start("Join");
		// Marking Cross completed is what makes its art reachable from Join's gallery.
		MadLevelProfile.SetCompleted("Cross", true);
		// These five drags finish Join, as JoinTests traces them.
		Play.Run("drag -4 0 6 0", "drag -2 0 6 0", "drag -2 0 6 0", "drag -4 4 6 4", "drag -2 4 6 4");
		Assert.True(GameStateManager.instance.isLevelFinished);

		Play.Run("click Button Previous Art");
		Assert.Equal("Cross_target", ArtName());
		// The second "Previous Art" press is refused at Cross, and "Next Art" goes back to Join.
		Play.Run("click Button Previous Art", "click Button Next Art");
		Assert.Equal("Join_target", ArtName());
		Assert.Contains("\"Button Previous Art\" is not clickable now", output.ToString());
	}

	[Fact]
	public void AMissingArtKeepsTheArtShownAndTheGalleryBrowsesOn()
	{
		StringWriter output = Play.Start("Join");
		MadLevelProfile.SetCompleted("Cross", true);
		// With no sprite registered at Cross's art path, "Previous Art" keeps Join_target on
		// screen.
		Host.RegisterResource("Sprites/Levels/Cross/Cross_target", null);
		Play.Run("drag -4 0 6 0", "drag -2 0 6 0", "drag -2 0 6 0", "drag -4 4 6 4", "drag -2 4 6 4");

		Play.Run("click Button Previous Art");
		Assert.Equal("Join_target", ArtName());
		// The frames give any fade time to run. Full alpha and a log with no "log:" line show that
		// the art stays as it was.
		Play.Run("click Button Next Art", "frames 60");

		Assert.Equal("Join_target", ArtName());
		Assert.Equal(1f, TargetArtScript.instance.GetComponent<SpriteRenderer>().color.a, 2);
		Assert.DoesNotContain("log:", output.ToString());
	}

	[Fact]
	public void AfterTheLastOrdinaryLevelWithNoNextTheGameIsFinished()
	{
		Play.Start();
		// Extra is registered with index 8 and holds one line, plus one brick whose target is the
		// other end of that line at (4,0).
		Scenes.RegisterAll(new Levels.Info("Extra", 8, level => {
			level.Line("Line", new Vector2(-4, 0), new Vector2(4, 0));
			level.Target(level.Brick("Brick", -4, 0, 2, 2), 4, 0);
		}));
		Host.LoadScene("Extra");

		// The first 300 frames let Extra load. The drag finishes the level, and "Next Level" then
		// leads to the game-finished scene.
		Play.Run("frames 300", "drag -4 0 4 0", "click Button Next Level", "frames 300");

		Assert.Equal(Scenes.GAME_FINISHED, Application.loadedLevelName);
	}
}
