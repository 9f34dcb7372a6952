using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Scale: "Brick Big" (4 x 4) on the scaler point (0,0); "Brick Small" (2.5,6) slides down x = 2.5 past Big
/// only while Big is shrunk, and blocks Big's growth at (2.5,0).
/// </summary>
public class ScalerTests
{
	static Transform Big()
	{
		return Play.Find("Brick Big");
	}

	static string ScalerSprite()
	{
		return GameObject.Find("ScalerGO").GetComponent<SpriteRenderer>().sprite.name;
	}

	static float OutlineWorldWidth()
	{
		Transform outline = Big().Find("Outline");
		return outline.GetComponent<BoxCollider2D>().size.x * outline.lossyScale.x;
	}

	[Fact]
	public void ATapShrinksTheBrickToHalfAboutItsCentreAndASecondTapGrowsItBack()
	{
		StringWriter output = Play.Start("Scale");

		Play.Run("tap 0 0");
		Assert.Equal(0.5f, Big().localScale.x);
		Play.At(0, 0, Big());
		Assert.Equal("scaler_grow", ScalerSprite());
		Assert.Equal(4f, OutlineWorldWidth(), 3);
		Assert.Contains("sound " + AudioConfig.CLIP_SHRINK, output.ToString());

		Play.Run("tap 0 0");
		Assert.Equal(1f, Big().localScale.x);
		Play.At(0, 0, Big());
		Assert.Equal("scaler_shrink", ScalerSprite());
		Assert.Equal(4f, OutlineWorldWidth(), 3);
		Assert.Contains("sound " + AudioConfig.CLIP_GROW, output.ToString());
	}

	[Fact]
	public void AGrowthIntoAnotherBrickGoesBackToTheShrunkScaleAndPlace()
	{
		StringWriter output = Play.Start("Scale");
		Play.Run("tap 0 0", "drag 2.5 6 2.5 0");
		Play.At(2.5f, 0, Play.Find("Brick Small"));

		Play.Run("tap 0 0");

		Assert.Equal(0.5f, Big().localScale.x);
		Play.At(0, 0, Big());
		Play.At(2.5f, 0, Play.Find("Brick Small"));
		Assert.Contains("sound " + AudioConfig.CLIP_COLLISION, output.ToString());
		Assert.False(Big().GetComponent<BrickScaler>().IsScaling());
		Assert.Equal(4f, OutlineWorldWidth(), 3);
	}

	/// <summary>
	/// Presses and releases on Big: the frames from the release until its change starts (a tap is
	/// read once no second tap follows) and until the change ends.
	/// </summary>
	static int[] TapAndTime(BrickScaler scaler)
	{
		Play.Run("down 0 0");
		Host.SetMouseButton(false);
		int start = 0;
		for (; !scaler.IsScaling(); start++)
		{
			Commands.Step(1);
		}
		int end = start;
		for (; scaler.IsScaling(); end++)
		{
			Commands.Step(1);
		}
		return new[] { start, end };
	}

	[Fact]
	public void TapsDuringAChangeAndJustAfterItAreIgnored()
	{
		Play.Start("Scale");
		BrickScaler scaler = Big().GetComponent<BrickScaler>();
		int[] shrink = TapAndTime(scaler);
		Assert.Equal(0.5f, Big().localScale.x);

		Play.Run("down 0 0");
		Host.SetMouseButton(false);
		Commands.Step(25);
		Assert.True(scaler.IsScaling());
		Play.Run("tap 0 0");
		Assert.Equal(1f, Big().localScale.x);

		// The next shrink, with a tap released so that it is read three frames after the shrink ends.
		Play.Run("down 0 0");
		Host.SetMouseButton(false);
		Commands.Step(shrink[1] - shrink[0] + 1);
		Play.Run("down 0 0");
		Host.SetMouseButton(false);
		Commands.Settle();
		Assert.Equal(0.5f, Big().localScale.x);
		Assert.False(scaler.IsScaling());
	}
}
