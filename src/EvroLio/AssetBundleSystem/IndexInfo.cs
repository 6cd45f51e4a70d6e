/*
 * One asset source per list of mirror URLs, created by AssetBundles.DownloadAll. It answers for
 * the assets registered through AssetBundles.InitBundle, looked up by bare file name, and unloads
 * the ordinary (non-resident) bundles. No index is downloaded, so OnDownloadingFromSourceFailed
 * is only stored.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace EvroLio.AssetBundleSystem
{
	public class IndexInfo
	{
		/// <summary>
		/// Passed to OnDownloadingFromSourceFailed to decide what to do with a failed source.
		/// </summary>
		public class Resolver
		{
		}

		public static Action<Resolver> OnDownloadingFromSourceFailed;

		private static List<IndexInfo> s_instances = new List<IndexInfo>();

		public static IEnumerable<IndexInfo> Instances
		{
			get { return s_instances; }
		}

		private string[] _urls;

		public static IndexInfo GetInstance(string[] urls)
		{
			IndexInfo info = s_instances.Find(i => string.Join(";", i._urls) == string.Join(";", urls));
			if (info == null)
			{
				info = new IndexInfo { _urls = urls };
				s_instances.Add(info);
			}
			return info;
		}

		public bool Contains(string assetPath)
		{
			return AssetBundles.GetComplateBundleNameByFileName(Path.GetFileName(assetPath)) != string.Empty;
		}

		public UnityEngine.Object Load(string assetPath)
		{
			return AssetBundles.LoadFile(Path.GetFileName(assetPath));
		}

		public void UnloadAll(bool unloadAllLoadedObjects)
		{
			AssetBundles.UnLoadAllNoMemoryResident(unloadAllLoadedObjects);
		}
	}
}
