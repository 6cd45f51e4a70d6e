// Engine stand-in: assets (Texture, Texture2D, Sprite, Material, Shader, TextAsset, AudioClip,
// ScriptableObject), Resources.Load from {dataPath}/Resources/ and AssetBundle from plain listing files.
// A resource with no file is a blank placeholder of the asked type (a blank GameObject for prefabs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; } = 2;
		public int height { get; set; } = 2;
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		byte[] m_data;
		internal Texture2D() { }   // a blank asset (Placeholder)
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// Only keeps the bytes: the image is not decoded, width and height stay as they were,
		/// EncodeToPNG hands the same bytes back, and any non-null array succeeds. Unity decodes
		/// PNG or JPG, resizes the texture and returns false for data it cannot read.
		/// </summary>
		public bool LoadImage(byte[] data) { m_data = data; return data != null; }
		public byte[] EncodeToPNG() { return m_data ?? new byte[0]; }
		public void Apply() { }
		/// <summary>
		/// Pixels are not stored here: SetPixel is ignored and GetPixel always gives white, unlike
		/// Unity.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }
		public Color GetPixel(int x, int y) { return Color.white; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width, rect.height, 0f)); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" }; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Never null here, since any name gives a new Shader. Unity returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static void WarmupAllShaders() { }
		public static int PropertyToID(string name) { return name.GetHashCode(); }
	}

	public class Material : Object
	{
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; }
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		/// <summary>
		/// Values set through SetColor, SetFloat or SetTexture are not copied, unlike Unity's copy
		/// constructor, which takes all of the source's properties.
		/// </summary>
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
		internal Material() { }
		public void SetColor(string name, Color value) { props[name] = value; }
		public Color GetColor(string name) { object v; return props.TryGetValue(name, out v) ? (Color)v : Color.white; }
		public void SetFloat(string name, float value) { props[name] = value; }
		public float GetFloat(string name) { object v; return props.TryGetValue(name, out v) ? (float)v : 0f; }
		public void SetTexture(string name, Texture value) { props[name] = value; }
		/// <summary>
		/// True only for a name set through one of the Set methods. Unity asks the material's
		/// shader instead.
		/// </summary>
		public bool HasProperty(string name) { return props.ContainsKey(name); }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text
		{
			get
			{
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}
		public byte[] bytes { get { return m_bytes; } }
		public override string ToString() { return text; }
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
		public int samples { get; set; }
		public int channels { get; set; } = 1;
		public int frequency { get; set; } = 44100;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		public static ScriptableObject CreateInstance(Type type)
		{
			var o = (ScriptableObject)Activator.CreateInstance(type, true);
			o.name = "";
			Messages.Send(o, "Awake");
			Messages.Send(o, "OnEnable");
			return o;
		}
	}

	// Local file paths for the URLs of Unity's Android player (jar:file://{dataPath}!/assets/X -> {dataPath}/assets/X).
	static class Paths
	{
		internal static string Local(string url)
		{
			if (url.StartsWith("jar:file://", StringComparison.Ordinal))
			{
				int bang = url.IndexOf("!/", StringComparison.Ordinal);
				return Path.Combine(EngineRunner.DataPath, url.Substring(bang + 2));
			}
			if (url.StartsWith("file://", StringComparison.Ordinal)) return Uri.UnescapeDataString(url.Substring(7));
			return url;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };

		internal static void ResetCache() { cache.Clear(); }

		/// <summary>The scenes' components of type T, inactive ones too.</summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Component { return GameObject.live.SelectMany(go => go.components).OfType<T>().ToArray(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string key = path + "|" + type.FullName;
			Object o;
			if (cache.TryGetValue(key, out o) && o != null) return o;
			o = EngineRunner.ResourceHook != null ? EngineRunner.ResourceHook(path, type) : null;
			if (o == null) o = FromFile(path, type);
			if (o != null) cache[key] = o;
			return o;
		}

		static Object FromFile(string path, Type type)
		{
			string full = Path.Combine(Path.Combine(EngineRunner.DataPath, "Resources"), path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full), file = null;
			if (Directory.Exists(dir))
				file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)).FirstOrDefault();
			string name = Path.GetFileName(path);
			if (file != null && textExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()) && type.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset(File.ReadAllBytes(file)) { name = name };
			// Only a TextAsset request can give null here. Every other missing resource becomes a
			// blank, whereas Unity's Resources.Load returns null when nothing is at the path.
			if (type == typeof(TextAsset)) return null;
			return Blank(type == typeof(Object) ? typeof(GameObject) : type, name);
		}

		// A blank asset of the type: GameObjects (and components on one) are prefabs outside any scene.
		internal static Object Blank(Type type, string name)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = EngineRunner.CreatePrefab(name);
				return type == typeof(GameObject) ? (Object)go : go.GetComponent(type) ?? go.AttachNew(type);
			}
			return EngineRunner.Placeholder(type, name, null);
		}

		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
		public static void UnloadAsset(Object assetToUnload) { }
	}

	// A bundle file here is a plain text file listing its asset names, one a line; each asset is a blank
	// placeholder (a prefab GameObject, or by extension a Texture2D, Material, Shader or TextAsset).
	public class AssetBundle : Object
	{
		readonly List<string> names = new List<string>();
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static AssetBundle LoadFromFile(string path)
		{
			string file = Paths.Local(path);
			if (!File.Exists(file)) { Debug.LogError("Unable to open archive file: " + path); return null; }
			var b = new AssetBundle { name = Path.GetFileName(file) };
			foreach (string line in File.ReadAllLines(file))
				if (line.Trim().Length > 0) b.names.Add(line.Trim());
			return b;
		}

		public string[] GetAllAssetNames() { return names.ToArray(); }
		public bool Contains(string name) { return Find(name) != null; }

		string Find(string name)
		{
			return names.FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(Path.GetFileName(n), name, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(Path.GetFileNameWithoutExtension(n), name, StringComparison.OrdinalIgnoreCase));
		}

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

		public Object LoadAsset(string name, Type type)
		{
			string n = Find(name);
			if (n == null) return null;
			Object o;
			if (!loaded.TryGetValue(n, out o))
			{
				string ext = Path.GetExtension(n).ToLowerInvariant();
				Type t = type != typeof(Object) ? type : ext == ".png" || ext == ".jpg" ? typeof(Texture2D) : ext == ".mat" ? typeof(Material)
					: ext == ".shader" ? typeof(Shader) : ext == ".txt" || ext == ".json" || ext == ".bytes" ? typeof(TextAsset) : typeof(GameObject);
				loaded[n] = o = Resources.Blank(t, Path.GetFileNameWithoutExtension(n));
			}
			return o;
		}

		public Object[] LoadAllAssets() { return names.Select(n => LoadAsset(n)).ToArray(); }
		public void Unload(bool unloadAllLoadedObjects) { if (unloadAllLoadedObjects) loaded.Clear(); destroyed = true; }
	}
}
