/*
 * Checks separate pieces of game code, from colour parsing and component copying to dragged
 * bodies, generated meshes and objects that outlive scene loads. Some tests build a small scene by
 * hand after Host.Reset, while others start a whole level through Play. Host.Step and the "frames"
 * command advance time before the asserts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	[Fact]
	public void HexToColorReadsSixOrEightDigitsWithOrWithoutPrefix()
	{
		Color orange = new Color(1, 128 / 255f, 0, 1);
		Assert.Equal(orange, ColorUtil.HexToColor("#FF8000"));
		// Alpha becomes 1 when only six digits are given, and the leading "#" is optional.
		Assert.Equal(orange, ColorUtil.HexToColor("FF8000"));
		Assert.Equal(new Color(0, 1, 0, 128 / 255f), ColorUtil.HexToColor("0x00FF0080"));
		// A three-digit shorthand is rejected with an ArgumentException or a subclass of it.
		Assert.ThrowsAny<ArgumentException>(() => ColorUtil.HexToColor("#FFF"));
	}

	[Fact]
	public void GetCopyOfCopiesOnlyFromTheSameType()
	{
		Host.Reset();
		GameObject go = new GameObject("Copies");
		TreasureScript a = go.AddComponent<TreasureScript>();
		TreasureScript b = go.AddComponent<TreasureScript>();
		b.scaleTo = 3;

		// GetCopyOf returns the receiving component itself, now holding b's field values.
		Assert.Same(a, a.GetCopyOf(b));
		Assert.Equal(3, a.scaleTo);
		Assert.Null(a.GetCopyOf<Component>(go.AddComponent<MuteButtonScript>()));
	}

	[Fact]
	public void TryAnimateTreasureScalesTheTreasureOnlyWhereOneExists()
	{
		Play.Start();
		Transform treasure = Play.Find("Treasure");
		Assert.True(GameStateManager.instance.TryAnimateTreasure());
		Play.Run("frames 60");
		// Partway through, the scale lies between 1.5 and 2; after 70 more frames it has reached
		// exactly 2.
		Assert.InRange(treasure.localScale.x, 1.5f, 1.99f);
		Play.Run("frames 70");
		Assert.Equal(new Vector3(2, 2, 2), treasure.localScale);
		Assert.Contains("START LEVEL FADE OUT", Host.Log);

		Play.Start("Join");
		Assert.False(GameStateManager.instance.TryAnimateTreasure());
	}

	[Fact]
	public void DragByMouseBlocksOnABrickUntilReleaseThenLeavesTheBodyStill()
	{
		// The two drag tests differ only in the wall's name, so blocking depends on that name.
		Rigidbody2D body = DragScene("Brick Wall");
		Host.SetMouseButton(true);
		Host.Step(60);
		Assert.True(body.isKinematic);
		Assert.Equal(Vector2.zero, body.velocity);
		Assert.Equal(0, body.rotation);
		// Boxes 1 unit wide touch when their centres are 1 apart, so the body must stop just short
		// of x 2.
		Assert.InRange(body.transform.position.x, 1.8f, 2f);

		Host.SetMouseButton(false);
		Host.Step(1);
		Assert.True(body.isKinematic);
		Assert.Equal(0, body.angularVelocity);
	}

	[Fact]
	public void DragByMouseIsNotBlockedByAnotherObjectButStopsOnRelease()
	{
		Rigidbody2D body = DragScene("Wall");
		Host.SetMouseButton(true);
		Host.Step(60);
		Assert.False(body.isKinematic);
		Assert.Equal(new Vector2(6, 0), body.velocity);

		Host.SetMouseButton(false);
		Host.Step(1);
		Assert.True(body.isKinematic);
		Assert.Equal(Vector2.zero, body.velocity);
	}

	/// <summary>
	/// A moving, turning body with DragByMouse under the pointer at (0,0), heading for a
	/// still wall of that name at (3,0) (both 1 unit a side).
	/// </summary>
	static Rigidbody2D DragScene(string wall)
	{
		Host.Reset();
		GameObject camera = Make.Obj("Main Camera", null, 0, 0, -10);
		// The tag lets Camera.main find this camera, which the pointer placement below relies on.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = 10;
		GameObject go = Make.Obj("Body", null);
		go.transform.eulerAngles = new Vector3(0, 0, 20);
		Make.Box(go, 1, 1, false);
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		body.velocity = new Vector2(6, 0);
		body.angularVelocity = 30;
		go.AddComponent<DragByMouse>();
		Make.Box(Make.Obj(wall, null, 3, 0), 1, 1, false);
		Host.SetPointer(Camera.main.WorldToScreenPoint(Vector3.zero));
		return body;
	}

	/// <summary>
	/// An L of area 16, its path starting at the inner corner, counter-clockwise and clockwise.
	/// </summary>
	[Fact]
	public void MeshCreatorTriangulatesItsParentsPathKeepingItsWinding()
	{
		Vector2[] path = { new Vector2(2, 2), new Vector2(2, 6), new Vector2(0, 6), new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 2) };
		// The second pass reverses the path, turning it clockwise, so the winding check runs with
		// both signs.
		foreach (Vector2[] p in new[] { path, path.Reverse().ToArray() })
		{
			Host.Reset();
			GameObject parent = new GameObject("L");
			parent.AddComponent<PolygonCollider2D>().points = p;
			GameObject child = Make.Obj("Mesh", parent.transform);
			child.AddComponent<MeshCreatorScript>();
			Host.Step(1);

			Mesh mesh = child.GetComponent<MeshFilter>().mesh;
			Assert.Equal(p.Select(v => (Vector3)v), mesh.vertices);
			int[] t = mesh.triangles;
			// Six path points give 6 - 2 = 4 triangles, so 12 indices.
			Assert.Equal(12, t.Length);
			float pathArea = 0, area = 0;
			// A fan from p[0] sums signed areas even for this concave path: from (2,2) the fan
			// gives 4 + 6 + 4 + 2 = 16.
			for (int i = 1; i < p.Length - 1; i++)
			{
				pathArea += Cross(p[0], p[i], p[i + 1]) / 2;
			}
			for (int i = 0; i < t.Length; i += 3)
			{
				float triangle = Cross(p[t[i]], p[t[i + 1]], p[t[i + 2]]) / 2;
				// Each triangle's signed area must share the path's sign, so none is wound
				// backwards.
				Assert.True(triangle * pathArea > 0, "a triangle turns against the path");
				area += triangle;
			}
			Assert.Equal(16, Math.Abs(pathArea), 3);
			Assert.Equal(pathArea, area, 3);
		}
	}

	/// <summary>
	/// Twice the signed area of triangle abc, positive when a, b, c turn counter-clockwise.
	/// </summary>
	static float Cross(Vector2 a, Vector2 b, Vector2 c)
	{
		return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
	}

	[Fact]
	public void TheMusicAndLineConfigSingletonsSurviveReloadsAndCopiesGo()
	{
		Play.Start();
		MusicSingletonMy music = MusicSingletonMy.Instance;
		LineConfigScript config = LineConfigScript.Instance;
		Assert.True(music.GetComponent<AudioSource>().isPlaying);

		// 400 frames after the bootstrap load the game is in "Cross", with the same two instances
		// and one object of each name.
		Host.LoadScene(Scenes.BOOTSTRAP);
		Play.Run("frames 400");
		Assert.Equal("Cross", Application.loadedLevelName);
		Assert.Same(music, MusicSingletonMy.Instance);
		Assert.Same(config, LineConfigScript.Instance);
		Assert.Single(Host.AllObjects(), g => g.name == "Music");
		Assert.Single(Host.AllObjects(), g => g.name == "Line Config");
	}

	[Fact]
	public void MusicSingletonKeepsItsFirstCopySilentAcrossLoads()
	{
		Host.Reset();
		// Each load of scene 0 builds a fresh "Music" object, so the second load's duplicate must
		// be gone one step later.
		Host.RegisterScene("Music", 0, () => Make.Obj("Music", null).AddComponent<AudioSource>().gameObject.AddComponent<MusicSingleton>());
		Host.LoadScene(0);
		MusicSingleton first = MusicSingleton.Instance;
		Host.LoadScene(0);
		Host.Step(1);

		Assert.Same(first, MusicSingleton.Instance);
		Assert.Single(Host.AllObjects(), g => g.name == "Music");
		Assert.False(first.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void GetLineFindsEachMovementLineByItsNumberAfterARestartToo()
	{
		Play.Start();
		Play.Run("click Button Restart");

		Assert.Equal("MovementLine1", LineManagerMachine.GetLine("MovementLine1").name);
		Assert.Null(LineManagerMachine.GetLine("MovementLine2"));
		Assert.True(LineManagerMachine.instance.IsPointALinePoint(new Vector3(0, -4, 0)));
		Assert.False(LineManagerMachine.instance.IsPointALinePoint(new Vector3(0, -3, 0)));
	}
}
