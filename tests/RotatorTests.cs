/*
 * Tests rotator points. A tap on a brick resting on a rotator opens a context menu with
 * RotatorLeft at (-4.5,0) and RotatorRight at (4.5,0). Right turns the brick 90 degrees clockwise
 * about its centre, and left turns it counterclockwise with a clock sound. A turn into another
 * brick turns back. A double tap also opens the menu, a tap on any other brick does not, and a tap
 * elsewhere closes the menu. StartWithBlockAway starts Turn, moves Brick Block up and opens the
 * menu.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Turn: "Brick Long" (2 x 6) on the rotator point (0,0); "Brick Block" (3,0) blocks a turn until it moves up.
/// </summary>
public class RotatorTests
{
	static StringWriter StartWithBlockAway()
	{
		StringWriter output = Play.Start("Turn");
		Play.Run("drag 3 0 3 6", "tap 0 0");
		return output;
	}

	[Fact]
	public void TapThenRightTurnsTheBrick90DegreesClockwiseAboutItsCentre()
	{
		StringWriter output = StartWithBlockAway();
		Assert.True(OnTouchDownMy.instance.isRotatorContextMenuVisible);

		Play.Run("click RotatorRight");

		Transform brick = Play.Find("Brick Long");
		// Unity reports Euler angles in the range 0 to 360, with positive Z counterclockwise, so a
		// 90-degree clockwise turn reads as 270.
		Assert.Equal(270f, brick.eulerAngles.z, 3);
		Play.At(0, 0, brick);
		Assert.Contains("sound " + AudioConfig.CLIP_ROTATE_RIGHT, output.ToString());
		// Only the right turn finishes the level; after a left turn the level is still unfinished.
		Assert.True(GameStateManager.instance.isLevelFinished);
	}

	[Fact]
	public void LeftTurnsCounterClockwiseWithAClockSound()
	{
		StringWriter output = StartWithBlockAway();

		Play.Run("click RotatorLeft");

		Assert.Equal(90f, Play.Find("Brick Long").eulerAngles.z, 3);
		Assert.Contains("sound " + AudioConfig.CLIP_ROTATE_LEFT, output.ToString());
		// The clock sound is matched by its prefix alone.
		Assert.Contains("sound zenge_clock_", output.ToString());
		Assert.False(GameStateManager.instance.isLevelFinished);
	}

	[Fact]
	public void ATurnIntoAnotherBrickTurnsBackAndThatBrickFlashes()
	{
		StringWriter output = Play.Start("Turn");
		// Brick Block is still at (3,0) here, so the turn collides and ends back at 0 degrees.
		Play.Run("tap 0 0", "click RotatorRight");

		Transform brick = Play.Find("Brick Long");
		Assert.Equal(0f, brick.eulerAngles.z, 3);
		Play.At(0, 0, brick);
		Play.At(3, 0, Play.Find("Brick Block"));
		Assert.Contains("sound " + AudioConfig.CLIP_COLLISION, output.ToString());
		Assert.False(brick.GetComponent<BrickRotator>().IsRotating());
	}

	[Fact]
	public void TwoQuickTapsAreOneDoubleTapThatOpensTheMenu()
	{
		Play.Start("Turn");
		// The release goes through Host so that exactly three frames pass before the second press.
		// Both presses then fall within one double tap.
		Play.Run("down 0 0");
		Host.SetMouseButton(false);
		Commands.Step(3);

		Play.Run("down 0 0", "up");

		Assert.True(OnTouchDownMy.instance.isRotatorContextMenuVisible);
		Play.At(4.5f, 0, Play.Find("RotatorRight"));
	}

	[Fact]
	public void OnlyABrickOnARotatorOpensTheMenuAndATapElsewhereClosesIt()
	{
		Play.Start("Turn");
		// Brick Block does not rest on a rotator, so tapping it opens no menu.
		Play.Run("tap 3 0");
		Assert.False(OnTouchDownMy.instance.isRotatorContextMenuVisible);
		Assert.Null(GameObject.Find("RotatorContextMenu"));

		Play.Run("tap 0 0");
		Play.At(-4.5f, 0, Play.Find("RotatorLeft"));
		Play.At(4.5f, 0, Play.Find("RotatorRight"));

		// A tap away from the menu closes it without turning the brick.
		Play.Run("tap -8 8");
		Assert.False(OnTouchDownMy.instance.isRotatorContextMenuVisible);
		Assert.Null(GameObject.Find("RotatorContextMenu"));
		Assert.Equal(0f, Play.Find("Brick Long").eulerAngles.z, 3);
	}
}
