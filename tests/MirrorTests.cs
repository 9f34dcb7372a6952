/*
 * Tests mirror points. A tap on a mirror point mirrors the brick resting on it about its centre: a
 * horizontal point turns the brick 180 degrees about Y and a vertical point turns it 180 degrees
 * about X. A flip into another brick plays the collision sound and flips back. The level end is
 * only checked once the flip is done. Turned compares a brick's rotation with given Euler angles
 * to within 0.01 degrees.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Mirror: "Brick Wide" (4 x 2 at (-5,0), center (-6,0)) on the horizontal mirror point (-6,0); "Brick Tall"
/// (2 x 4 at (6,1), center (6,0)) on the vertical one (6,0); "Brick Stop" (-8.5,0) blocks Wide's flip until moved up.
/// </summary>
public class MirrorTests
{
	static bool Turned(Transform brick, Vector3 euler)
	{
		return Quaternion.Angle(brick.rotation, Quaternion.Euler(euler)) < 0.01f;
	}

	[Fact]
	public void ATapOnAHorizontalMirrorPointMirrorsTheBrickLeftToRightAboutItsCentre()
	{
		StringWriter output = Play.Start("Mirror");
		// Brick Stop is moved up out of the way first, so Wide's flip can complete.
		Play.Run("drag -8.5 0 -8.5 6");

		Play.Run("tap -6 0");

		Transform wide = Play.Find("Brick Wide");
		// Wide lies 1 unit right of its centre at -6, so after mirroring it lies 1 unit left, at
		// -7, while the centre stays at -6.
		Play.At(-7, 0, wide);
		Play.At(-6, 0, wide.Find("BrickCenter"));
		Assert.True(Turned(wide, new Vector3(0, 180, 0)));
		Assert.True(wide.GetComponent<BrickBehaviourScript>().IsOnTarget());
		Assert.Contains("sound " + AudioConfig.CLIP_MIRROR, output.ToString());
	}

	[Fact]
	public void AVerticalMirrorPointFlipsTheBrickTopToBottom()
	{
		Play.Start("Mirror");
		// The vertical mirror point is turned 90 degrees about Z.
		Assert.Equal(90f, GameObject.Find("Line Right").GetComponentInChildren<MirrorPointScript>().transform.localEulerAngles.z, 3);

		Play.Run("tap 6 0");

		Transform tall = Play.Find("Brick Tall");
		// Tall lies at y = 1 above its centre at 0, so the flip puts it at y = -1.
		Play.At(6, -1, tall);
		Assert.True(Turned(tall, new Vector3(180, 0, 0)));
		Assert.True(tall.GetComponent<BrickBehaviourScript>().IsOnTarget());
	}

	[Fact]
	public void AFlipIntoAnotherBrickFlipsBack()
	{
		StringWriter output = Play.Start("Mirror");

		// With Brick Stop still in place, Wide ends where it started, with no rotation.
		Play.Run("tap -6 0");

		Transform wide = Play.Find("Brick Wide");
		Play.At(-5, 0, wide);
		Assert.True(Turned(wide, Vector3.zero));
		Play.At(-8.5f, 0, Play.Find("Brick Stop"));
		Assert.Contains("sound " + AudioConfig.CLIP_COLLISION, output.ToString());
	}

	[Fact]
	public void TheBrickCountsAsTurningUntilTheFlipIsDoneAndTheLevelEndIsCheckedAfter()
	{
		Play.Start("Mirror");
		// The press on Tall's point is released through Host instead of "up" so that frames can be
		// stepped one by one while the flip runs.
		Play.Run("drag -8.5 0 -8.5 6", "tap -6 0", "down 6 0");
		Host.SetMouseButton(false);
		Commands.Step(25);
		BrickMirror mirror = Play.Find("Brick Tall").GetComponent<BrickMirror>();
		// Twenty-five frames in, the flip is still running and the level is not yet finished. It
		// finishes only after Settle, once the flip is complete.
		Assert.True(mirror.IsRotating());
		Assert.False(GameStateManager.instance.isLevelFinished);

		Commands.Settle();

		Assert.False(mirror.IsRotating());
		Assert.True(GameStateManager.instance.isLevelFinished);
	}
}
