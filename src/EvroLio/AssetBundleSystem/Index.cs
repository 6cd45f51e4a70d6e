/*
 * The bundle manifest handed to AssetBundles.InitBundle: each bundle's plain file name, its
 * content hash and the assets it contains.
 */
using System;
using System.Collections.Generic;

namespace EvroLio.AssetBundleSystem
{
	[Serializable]
	public class Index
	{
		[Serializable]
		public class AssetEntry
		{
			public string m_filename;
		}

		[Serializable]
		public class BundleEntry
		{
			public string m_filename;
			public string m_contentHash;
			public List<AssetEntry> m_assets = new List<AssetEntry>();
		}

		public List<BundleEntry> m_assetBundles = new List<BundleEntry>();
	}
}
