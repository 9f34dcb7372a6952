// Stand-in for the Unity engine: the player loop (life cycle, frames, destroy, scenes, messages, copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(string name, int index, Action build)> scenes = new List<(string, int, Action)>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static bool inFrame;
		internal static int stage; // 0 outside a frame, 1 FixedUpdate, 2 after physics, 3 Update, 4 coroutines, 5 LateUpdate, 6 end of frame, 7 clean-up
		static int deferDepth;
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<(int scene, bool additive, AsyncOperation op)> toLoad = new List<(int, bool, AsyncOperation)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<(Type, string), MethodInfo[]> receivers = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); scenes.Clear(); resources.Clear(); pendingAwake.Clear(); toDestroy.Clear(); toLoad.Clear();
			Coroutines.running.Clear();
			inFrame = false; stage = 0; deferDepth = 0;
		}

		// ---- components and life cycle ----
		internal static void Attach(GameObject go, Component c) { c.go = go; go.components.Add(c); }

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform)) return go.transform;
			if (type == typeof(RectTransform)) return ToRect(go);
			// No attributes are read here, so [RequireComponent] adds nothing; Unity's
			// AddComponent also adds the components a type requires.
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			if (c is MonoBehaviour mb) Wake(mb);
			return c;
		}

		static RectTransform ToRect(GameObject go)
		{
			if (go.transform is RectTransform r) return r;
			Transform t = go.transform;
			var rt = new RectTransform { go = go, localPosition = t.localPosition, localRotation = t.localRotation, localScale = t.localScale, parentT = t.parentT };
			if (t.parentT != null) t.parentT.children[t.parentT.children.IndexOf(t)] = rt;
			foreach (Transform c in t.children) { c.parentT = rt; rt.children.Add(c); }
			go.components[go.components.IndexOf(t)] = rt;
			go.ReplaceTransform(rt);
			t.destroyed = true;
			return rt;
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.go.isPrefab) return;
			if (deferDepth > 0) pendingAwake.Add(mb);
			else if (mb.go.activeInHierarchy) RunAwake(mb);
		}

		static void RunAwake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabledFlag && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void BeginDeferred() { deferDepth++; }
		internal static void EndDeferred()
		{
			if (--deferDepth > 0) return;
			MonoBehaviour[] list = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (MonoBehaviour mb in list)
				if (!mb.go.isPrefab && mb.go.activeInHierarchy) RunAwake(mb);
		}

		internal static void MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			foreach (Transform c in go.transform) MakePrefab(c.gameObject);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelfFlag == value) return;
			bool was = go.activeInHierarchy;
			go.activeSelfFlag = value;
			ActiveChanged(go, was);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (now == was || go.isPrefab || go.destroyed) return;
			var list = new List<MonoBehaviour>();
			Walk(go, true, list);
			foreach (MonoBehaviour mb in list)
			{
				if (now)
				{
					if (!mb.awoken) Wake(mb);
					else if (mb.enabledFlag) Call(mb, "OnEnable");
				}
				else
				{
					if (mb.awoken && mb.enabledFlag) Call(mb, "OnDisable");
					Coroutines.Stop(mb, c => true);
				}
			}
		}

		static void Walk(GameObject go, bool root, List<MonoBehaviour> list)
		{
			if (!root && !go.activeSelfFlag) return;
			list.AddRange(go.Live(typeof(MonoBehaviour)).Cast<MonoBehaviour>());
			foreach (Transform c in go.transform) Walk(c.gameObject, false, list);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabledFlag == value) return;
			b.enabledFlag = value;
			if (b is MonoBehaviour mb && mb.awoken && !mb.destroyed && mb.go.activeInHierarchy)
				Call(mb, value ? "OnEnable" : "OnDisable");
		}

		// ---- reflection calls ----
		internal static object Call(MonoBehaviour mb, string name)
		{
			var key = (mb.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
				methods[key] = m;
			}
			return m == null ? null : Invoke(m, mb, null);
		}

		internal static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		internal static void SendMessage(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			if (!go.activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour mb in go.Live(typeof(MonoBehaviour)))
			{
				MethodInfo m = Receivers(mb.GetType(), name).FirstOrDefault(r => Fits(r.GetParameters(), arg, hasArg));
				if (m == null) continue;
				received = true;
				Invoke(m, mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static bool Fits(ParameterInfo[] ps, object arg, bool hasArg)
		{
			if (ps.Length == 0) return true;
			Type t = ps[0].ParameterType;
			return hasArg && (arg == null ? !t.IsValueType : t.IsInstanceOfType(arg));
		}

		// Methods of that name with at most one parameter, the most derived class first.
		static MethodInfo[] Receivers(Type type, string name)
		{
			if (receivers.TryGetValue((type, name), out MethodInfo[] ms)) return ms;
			var list = new List<MethodInfo>();
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(All).Where(m => m.Name == name && m.GetParameters().Length <= 1));
			return receivers[(type, name)] = list.ToArray();
		}

		internal static Type TypeByName(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			return null;
		}

		// ---- frame ----
		internal static void Frame()
		{
			inFrame = true;
			Time.Advance();
			Input.BeginFrame();
			stage = 1;
			RunStarts();
			// Exactly one FixedUpdate and one physics step of Time.fixedDeltaTime run each frame;
			// Unity runs as many fixed steps as the elapsed time calls for, possibly none or
			// several.
			Each("FixedUpdate");
			stage = 2;
			Physics2D.Simulate(Time.fixedDeltaTime);
			Coroutines.Resume(2);
			stage = 3;
			RunStarts();
			Each("Update");
			stage = 4;
			Coroutines.Resume(4);
			stage = 5;
			Each("LateUpdate");
			stage = 6;
			Coroutines.Resume(6);
			stage = 7;
			ProcessDestroys();
			ProcessLoads();
			stage = 0;
			inFrame = false;
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			return Object.LiveObjects<MonoBehaviour>().Where(mb => mb.awoken && !mb.destroyed && !mb.doomed && mb.enabledFlag && mb.go.activeInHierarchy);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Running().ToArray())
			{
				if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
				mb.started = true;
				if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
			}
		}

		static void Each(string name)
		{
			foreach (MonoBehaviour mb in Running().Where(m => m.started).ToArray())
				if (!mb.destroyed && !mb.doomed && mb.isActiveAndEnabled) Call(mb, name);
		}

		// ---- destroy ----
		internal static void Destroy(Object obj)
		{
			if (obj == null) return;
			obj.doomed = true;
			toDestroy.Add(obj);
		}

		static void ProcessDestroys()
		{
			while (toDestroy.Count > 0)
			{
				Object[] due = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in due) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) Remove(c, active);
				go.transform.parentT?.children.Remove(go.transform);
				go.transform.parentT = null;
				objects.Remove(go);
				go.destroyed = true;
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component c) { Remove(c, c.go.activeInHierarchy); c.go.components.Remove(c); }
			else obj.destroyed = true;
		}

		static void Remove(Component c, bool active)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.awoken && mb.enabledFlag && active) Call(mb, "OnDisable");
				if (mb.awoken) Call(mb, "OnDestroy");
				Coroutines.Stop(mb, x => true);
			}
			c.destroyed = true;
		}

		// ---- scenes ----
		internal static AsyncOperation LoadScene(int index, string name, bool additive)
		{
			int i = scenes.FindIndex(s => name != null ? s.name == name : s.index == index);
			if (i < 0)
			{
				Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			var op = new AsyncOperation();
			if (inFrame) toLoad.Add((i, additive, op));
			else Load(i, additive, op);
			return op;
		}

		static void ProcessLoads()
		{
			var list = toLoad.ToArray();
			toLoad.Clear();
			foreach (var l in list) Load(l.scene, l.additive, l.op);
		}

		static void Load(int i, bool additive, AsyncOperation op)
		{
			var scene = scenes[i];
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && !go.isPrefab && go.transform.parentT == null && !go.dontDestroy) DestroyNow(go);
				toDestroy.RemoveAll(o => o == null);
				Application.loadedLevel = scene.index;
				Application.loadedLevelName = scene.name;
			}
			BeginDeferred();
			try { scene.build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { EndDeferred(); }
			op.isDone = true;
		}

		// ---- instantiate ----
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only GameObjects and Components can be copied: any other Object, such as a
			// ScriptableObject, fails this cast with InvalidCastException, where Unity's
			// Instantiate returns a copy of it.
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			BeginDeferred();
			try
			{
				GameObject copy = CopyTree(src, map);
				copy.name = src.name + "(Clone)";
				foreach (var pair in map.ToArray())
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
				copy.transform.position = position;
				copy.transform.rotation = rotation;
				foreach (Object o in map.Values) if (o is MonoBehaviour mb) Wake(mb);
				return original is GameObject ? copy : map[original];
			}
			finally { EndDeferred(); }
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfFlag = src.activeSelfFlag };
			map[src] = g;
			Transform st = src.transform, t = g.transform;
			if (st is RectTransform) t = ToRect(g);
			map[st] = t;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Component c in src.components)
				if (!c.destroyed && c != st) { var n = (Component)Activator.CreateInstance(c.GetType(), true); Attach(g, n); map[c] = n; }
			foreach (Transform child in st)
			{
				Transform ct = CopyTree(child.gameObject, map).transform;
				ct.parentT = t;
				t.children.Add(ct);
			}
			return g;
		}

		static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }
		static readonly Type[] stops = { typeof(Transform), typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(Object), typeof(object) };

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			bool engine = IsEngine(src.GetType());
			if (src is Behaviour b) ((Behaviour)dst).enabledFlag = b.enabledFlag;
			for (Type t = src.GetType(); t != null && !stops.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All))
				{
					if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute)) && !engine) continue;
					if (!engine && (f.IsInitOnly || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					if (Clone(f.GetValue(src), engine, map, depth, out object v)) f.SetValue(dst, v);
				}
		}

		static bool Clone(object v, bool engine, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			// Value types are copied whole, including their private fields and structs without
			// [Serializable]; Unity's Instantiate copies only what its serializer keeps, which
			// leaves such structs out.
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (v is Object o) { if (map.TryGetValue(o, out Object c)) result = c; return true; }
			if (v is Delegate) return engine;
			Type type = v.GetType();
			if (depth > 8) return false;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) if (Clone(a.GetValue(i), engine, map, depth + 1, out object e)) na.SetValue(e, i);
				result = na;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(type);
				foreach (object x in (IList)v) nl.Add(Clone(x, engine, map, depth + 1, out object e) ? e : null);
				result = nl;
				return true;
			}
			if (type.Assembly == typeof(object).Assembly || !type.IsDefined(typeof(SerializableAttribute), false)) return engine;
			object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(v, copy, map, depth + 1);
			result = copy;
			return true;
		}
	}
}
