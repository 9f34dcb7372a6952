using System;
using System.Linq;
using AssemblyCSharpfirstpass;
using UnityEngine;

/// <summary>
/// The example's levels, small ones that together hold every feature: sliding on a cross of lines,
/// joining, the rotator, the scaler, both mirrors, teleporters, line activators, and the last level
/// (GameStateManager.LAST_LEVEL) with its credits. Bricks are 2 units a side unless stated; a
/// brick's center is its middle unless stated.
/// </summary>
public static class Levels
{
	public class Info
	{
		public string name;
		public int buildIndex;
		public Action<Level> build;

		public Info(string name, int buildIndex, Action<Level> build)
		{
			this.name = name;
			this.buildIndex = buildIndex;
			this.build = build;
		}
	}

	public static readonly Info[] All = new[] {
		new Info("Cross", 1, Cross),
		new Info("Join", 2, Join),
		new Info("Turn", 3, Turn),
		new Info("Scale", 4, Scale),
		new Info("Mirror", 5, Mirror),
		new Info("Teleport", 6, Teleport),
		new Info("Switch", 7, Switch),
	}.Concat(Enumerable.Range(8, GameStateManager.LAST_LEVEL - 8).Select(Plain)).Concat(new[] {
		new Info("Finale", GameStateManager.LAST_LEVEL, Finale),
	}).ToArray();

	/// <summary>
	/// The rest of the game's levels (8 to LAST_LEVEL - 1, so the list is as long as the game's, as
	/// the slideshow and the playlists by build index expect): "Level N", one move of "Brick" from
	/// (-4,0) to its target (4,0).
	/// </summary>
	static Info Plain(int buildIndex)
	{
		string name = "Level " + buildIndex;
		return new Info(name, buildIndex, level => {
			level.Line("Line", P(-4, 0), P(4, 0));
			level.Target(level.Brick("Brick", -4, 0, 2, 2), 4, 0);
			level.Art(name, false);
		});
	}

	public static void Build(Info info)
	{
		Level level = new Level(info.name);
		info.build(level);
	}

	/// <summary>
	/// A level's blank target art ("<level>_target", 20 x 11.25 units at 32 pixels a unit).
	/// </summary>
	public static Sprite Art(string levelName)
	{
		return Make.Shared(levelName + "_target", 20, 11.25f, 32);
	}

	static Vector2 P(float x, float y)
	{
		return new Vector2(x, y);
	}

	/// <summary>
	/// Two lines crossing at (0,0), points every 4 units from -8 to 8; the brick rests on the
	/// crossing and one move down, to (0,-4), finishes. A "Treasure" waits for
	/// GameStateManager.TryAnimateTreasure.
	/// </summary>
	static void Cross(Level level)
	{
		level.Line("Line Horizontal", P(-8, 0), P(-4, 0), P(0, 0), P(4, 0), P(8, 0));
		level.Line("Line Vertical", P(0, -8), P(0, -4), P(0, 0), P(0, 4), P(0, 8));
		BrickBehaviourScript brick = level.Brick("Brick", 0, 0, 2, 2);
		level.Target(brick, 0, -4);
		GameObject treasure = Make.Obj("Treasure", null, 12, 6);
		Make.Sprite(treasure, Make.Shared("treasure", 1, 1), Color.white);
		treasure.AddComponent<TreasureScript>().scaleTo = 2;
		level.Art("Cross", false);
	}

