/*
 * Loads prefabs and other assets by their Resources path.
 */
using UnityEngine;

namespace EvroLio
{
	public static class ResourceLoader
	{
		public static Object Load(string path)
		{
			return Resources.Load(path);
		}
	}
}
