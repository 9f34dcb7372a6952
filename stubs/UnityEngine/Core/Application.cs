// Stand-in for the Unity engine: Application (scenes, frame rate, quit), SceneManager, Resources, ScriptableObject.
using System;
using System.Collections.Generic;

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
		public static void Quit() { Host.QuitRequested = true; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.resources.TryGetValue(path, out Object o) && o ? o : null; }
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { Application.LoadLevel(sceneBuildIndex); }
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
	}
}
