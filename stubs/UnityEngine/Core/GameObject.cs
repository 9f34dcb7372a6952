// Stand-in for the Unity engine: GameObject (components, tags, layers, activation, find, messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab, dontDestroy, activeSelfFlag = true;
		Transform trans;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			trans = new Transform();
			Engine.Attach(this, trans);
		}

		public Transform transform { get { return trans; } }
		internal void ReplaceTransform(Transform t) { trans = t; }
		/// <summary>
		/// Takes any string; Unity throws when a tag that is not defined is assigned.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool CompareTag(string tag) { return this.tag == tag; }
		public int layer { get; set; }
		public bool activeInHierarchy
		{
			get { return activeSelfFlag && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value) { Engine.SetActive(this, value); }

		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

		internal IEnumerable<Component> Live(Type type)
		{
			return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public Component GetComponent(Type type) { return Live(type).FirstOrDefault(); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { Type t = Engine.TypeByName(type); return t == null ? null : GetComponent(t); }
		public T[] GetComponents<T>() { return Live(typeof(T)).Cast<T>().ToArray(); }

		IEnumerable<GameObject> ActiveSelfAndDescendants()
		{
			if (!activeInHierarchy) yield break;
			yield return this;
			foreach (Transform child in transform)
				foreach (GameObject g in child.gameObject.ActiveSelfAndDescendants()) yield return g;
		}
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return ActiveSelfAndDescendants().SelectMany(g => g.Live(typeof(T))).Cast<T>().ToArray(); }
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(typeof(T)) is T c) return c;
			return default(T);
		}

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }

		static IEnumerable<GameObject> Active() { return LiveObjects<GameObject>().Where(g => g.activeInHierarchy); }
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				return Active().Where(g => g.transform.parent == null && g.name == parts[0])
					.Select(g => g.transform.Find(parts[1])).FirstOrDefault(t => t != null && t.gameObject.activeInHierarchy)?.gameObject;
			}
			return Active().FirstOrDefault(g => g.name == name);
		}
		/// <summary>
		/// Any tag is accepted, and an unknown one finds nothing, where Unity throws for a tag that
		/// is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Active().Where(g => g.tag == tag).ToArray(); }
	}
}
