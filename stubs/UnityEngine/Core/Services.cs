// Stand-in for the Unity engine: Time, Input, Screen, Debug, LayerMask and the script attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		public static float time { get { return (float)now; } }
		/// <summary>
		/// This stub always advances by 1/60 s per frame, unlike Unity, where deltaTime is the
		/// measured time of the last frame.
		/// </summary>
		public static float deltaTime { get; private set; }
		/// <summary>
		/// This stub fixes the step at 1/60 s and gives no setter, unlike Unity, whose default is
		/// 0.02 s and which can be set.
		/// </summary>
		public static float fixedDeltaTime { get { return 1f / 60f; } }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			deltaTime = 1f / 60f;
			now += deltaTime;
		}
		internal static void Reset() { now = 0; deltaTime = 0; frameCount = 0; }
	}

	public enum KeyCode { Escape = 27 }

	public sealed class Input
	{
		Input() { }
		internal static bool pendingButton, button, down, up;
		internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return 0; } }

		/// <summary>
		/// This stub tracks only button 0, so buttons 1 and 2 always read false, unlike Unity,
		/// which reports them.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && Input.button; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		internal static void BeginFrame()
		{
			down = pendingButton && !button;
			up = !pendingButton && button;
			button = pendingButton;
			keys.Clear();
			keys.UnionWith(pendingKeys);
			pendingKeys.Clear();
		}
		internal static void Reset() { pendingButton = button = down = up = false; pendingKeys.Clear(); keys.Clear(); mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Write(message?.ToString() ?? "Null"); }
		public static void LogError(object message) { Host.Write("error: " + message); }
		public static void LogException(Exception exception)
		{
			Host.Write("error: " + string.Join("\n", exception.ToString().Split('\n').Where(l => !l.Contains(" System.Reflection.")).Select(l => l.TrimEnd('\r'))));
		}
	}

	public struct LayerMask
	{
		int mask;
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }

		internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
		internal static void Reset()
		{
			layers.Clear();
			string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
			for (int i = 0; i < names.Length; i++) if (names[i] != null) layers[names[i]] = i;
			foreach (var l in Game) layers[l.Key] = l.Value;
		}
		static readonly Dictionary<string, int> Game = new Dictionary<string, int>
		{
			{ "LinePoints", 8 }, { "MovementLines", 9 }, { "Bricks", 10 }, { "JoinPoints", 11 }, { "FeaturePoints", 12 },
			{ "RotatorLeftRightLayer", 13 }, { "Outlines", 14 }, { "TeleportPoints", 15 },
		};
		static LayerMask() { Reset(); }

		public static int NameToLayer(string layerName) { return layers.TryGetValue(layerName, out int l) ? l : -1; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
