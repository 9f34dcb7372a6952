/*
 * Tests join points. Bricks whose red join points meet are placed under one shared parent and then
 * slide together. A third brick can enter an existing group, bricks of another colour stay apart,
 * and two groups that meet merge into a single parent. Brick gets a brick's behaviour script and P
 * builds the points of the Merge level.
 */
using System.IO;
using AssemblyCSharpfirstpass;
using UnityEngine;
using Xunit;

/// <summary>
/// Join: red join points; "Brick A" (-4,0) and "Brick B" (2,0) join when A reaches (0,0), "Brick E"
/// (6,0) when B reaches (4,0); "Brick D" (-4,4, red) meets "Brick C" (2,4, green). Points every 2 units.
/// </summary>
public class JoinTests
{
	static BrickBehaviourScript Brick(string name)
	{
		return Play.Find(name).GetComponent<BrickBehaviourScript>();
	}

	[Fact]
	public void TwoBricksJoinAndThenSlideTogetherAsOne()
	{
		StringWriter output = Play.Start("Join");

		// Each drag slides Brick A one point (2 units): from -4 to -2, then to (0,0), where it
		// joins Brick B.
		Play.Run("drag -4 0 6 0", "drag -2 0 6 0");

		Assert.True(Brick("Brick A").IsInGroup());
		Assert.Same(Play.Find("Brick A").parent, Play.Find("Brick B").parent);
		Assert.Contains("sound " + AudioConfig.CLIP_JOINLINE, output.ToString());
		// Dragging B left moves the whole group one point, so A and B both shift by 2.
		Play.Run("drag 2 0 -6 0");
		Play.At(-2, 0, Play.Find("Brick A"));
		Play.At(0, 0, Play.Find("Brick B"));
	}

	[Fact]
	public void AThirdBrickEntersTheGroupAndAFullyJoinedLineDisablesItsCenter()
	{
		Play.Start("Join");

		// The third drag moves B from 2 to 4, where Brick E joins the group.
		Play.Run("drag -4 0 6 0", "drag -2 0 6 0", "drag 2 0 6 0");

		Transform group = Play.Find("Brick A").parent;
		Assert.Same(group, Play.Find("Brick E").parent);
		// All three centres sit under one parent. E's centre is inactive while B's is still
		// active.
		Assert.Equal(3, group.GetComponentsInChildren<BrickCenterScript>().Length);
		Assert.False(Play.Find("Brick E").GetComponentInChildren<BrickCenterScript>().IsCenterActive());
		Assert.True(Play.Find("Brick B").GetComponentInChildren<BrickCenterScript>().IsCenterActive());
	}

	[Fact]
	public void BricksOfAnotherColourDoNotJoin()
	{
		Play.Start("Join");

		// D slides to (0,4) beside C at (2,4), but their colours differ, so neither forms a group.
		Play.Run("drag -4 4 6 4", "drag -2 4 6 4");

		Play.At(0, 4, Play.Find("Brick D"));
		Assert.False(Brick("Brick D").IsInGroup());
		Assert.False(Brick("Brick C").IsInGroup());
	}

	static Vector2 P(float x, float y)
	{
		return new Vector2(x, y);
	}

	[Fact]
	public void TwoGroupsMeetingMergeIntoOne()
	{
		Play.Start();
		// Line points run from -8 to 6 every 2 units. A has red points on its right side only, B
		// and C on both sides, and D on its left side only.
		Levels.Info merge = new Levels.Info("Merge", 8, level => {
			level.Line("Line", P(-8, 0), P(-6, 0), P(-4, 0), P(-2, 0), P(0, 0), P(2, 0), P(4, 0), P(6, 0));
			level.JoinLine(level.Brick("Brick A", -8, 0, 2, 2), EJoinLineColor.red, P(1, -1), P(1, 1));
			level.JoinLine(level.Brick("Brick B", -4, 0, 2, 2), EJoinLineColor.red, P(-1, -1), P(-1, 1), P(1, 1), P(1, -1));
			level.JoinLine(level.Brick("Brick C", 2, 0, 2, 2), EJoinLineColor.red, P(-1, -1), P(-1, 1), P(1, 1), P(1, -1));
			level.JoinLine(level.Brick("Brick D", 6, 0, 2, 2), EJoinLineColor.red, P(-1, -1), P(-1, 1));
		});
		Scenes.RegisterAll(merge);
		Host.LoadScene("Merge");
		// A moves from -8 to -6 and joins B, and D moves from 6 to 4 and joins C. The group of A
		// and B then moves so that B reaches -2, which still leaves B's right edge at -1 and C's
		// left edge at 1.
		Play.Run("frames 300", "drag -8 0 0 0", "drag 6 0 -2 0", "drag -4 0 4 0");
		Assert.NotSame(Play.Find("Brick A").parent, Play.Find("Brick D").parent);

		// B moves to 0, its right edge meets C's left edge at 1, and the two groups merge.
		Play.Run("drag -2 0 4 0");

		Transform group = Play.Find("Brick A").parent;
		// Four join lines, one per brick, under one parent; the next line checks that only one
		// group parent is left.
		Assert.Equal(4, group.GetComponentsInChildren<JoinLineScript>().Length);
		Assert.Single(Host.AllObjects(), g => g.GetComponent<BrickGroupParent>() != null);
		// Dragging C left moves all four bricks one point: A goes from -2 to -4 and D from 4 to 2.
		Play.Run("drag 2 0 -6 0");
		Play.At(-4, 0, Play.Find("Brick A"));
		Play.At(2, 0, Play.Find("Brick D"));
	}
}