	/// <summary>
	/// Two lines, y = 0 and y = 4, points every 2 units from -6 to 6. Red join points: "Brick A"
	/// (-4,0) on its right and top edges, "Brick B" (2,0) on its left, top and right edges, "Brick E"
	/// (6,0) on its left edge; A and B join when A stops at (0,0), and E joins their group when B
	/// reaches (4,0). On the upper line "Brick D" (-4,4, red) meets "Brick C" (2,4, green): no join.
	/// Finished with A at (2,0), B at (4,0), D at (0,4), C and E where they are. Art with borders and
	/// detail lines.
	/// </summary>
	static void Join(Level level)
	{
		level.Line("Line Low", P(-6, 0), P(-4, 0), P(-2, 0), P(0, 0), P(2, 0), P(4, 0), P(6, 0));
		level.Line("Line High", P(-6, 4), P(-4, 4), P(-2, 4), P(0, 4), P(2, 4), P(4, 4), P(6, 4));
		BrickBehaviourScript a = level.Brick("Brick A", -4, 0, 2, 2);
		level.JoinLine(a, EJoinLineColor.red, P(1, -1), P(1, 1), P(-1, 1));
		level.Target(a, 2, 0);
		BrickBehaviourScript b = level.Brick("Brick B", 2, 0, 2, 2);
		level.JoinLine(b, EJoinLineColor.red, P(-1, -1), P(-1, 1), P(1, 1), P(1, -1));
		level.Target(b, 4, 0);
		BrickBehaviourScript e = level.Brick("Brick E", 6, 0, 2, 2);
		level.JoinLine(e, EJoinLineColor.red, P(-1, -1), P(-1, 1));
		level.Target(e, 6, 0);
		BrickBehaviourScript d = level.Brick("Brick D", -4, 4, 2, 2);
		level.JoinLine(d, EJoinLineColor.red, P(1, -1), P(1, 1), P(-1, 1));
		level.Target(d, 0, 4);
		BrickBehaviourScript c = level.Brick("Brick C", 2, 4, 2, 2);
		level.JoinLine(c, EJoinLineColor.green, P(-1, -1), P(-1, 1), P(1, 1));
		level.Target(c, 2, 4);
		GameObject detail = Make.Obj("Target Lines Detail", null);
		detail.AddComponent<TargetLinesDetailScript>();
		Make.Sprite(Make.Obj("Detail", detail.transform, 0, 2), Make.Shared("detail", 12, 0.2f), Theme.Get().colorConfig.brckTargetSpriteIdle);
		level.Art("Join", true);
	}

	/// <summary>
	/// "Brick Long" (2 x 6, upright) rests on the rotator point (0,0) of the line y = 0 (-6, 0, 6).
	/// "Brick Block" (3,0) on the line x = 3 (-6, 0, 6) blocks a turn until it moves up. Finished:
	/// Block at (3,6) and Long turned right (rotation z 270). The menu's buttons show at (-4.5,0) and
	/// (4.5,0).
	/// </summary>
	static void Turn(Level level)
	{
		level.Line("Line Across", P(-6, 0), P(0, 0), P(6, 0));
		level.At(0, 0).isRotator = true;
		level.Line("Line Side", P(3, -6), P(3, 0), P(3, 6));
		BrickBehaviourScript longBrick = level.Brick("Brick Long", 0, 0, 2, 6);
		level.Target(longBrick, 0, 0, new Vector3(0, 0, 270));
		BrickBehaviourScript block = level.Brick("Brick Block", 3, 0, 2, 2);
		level.Target(block, 3, 6);
		level.Art("Turn", false);
	}

	/// <summary>
	/// "Brick Big" (4 x 4) rests on the scaler point (0,0), the end of the line y = 0 from (-6,0).
	/// "Brick Small" (2.5,6) on the line x = 2.5 (6, 0, -6) hits Big unless Big is shrunk, and
	/// blocks Big's growth while at (2.5,0). Finished: Big shrunk (scale 0.5) at (0,0), Small at
	/// (2.5,-6).
	/// </summary>
	static void Scale(Level level)
	{
		level.Line("Line Middle", P(-6, 0), P(0, 0));
		level.At(0, 0).isScaler = true;
		level.Line("Line Side", P(2.5f, 6), P(2.5f, 0), P(2.5f, -6));
		BrickBehaviourScript big = level.Brick("Brick Big", 0, 0, 4, 4);
		level.Target(big, 0, 0, Vector3.zero, 0.5f);
		BrickBehaviourScript small = level.Brick("Brick Small", 2.5f, 6, 2, 2);
		level.Target(small, 2.5f, -6);
		level.Art("Scale", false);
	}

