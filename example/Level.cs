using System.Collections.Generic;
using AssemblyCSharpfirstpass;
using UnityEngine;

/// <summary>
/// Builds one level scene: the frame (camera, UI, GameStateManager...), the touch input,
/// "LineManagerMachine" with its movement lines and points, "Bricks" with the bricks, "Target Lines"
/// with the targets, and the target art. World coordinates throughout.
/// </summary>
public class Level
{
	Transform lines;
	Transform bricks;
	Transform targets;
	List<LinePointScript> points = new List<LinePointScript>();

	public Level(string name)
	{
		Scenes.ColorConfig();
		Scenes.Frame(name, 1f);
		Make.Obj("Touch Input", null).AddComponent<OnTouchDownMy>();
		GameObject manager = Make.Obj("LineManagerMachine", null);
		manager.AddComponent<LineManagerMachine>();
		manager.AddComponent<BrickTeleportManager>();
		manager.AddComponent<LineActivatorManager>();
		lines = Make.Obj("Lines", manager.transform).transform;
		lines.gameObject.AddComponent<LineEditorDrawerContainer>();
		bricks = Make.Obj("Bricks", null).transform;
		targets = Make.Obj("Target Lines", null).transform;
		targets.gameObject.AddComponent<TargetLinesScript>();
	}

	/*************************Lines**************************/

	/// <summary>
	/// A movement line through the given points, in order: the first is pointA, the last pointB, the
	/// ones between are stops on the way.
	/// </summary>
	public MovementLineScript Line(string name, params Vector2[] linePoints)
	{
		GameObject go = Make.Obj(name, lines);
		MovementLineScript line = go.AddComponent<MovementLineScript>();
		List<GameObject> created = new List<GameObject>();
		for (int i = 0; i < linePoints.Length; i++)
		{
			created.Add(Point(go.transform, linePoints[i]).gameObject);
		}
		line.pointA = created[0];
		line.pointB = created[created.Count - 1];
		return line;
	}

	/// <summary>
	/// A line that is off until every activator point of its colour holds a brick of that colour.
	/// </summary>
	public void ActivableLine(string name, ELineActivatorColor color, params Vector2[] linePoints)
	{
		MovementLineScript line = Line(name, linePoints);
		line.isActivableLine = true;
		line.eActivableLineColor = color;
	}

	LinePointScript Point(Transform line, Vector2 position)
	{
		GameObject go = Make.Obj("LinePoint " + position.x + "," + position.y, line, position.x, position.y);
		Make.Tagged(go, LinePointScript.TAG, LinePointScript.LAYER_NAME);
		Make.Sprite(go, Make.Shared("line_point", 0.5f, 0.5f), Theme.Get().colorConfig.linePoint);
		Make.Circle(go, 0.3f);
		LinePointScript point = go.AddComponent<LinePointScript>();
		point.linePointPrefab = Prefabs.linePoint;
		point.pointToStopMarkerPrefab = Prefabs.pointToStopMarker;
		point.featureRotatorPrefab = Prefabs.rotator;
		point.featureScalerPrefab = Prefabs.scaler;
		point.featureTeleporterPrefab = Prefabs.teleporter;
		point.featureMirrorHorizontalPrefab = Prefabs.mirror;
		point.featureMirrorVerticalPrefab = Prefabs.mirror;
		point.featureLineActivatorPointPrefab = Prefabs.lineActivator;
		points.Add(point);
		return point;
	}

	/// <summary>
	/// The first line point made at this position (set its feature flags before the scene wakes).
	/// </summary>
	public LinePointScript At(float x, float y)
	{
		return points.Find(p => p.transform.position.x == x && p.transform.position.y == y);
	}

	/*************************Bricks**************************/

