// Stand-in for the Unity engine: the host's controls (scenes, assets, frames, input, log).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		static string prefsFile;

		public static List<string> Log = new List<string>();
		public static bool QuitRequested;

		public static string PrefsFile
		{
			get { return prefsFile; }
			set { prefsFile = value; PlayerPrefs.Load(); }
		}

		public static void Reset()
		{
			Engine.Reset();
			LayerMask.Reset();
			PlayerPrefs.Reset();
			prefsFile = null;
			Time.Reset();
			Input.Reset();
			Log.Clear();
			QuitRequested = false;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
		}

		public static void RegisterScene(string name, int buildIndex, Action build) { Engine.scenes.Add((name, buildIndex, build)); }
		public static void RegisterResource(string path, Object asset) { Engine.resources[path] = asset; }

		public static GameObject NewPrefab(string name)
		{
			var go = new GameObject(name);
			Engine.MakePrefab(go);
			return go;
		}

		public static void LoadScene(int buildIndex) { Application.LoadLevel(buildIndex); }
		public static void LoadScene(string name) { Application.LoadLevel(name); }

		public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Frame(); }

		/// <summary>The pointer on the screen; like the engine's, Input.mousePosition has z 0.</summary>
		public static void SetPointer(Vector3 screenPosition) { Input.mousePosition = new Vector3(screenPosition.x, screenPosition.y, 0f); }
		public static void SetMouseButton(bool down) { Input.pendingButton = down; }
		public static void PressKey(KeyCode key) { Input.pendingKeys.Add(key); }

		public static IEnumerable<GameObject> AllObjects() { return Object.LiveObjects<GameObject>().ToArray(); }

		internal static void Write(string line) { Log.Add(line); }
	}
}
