/*
 * Holds the string names of sound clips as static fields, so other code can name a clip by field
 * instead of retyping its name. The component has no instance state and does nothing on its own.
 */
using UnityEngine;

public class AudioConfig : MonoBehaviour
{

	/// <summary>
	/// These fields are static but neither const nor readonly, so any code can reassign one at
	/// runtime and every later reader sees the new name.
	/// </summary>
	public static string CLIP_CLICK = "click";
	public static string CLIP_BRICK_MOVE = "brick_move";
	public static string CLIP_INIT_TOUCH = "init_touch";
	public static string CLIP_LEVEL_FINISHED = "level_finished";
	public static string CLIP_NEW_LEVEL = "new_level";
	public static string CLIP_NODE_AIMED = "node_aimed";
	public static string CLIP_TELEPORT_GO = "teleport_go";
	public static string CLIP_TELEPORTERS_ACTIVE = "teleporters_active";
	/// <summary>
	/// The stored name has a suffix that the field name lacks, so a text search by field name will
	/// not find this string.
	/// </summary>
	public static string CLIP_COLLISION = "collision_a";
	public static string CLIP_BRICK_STOP = "brick_stop";
	public static string CLIP_JOINLINE = "joinline";
	public static string CLIP_ROTATE_LEFT = "rotate_left";
	public static string CLIP_ROTATE_RIGHT = "rotate_right";
	public static string CLIP_BRICK_ON_TARGET = "brick_on_target";
	public static string CLIP_LINES_ACTIVATED = "lines_activated";
	public static string CLIP_LINES_DEACTIVATED = "lines_deactivated";
	public static string CLIP_SHRINK = "shrink";
	public static string CLIP_GROW = "grow";
	public static string CLIP_MIRROR = "mirror";
	public static string CLIP_CLOCK_1 = "zenge_clock_1";
	public static string CLIP_CLOCK_2 = "zenge_clock_2";
	public static string CLIP_CLOCK_3 = "zenge_clock_3";
	public static string CLIP_CLOCK_4 = "zenge_clock_4";
}
