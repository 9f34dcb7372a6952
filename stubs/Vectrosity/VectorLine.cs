// Stand-in for Vectrosity: a VectorLine keeps its points, colours, widths and draw range and a game object named after it; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete }

	public enum Joins { Weld }

	public enum EndCap { Both }

	public class VectorLine
	{
		private static readonly Dictionary<string, KeyValuePair<EndCap, Texture2D[]>> endCaps = new Dictionary<string, KeyValuePair<EndCap, Texture2D[]>>();

		public string name;
		/// <summary>The caller's own list, as given to the constructor.</summary>
		public List<Vector3> points3;
		public LineType lineType;
		public Material material;
		public float textureScale;
		public Transform drawTransform;
		public Joins joins;
		public bool active = true;
		public bool trigger;
		public bool collider;
		public bool smoothWidth;
		public int endPointsUpdate;
		public int drawStart;
		public int drawEnd;
		public float lineWidth;

		private Color32 lineColor = new Color32(255, 255, 255, 255);
		private List<Color32> colors = new List<Color32>();
		private List<float> widths = new List<float>();
		private GameObject go;

		public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType)
		{
			this.name = name;
			points3 = points;
			lineWidth = width;
			this.lineType = lineType;
			drawEnd = points.Count - 1;
		}

		public Color32 color {
			get { return lineColor; }
			set { SetColor(value); }
		}

		/// <summary>The RectTransform of the line's object, which carries its MeshRenderer.</summary>
		public RectTransform rectTransform {
			get { return LineObject().GetComponent<RectTransform>(); }
		}

		private int SegmentCount {
			get { return lineType == LineType.Discrete ? points3.Count / 2 : System.Math.Max(points3.Count - 1, 0); }
		}

		public void SetColor(Color32 color)
		{
			lineColor = color;
			colors.Clear();
			for (int i = 0; i < SegmentCount; i++) colors.Add(color);
		}

		/// <summary>One colour per segment.</summary>
		public void SetColors(List<Color32> lineColors)
		{
			colors = new List<Color32>(lineColors);
		}

		public Color32 GetColor(int index)
		{
			return index >= 0 && index < colors.Count ? colors[index] : lineColor;
		}

		public void SetWidth(float width)
		{
			lineWidth = width;
			widths.Clear();
		}

		/// <summary>One width per segment.</summary>
		public void SetWidths(List<float> lineWidths)
		{
			widths = new List<float>(lineWidths);
		}

		/// <summary>Makes the line's object if needed and fits the segment colours to the points (new segments take the line colour).</summary>
		public void Draw3D()
		{
			LineObject();
			int count = SegmentCount;
			if (colors.Count > count) colors.RemoveRange(count, colors.Count - count);
			while (colors.Count < count) colors.Add(lineColor);
		}

		private GameObject LineObject()
		{
			if (go == null) {
				go = new GameObject(name);
				go.AddComponent<RectTransform>();
				go.AddComponent<MeshRenderer>();
			}
			return go;
		}

		public static void Destroy(ref VectorLine line)
		{
			if (line != null && line.go != null) Object.Destroy(line.go);
			line = null;
		}

		public static void SetEndCap(string name, EndCap capType, params Texture2D[] textures)
		{
			endCaps[name] = new KeyValuePair<EndCap, Texture2D[]>(capType, textures);
		}
	}
}
