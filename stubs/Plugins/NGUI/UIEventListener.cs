// Plug-in stand-in: NGUI's UIEventListener and UICamera. There is no NGUI event system: a click
// is the "OnClick" message sent to the object (go.SendMessage("OnClick")), which the listener
// passes to its onClick delegate as NGUI does.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public class UICamera : MonoBehaviour
{
	// The camera of the event being handled; unset here, as no event system sends events.
	public static Camera currentCamera;
}
