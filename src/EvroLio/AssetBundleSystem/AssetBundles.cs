/*
 * Maps each asset's bare file name to the bundle that contains it, and each bundle to its content
 * hash. Both maps are filled from an Index passed to InitBundle, and bundles are then loaded from
 * disk by their hash-suffixed name when needed. Loaded bundles are cached in two dictionaries: one
 * for bundles whose name prefix is in the resident list, and one for the rest, so the unload
 * methods can release each group separately. InitBundle must run before LoadFile or
 * GetComplateBundleNameByFileName, since both resolve names only through the maps it fills. The
 * second half forwards existence checks, language-aware loads and unloads to every IndexInfo
 * instance, separately from the maps above.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
namespace EvroLio.AssetBundleSystem
{
    public static class AssetBundles
    {

        /// <summary>
        /// Bundle name prefixes, meaning the text before the first underscore, whose loaded bundles
        /// go to the resident cache instead of the ordinary one.
        /// </summary>
        static List<string> _memory_resident_bundle_name;
        /// <summary>
        /// Keyed by an asset's file name without its directory, valued by the plain bundle file
        /// name from the index; when two assets share a file name the first bundle listed keeps the
        /// entry.
        /// </summary>
        static Dictionary<string, string> _bundle_file; 
        /// <summary>
        /// Plain bundle file name to the content hash used to build its complete on-disk name.
        /// </summary>
        static Dictionary<string, string> _bundle_hash;
        static Dictionary<string, AssetBundle> _aready_load_bundle;//加载后不常驻内存的
        static Dictionary<string, AssetBundle> _aready_load_memory_resident;//加载后常驻内存的
        static string _bundle_path;
        static string _bundle_suffix;
        #region 公共管理（初始化上层读取的Index）

        static AssetBundles()
        {
            // Only "shaders" is resident here, matching the default name LoadShader loads.
            _memory_resident_bundle_name = new List<string>()
            {
                "shaders",
            };

            _bundle_file = new Dictionary<string, string>();
            _bundle_hash = new Dictionary<string, string>();
            _aready_load_bundle = new Dictionary<string, AssetBundle>();
            _aready_load_memory_resident = new Dictionary<string, AssetBundle>();
            _bundle_path = Application.streamingAssetsPath + "/AssetBundles";
            _bundle_suffix = ".assetbundle";
            
        }
        /// <summary>
        /// For every bundle in the index, records its hash and registers each of its assets under
        /// the bare file name. Duplicates are logged and the earlier entry is kept, so calling this
        /// twice with the same index only produces errors.
        /// </summary>
        public static void InitBundle(Index index)
        {
            for (int i = 0; i < index.m_assetBundles.Count; i++)
            {
                string file_hash = string.Empty;
                if (!_bundle_hash.TryGetValue(index.m_assetBundles[i].m_filename, out file_hash))
                {
                    _bundle_hash.Add(index.m_assetBundles[i].m_filename, index.m_assetBundles[i].m_contentHash);
                }
                else
                {
                    Debug.LogError("bundle 有重复的或者没有卸载:" + index.m_assetBundles[i].m_filename);
                }

                for (int j = 0; j < index.m_assetBundles[i].m_assets.Count; j++)
                {
                    string file_name = string.Empty;
                    // The directory is stripped, so "ui/a.png" and "fx/a.png" both become "a.png"
                    // and the second is reported as a duplicate.
                    string file_key = Path.GetFileName(index.m_assetBundles[i].m_assets[j].m_filename);
                    if (!_bundle_file.TryGetValue(file_key, out file_name))
                    {
                        _bundle_file.Add(file_key, index.m_assetBundles[i].m_filename);
                    }
                    else
                    {
                        Debug.LogError("bundle 中有重复的文件或者文件名相同,重复的文件是：" + index.m_assetBundles[i].m_assets[j].m_filename + "; 重复的文件对应的bundle名为:" + index.m_assetBundles[i].m_filename);
                    }

                }
            }

            // Runs after the hashes are recorded because LoadShader builds the shader bundle's
            // complete name from _bundle_hash.
            LoadAllMemoryResident();
        }

        /// <summary>
        /// 根据file_name加载对应的文件
        /// </summary>
        /// <param name="file_name"></param>
        /// <returns></returns>
        public static UnityEngine.Object LoadFile(string file_name)
        {
            // Stays null when the file name is not registered, its bundle has no hash, the bundle
            // fails to load, or LoadAsset throws; callers pass the bare file name as stored by
            // InitBundle.
            UnityEngine.Object obj = null;
            string bundle_name = string.Empty;
            if (_bundle_file.TryGetValue(file_name,out bundle_name))
            {
                string bundle_file_name = GetBundleCompleteName(bundle_name);
                if (!string.IsNullOrEmpty(bundle_file_name))
                {
                    AssetBundle bundle = LoadBundle(bundle_file_name);
                    if (bundle != null)
                    {
                        try
                        {
                            // The same bare file name used as the map key is the asset name asked
                            // of the bundle.
                            obj = bundle.LoadAsset(file_name);
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("[AssetBundles] bundle中没有文件："+ file_name+" 错误信息："+ e.Message);
                        }
                    }
                }
            }

            return obj;
        }
        /// <summary>
        /// 卸载Bundle （仅限于es2中的卸载，并不建议直接卸载，常驻内存的资源不应该卸载）
        /// </summary>
        /// <param name="bundleName"></param>
        public static void UnLoadBundle(string bundleName,bool isComplete=false)
        {
            // bundleName must be the complete hash-suffixed name, since that is the key both
            // caches use. The ordinary cache is checked first and the method returns after
            // unloading from it; isComplete goes to AssetBundle.Unload, where true also destroys
            // objects already loaded from the bundle.
            AssetBundle bundle = null;
            if (!_aready_load_bundle.TryGetValue(bundleName,out bundle))
            {
                bundle = null;
            }
            else
            {
                if(bundle!=null)
                {
                    bundle.Unload(isComplete);
                	_aready_load_bundle.Remove(bundleName);
                	return;
                }
            }


            // Reached only when the name was not unloaded from the ordinary cache above.
            if (bundle == null && !_aready_load_memory_resident.TryGetValue(bundleName, out bundle))
            {
                bundle = null;
            }
            else
            {
                bundle.Unload(isComplete);
                _aready_load_memory_resident.Remove(bundleName);
            }
        }

        /// <summary>
        /// 卸载所有不常驻内存的 （卸载所有非registerMemoryResident的bundles）
        /// </summary>
        /// <param name="isComplete"></param>
        public static void UnLoadAllNoMemoryResident(bool isComplete = false)
        {
            // Values are copied to a list first, then each bundle is unloaded and the dictionary
            // is cleared in one step.
            List<AssetBundle> bundles = new List<AssetBundle>();
            foreach (KeyValuePair<string,AssetBundle> e in _aready_load_bundle)
            {
                bundles.Add(e.Value);
            }
            for (int i = bundles.Count-1; i >=0 ; i--)
            {
                bundles[i].Unload(isComplete);
                bundles.RemoveAt(i);
            }
            _aready_load_bundle.Clear();
            bundles.Clear();
        }
        /// <summary>
        /// 卸载所有常驻内存的（常驻 卸载的时候一定小心）
        /// </summary>
        /// <param name="isComplete"></param>
        public static void UnLoadAllResidentBundle(bool isComplete = false)
        {
            List<AssetBundle> bundles = new List<AssetBundle>();
            foreach (KeyValuePair<string, AssetBundle> e in _aready_load_memory_resident)
            {
                bundles.Add(e.Value);
            }
            for (int i = bundles.Count - 1; i >= 0; i--)
            {
                bundles[i].Unload(isComplete);
                bundles.RemoveAt(i);
            }
            _aready_load_memory_resident.Clear();
            bundles.Clear();
        }
        /// <summary>
        /// 卸载所有bundle （慎用）
        /// </summary>
        /// <param name="isComplete"></param>
        public static void UnLoadAllBundle(bool isComplete = false)
        {
            // Ordinary bundles are released before resident ones, so the shader bundle goes last.
            UnLoadAllNoMemoryResident(isComplete);
            UnLoadAllResidentBundle(isComplete);
        }
        /// <summary>
        /// 根据文件名获取完整的Bundle名称,
        /// 如果某个文件中有多个object只填其中一个名称就可以了
        /// </summary>
        /// <param name="file_name"></param>
        /// <returns></returns>
        public static string GetComplateBundleNameByFileName(string file_name)
        {
            // Returns an empty string when the file name is unknown or its bundle has no recorded
            // hash; e.g. "a.png" in bundle "ui" with hash "9f" gives "ui_9f.assetbundle".
            string bundleName = string.Empty;
            string complete_name = string.Empty;
            if (_bundle_file.TryGetValue(file_name, out bundleName)) {
                complete_name = GetBundleCompleteName(bundleName);
            }
            return complete_name;
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// 加载所有 常驻内存的AssetBundle 
        /// </summary>
        private static void LoadAllMemoryResident()
        {
            // The shader bundle is the only resident bundle loaded here.
            LoadShader();//加载shader
        }


        /// <summary>
        /// 手动加载shader
        /// </summary>
        /// <param name="bundleName"></param>
        private static void LoadShader(string bundleName = "shaders")
        {
            // Empty when InitBundle saw no bundle named "shaders", in which case nothing is
            // loaded.
            string bundle_file = GetBundleCompleteName(bundleName);
            if (!string.IsNullOrEmpty(bundle_file))
            {
                AssetBundle tmp_aready_bundle = null;
                // If either cache already holds it, it was loaded before, so the asset load and
                // warmup below run once per load of the bundle.
                if (_aready_load_memory_resident.TryGetValue(bundle_file, out tmp_aready_bundle)
                    || _aready_load_bundle.TryGetValue(bundle_file, out tmp_aready_bundle))
                    return;
                tmp_aready_bundle = LoadBundle(bundle_file);
                if (tmp_aready_bundle != null)
                {
                    // LoadBundle has already put it in the resident cache because its name starts
                    // with "shaders_"; indexer assignment stores the same value again without
                    // throwing on the existing key.
                    _aready_load_memory_resident[bundle_file] = tmp_aready_bundle;
                    tmp_aready_bundle.LoadAllAssets();//必须要调用这个方法 才能保证shader在内存常驻
                    Shader.WarmupAllShaders();
                }
            }

        }

        /// <summary>
        /// 根据bundle名称获取完整的Bundle名称（工程中使用的都是这个名称）
        /// </summary>
        /// <param name="bundleName"></param>
        /// <returns></returns>
        private static string GetBundleCompleteName(string bundleName)
        {
            string hash = string.Empty;
            if (_bundle_hash.TryGetValue(bundleName, out hash))
            {
                // E.g. "shaders" with hash "ab12" gives "shaders_ab12.assetbundle"; unknown names
                // fall through to an empty string.
                string new_name = bundleName + "_" + hash + _bundle_suffix;
                return new_name;
            }
            return string.Empty;
        }

        /// <summary>
        /// 加载AssetBundle文件。
        /// </summary>
        /// <param name="bundleName"></param>
        private static AssetBundle LoadBundle(string bundleName)
        {
            // Returns a cached bundle from either dictionary before touching disk, so each
            // complete name is read from file at most once while it stays cached. The name is
            // passed to AssetBundle.LoadFromFile under _bundle_path, and null is returned when loading
            // fails.
            AssetBundle tmp_bundle = null;
            AssetBundle tmp_aready = null;
            if (!_aready_load_bundle.TryGetValue(bundleName, out tmp_aready))
            {
                tmp_bundle = null;
            }
            else
            {
                return tmp_aready;
            }
       
            if (tmp_bundle == null && !_aready_load_memory_resident.TryGetValue(bundleName, out tmp_aready))
            {
                tmp_bundle = null;
            }
            else
            {
                return tmp_aready;
            }

            if (tmp_bundle == null)
            {
                try
                {
                    tmp_bundle = AssetBundle.LoadFromFile(_bundle_path + "/" + bundleName);
                }
                catch (Exception e)
                {
                    Debug.LogError("[AssetBundles] 加载Bundle " + bundleName + " 出错,错误信息是:" + e.Message);
                }
            }

            if (tmp_bundle != null)
            {
                // Picks the cache by the text before the first underscore:
                // "shaders_ab12.assetbundle" yields "shaders" and goes to the resident cache,
                // "ui_ab12.assetbundle" goes to the ordinary one, and a name with no underscore is
                // always ordinary.
                string[] tmep_bundle_name = bundleName.Split('_');
                if (tmep_bundle_name.Length >= 2)
                {
                    if (_memory_resident_bundle_name.Contains(tmep_bundle_name[0]))
                    {
                        _aready_load_memory_resident.Add(bundleName, tmp_bundle);
                    }
                    else
                    {
                        _aready_load_bundle.Add(bundleName, tmp_bundle);
                    }
                }
                else
                {
                    _aready_load_bundle.Add(bundleName, tmp_bundle);
                }
            }

            return tmp_bundle;
        }


        #endregion

        /// <summary>
        /// Write-only: the callback is handed straight to IndexInfo.OnDownloadingFromSourceFailed,
        /// and there is no getter.
        /// </summary>
        public static Action<IndexInfo.Resolver> OnDownloadingFromSourceFailed
        {
            set { IndexInfo.OnDownloadingFromSourceFailed = value; }
        }
        /// <summary>
        /// 初始化IndexInfo，并下载assetIndex文件
        /// </summary>
        public static IndexInfo DownloadAll(params string[] urls)
        {
            IndexInfo index = IndexInfo.GetInstance(urls);
            return index;
        }
        /// <summary>
        /// 是否存在文件
        /// </summary>
        /// <param name="assetPath"></param>
        /// <returns></returns>
        public static bool Contains(string assetPath)
        {
            // Becomes true at the first IndexInfo instance that reports the path; stays false when
            // none does or there are no instances.
            bool result = false;
            foreach (var index in IndexInfo.Instances)
            {
                result = index.Contains(assetPath);
                if (result)
                {
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// 加载文件
        /// </summary>
        /// <param name="assetPath"></param>
        /// <returns></returns>
        public static UnityEngine.Object Load(string assetPath,string language = "" )
        {
            UnityEngine.Object asset = null;
            // Only "zh-Hant" and codes starting with "en" change the path. The code is inserted
            // before the first dot, so "ui/icon.png" with "en-US" becomes "ui/iconen-US.png" and
            // "a.b.png" with "en" becomes "aen.b.png"; null, empty or other languages leave it
            // unchanged.
            if(assetPath != null && language != null && language != string.Empty)
            {
                if (language == "zh-Hant" || language.StartsWith("en"))
                {
                    int count = assetPath.IndexOf(".");
                    if (count > -1)
                    {
                        assetPath = assetPath.Substring(0, count) + language + assetPath.Substring(count);
                    }
                }
            }

            // asset is still null here, so the search always runs; instances are tried in order,
            // the first non-null result is kept, and the warning shows the possibly rewritten
            // path.
            if (asset == null)
            {
                foreach (var index in IndexInfo.Instances)
                {
                    asset = index.Load(assetPath);
                    if (asset != null)
                    {
                        break;
                    }
                }
            }
            if (asset == null)
            {
                Debug.LogWarning(string.Format("[AssetBundles] Load - asset \"{0}\" was not found", assetPath));
            }
            return asset;
        }
        /// <summary>
        /// 卸载所有加载的bundle
        /// </summary>
        /// <param name="unloadAllLoadedObjects"></param>
        public static void UnloadAll(bool unloadAllLoadedObjects)
        {
            // Forwards to each IndexInfo instance; the two caches in this class are not touched
            // here and are released only through the UnLoad methods.
            foreach (var index in IndexInfo.Instances)
            {
                index.UnloadAll(unloadAllLoadedObjects);
            }
        }

    }

}
