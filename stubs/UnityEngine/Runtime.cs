// Engine stand-in: the player loop. Time, yield instructions, Coroutine, and EngineRunner, the
// stand-in's own class (not a Unity name) by which a host program or a test drives the engine:
//   Reset()                                    clean state: objects dropped, no scene, Time at zero, hooks cleared;
//                                              then Resetting, by which plug-in stand-ins clear their statics
//   DataPath / PersistentDataPath              Application.dataPath / persistentDataPath (PlayerPrefs file lives there)
//   Step(dt)                                   advance time by dt and run one frame: Start of new behaviours,
//                                              FixedUpdate, Update, Invoke, coroutines, LateUpdate, end-of-frame
//                                              destroys, then a requested scene load
//   RunFrames(n, dt) / RunUntil(cond, maxFrames, dt)
//   SceneLoadHook                              creates a scene's root objects when SceneManager loads it
//   CreateObject(name, types)                  a root object as a scene has it (fields filled before Awake)
//   CreateScene(types per object, wire)        a scene's root objects, wired to each other and by wire, then activated
//   CreatePrefab(name, types)                  a prefab outside the scene, for Instantiate
//   FillInspectorFields(c, arrayLength)        blank placeholders for unset inspector fields
//   Placeholder(type, name, owner)             one blank object of an engine type
//   ResourceHook                               answers Resources.Load before the files do
//   ClipHook                                   the animation clips' events that an Animator's state change starts
//   SendTrigger(target, other, enter)          OnTriggerEnter/Exit on target's behaviours (Step raises them
//                                              itself for overlapping colliders)
//   SendToAll(message, args)                   e.g. OnApplicationPause/OnApplicationQuit to every active behaviour
//   OpenedURLs / QuitRequested                 what Application.OpenURL / Quit recorded
//   RequestsOut                                WWW's http requests not yet answered
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get { return time; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		internal float m_progress;
		public bool isDone { get { return m_done; } }
		public float progress { get { return m_done ? 1f : m_progress; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		public event Action<AsyncOperation> completed;
		internal void Finish() { m_done = true; m_progress = 1f; if (completed != null) completed(this); }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Coroutine parent;   // set when started by yielding an IEnumerator: stops with it
		internal bool done;
		internal bool failed;   // ended by an exception: as in Unity, a coroutine waiting on it never resumes
		object wait;
		float waitUntil = -1f;
		int readyFrame;

		internal void Stop()
		{
			done = true;
			foreach (Coroutine c in EngineRunner.routines) if (c.parent == this && !c.done) c.Stop();
		}

		internal bool Ready()
		{
			if (done || Time.frameCount < readyFrame) return false;
			if (waitUntil >= 0f && Time.time < waitUntil) return false;
			if (wait is Coroutine && ((Coroutine)wait).failed) { failed = done = true; return false; }
			if (wait is Coroutine) return ((Coroutine)wait).done;
			if (wait is CustomYieldInstruction) return !((CustomYieldInstruction)wait).keepWaiting;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			return true;
		}

		internal void Resume()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; failed = true; }
			if (!more || done) { done = true; return; }
			object y = routine.Current;
			wait = null;
			waitUntil = -1f;
			readyFrame = Time.frameCount + 1;
			if (y is WaitForSeconds) waitUntil = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine || y is CustomYieldInstruction || y is AsyncOperation) wait = y;
			else if (y is IEnumerator) wait = EngineRunner.StartRoutine(owner, (IEnumerator)y, this);
		}
	}

	public static class EngineRunner
	{
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();

		class InvokeCall { public MonoBehaviour owner; public string name; public float time, repeat; }

		/// <summary>The http requests of WWW still out. A frame loop that runs ahead of the clock keeps its frames to the
		/// clock while any is, so that the time the code waits for a reply is real time.</summary>
		public static int RequestsOut { get { return requestsOut; } }
		internal static int requestsOut;

		/// <summary>Application.dataPath: the folder standing for the package. Default: the folder of the loaded Game.dll, else of UnityEngine.dll (the build output).</summary>
		public static string DataPath { get { return m_dataPath ?? DefaultDataPath(); } set { m_dataPath = value; } }
		static string m_dataPath;

		/// <summary>Application.persistentDataPath (default: a folder under the temp folder). PlayerPrefs live here.</summary>
		public static string PersistentDataPath
		{
			get { return m_persistent; }
			set { m_persistent = value; PlayerPrefs.Reload(); }
		}
		static string m_persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "engine-standin-persistent");

		/// <summary>Called with the scene's name when SceneManager loads a scene, after the old scene's objects are gone; creates the new scene's root objects. sceneLoaded is raised after it.</summary>
		public static Action<string> SceneLoadHook { get; set; }

		/// <summary>Consulted first by Resources.Load(path, type); returning null falls through to the files and blank placeholders.</summary>
		public static Func<string, Type, Object> ResourceHook { get; set; }

		/// <summary>Consulted when an Animator's parameter takes a new value (value: the int or bool; a trigger: true) or a state
		/// is played (value null): the events of the clip that this starts, or null when it starts none with events. The Animator
		/// raises them over the frames that follow, after Update, on its GameObject's scripts, as the clips' events do.</summary>
		public static Func<Animator, string, object, AnimationEvent[]> ClipHook { get; set; }

		/// <summary>URLs passed to Application.OpenURL, in order.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		/// <summary>True once Application.Quit was called.</summary>
		public static bool QuitRequested { get; internal set; }

		static string DefaultDataPath()
		{
			Assembly a = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.GetName().Name == "Game") ?? typeof(EngineRunner).Assembly;
			return System.IO.Path.GetDirectoryName(new Uri(a.CodeBase).LocalPath);
		}

		/// <summary>Clean state for test isolation: all objects dropped without messages, no scene, Time at zero, no hook or handlers.</summary>
		public static void Reset()
		{
			foreach (GameObject go in GameObject.live.ToArray())
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			GameObject.live.Clear();
			behaviours.Clear();
			routines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			delayedDestroys.Clear();
			OpenedURLs.Clear();
			QuitRequested = false;
			SceneLoadHook = null;
			ResourceHook = null;
			ClipHook = null;
			Animator.playing.Clear();
			Triggers.pairs.Clear();
			SceneManager.ResetScenes();
			Application.ResetHandlers();
			Resources.ResetCache();
			PlayerPrefs.Reload();
			Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = Time.timeSinceLevelLoad = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			if (Resetting != null) Resetting();
		}

		/// <summary>Raised at the end of Reset: plug-in stand-ins put their own statics back to a new process's state.</summary>
		public static event Action Resetting;

		/// <summary>Advances time by dt seconds (scaled by Time.timeScale) and runs one frame.</summary>
		public static void Step(float dt)
		{
			Application.mainThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.unscaledTime += dt;
			Time.deltaTime = Mathf.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;

			for (int i = delayedDestroys.Count - 1; i >= 0; i--)
				if (delayedDestroys[i].Value <= Time.time)
				{
					Object.Destroy(delayedDestroys[i].Key);
					delayedDestroys.RemoveAt(i);
				}

			RunStarts();
			Broadcast("FixedUpdate");
			Triggers.Run();
			Broadcast("Update");
			RunInvokes();
			foreach (Animator a in Animator.playing.ToArray())
				if (!a.Advance(Time.deltaTime)) Animator.playing.Remove(a);
			foreach (Coroutine c in routines.ToArray())
				if (c.owner == null || c.owner.destroyed) c.done = true;
				else if (c.Ready()) c.Resume();
			routines.RemoveAll(c => c.done);
			Broadcast("LateUpdate");
			EndOfFrame();
		}

		/// <summary>Runs n frames of dt seconds each.</summary>
		public static void RunFrames(int n, float dt = 1f / 30f)
		{
			for (int i = 0; i < n; i++) Step(dt);
		}

		/// <summary>Runs frames of dt seconds until the condition holds (checked before each frame); false if maxFrames ran out.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames, float dt = 1f / 30f)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				Step(dt);
			}
			return condition();
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.started && b.enabledCalled && b.isActiveAndEnabled)
				{
					b.started = true;
					Messages.Send(b, "Start");
				}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.isActiveAndEnabled) Messages.Send(b, message);
		}

		static void EndOfFrame()
		{
			FlushDestroys();
			if (SceneManager.LoadPending()) FlushDestroys();
		}

		static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				o.DestroyNow();
			}
		}

		internal static void QueueDestroy(Object o) { destroyQueue.Add(o); }
		internal static void DelayedDestroy(Object o, float at) { delayedDestroys.Add(new KeyValuePair<Object, float>(o, at)); }

		// Loads a scene now: the old scene's objects (not DontDestroyOnLoad) are destroyed, the hook builds the new one.
		internal static void LoadSceneNow(string name)
		{
			FlushDestroys();
			foreach (GameObject go in GameObject.live.ToArray())
				if (go.transform.parent == null && !go.dontDestroy && !go.destroyed) go.DestroyNow();
			Time.timeSinceLevelLoad = 0f;
			SceneManager.activeName = name;
			if (SceneLoadHook != null) SceneLoadHook(name);
		}

		// --- coroutines and Invoke ---

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, Coroutine parent)
		{
			var c = new Coroutine { owner = owner, routine = routine, parent = parent };
			routines.Add(c);
			c.Resume();
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, object key)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.owner != owner || c.done) continue;
				if (key == null || c.routine == key || key is string && c.routine.GetType().Name.StartsWith("<" + key + ">")) c.Stop();
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float repeat)
		{
			invokes.Add(new InvokeCall { owner = owner, name = name, time = Time.time + delay, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string name) { invokes.RemoveAll(i => i.owner == owner && (name == null || i.name == name)); }
		internal static bool IsInvoking(MonoBehaviour owner, string name) { return invokes.Any(i => i.owner == owner && (name == null || i.name == name)); }

		static void RunInvokes()
		{
			foreach (InvokeCall i in invokes.ToArray())
			{
				if (i.time > Time.time || !invokes.Contains(i)) continue;
				if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
				if (i.owner == null) { invokes.Remove(i); continue; }
				if (Messages.Find(i.owner.GetType(), i.name, 0) == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
				else Messages.Send(i.owner, i.name);
			}
		}

		// --- scene wiring ---

		/// <summary>Creates a root GameObject carrying the given components as a scene would have it: components added while
		/// inactive, their unset inspector fields filled with placeholders, then activated (Awake, OnEnable; Start next frame).</summary>
		public static GameObject CreateObject(string name, params Type[] components)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			foreach (Type t in components) FillInspectorFields(go.AddComponent(t));
			go.SetActive(true);
			return go;
		}

		/// <summary>Creates a scene's root objects, one per entry of component types (named after its first type), all before
		/// any Awake: an unset inspector field of a project component type that one of these components has is wired to it, as
		/// the scene would have it, the others get placeholders, and so do the fields of the project components on those
		/// placeholders (the scene's child objects); wire then sets what the scene holds beyond that (links, children, start
		/// states); then the objects are activated in order, all of them findable from the first Awake on.</summary>
		public static GameObject[] CreateScene(Type[][] objects, Action<GameObject[]> wire = null)
		{
			var gos = objects.Select(ts => { var go = new GameObject(ts[0].Name, true); foreach (Type t in ts) go.AttachNew(t); return go; }).ToArray();
			var scene = gos.SelectMany(go => go.components).ToList();
			foreach (Component c in scene) FillInspectorFields(c, 3, scene);
			foreach (MonoBehaviour c in gos.SelectMany(go => go.GetComponentsInChildren<MonoBehaviour>(true)).Except(scene).ToList())
				if (c.GetType().Assembly != typeof(Object).Assembly) FillInspectorFields(c, 3, scene);
			if (wire != null) wire(gos);
			foreach (var go in gos) go.Register(); // all findable before the first Awake, as in a loaded scene
			foreach (var go in gos) go.ActivateTree();
			return gos;
		}

		/// <summary>Creates a prefab: a GameObject outside any scene (no messages, not found by Find) carrying the given
		/// components with their inspector fields filled; Object.Instantiate copies it into the scene.</summary>
		public static GameObject CreatePrefab(string name, params Type[] components)
		{
			var go = new GameObject(name, true);
			foreach (Type t in components) FillInspectorFields(go.AttachNew(t));
			return go;
		}

		/// <summary>Fills the component's unset inspector fields (public or [SerializeField] instance fields, not [HideInInspector])
		/// as a scene would have wired them: a null field of a UnityEngine.Object type gets a blank placeholder (for a GameObject or
		/// Component type a new child GameObject of c's object named after the field, carrying that component); a null or empty
		/// array of such a type gets arrayLength placeholders ("field0", "field1", ...). As Unity's serializer does, other null
		/// arrays become empty, null List&lt;T&gt; and [Serializable] class fields new instances, null strings "".</summary>
		public static void FillInspectorFields(Component c, int arrayLength = 3, IList<Component> scene = null)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(HideInInspector), true)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					object v = f.GetValue(c);
					Type ft = f.FieldType;
					if (typeof(Object).IsAssignableFrom(ft))
					{
						if ((Object)v == null) f.SetValue(c, (ft.Assembly == typeof(Object).Assembly ? null : scene?.FirstOrDefault(x => x != c && ft.IsInstanceOfType(x))) ?? Placeholder(ft, f.Name, c.gameObject));
					}
					else if (ft.IsArray && ft.GetArrayRank() == 1 && (v == null || ((Array)v).Length == 0))
					{
						Type et = ft.GetElementType();
						bool objects = typeof(Object).IsAssignableFrom(et);
						Array a = Array.CreateInstance(et, objects ? arrayLength : 0);
						for (int i = 0; i < a.Length; i++) a.SetValue(Placeholder(et, f.Name + i, c.gameObject), i);
						f.SetValue(c, a);
					}
					else if (v == null && ft == typeof(string)) f.SetValue(c, "");
					else if (v == null && ft.IsClass && !ft.IsAbstract && (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) || ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft) && !(ft.Namespace ?? "").StartsWith("System"))
						&& ft.GetConstructor(Type.EmptyTypes) != null)
						f.SetValue(c, Activator.CreateInstance(ft));
				}
		}

		/// <summary>A blank object of the given engine type: a GameObject (child of owner when given) named name, carrying the
		/// component type when it is a Component; otherwise a blank asset (Sprite, Texture2D, Material, AudioClip, ...).</summary>
		public static Object Placeholder(Type type, string name, GameObject owner)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var go = new GameObject(name, owner != null && owner.transform.root.gameObject.isAsset);
				if (owner != null) go.transform.SetParent(owner.transform, false);
				if (type == typeof(GameObject)) return go;
				if (type.IsAbstract) type = ConcreteType(type);
				return type == null ? null : go.GetComponent(type) ?? go.AddComponent(type);
			}
			if (type == typeof(Object) || type.IsAbstract) type = ConcreteType(type);
			if (type == null) return null;
			Object o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		static Type ConcreteType(Type t)
		{
			if (t == typeof(Object)) return typeof(GameObject);
			if (t == typeof(Component)) return typeof(Transform);
			return t.Assembly.GetTypes().Concat(typeof(Object).Assembly.GetTypes()).FirstOrDefault(x => !x.IsAbstract && t.IsAssignableFrom(x));
		}

		/// <summary>Sends OnTriggerEnter(other) (enter) or OnTriggerExit(other) to every MonoBehaviour of target, when target is active.</summary>
		public static void SendTrigger(GameObject target, Collider other, bool enter)
		{
			if (target == null || !target.activeInHierarchy) return;
			foreach (Component c in target.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Messages.Send(c, enter ? "OnTriggerEnter" : "OnTriggerExit", new object[] { other });
		}

		// Unity's trigger messages: a pair of active colliders, one of them a trigger and one with a Rigidbody or a
		// CharacterController, whose bounds begin to overlap gets OnTriggerEnter on both objects, OnTriggerExit when they part.
		static class Triggers
		{
			internal static readonly HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

			internal static void Run()
			{
				var all = GameObject.live.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();
				var now = new HashSet<(Collider, Collider)>();
				for (int i = 0; i < all.Count; i++)
					for (int j = i + 1; j < all.Count; j++)
					{
						Collider a = all[i], b = all[j];
						if ((a.isTrigger || b.isTrigger) && (Moves(a) || Moves(b)) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds)) now.Add((a, b));
					}
				var active = new HashSet<Collider>(all);
				foreach (var p in pairs.Where(p => !now.Contains(p) && active.Contains(p.Item1) && active.Contains(p.Item2)).ToList())
				{
					SendTrigger(p.Item1.gameObject, p.Item2, false);
					SendTrigger(p.Item2.gameObject, p.Item1, false);
				}
				foreach (var p in now.Where(p => !pairs.Contains(p)).ToList())
				{
					SendTrigger(p.Item1.gameObject, p.Item2, true);
					SendTrigger(p.Item2.gameObject, p.Item1, true);
				}
				pairs.Clear();
				pairs.UnionWith(now);
			}

			static bool Moves(Collider c) { return c is CharacterController || c.attachedRigidbody != null; }
		}

		/// <summary>Sends a message with no argument (e.g. "OnApplicationQuit") or one argument to every active MonoBehaviour.</summary>
		public static void SendToAll(string message, params object[] args)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.isActiveAndEnabled) Messages.Send(b, message, args);
		}
	}
}
