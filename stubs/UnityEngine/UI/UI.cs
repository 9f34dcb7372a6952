// Stand-in for the Unity engine: UI components (graphics, button, canvas group, scaler); state only, nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine
{
	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Selectable : MonoBehaviour
	{
		// False when a CanvasGroup on this object or a parent is not interactable.
		public bool IsInteractable()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && !g.interactable) return false;
			}
			return true;
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent click;
		Button clickOwner;

		// Listeners belong to this button: a memberwise copy starts with none, as runtime listeners are not copied.
		public ButtonClickedEvent onClick { get { if (clickOwner != this) { click = new ButtonClickedEvent(); clickOwner = this; } return click; } }
	}

	public class CanvasScaler : MonoBehaviour
	{
		public enum ScaleMode { ScaleWithScreenSize }

		public ScaleMode uiScaleMode;
		public Vector2 referenceResolution = new Vector2(800f, 600f);
	}
}
