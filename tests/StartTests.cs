using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartReachesTheFirstLevelReadyToPlay()
	{
		string output = Play.Start().ToString();

		Assert.Contains("scene InitRoot loaded", output);
		Assert.Contains("scene LevelLoad loaded", output);
		Assert.Equal("Cross", Application.loadedLevelName);
		Assert.True(GameStateManager.instance.isGameReadyToPlay);
		Assert.DoesNotContain("error", output);
	}
}
