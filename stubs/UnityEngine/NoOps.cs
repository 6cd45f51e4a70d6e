// Engine stand-in: rendering, cameras, animation, audio, particles, physics, screen/input/device and
// immediate-mode GUI as plain state holders or no-ops; an Animator raises the events of the clips that
// EngineRunner.ClipHook gives for its state changes. Camera.main is the first active enabled camera tagged
// "MainCamera" (else the first camera); Physics.Raycast tests the rays against collider bounds only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Renderer : Component
	{
		Material[] m_materials = { new Material() };
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Unity reports whether any camera renders the renderer; this stub only checks enabled and
		/// active.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// In Unity, reading material makes a per-renderer copy; this stub returns the very object
		/// that sharedMaterial gives.
		/// </summary>
		public Material material { get { return m_materials.Length > 0 ? m_materials[0] : null; } set { m_materials = new[] { value }; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return m_materials; } set { m_materials = value; } }
		public Material[] sharedMaterials { get { return m_materials; } set { m_materials = value; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; }
		/// <summary>
		/// A box at the transform position sized by lossyScale, not the mesh's world extents as in
		/// Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				Camera[] all = Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
				// Unity gives null when no enabled camera is tagged MainCamera; this stub falls
				// back to the first enabled camera.
				return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
			}
		}
		/// <summary>
		/// Disabled cameras are included here, unlike Unity, which lists only enabled ones.
		/// </summary>
		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }

		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public DepthTextureMode depthTextureMode { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		float Focal { get { return 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float nx, ny;
			if (orthographic) { nx = l.x / (orthographicSize * aspect); ny = l.y / orthographicSize; }
			else { float z = Mathf.Abs(l.z) < 1E-6f ? 1E-6f : l.z; nx = l.x * Focal / aspect / z; ny = l.y * Focal / z; }
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			float nx = s.x / Screen.width * 2f - 1f, ny = s.y / Screen.height * 2f - 1f;
			Vector3 l = orthographic ? new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, s.z)
				: new Vector3(nx * s.z * aspect / Focal, ny * s.z / Focal, s.z);
			return transform.position + transform.rotation * l;
		}

		public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 far = ScreenToWorldPoint(new Vector3(s.x, s.y, 1f));
			return orthographic ? new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0f)), transform.forward) : new Ray(transform.position, far - transform.position);
		}
	}

	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 w;
			bool ok = ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out w);
			localPoint = rect.InverseTransformPoint(w);
			return ok;
		}

		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			if (cam == null) { worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z); return true; }
			Ray ray = cam.ScreenPointToRay(screenPoint);
			float enter;
			if (new Plane(rect.rotation * Vector3.back, rect.position).Raycast(ray, out enter)) { worldPoint = ray.GetPoint(enter); return true; }
			worldPoint = Vector3.zero;
			return false;
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam = null)
		{
			Vector2 l;
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out l) && rect.rect.Contains(l);
		}
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Vector3 normal;
		public Color32 color;
		public Vector2 uv0, uv1;
		public Vector4 tangent;
		public static UIVertex simpleVert { get { return new UIVertex { color = new Color32(255, 255, 255, 255) }; } }
	}

	/// <summary>An event of an animation clip: at time seconds into the clip the Animator calls functionName on its GameObject's scripts.</summary>
	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public int intParameter { get; set; }
	}

	public class Animator : Behaviour
	{
		// Animators playing a clip with events still to raise, advanced by EngineRunner.Step after Update.
		internal static readonly List<Animator> playing = new List<Animator>();
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		AnimationEvent[] clipEvents;
		float clipTime;
		int nextEvent;
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public string lastPlayed { get; private set; }

		public void SetInteger(string name, int value) { Change(name, value); }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { Change(name, value); }
		public void SetTrigger(string name) { parameters[name] = true; StartClip(name, true); }
		public void ResetTrigger(string name) { parameters.Remove(name); }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void Play(string stateName) { lastPlayed = stateName; StartClip(stateName, null); }
		public void Play(string stateName, int layer) { Play(stateName); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }

		// A parameter that takes a new value moves the state machine to the state it leads to: that state's clip starts.
		void Change(string name, object value)
		{
			object old;
			if (parameters.TryGetValue(name, out old) && old.Equals(value)) return;
			parameters[name] = value;
			StartClip(name, value);
		}

		// Asks the clip table (EngineRunner.ClipHook) for the events of the clip that starts; a clip with events replaces the one playing.
		void StartClip(string name, object value)
		{
			AnimationEvent[] events = EngineRunner.ClipHook == null ? null : EngineRunner.ClipHook(this, name, value);
			if (events == null) return;
			clipEvents = events.OrderBy(e => e.time).ToArray();
			clipTime = 0f;
			nextEvent = 0;
			if (!playing.Contains(this)) playing.Add(this);
		}

		// Advances the clip by the frame's time and raises the events it passes; false once the clip has none left.
		internal bool Advance(float dt)
		{
			if (destroyed || clipEvents == null) return false;
			if (!isActiveAndEnabled) return true;
			AnimationEvent[] events = clipEvents;
			clipTime += dt * speed;
			while (clipEvents == events && nextEvent < events.Length && events[nextEvent].time <= clipTime)
			{
				AnimationEvent e = events[nextEvent++];
				foreach (Component c in gameObject.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed) Messages.Send(c, e.functionName, Messages.Has(c, e.functionName, 1) ? new object[] { e.intParameter } : new object[0]);
			}
			if (clipEvents == events && nextEvent >= events.Length) clipEvents = null;
			return clipEvents != null;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate { get; set; } = 10f;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;
		public bool loop { get; set; } = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void Clear() { }
		public void Simulate(float t) { }
	}

	// --- physics ---

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		/// <summary>
		/// Rotation is ignored, while Unity's bounds enclose the rotated box.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public override Bounds bounds { get { Vector3 s = transform.lossyScale; float r = radius * Mathf.Max(Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)), Mathf.Abs(s.z)); return new Bounds(transform.TransformPoint(center), Vector3.one * 2f * r); } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(new Vector3(radius * 2f, height, radius * 2f), transform.lossyScale)); } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float slopeLimit { get; set; } = 45f;
		public float stepOffset { get; set; } = 0.3f;
		/// <summary>
		/// Always true, and Move below never collides, unlike Unity, which reports contact with the
		/// ground.
		/// </summary>
		public bool isGrounded { get { return true; } }
		public Vector3 velocity { get; private set; }
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(new Vector3(radius * 2f, height, radius * 2f), transform.lossyScale)); } }

		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			return CollisionFlags.Below;
		}

		public bool SimpleMove(Vector3 speed)
		{
			// Unity's SimpleMove also applies gravity; this stub drops vertical motion entirely.
			Move(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime);
			velocity = new Vector3(speed.x, 0f, speed.z);
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		/// <summary>
		/// No simulation: velocity and gravity never move the body, and MovePosition teleports at
		/// once.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, -1); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance, -1); }
		public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Raycast(ray, out h, maxDistance, -1); }

		// Nearest active enabled non-trigger collider whose bounds the ray enters within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			bool hit = false;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				// Triggers are always skipped, while Unity hits them by default, and the overloads
				// pass -1, which includes layers Unity's default mask leaves out.
				if (!c.enabled || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d;
				if (Enter(ray, c.bounds, out d) && d <= best)
				{
					best = d;
					hit = true;
					// The reversed ray direction, not the surface normal Unity reports.
					hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
				}
			}
			return hit;
		}

		static bool Enter(Ray ray, Bounds b, out float dist)
		{
			// Because tmin starts at 0, a ray starting inside a box hits it at distance 0, whereas
			// Unity does not detect colliders containing the origin.
			float tmin = 0f, tmax = float.MaxValue;
			Vector3 o = ray.origin, d = ray.direction, mn = b.min, mx = b.max;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mns = { mn.x, mn.y, mn.z }, mxs = { mx.x, mx.y, mx.z };
			dist = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(ds[i]) < 1E-8f) { if (os[i] < mns[i] || os[i] > mxs[i]) return false; continue; }
				float t1 = (mns[i] - os[i]) / ds[i], t2 = (mxs[i] - os[i]) / ds[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tmin = Mathf.Max(tmin, t1);
				tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			dist = tmin;
			return true;
		}
	}

	// --- device, screen, input, quality ---

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 320f;
		public static int sleepTimeout { get; set; }
		public static bool fullScreen { get; set; } = true;
		/// <summary>
		/// The fullscreen argument is ignored.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Input
	{
		public static int touchCount { get { return 0; } }
		public static Vector3 mousePosition { get; set; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; set; } = "standin-device-0001";
		public static string deviceModel { get; set; } = "StandIn Phone";
		public static string deviceName { get; set; } = "standin";
		public static string operatingSystem { get; set; } = "Android OS 8.0.0 / API-26";
		public static int systemMemorySize { get; set; } = 4096;
		public static int graphicsMemorySize { get; set; } = 1024;
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string graphicsDeviceName { get; set; } = "StandIn GPU";
	}

	public static class QualitySettings
	{
		public static int currentLevel { get; set; } = 2;
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int GetQualityLevel() { return currentLevel; }
		public static void SetQualityLevel(int index) { currentLevel = index; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { currentLevel = index; }
		public static void IncreaseLevel() { if (currentLevel < 5) currentLevel++; }
		public static void DecreaseLevel() { if (currentLevel > 0) currentLevel--; }
		public static int vSyncCount { get; set; }
		public static int antiAliasing { get; set; }
	}

	public static class Handheld
	{
		/// <summary>
		/// Returns true without playing anything.
		/// </summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return true; }
		public static void Vibrate() { }
	}

	public static class Caching
	{
		public static bool ClearCache() { return true; }
	}

	// --- immediate-mode GUI and gizmos: no-ops (nothing is drawn or clicked) ---

	public class GUIStyle
	{
		public GUIStyle() { }
		/// <summary>
		/// Only fontSize is copied.
		/// </summary>
		public GUIStyle(GUIStyle other) { if (other != null) fontSize = other.fontSize; }
		public int fontSize { get; set; }
	}

	public sealed class GUILayoutOption { }

	public class GUISkin : ScriptableObject
	{
		public GUIStyle button { get; set; } = new GUIStyle();
		public GUIStyle label { get; set; } = new GUIStyle();
		public GUIStyle box { get; set; } = new GUIStyle();
		public GUIStyle textField { get; set; } = new GUIStyle();
	}

	public static class GUI
	{
		static GUISkin m_skin;
		public static GUISkin skin { get { return m_skin ?? (m_skin = new GUISkin()); } set { m_skin = value; } }
		public static Color color { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static void Label(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return false; }
		public static void Box(Rect position, string text) { }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Space(float pixels) { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