	/// <summary>
	/// "Brick Wide" (4 x 2 at (-5,0), center at its left part (-6,0)) on the horizontal mirror point
	/// of the line x = -6 (0, -6); "Brick Tall" (2 x 4 at (6,1), center at its lower part (6,0)) on
	/// the vertical mirror point of the line x = 6 (0, -6). "Brick Stop" (-8.5,0), on the line
	/// x = -8.5 (0, 6), blocks Wide's flip until it moves up. Finished: Wide flipped to (-7,0)
	/// (rotation y 180), Tall flipped to (6,-1) (rotation x 180), Stop at (-8.5,6).
	/// </summary>
	static void Mirror(Level level)
	{
		level.Line("Line Left", P(-6, 0), P(-6, -6));
		level.At(-6, 0).isMirrorHorizontal = true;
		level.Line("Line Right", P(6, 0), P(6, -6));
		level.At(6, 0).isMirrorVertical = true;
		level.Line("Line Stop", P(-8.5f, 0), P(-8.5f, 6));
		BrickBehaviourScript wide = level.Brick("Brick Wide", -5, 0, 4, 2, -1, 0);
		level.Target(wide, -7, 0, new Vector3(0, 180, 0));
		BrickBehaviourScript tall = level.Brick("Brick Tall", 6, 1, 2, 4, 0, -1);
		level.Target(tall, 6, -1, new Vector3(180, 0, 0));
		BrickBehaviourScript stop = level.Brick("Brick Stop", -8.5f, 0, 2, 2);
		level.Target(stop, -8.5f, 6);
		level.Art("Mirror", false);
	}

	/// <summary>
	/// Teleporters at (-6,0), (0,4) and (6,0), each the top of a line down to (-6,-6), (0,-2),
	/// (6,-6). "Brick P" rests on the first, "Brick Q" occupies the third (and is on its target).
	/// "Brick R" rests on its target, the rotator point (-12,6) of the line x = -12 (6, 0): tapping it
	/// ends teleporting. Finished: P teleported to (0,4) and slid down to (0,-2).
	/// </summary>
	static void Teleport(Level level)
	{
		level.Line("Line West", P(-6, 0), P(-6, -6));
		level.Line("Line North", P(0, 4), P(0, -2));
		level.Line("Line East", P(6, 0), P(6, -6));
		level.At(-6, 0).isTeleporter = true;
		level.At(0, 4).isTeleporter = true;
		level.At(6, 0).isTeleporter = true;
		BrickBehaviourScript p = level.Brick("Brick P", -6, 0, 2, 2);
		level.Target(p, 0, -2);
		BrickBehaviourScript q = level.Brick("Brick Q", 6, 0, 2, 2);
		level.Target(q, 6, 0);
		level.Line("Line Turn", P(-12, 6), P(-12, 0));
		level.At(-12, 6).isRotator = true;
		level.Target(level.Brick("Brick R", -12, 6, 2, 2), -12, 6);
		level.Art("Teleport", false);
	}

	/// <summary>
	/// The red activator point (-6,0) at the end of the line x = -6 from (-6,4), where "Brick Key"
	/// (red activator center) rests; the red activable line y = -4 from (0,-4), where "Brick Rider"
	/// rests, to (6,-4). "Brick Plain" (-12,0), no colour, can slide onto the activator point along
	/// y = 0. Finished: Key on the activator, Rider at (6,-4), Plain where it is.
	/// </summary>
	static void Switch(Level level)
	{
		level.Line("Line Key", P(-6, 4), P(-6, 0));
		LinePointScript activator = level.At(-6, 0);
		activator.isLineActivator = true;
		activator.eLineActivatorColor = ELineActivatorColor.red;
		level.Line("Line Plain", P(-12, 0), P(-6, 0));
		level.ActivableLine("Line Red", ELineActivatorColor.red, P(0, -4), P(6, -4));
		BrickBehaviourScript key = level.Brick("Brick Key", -6, 4, 2, 2);
		level.Activator(key, ELineActivatorColor.red);
		level.Target(key, -6, 0);
		BrickBehaviourScript rider = level.Brick("Brick Rider", 0, -4, 2, 2);
		level.Target(rider, 6, -4);
		BrickBehaviourScript plain = level.Brick("Brick Plain", -12, 0, 2, 2);
		level.Target(plain, -12, 0);
		level.Art("Switch", false);
	}

	/// <summary>
	/// The last level: one brick, one move from (-4,0) to (4,0); art with borders, and the credits
	/// that move in on the first press of the next-level button.
	/// </summary>
	static void Finale(Level level)
	{
		level.Line("Line", P(-4, 0), P(4, 0));
		BrickBehaviourScript brick = level.Brick("Brick", -4, 0, 2, 2);
		level.Target(brick, 4, 0);
		level.Art("Finale", true);
		GameObject credits = Make.Obj("Credits", null);
		credits.AddComponent<CreditsScript>();
		level.Border(credits.transform, "Credit Names", 0, -30, 0, -3, true);
		level.Border(credits.transform, "Credit Thanks", 0, 30, 0, 3, true);
	}
}
