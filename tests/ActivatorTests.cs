/*
 * Plays the "Switch" level afresh in each test and checks that the red activable line refuses the
 * rider brick until a coloured brick sits on the activator point, offers the rider a move while
 * on, and ignores a brick without colour. Sounds are read as "sound" lines from the text that
 * Play.Start returns.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Switch: "Brick Key" (red activator center) at (-6,4) above the red activator point (-6,0);
/// "Brick Rider" at (0,-4) on the red activable line to (6,-4); "Brick Plain" (-12,0), no colour.
/// </summary>
public class ActivatorTests
{
	static MovementLineScript RedLine()
	{
		return Play.Find("Line Red").GetComponent<MovementLineScript>();
	}

	/// <summary>
	/// The tests read 0 here as no move offered and 1 once the line is on.
	/// </summary>
	static int RiderMoves()
	{
		return Play.Find("Brick Rider").GetComponents<AnimatedPossibleLineScript>().Length;
	}

	[Fact]
	public void TheLineIsRefusedWhileOffAndTakesTheBrickOnceTheActivatorPointIsOccupied()
	{
		StringWriter output = Play.Start("Switch");

		Play.Run("drag 0 -4 8 -4");
		Play.At(0, -4, Play.Find("Brick Rider"));

		Play.Run("drag -6 4 -6 -4", "drag 0 -4 8 -4");
		// The drag aims at (8,-4), past the line's end, yet the brick must stop at (6,-4).
		Play.At(6, -4, Play.Find("Brick Rider"));
		Assert.Contains("sound " + AudioConfig.CLIP_LINES_ACTIVATED, output.ToString());
	}

	[Fact]
	public void TheLineOnGrowsTheRiderMovesAndTheActivatorLeavingTakesThemAndTheLine()
	{
		StringWriter output = Play.Start("Switch");
		Assert.Equal(0, RiderMoves());

		Play.Run("drag -6 4 -6 -4");
		Assert.True(RedLine().isActivableLineActive);
		Assert.Equal(1, RiderMoves());

		Play.Run("drag -6 0 -6 8", "drag 0 -4 8 -4");
		Assert.False(RedLine().isActivableLineActive);
		Assert.Equal(0, RiderMoves());
		Play.At(0, -4, Play.Find("Brick Rider"));
		Assert.Contains("sound " + AudioConfig.CLIP_LINES_DEACTIVATED, output.ToString());
	}

	[Fact]
	public void ABrickWithoutTheColourOnTheActivatorPointChangesNothing()
	{
		Play.Start("Switch");

		Play.Run("drag -12 0 -4 0", "drag 0 -4 8 -4");

		Play.At(-6, 0, Play.Find("Brick Plain"));
		Assert.False(RedLine().isActivableLineActive);
		Play.At(0, -4, Play.Find("Brick Rider"));
	}
}
