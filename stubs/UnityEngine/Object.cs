// Engine stand-in: UnityEngine.Object (base of engine objects: names, Unity's fake null for
// destroyed objects, Instantiate as a deep copy, deferred Destroy, DontDestroyOnLoad, FindObjectOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_name;
		internal bool destroyed;
		internal bool destroyQueued;

		public string name
		{
			get { return this is Component ? ((Component)this).gameObject.m_ObjName : m_name; }
			set { if (this is Component) ((Component)this).gameObject.m_ObjName = value; else m_name = value; }
		}

		internal string m_ObjName { get { return m_name; } set { m_name = value; } }

		/// <summary>
		/// Uses the runtime's identity hash, which two live objects can share; Unity gives every
		/// loaded object its own distinct instance ID.
		/// </summary>
		public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && IsNull(this); }

		public override int GetHashCode() { return GetInstanceID(); }

		// --- Instantiate ---

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone(original, parent, instantiateInWorldSpace, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		// --- Destroy ---

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t > 0f) EngineRunner.DelayedDestroy(obj, Time.time + t);
			else if (!obj.destroyQueued) { obj.destroyQueued = true; EngineRunner.QueueDestroy(obj); }
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		/// <summary>
		/// allowDestroyingAssets is ignored here, so any object is destroyed at once; Unity logs an
		/// error and keeps an asset unless that flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (!IsNull(obj)) obj.DestroyNow(); }

		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			// A component counts through its object, and for a child object it is the root's whole
			// hierarchy that gets marked; Unity logs a warning when the object given is not a
			// root.
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		// --- Find ---

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in GameObject.live.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}
	}

	// Deep copy of a GameObject hierarchy (or of a plain asset) as Unity's Instantiate does: the serialized
	// fields (public or [SerializeField]) are copied; references into the copied hierarchy go to the copies.
	static class Cloner
	{
		static readonly object Skip = new object();

		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo == null)
			{
				Object copy = (Object)CopyObjectFields(original, new Dictionary<Object, Object>(), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(srcGo, map);
			root.name = srcGo.name + "(Clone)";
			foreach (var kv in map.ToArray())
				if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map, kv.Key.GetType().Assembly == typeof(Object).Assembly);
			Transform t = root.transform;
			if (!pos.HasValue && worldSpace) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
			t.Reparent(parent, worldSpace);
			if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
			if (parent == null || !parent.root.gameObject.isAsset) root.Register();
			root.ActivateTree();
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, true);
			go.isAsset = true;
			go.m_active = src.m_active;
			go.layer = src.layer;
			go.tag = src.tag;
			go.dontDestroy = false;
			map[src] = go;
			foreach (Component c in src.components)
			{
				if (c.destroyed) continue;
				Component nc = go.AttachNew(c.GetType(), false);
				if (c is Transform)
				{
					var st = (Transform)c;
					go.transform.localPosition = st.localPosition;
					go.transform.localRotation = st.localRotation;
					go.transform.localScale = st.localScale;
				}
				if (c is Behaviour) ((Behaviour)nc).enabled = ((Behaviour)c).enabled;
				map[c] = nc;
			}
			foreach (Transform ch in src.transform.children)
			{
				if (ch.destroyed) continue;
				GameObject cgo = CloneTree(ch.gameObject, map);
				cgo.transform.AttachTo(go.transform);
			}
			return go;
		}

		static bool IsCopiedField(FieldInfo f, bool engine)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
			Type d = f.DeclaringType;
			if (d == typeof(Object) || d == typeof(Component) || d == typeof(Behaviour) || d == typeof(MonoBehaviour) || d == typeof(Transform)) return false;
			if (engine) return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool engine)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsCopiedField(f, engine)) continue;
					object v = CopyValue(f.GetValue(src), map, engine);
					if (v != Skip) f.SetValue(dst, v);
				}
			}
		}

		static int depth;

		static object CopyObjectFields(object src, Dictionary<Object, Object> map, bool engine)
		{
			if (depth > 10) return Skip;   // Unity's serializer also stops at a nesting limit
			depth++;
			try { return CopyObjectFieldsNow(src, map, engine); }
			finally { depth--; }
		}

		static object CopyObjectFieldsNow(object src, Dictionary<Object, Object> map, bool engine)
		{
			object dst;
			try { dst = Activator.CreateInstance(src.GetType(), true); }
			catch (MissingMethodException) { dst = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(src.GetType()); }
			if (src is Object) ((Object)dst).m_ObjName = ((Object)src).m_ObjName;
			CopyFields(src, dst, map, engine || src.GetType().Assembly == typeof(Object).Assembly);
			return dst;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, bool engine)
		{
			if (v == null) return null;
			if (v is Object)
			{
				Object o;
				return map.TryGetValue((Object)v, out o) ? o : v;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Delegate) return Skip;
			if (t.IsArray)
			{
				var a = (Array)v;
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map, engine); na.SetValue(e == Skip ? null : e, i); }
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) { object c = CopyValue(e, map, engine); if (c != Skip) l.Add(c); }
				return l;
			}
			// Dictionaries are copied here, with the same keys and each value copied through
			// CopyValue; Unity's serializer does not serialize Dictionary fields, so Unity's clone
			// does not carry them over.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				var d = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v) d[e.Key] = CopyValue(e.Value, map, engine);
				return d;
			}
			if (t.Assembly == typeof(Object).Assembly || t.IsSerializable && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System")) return CopyObjectFields(v, map, engine);
			return engine ? v : Skip;
		}
	}
}
