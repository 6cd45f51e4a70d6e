// Engine stand-in: UnityEngine.Component, Behaviour and MonoBehaviour (Unity messages found by
// reflection and called in Unity's order; coroutines and Invoke are run by EngineRunner's frame loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_go;

		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go.transform; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }

		public bool CompareTag(string tag) { return m_go.CompareTag(tag); }
		public T GetComponent<T>() { return m_go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_go.GetComponent(type); }
		public Component GetComponent(string type) { return m_go.GetComponent(type); }
		public T[] GetComponents<T>() { return m_go.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return m_go.GetComponents(type); }
		public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_go.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return m_go.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_go.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_go.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return m_go.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type type) { return m_go.GetComponentInParent(type); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_go.GetComponentsInParent<T>(includeInactive); }
		/// <summary>
		/// Only the forms without a SendMessageOptions argument exist here. Unity also offers
		/// overloads that take one, to choose whether a missing receiver is reported.
		/// </summary>
		public void SendMessage(string methodName, object value = null) { m_go.SendMessage(methodName, value); }
		public void BroadcastMessage(string methodName, object value = null) { m_go.BroadcastMessage(methodName, value); }

		// lifecycle hooks, overridden by Behaviour/MonoBehaviour
		internal virtual void BecameActive() { }
		internal virtual void BecameInactive() { }
		internal virtual void OnDestroyed() { }

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (this is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
			BecameInactive();
			OnDestroyed();
			destroyed = true;
			m_go.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_go == null || !m_go.activeInHierarchy) return;
				if (value) BecameActive(); else BecameInactive();
			}
		}

		public bool isActiveAndEnabled { get { return m_enabled && !destroyed && m_go != null && m_go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enabledCalled, started;

		public bool useGUILayout { get; set; }

		internal override void BecameActive()
		{
			if (!m_go.activeInHierarchy || destroyed) return;
			if (!awoken)
			{
				awoken = true;
				Messages.Send(this, "Awake");
				if (destroyed || !m_go.activeInHierarchy) return;
			}
			if (enabled && !enabledCalled)
			{
				enabledCalled = true;
				Messages.Send(this, "OnEnable");
			}
		}

		internal override void BecameInactive()
		{
			if (!enabledCalled) return;
			enabledCalled = false;
			if (!m_go.activeInHierarchy || destroyed) EngineRunner.StopCoroutines(this, null);
			Messages.Send(this, "OnDisable");
		}

		internal override void OnDestroyed()
		{
			EngineRunner.StopCoroutines(this, null);
			EngineRunner.CancelInvokes(this, null);
			if (awoken) Messages.Send(this, "OnDestroy");
			EngineRunner.behaviours.Remove(this);
		}

		public static void print(object message) { Debug.Log(message); }

		// --- coroutines ---

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!m_go.activeInHierarchy || destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineRunner.StartRoutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
			return StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }));
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopCoroutine(IEnumerator routine) { EngineRunner.StopCoroutines(this, routine); }
		public void StopCoroutine(string methodName) { EngineRunner.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { EngineRunner.StopCoroutines(this, null); }

		// --- Invoke ---

		public void Invoke(string methodName, float time) { EngineRunner.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineRunner.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineRunner.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { EngineRunner.CancelInvokes(this, methodName); }
		public bool IsInvoking() { return EngineRunner.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return EngineRunner.IsInvoking(this, methodName); }
	}

	// Finds and calls a Unity message (private or public, declared on the script or its base classes).
	static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			MethodInfo found;
			if (cache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition) { found = m; break; }
			cache[key] = found;
			return found;
		}

		internal static bool Has(Object c, string name, int argc = 0) { return Find(c.GetType(), name, argc) != null; }

		// Calls the message if the script has it; an exception is logged as Unity does. Returns the result.
		internal static object Send(Object c, string name, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), name, args.Length);
			if (m == null) return null;
			try
			{
				object r = m.Invoke(c, args.Length == 0 ? null : args);
				if (r is IEnumerator && c is MonoBehaviour && ((MonoBehaviour)c).isActiveAndEnabled)
					return ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
				return r;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}
	}
}
