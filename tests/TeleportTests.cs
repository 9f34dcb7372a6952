/*
 * Tests teleporting. Pressing a brick that rests on a teleporter enters teleport mode. Moving onto
 * a free teleporter aims at it, and releasing there teleports the brick, which arrives at full
 * scale. Releasing on empty ground, on an occupied teleporter or with a second tap ends the mode
 * with the brick unmoved, and tapping another feature ends it too. P returns Brick P, and Mode
 * reports whether teleport mode is on.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Teleport: teleporters at (-6,0), (0,4) and (6,0); "Brick P" rests on the first, "Brick Q" occupies the third; "Brick R" rests on a rotator.
/// </summary>
public class TeleportTests
{
	static Transform P()
	{
		return Play.Find("Brick P");
	}

	static bool Mode()
	{
		return BrickTeleportManager.instance.IsTeleportingMode();
	}

	[Fact]
	public void PressMoveOntoAFreeTeleporterAndReleaseTheBrickIsThere()
	{
		StringWriter output = Play.Start("Teleport");
		Play.Run("down -6 0");
		Assert.True(Mode());
		Assert.Contains("sound " + AudioConfig.CLIP_TELEPORTERS_ACTIVE, output.ToString());

		Play.Run("move 0 4");
		Assert.Contains("sound " + AudioConfig.CLIP_NODE_AIMED, output.ToString());
		// The release goes through Host so the two frames after it can be checked while the
		// teleport is still running; Settle then lets it finish.
		Host.SetMouseButton(false);
		Commands.Step(2);
		Assert.True(BrickTeleportManager.instance.isTeleporting);

		Commands.Settle();
		Play.At(0, 4, P());
		Assert.Equal(1f, P().localScale.x);
		Assert.False(Mode());
		Assert.False(BrickTeleportManager.instance.isTeleporting);

		// From its new place at (0,4), a drag down finishes the level.
		Play.Run("drag 0 4 0 -2");
		Assert.Contains("sound " + AudioConfig.CLIP_TELEPORT_GO, output.ToString());
		Assert.True(GameStateManager.instance.isLevelFinished);
	}

	[Fact]
	public void ReleasingOnEmptyGroundEndsTheModeAndTheBrickStays()
	{
		Play.Start("Teleport");

		Play.Run("down -6 0", "move -9 3", "up");

		Assert.False(Mode());
		Play.At(-6, 0, P());
	}

	[Fact]
	public void AnOccupiedTeleporterIsNoTarget()
	{
		StringWriter output = Play.Start("Teleport");
		// This is the teleporter at (6,0), where Brick Q rests.
		Transform occupied = GameObject.Find("Line East").GetComponentInChildren<TeleportPointScript>().transform;

		Play.Run("down -6 0", "move 6 0");
		Assert.True(Mode());
		// Moving onto the occupied teleporter neither makes it a target nor plays the aimed sound.
		Assert.False(BrickTeleportManager.instance.CanTeleportTo(occupied));
		Assert.DoesNotContain("sound " + AudioConfig.CLIP_NODE_AIMED, output.ToString());

		Play.Run("up");
		Assert.False(Mode());
		Play.At(-6, 0, P());
		Play.At(6, 0, Play.Find("Brick Q"));
	}

	[Fact]
	public void ATapKeepsTheModeForATargetAndASecondTapEndsIt()
	{
		Play.Start("Teleport");

		// A tap keeps the mode on so a target can still be picked, and a second tap on the same
		// brick ends it.
		Play.Run("tap -6 0");
		Assert.True(Mode());

		Play.Run("tap -6 0");
		Assert.False(Mode());
		Play.At(-6, 0, P());
	}

	[Fact]
	public void TappingAnotherFeatureEndsTeleporting()
	{
		Play.Start("Teleport");
		Play.Run("tap -6 0");

		// The tap at (-12,6) ends teleport mode and opens the rotator menu, so it lands on a brick
		// resting on a rotator.
		Play.Run("tap -12 6");

		Assert.False(Mode());
		Assert.True(OnTouchDownMy.instance.isRotatorContextMenuVisible);
	}
}
