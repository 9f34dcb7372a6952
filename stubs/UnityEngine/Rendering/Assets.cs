// Stand-in for the Unity engine: sprites, textures, materials and shaders (data only; nothing is drawn).
namespace UnityEngine
{
	public enum TextureFormat { ARGB32 = 5 }

	public class Texture : Object
	{
		internal int w, h;

		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) { w = width; h = height; name = ""; pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public void SetPixel(int x, int y, Color color) { pixels[y * w + x] = color; }

		// Pixels are never uploaded anywhere, so there is nothing to apply.
		public void Apply() { }
	}

	public class Sprite : Object
	{
		Sprite() { }

		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		// pivot is normalised (0..1) within rect, as in the engine.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { name = "", texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
		}

		public Bounds bounds
		{
			get
			{
				Vector2 size = new Vector2(rect.width, rect.height) / pixelsPerUnit;
				Vector2 c = (new Vector2(rect.width, rect.height) * 0.5f - pivot) / pixelsPerUnit;
				return new Bounds(new Vector3(c.x, c.y, 0f), new Vector3(size.x, size.y, 0.2f));
			}
		}

		// One quad over the rect: bottom-left, bottom-right, top-left, top-right.
		public Vector2[] vertices
		{
			get
			{
				Bounds b = bounds;
				return new[] { new Vector2(b.min.x, b.min.y), new Vector2(b.max.x, b.min.y), new Vector2(b.min.x, b.max.y), new Vector2(b.max.x, b.max.y) };
			}
		}

		public Vector2[] uv
		{
			get
			{
				float tw = texture != null ? texture.width : rect.width, th = texture != null ? texture.height : rect.height;
				float x0 = rect.xMin / tw, x1 = rect.xMax / tw, y0 = rect.yMin / th, y1 = rect.yMax / th;
				return new[] { new Vector2(x0, y0), new Vector2(x1, y0), new Vector2(x0, y1), new Vector2(x1, y1) };
			}
		}

		public ushort[] triangles { get { return new ushort[] { 0, 2, 1, 2, 3, 1 }; } }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }

		// Nothing is compiled, so there is nothing to warm up.
		public static void WarmupAllShaders() { }
	}

	// Nothing is drawn, so a material keeps only its name.
	public class Material : Object
	{
		public Material(Shader shader) { name = ""; }
	}
}
