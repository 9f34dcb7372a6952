// Stand-in for the KTGameCenter plugin (platform sign-in, leaderboards, achievements): signs in when asked and keeps what it is given.
using System.Collections.Generic;

public class KTGameCenter
{
	private static KTGameCenter shared;
	private bool authenticated;

	/// <summary>(leaderboard id, score) in submission order.</summary>
	public readonly List<KeyValuePair<string, int>> Scores = new List<KeyValuePair<string, int>>();
	/// <summary>(achievement id, percent complete) in submission order.</summary>
	public readonly List<KeyValuePair<string, float>> Achievements = new List<KeyValuePair<string, float>>();
	/// <summary>Leaderboard ids shown (null: the default one).</summary>
	public readonly List<string> LeaderboardsShown = new List<string>();

	public static KTGameCenter SharedCenter()
	{
		if (shared == null) shared = new KTGameCenter();
		return shared;
	}

	/// <summary>For the host and tests: forgets the shared center (signed out, nothing kept).</summary>
	public static void Reset()
	{
		shared = null;
	}

	public void Authenticate()
	{
		authenticated = true;
	}

	public bool IsGameCenterAuthenticated()
	{
		return authenticated;
	}

	public void SubmitScore(int score, string leaderboardId)
	{
		Scores.Add(new KeyValuePair<string, int>(leaderboardId, score));
	}

	public void SubmitAchievement(float percentComplete, string achievementId, bool showCompletionBanner)
	{
		Achievements.Add(new KeyValuePair<string, float>(achievementId, percentComplete));
	}

	public void ShowLeaderboard(string leaderboardId)
	{
		LeaderboardsShown.Add(leaderboardId);
	}
}