	/// <summary>
	/// A brick of width x height at (x, y), its center at (centerX, centerY) from the brick's middle:
	/// tag "Brick" on the bricks layer, a kinematic body, its body trigger, the brick scripts, the
	/// touch outline and "BrickCenter".
	/// </summary>
	public BrickBehaviourScript Brick(string name, float x, float y, float width, float height, float centerX = 0, float centerY = 0)
	{
		ColorConfigThemeElement theme = Theme.Get().colorConfig;
		GameObject go = Make.Obj(name, bricks, x, y);
		Make.Sprite(go, Make.Shared("brick_notset", width, height), theme.brickIdleSprite);
		Make.Box(go, width, height);
		BrickBehaviourScript brick = Prefabs.Brick(go);
		brick.brickSetSpritePrefab = Prefabs.brickSetSprite;
		go.GetComponent<BrickLineManager>().selectedLineHighlightTexture = theme.selectedLineTexture;
		GameObject center = Make.Tagged(Make.Obj("BrickCenter", go.transform, centerX, centerY), BrickCenterScript.TAG, BrickBehaviourScript.LAYER_NAME);
		Make.Sprite(center, Make.Shared("brick_center", 0.4f, 0.4f), theme.brickCenterActive);
		Make.Circle(center, 0.1f);
		center.AddComponent<BrickCenterScript>();
		return brick;
	}

	/// <summary>
	/// The brick's goal pose: position, rotation (euler degrees) and scale; its outline sprite is
	/// one of the target lines.
	/// </summary>
	public void Target(BrickBehaviourScript brick, float x, float y, Vector3 eulerAngles, float scale = 1)
	{
		GameObject go = Make.Obj("Target " + brick.name, targets, x, y);
		go.transform.eulerAngles = eulerAngles;
		go.transform.localScale = new Vector3(scale, scale, 1);
		Sprite sprite = brick.GetComponent<SpriteRenderer>().sprite;
		Make.Sprite(go, sprite, Theme.Get().colorConfig.brckTargetSpriteIdle);
		brick.target = go.transform;
	}

	public void Target(BrickBehaviourScript brick, float x, float y)
	{
		Target(brick, x, y, Vector3.zero);
	}

	/// <summary>
	/// A join line of the colour through join points at the given positions (from the brick's
	/// middle); bricks join where their points of one colour meet.
	/// </summary>
	public void JoinLine(BrickBehaviourScript brick, EJoinLineColor color, params Vector2[] joinPoints)
	{
		GameObject go = Make.Obj("JoinLine", brick.transform);
		go.AddComponent<JoinLineScript>().eJoinLineColors = color;
		foreach (Vector2 p in joinPoints)
		{
			GameObject point = Make.Tagged(Make.Obj("JoinPoint", go.transform, p.x, p.y), "JoinPoint", Scenes.JOIN_POINTS_LAYER);
			Make.Circle(point, 0.2f);
			point.AddComponent<JoinPointScript>().brickGroupParentPrefab = Prefabs.brickGroupParent;
		}
	}

	/// <summary>
	/// The brick's center switches lines of this colour on while it rests on an activator point.
	/// </summary>
	public void Activator(BrickBehaviourScript brick, ELineActivatorColor color)
	{
		BrickCenterScript center = brick.GetComponentInChildren<BrickCenterScript>();
		center.isLineActivator = true;
		center.eLineActivatorColor = color;
	}

	/*************************Art**************************/

	/// <summary>
	/// The target art (blank, transparent until the level is finished), and if asked the borders
	/// that move in to frame it first.
	/// </summary>
	public void Art(string levelName, bool withBorders)
	{
		GameObject art = Make.Obj("Target Art", null, 0, 0, 1);
		Make.Sprite(art, Levels.Art(levelName), new Color(1, 1, 1, 0));
		art.AddComponent<TargetArtScript>();
		if (withBorders)
		{
			GameObject borders = Make.Obj("Target Art Borders", null);
			borders.AddComponent<TargetArtBordersScript>();
			Border(borders.transform, "Border Left", -30, 0, -10.5f, 0, false);
			Border(borders.transform, "Border Right", 30, 0, 10.5f, 0, false);
		}
	}

	/// <summary>
	/// A sprite that moves from (x, y) to (targetX, targetY) when the level is finished.
	/// </summary>
	public void Border(Transform parent, string name, float x, float y, float targetX, float targetY, bool fadeIn)
	{
		GameObject go = Make.Obj(name, parent, x, y);
		Make.Sprite(go, Make.Shared("border", 1, 11.25f), Theme.Get().colorConfig.titleText);
		BorderSpriteScript border = go.AddComponent<BorderSpriteScript>();
		border.targetPositionX = targetX;
		border.targetPositionY = targetY;
		border.fadeIn = fadeIn;
	}
}
