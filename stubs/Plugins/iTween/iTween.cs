// Plug-in stand-in: iTween (ValueTo, Stop, EaseType). ValueTo adds an iTween component of type
// "value" to the target object; its Update moves the value linearly from "from" to "to" over
// "time" seconds (default 1) by Time.deltaTime, sends "onupdate" with the value to the object's
// scripts by name (SendMessage, as iTween does), at the end sends "oncomplete" and removes itself.
// Every easetype runs linearly. Stop(go, type) removes the object's tweens of that type at once.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear
	}

	public string type;

	float from, to, time = 1f, elapsed;
	string onupdate, oncomplete;

	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.type = "value";
		tween.from = Convert.ToSingle(args["from"]);
		tween.to = Convert.ToSingle(args["to"]);
		if (args.Contains("time")) tween.time = Convert.ToSingle(args["time"]);
		tween.onupdate = args["onupdate"] as string;
		tween.oncomplete = args["oncomplete"] as string;
	}

	public static void Stop(GameObject target, string type)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (tween.type == type) tween.Remove();
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float value = elapsed >= time ? to : Mathf.Lerp(from, to, elapsed / time);
		if (onupdate != null) gameObject.SendMessage(onupdate, value);
		if (elapsed < time) return;
		Remove();
		if (oncomplete != null) gameObject.SendMessage(oncomplete);
	}

	void Remove()
	{
		enabled = false;
		Destroy(this);
	}
}
