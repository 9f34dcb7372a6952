/*
 * Tests sliding on the Cross and Join levels. A drag slides a brick to the next line point, where
 * it rests snapped in place with a kinematic rigidbody and its lastBrickPosition set. Drags that
 * follow no line, drags on empty ground and taps leave the brick where it was. A marker shows the
 * stop point during a slide and is gone after the release. A slide into another brick turns back.
 * Marker finds any object that carries the stop-marker script.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Cross: two lines crossing at (0,0), points every 4 units; "Brick" rests on the crossing.
/// </summary>
public class SlideTests
{
	[Fact]
	public void ADragSlidesTheBrickToTheNextLinePointAndItRestsSnappedThere()
	{
		StringWriter output = Play.Start();

		// The drag goes 6 units right, but points are 4 units apart, so the brick stops at the
		// next point, (4,0).
		Play.Run("drag 0 0 6 0");

		BrickBehaviourScript brick = Play.Find("Brick").GetComponent<BrickBehaviourScript>();
		Play.At(4, 0, brick.transform);
		Assert.False(brick.IsMoving());
		Assert.True(brick.GetComponent<Rigidbody2D>().isKinematic);
		Assert.Equal(new Vector3(4, 0, 0), brick.lastBrickPosition.position);
		Assert.Contains("sound " + AudioConfig.CLIP_BRICK_STOP, output.ToString());
	}

	[Fact]
	public void ADragAcrossNoLineOrOnEmptyGroundOrATapLeavesTheBrickWhereItWas()
	{
		Play.Start();
		Play.Run("drag 0 0 6 0");

		// At x = 4 there is no vertical line, a drag from (4,6) starts on empty ground, and a tap
		// does not move the brick.
		Play.Run("drag 4 0 4 6", "drag 4 6 8 6", "tap 4 0");

		Play.At(4, 0, Play.Find("Brick"));
		Assert.Equal(2, Play.Find("Brick").GetComponents<AnimatedPossibleLineScript>().Length);
	}

	[Fact]
	public void TheStopPointShowsItsMarkerWhileTheBrickSlidesThereAndItGoesOnArrival()
	{
		Play.Start();

		// A press and a short move upward are enough to start the slide, and the marker appears at
		// the stop point (0,4).
		Play.Run("down 0 0", "move 0 1");

		Assert.True(Play.Find("Brick").GetComponent<BrickBehaviourScript>().IsMoving());
		Play.At(0, 4, Marker());
		// Four frames bring the brick to (0,4). The marker is gone once the press is released.
		Commands.Step(4);
		Play.At(0, 4, Play.Find("Brick"));
		Play.Run("up");
		Assert.Null(Marker());
		Play.At(0, 4, Play.Find("Brick"));
	}

	[Fact]
	public void AShortSteepDragAlongABricksOnlyLineSlidesIt()
	{
		Play.Start("Join");

		// This drag is steeper than it is long, but Brick A's only line is horizontal, so A still
		// slides right to -2.
		Play.Run("drag -4 0 -3.5 -0.85");

		Play.At(-2, 0, Play.Find("Brick A"));
	}

	static Transform Marker()
	{
		GameObject marker = Host.AllObjects().FirstOrDefault(g => g.GetComponent<PointToStopMarkerAnimationScript>() != null);
		return marker == null ? null : marker.transform;
	}

	[Fact]
	public void ASlideIntoAnotherBrickTurnsBackToWhereItStarted()
	{
		StringWriter output = Play.Start("Join");
		// These drags bring D to (0,4), next to C at (2,4).
		Play.Run("drag -4 4 6 4", "drag -2 4 6 4");

		// Sliding D into C sends D back to (0,4) and leaves C where it was.
		Play.Run("drag 0 4 6 4");

		Play.At(0, 4, Play.Find("Brick D"));
		Play.At(2, 4, Play.Find("Brick C"));
		Assert.Contains("sound " + AudioConfig.CLIP_COLLISION, output.ToString());
	}
}
