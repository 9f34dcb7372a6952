// Stand-in for Mad Level Manager's MadLevelProfile: level completion kept in a profile string stored through an IMadLevelProfileBackend.
using System.Collections.Generic;
using UnityEngine;

namespace MadLevelManager
{
	public static class MadLevelProfile
	{
		private const string ProfileName = "_default";
		private static IMadLevelProfileBackend backend;

		private static IMadLevelProfileBackend Backend {
			get {
				if (backend == null) {
					backend = new MadLevelProfilePlayerPrefsBackend();
					backend.Start();
				}
				return backend;
			}
		}

		public static void SetCompleted(string levelName, bool completed)
		{
			List<string> names = CompletedNames();
			names.Remove(levelName);
			if (completed) names.Add(levelName);
			Backend.SaveProfile(ProfileName, string.Join("\n", names));
			Backend.Flush();
		}

		public static bool IsCompleted(string levelName)
		{
			return CompletedNames().Contains(levelName);
		}

		/// <summary>The profile string holds the completed level names, one a line.</summary>
		private static List<string> CompletedNames()
		{
			string profile = Backend.LoadProfile(ProfileName);
			return string.IsNullOrEmpty(profile) ? new List<string>() : new List<string>(profile.Split('\n'));
		}
	}

	/// <summary>Each profile is one PlayerPrefs string.</summary>
	public class MadLevelProfilePlayerPrefsBackend : IMadLevelProfileBackend
	{
		private const string KeyPrefix = "MadLevelProfile_";

		/// <summary>PlayerPrefs needs no setting up.</summary>
		public void Start()
		{
		}

		public string LoadProfile(string profileName)
		{
			return PlayerPrefs.GetString(KeyPrefix + profileName);
		}

		public void SaveProfile(string profileName, string value)
		{
			PlayerPrefs.SetString(KeyPrefix + profileName, value);
		}

		public void Flush()
		{
			PlayerPrefs.Save();
		}

		public bool CanWorkInEditMode()
		{
			return true;
		}
	}
}
