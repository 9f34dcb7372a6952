using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the start command does: a fresh start, then the player's commands.
/// </summary>
static class Play
{
	/// <summary>
	/// A fresh start that runs until the first level is ready; lastLevel, when given, is the level a
	/// previous run left in PlayerPrefs, so the start resumes there.
	/// </summary>
	public static StringWriter Start(string lastLevel = null, string prefsFile = null)
	{
		StringWriter output = new StringWriter();
		Commands.Out = output;
		Commands.Start(prefsFile);
		if (lastLevel != null)
		{
			PlayerPrefs.SetString(BootstrapScript.PREF_LAST_LEVEL_NAME, lastLevel);
		}
		Run("frames 400");
		return output;
	}

	public static void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Commands.Execute(line);
		}
	}

	public static Transform Find(string name)
	{
		return GameObject.Find(name).transform;
	}

	public static void At(float x, float y, Transform t)
	{
		Assert.Equal(x, t.position.x, 2);
		Assert.Equal(y, t.position.y, 2);
	}
}
