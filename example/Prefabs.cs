using UnityEngine;

/// <summary>
/// The prefabs the scripts instantiate (objects outside every scene, copied into the live scene):
/// the line point sprite, the feature points, the rotator menu, the stop marker, the brick sprite
/// and the brick group parent. Build makes them again after Host.Reset.
/// </summary>
public static class Prefabs
{
	public static Transform linePoint;
	public static Transform rotator;
	public static Transform scaler;
	public static Transform teleporter;
	public static Transform mirror;
	public static Transform lineActivator;
	public static Transform pointToStopMarker;
	public static Transform brickSetSprite;
	public static Transform brickGroupParent;

	public static void Build()
	{
		Color white = Color.white;

		// LinePointScript scales the point sprite by the camera ratio.
		linePoint = Make.Prefab("LinePointSprite").transform;
		Make.Sprite(linePoint.gameObject, Make.Shared("line_point", 0.5f, 0.5f), white);

		// BrickRotator and BrickScaler find the feature child by these names.
		RotatorPointScript rotatorPoint = Feature<RotatorPointScript>("RotatorGO", "rotator");
		rotatorPoint.rotatorContextMenuPrefab = RotatorContextMenu();
		rotator = rotatorPoint.transform;

		ScalerPointScript scalerPoint = Feature<ScalerPointScript>("ScalerGO", "scaler_shrink");
		scalerPoint.growSprite = Make.Shared("scaler_grow", 1, 1);
		scalerPoint.shrinkSprite = Make.Shared("scaler_shrink", 1, 1);
		scaler = scalerPoint.transform;

		// OnTouchDownMy looks for teleport targets on this collider's layer.
		teleporter = Feature<TeleportPointScript>("TeleportGO", "teleporter").transform;
		Make.Tagged(teleporter.gameObject, null, TeleportPointScript.LAYER_NAME);
		Make.Circle(teleporter.gameObject, 1f);

		mirror = Feature<MirrorPointScript>("MirrorGO", "mirror").transform;
		lineActivator = Feature<LineActivatorPoint>("LineActivatorGO", "line_activator").transform;

		GameObject marker = Make.Tagged(Make.Prefab("PointToStopMarker"), PointToStopMarkerAnimationScript.TAG, null);
		Make.Sprite(marker, Make.Shared("point_to_stop", 0.5f, 0.5f), white);
		marker.AddComponent<PointToStopMarkerAnimationScript>();
		pointToStopMarker = marker.transform;

		GameObject setSprite = Make.Prefab("BrickSetSprite");
		Make.Sprite(setSprite, null, white);
		setSprite.AddComponent<BrickSetSpriteScript>();
		brickSetSprite = setSprite.transform;

		brickGroupParent = GroupParent();
	}

	/// <summary>
	/// A feature point prefab: its sprite and its script.
	/// </summary>
	static T Feature<T>(string name, string sprite) where T : Component
	{
		GameObject go = Make.Prefab(name);
		Make.Sprite(go, Make.Shared(sprite, 1, 1), Color.white);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The menu beside a brick on a rotator point: a left and a right button on the rotator buttons'
	/// layer, starting small (RotatorLeftRightScript grows them when shown).
	/// </summary>
	static Transform RotatorContextMenu()
	{
		GameObject menu = Make.Prefab("RotatorContextMenu");
		menu.AddComponent<RotatorContextMenuScript>();
		RotatorButton(menu.transform, "RotatorLeft", false);
		RotatorButton(menu.transform, "RotatorRight", true);
		return menu.transform;
	}

	static void RotatorButton(Transform menu, string name, bool isRight)
	{
		GameObject button = Make.Tagged(Make.Obj(name, menu), null, RotatorLeftRightScript.LAYER_NAME);
		Sprite left = Make.Shared("rotate_left", 1, 1);
		Make.Sprite(button, left, Color.white);
		Make.Circle(button, 0.5f);
		RotatorLeftRightScript script = button.AddComponent<RotatorLeftRightScript>();
		script.isRight = isRight;
		script.leftSprite = left;
		script.rightSprite = Make.Shared("rotate_right", 1, 1);
		button.transform.localScale = new Vector3(script.initScale, script.initScale, script.initScale);
	}

	/// <summary>
	/// The parent of joined bricks: it moves, turns, scales and mirrors them as one, and its outline
	/// (first child) is fitted around them.
	/// </summary>
	static Transform GroupParent()
	{
		GameObject group = Make.Prefab("BrickGroupParent");
		Brick(group).isGroupParentScript = true;
		group.AddComponent<BrickGroupParent>();
		return group.transform;
	}

	/// <summary>
	/// What a brick and a group parent share: tag "Brick" on the bricks layer, a kinematic body, the
	/// brick scripts and the touch outline (OutlineCreator sizes its box).
	/// </summary>
	public static BrickBehaviourScript Brick(GameObject go)
	{
		Make.Tagged(go, BrickBehaviourScript.TAG, BrickBehaviourScript.LAYER_NAME);
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		BrickBehaviourScript brick = go.AddComponent<BrickBehaviourScript>();
		go.AddComponent<BrickLineManager>();
		go.AddComponent<BrickRotator>();
		go.AddComponent<BrickScaler>();
		go.AddComponent<BrickMirror>();
		go.AddComponent<BrickFeatureManager>();
		GameObject outline = Make.Tagged(Make.Obj("Outline", go.transform), OutlineCreator.TAG, OutlineCreator.LAYER_NAME);
		Make.Box(outline, 1, 1);
		outline.AddComponent<OutlineCreator>();
		return brick;
	}
}
