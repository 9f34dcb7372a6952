// Stand-in for Mad Level Manager's MadLevel: answers from the level list the host configures and loads levels through the engine.
using System.Collections.Generic;
using UnityEngine;

namespace MadLevelManager
{
	public static class MadLevel
	{
		public enum Type { Other, Level }

		private static List<MadLevelConfiguration.Level> Levels {
			get { return MadLevelConfiguration.levels; }
		}

		/// <summary>The configured level whose scene is loaded; null when none is.</summary>
		public static string currentLevelName {
			get {
				MadLevelConfiguration.Level level = Levels.Find(l => l.sceneName == Application.loadedLevelName);
				return level != null ? level.name : null;
			}
		}

		/// <summary>All level names in configured order (there are no groups: null means all).</summary>
		public static string[] GetAllLevelNames(string group = null)
		{
			return Levels.ConvertAll(l => l.name).ToArray();
		}

		public static void LoadLevelByName(string levelName)
		{
			MadLevelConfiguration.Level level = Levels.Find(l => l.name == levelName);
			if (level == null) {
				Debug.LogError("MadLevel: no level named " + levelName);
				return;
			}
			Application.LoadLevel(level.sceneName);
		}

		public static void ReloadCurrent()
		{
			Application.LoadLevel(Application.loadedLevelName);
		}

		public static bool HasNext(Type type)
		{
			return Neighbour(currentLevelName, 1, type) != string.Empty;
		}

		public static string GetNextLevelName()
		{
			return Neighbour(currentLevelName, 1, null);
		}

		/// <summary>The level after levelName (any type); empty when there is none.</summary>
		public static string GetNextLevelNameTo(string levelName)
		{
			return Neighbour(levelName, 1, null);
		}

		/// <summary>The level before levelName (any type); empty when there is none.</summary>
		public static string GetPreviousLevelNameTo(string levelName)
		{
			return Neighbour(levelName, -1, null);
		}

		/// <summary>The 1-based number of levelName among the levels of that type; -1 when it is not one of them.</summary>
		public static int GetOrdeal(string levelName, Type type)
		{
			int number = 0;
			foreach (MadLevelConfiguration.Level level in Levels) {
				if (level.type != type) continue;
				number++;
				if (level.name == levelName) return number;
			}
			return -1;
		}

		/// <summary>The first level of type Level not completed yet, or the last one when all are.</summary>
		public static string FindLastUnlockedLevelName()
		{
			string last = string.Empty;
			foreach (MadLevelConfiguration.Level level in Levels) {
				if (level.type != Type.Level) continue;
				last = level.name;
				if (!MadLevelProfile.IsCompleted(level.name)) break;
			}
			return last;
		}

		private static string Neighbour(string levelName, int direction, Type? type)
		{
			int i = Levels.FindIndex(l => l.name == levelName);
			if (i < 0) return string.Empty;
			for (i += direction; i >= 0 && i < Levels.Count; i += direction) {
				if (type == null || Levels[i].type == type) return Levels[i].name;
			}
			return string.Empty;
		}
	}

	/// <summary>The level list, in order, as the host sets it.</summary>
	public static class MadLevelConfiguration
	{
		public class Level
		{
			public string name;
			public string sceneName;
			public MadLevel.Type type;

			public Level(string name, string sceneName, MadLevel.Type type)
			{
				this.name = name;
				this.sceneName = sceneName;
				this.type = type;
			}
		}

		internal static List<Level> levels = new List<Level>();

		public static void Set(params Level[] levels)
		{
			MadLevelConfiguration.levels = new List<Level>(levels);
		}
	}
}
