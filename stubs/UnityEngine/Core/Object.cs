// Stand-in for the Unity engine: the base Object (identity, destroyed-is-null, instantiate, destroy, find).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal readonly int instanceId = ++nextId;
		internal bool destroyed, doomed;
		string objName;

		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() { return instanceId; }
		public override string ToString() { return (this ? name : "null") + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return instanceId; }

		// Live (not destroyed, not prefab) game objects or components of type T, active or not, in creation order.
		internal static IEnumerable<T> LiveObjects<T>() where T : class
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.destroyed || go.isPrefab) continue;
				if (go is T g) yield return g;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && c is T t) yield return t;
			}
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Instantiate(original, position, rotation); }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		/// <summary>
		/// This stub marks any game object, nested or root, and gives no warning, unlike Unity,
		/// where DontDestroyOnLoad works only on root objects or components on root objects.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.dontDestroy = true;
		}
	}
}
