// Engine stand-in: UnityEngine.SceneManagement (SceneManager.LoadScene/LoadSceneAsync, Scene, sceneLoaded).
// A load happens at the end of the frame as in Unity: the old scene's objects (not DontDestroyOnLoad) are
// destroyed, EngineRunner.SceneLoadHook creates the new scene's root objects, then sceneLoaded is raised.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		readonly string m_name;
		internal Scene(string name) { m_name = name; }
		public string name { get { return m_name; } }
		public bool isLoaded { get { return m_name != null; } }
		public bool IsValid() { return m_name != null; }
		public int buildIndex { get { return -1; } }
		public static bool operator ==(Scene a, Scene b) { return a.m_name == b.m_name; }
		public static bool operator !=(Scene a, Scene b) { return a.m_name != b.m_name; }
		public override bool Equals(object o) { return o is Scene && this == (Scene)o; }
		public override int GetHashCode() { return m_name == null ? 0 : m_name.GetHashCode(); }
	}

	public static class SceneManager
	{
		internal static string activeName = "";
		static string pending;
		static AsyncOperation pendingOp;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return new Scene(activeName); }
		public static int sceneCount { get { return 1; } }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { pending = sceneName; pendingOp = null; }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			pending = sceneName;
			pendingOp = new AsyncOperation();
			pendingOp.m_progress = 0.9f;
			return pendingOp;
		}

		// End of frame: performs a requested load (an async one once allowSceneActivation is true).
		internal static bool LoadPending()
		{
			if (pending == null || pendingOp != null && !pendingOp.allowSceneActivation) return false;
			string name = pending;
			AsyncOperation op = pendingOp;
			pending = null;
			pendingOp = null;
			EngineRunner.LoadSceneNow(name);
			if (sceneLoaded != null) sceneLoaded(GetActiveScene(), LoadSceneMode.Single);
			if (op != null) op.Finish();
			return true;
		}

		internal static void ResetScenes()
		{
			activeName = "";
			pending = null;
			pendingOp = null;
			sceneLoaded = null;
		}
	}
}
