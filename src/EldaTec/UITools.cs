/*
 * uGUI and 3D counterpart of NGUITools.AddChild: instantiates a prefab under a parent with a reset
 * local transform and the parent's layer.
 */
using UnityEngine;

namespace EldaTec
{
	public static class UITools
	{
		public static GameObject AddChild(GameObject parent, GameObject prefab)
		{
			GameObject go = Object.Instantiate(prefab, parent.transform, false) as GameObject;
			Transform t = go.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
			return go;
		}
	}
}
