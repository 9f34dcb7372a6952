using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers for building scene objects and prefabs, and the blank placeholder art.
/// </summary>
public static class Make
{
	/// <summary>
	/// A new object under parent (its local position x, y, z); children of a prefab become prefab
	/// parts before any component is added.
	/// </summary>
	public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static GameObject Prefab(string name)
	{
		return Host.NewPrefab(name);
	}

	public static GameObject Tagged(GameObject go, string tag, string layer)
	{
		if (tag != null) go.tag = tag;
		if (layer != null) go.layer = LayerMask.NameToLayer(layer);
		return go;
	}

	public static SpriteRenderer Sprite(GameObject go, Sprite sprite, Color color)
	{
		SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
		renderer.sprite = sprite;
		renderer.color = color;
		return renderer;
	}

	public static void Circle(GameObject go, float radius)
	{
		CircleCollider2D collider = go.AddComponent<CircleCollider2D>();
		collider.radius = radius;
		collider.isTrigger = true;
	}

	public static void Box(GameObject go, float width, float height, bool trigger = true)
	{
		BoxCollider2D collider = go.AddComponent<BoxCollider2D>();
		collider.size = new Vector2(width, height);
		collider.isTrigger = trigger;
	}

	/// <summary>
	/// A blank sprite of width x height world units (a small texture, pixelsPerUnit 16 unless
	/// given), pivot in its middle.
	/// </summary>
	public static Sprite Blank(string name, float width, float height, float pixelsPerUnit = 16)
	{
		int w = Mathf.Max(1, Mathf.RoundToInt(width * pixelsPerUnit));
		int h = Mathf.Max(1, Mathf.RoundToInt(height * pixelsPerUnit));
		Texture2D texture = new Texture2D(w, h);
		texture.name = name;
		Sprite sprite = UnityEngine.Sprite.Create(texture, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), pixelsPerUnit);
		sprite.name = name;
		return sprite;
	}

	static Dictionary<string, Sprite> shared = new Dictionary<string, Sprite>();

	/// <summary>
	/// One blank sprite per name and size, shared by every object that shows it.
	/// </summary>
	public static Sprite Shared(string name, float width, float height, float pixelsPerUnit = 16)
	{
		string key = name + " " + width + "x" + height + "@" + pixelsPerUnit;
		Sprite sprite;
		if (!shared.TryGetValue(key, out sprite))
		{
			sprite = Blank(name, width, height, pixelsPerUnit);
			shared[key] = sprite;
		}
		return sprite;
	}

	public static Color Transparent(Color color)
	{
		return new Color(color.r, color.g, color.b, 0);
	}
}
