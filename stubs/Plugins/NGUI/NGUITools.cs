// Plug-in stand-in: NGUI's NGUITools (only AddChild is called): copies a prefab under a parent with a
// reset local transform and the parent's layer, which is what the project's own EldaTec.UITools.AddChild
// does, so it hands on to that.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return EldaTec.UITools.AddChild(parent, prefab);
	}
}
