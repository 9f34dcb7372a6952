/*
 * Static string identifiers for one leaderboard and one achievement.
 */
using UnityEngine;
using SmartLocalization;

public static class GCConfig
{
	public static string LEADERBOARD_ID = "zenge_leaderboard";

	public static string ACHIEVEMENT_BACK_AT_THE_GATE = "back_at_the_gate";
}
