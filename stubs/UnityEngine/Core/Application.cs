// Stand-in for the Unity engine: Application (scenes, frame rate, quit), SceneManager, Resources, ScriptableObject.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate { get; set; } = -1;

		public static void LoadLevel(int index) { Engine.LoadScene(index, null, false); }
		public static void LoadLevel(string name) { Engine.LoadScene(0, name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Engine.LoadScene(index, null, true); }
		/// <summary>
		/// Only raises Host.QuitRequested; Unity's Quit closes the running player.
		/// </summary>
		public static void Quit() { Host.QuitRequested = true; }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return Engine.resources.TryGetValue(path, out Object o) && o ? o as T : null; }
		/// <summary>
		/// Empty: Unity frees the asset from memory, but this does nothing.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}
}

namespace UnityEngine.SceneManagement
{
	// Only imported by the scripts; nothing in it is called.
	public static class SceneManager { }
}
