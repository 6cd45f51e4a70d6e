// Engine stand-in: UnityEngine.GameObject (components, activation driving Awake/OnEnable/OnDisable,
// lookups by name/tag, the live-object list of the loaded scenes and DontDestroyOnLoad).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		internal bool m_active = true;
		internal bool isAsset;      // a prefab/asset: not in a scene, gets no messages
		internal bool dontDestroy;  // survives scene loads (set on a root)
		internal string sceneName;
		Transform m_transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			tag = "Untagged";
			m_transform = new Transform();
			m_transform.m_go = this;
			this.components.Add(m_transform);
			isAsset = asset;
			if (!asset) Register();
		}

		internal void Register()
		{
			isAsset = false;
			if (!live.Contains(this)) live.Add(this);
			sceneName = SceneManagement.SceneManager.activeName;
			foreach (Transform c in transform.children) c.gameObject.Register();
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for
		/// others.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is stored here, and CompareTag and the tag lookups simply compare strings.
		/// Unity rejects a tag that is not defined in its tag list, by logging or throwing an
		/// error.
		/// </summary>
		public string tag { get; set; }
		public bool isStatic { get; set; }
		public SceneManagement.Scene scene { get { return new SceneManagement.Scene(dontDestroy ? "DontDestroyOnLoad" : sceneName); } }
		public bool CompareTag(string tag) { return this.tag == tag; }

		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy
		{
			get { return m_active && !destroyed && (m_transform.m_parent == null ? !isAsset : m_transform.m_parent.m_go.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_active == value || destroyed) return;
			bool was = activeInHierarchy;
			m_active = value;
			if (was && !activeInHierarchy) DeactivateTree();
			else if (!was && activeInHierarchy) ActivateTree();
		}

		// Awake/OnEnable for everything of this tree that is now active (each only once).
		internal void ActivateTree()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray())
			{
				if (!activeInHierarchy) return;
				c.BecameActive();
			}
			foreach (Transform ch in m_transform.children.ToArray())
				ch.m_go.ActivateTree();
		}

		internal void DeactivateTree()
		{
			foreach (Component c in components.ToArray()) c.BecameInactive();
			foreach (Transform ch in m_transform.children.ToArray())
				if (ch.m_go.m_active) ch.m_go.DeactivateTree();
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (activeInHierarchy) DeactivateTree();
			DestroyTree();
			m_transform.AttachTo(null);
		}

		void DestroyTree()
		{
			foreach (Component c in components.ToArray())
				if (!(c is Transform)) c.OnDestroyed();
			foreach (Transform ch in m_transform.children.ToArray()) ch.m_go.DestroyTree();
			foreach (Component c in components) c.destroyed = true;
			destroyed = true;
			live.Remove(this);
		}

		// --- components ---

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>
		/// DisallowMultipleComponent is not checked here, so a second component of such a type is
		/// added. Unity refuses it and logs an error.
		/// </summary>
		public Component AddComponent(Type componentType)
		{
			var before = components.ToArray();
			Component c = AttachNew(componentType);
			if (activeInHierarchy)
				foreach (Component n in components.ToArray())
					if (Array.IndexOf(before, n) < 0) n.BecameActive();
			return c;
		}

		// Creates the component without messages (used by AddComponent and Instantiate).
		internal Component AttachNew(Type type, bool withRequired = true)
		{
			if (type == typeof(Transform)) return m_transform;
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (m_transform.GetType() == type) return m_transform;
				var nt = (Transform)Activator.CreateInstance(type, true);
				nt.m_go = this;
				m_transform.ReplaceWith(nt);
				components[components.IndexOf(m_transform)] = nt;
				m_transform = nt;
				return nt;
			}
			if (withRequired)
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && GetComponent(req) == null) AttachNew(req);
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_go = this;
			components.Add(c);
			if (c is MonoBehaviour) EngineRunner.behaviours.Add((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			return null;
		}

		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return GetComponentsInChildren(type, includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(this, type, includeInactive, list);
			return list.ToArray();
		}

		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !go.m_active) return;
			list.AddRange(go.GetComponents(type));
			foreach (Transform ch in go.m_transform.children) Collect(ch.m_go, type, includeInactive, list);
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type) { return GetComponentsInParent(type, true).FirstOrDefault(); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray(); }

		public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			for (Transform t = m_transform; t != null; t = t.m_parent)
				if (includeInactive || t.m_go.activeInHierarchy) list.AddRange(t.m_go.GetComponents(type));
			return list.ToArray();
		}

		/// <summary>
		/// A method name that no script defines is skipped with no message, unlike Unity, whose
		/// default RequireReceiver option logs an error when nothing receives the call.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) Messages.Send(c, methodName, value == null && !Messages.Has(c, methodName, 1) ? new object[0] : new[] { value });
		}

		public void BroadcastMessage(string methodName, object value = null)
		{
			SendMessage(methodName, value);
			foreach (Transform ch in m_transform.children.ToArray()) ch.m_go.BroadcastMessage(methodName, value);
		}

		// --- lookups among active objects of the loaded scenes ---

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject go in live)
					if (go.m_transform.m_parent == null && go.name == parts[0] && go.activeInHierarchy)
					{
						Transform t = go.m_transform.Find(parts[1]);
						if (t != null && t.m_go.activeInHierarchy) return t.m_go;
					}
				return null;
			}
			return live.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return live.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return live.Where(go => go.tag == tag && go.activeInHierarchy).ToArray(); }
	}
}
