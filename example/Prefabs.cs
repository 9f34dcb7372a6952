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
	public static Transform rotatorContextMenu;
	public static Transform brickSetSprite;
	public static Transform brickGroupParent;

	public static void Build()
	{
		Color white = Color.white;

		// LinePointScript scales the point sprite by the camera ratio.
		linePoint = Make.Prefab("LinePointSprite").transform;
		Make.Sprite(linePoint.gameObject, Make.Shared("line_point", 0.5f, 0.5f), white);

		rotatorContextMenu = RotatorContextMenu();

		// BrickRotator and BrickScaler find the feature child by these names.
		GameObject rotatorGO = Make.Prefab("RotatorGO");
		Make.Sprite(rotatorGO, Make.Shared("rotator", 1, 1), white);
		rotatorGO.AddComponent<RotatorPointScript>().rotatorContextMenuPrefab = rotatorContextMenu;
		rotator = rotatorGO.transform;

		GameObject scalerGO = Make.Prefab("ScalerGO");
		Make.Sprite(scalerGO, Make.Shared("scaler_shrink", 1, 1), white);
		ScalerPointScript scalerPoint = scalerGO.AddComponent<ScalerPointScript>();
		scalerPoint.growSprite = Make.Shared("scaler_grow", 1, 1);
		scalerPoint.shrinkSprite = Make.Shared("scaler_shrink", 1, 1);
		scaler = scalerGO.transform;

		// OnTouchDownMy looks for teleport targets on this collider's layer.
		GameObject teleportGO = Make.Tagged(Make.Prefab("TeleportGO"), null, TeleportPointScript.LAYER_NAME);
		Make.Sprite(teleportGO, Make.Shared("teleporter", 1, 1), white);
		Make.Circle(teleportGO, 1f);
		teleportGO.AddComponent<TeleportPointScript>();
		teleporter = teleportGO.transform;

		GameObject mirrorGO = Make.Prefab("MirrorGO");
		Make.Sprite(mirrorGO, Make.Shared("mirror", 1, 1), white);
		mirrorGO.AddComponent<MirrorPointScript>();
		mirror = mirrorGO.transform;

		GameObject activatorGO = Make.Prefab("LineActivatorGO");
		Make.Sprite(activatorGO, Make.Shared("line_activator", 1, 1), white);
		activatorGO.AddComponent<LineActivatorPoint>();
		lineActivator = activatorGO.transform;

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
		GameObject group = Make.Tagged(Make.Prefab("BrickGroupParent"), BrickBehaviourScript.TAG, BrickBehaviourScript.LAYER_NAME);
		group.AddComponent<Rigidbody2D>().isKinematic = true;
		group.AddComponent<BrickBehaviourScript>().isGroupParentScript = true;
		group.AddComponent<BrickGroupParent>();
		group.AddComponent<BrickLineManager>();
		group.AddComponent<BrickRotator>();
		group.AddComponent<BrickScaler>();
		group.AddComponent<BrickMirror>();
		group.AddComponent<BrickFeatureManager>();
		Outline(group.transform);
		return group.transform;
	}

	/// <summary>
	/// The touch outline of a brick or group (OutlineCreator sizes its box).
	/// </summary>
	public static void Outline(Transform brick)
	{
		GameObject outline = Make.Tagged(Make.Obj("Outline", brick), OutlineCreator.TAG, OutlineCreator.LAYER_NAME);
		Make.Box(outline, 1, 1);
		outline.AddComponent<OutlineCreator>();
	}
}
