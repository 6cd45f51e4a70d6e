// Plug-in stand-in: HOTween (Holoville.HOTween): To, TweenParms (Prop, Ease, OnComplete), Tweener,
// EaseType. Init creates one hidden runner object ("HOTween", kept across scene loads) whose Update
// advances every live tween by Time.deltaTime, in the order the tweens were made: each named
// property or field of the target moves linearly from its value at To to the given end value, is
// set exactly to the end value when the duration is reached, and then OnComplete runs. A tween
// whose target (a UnityEngine.Object) is destroyed is dropped without completing.
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear
	}

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType easeType;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string p_propName, object p_endVal)
		{
			props.Add(new KeyValuePair<string, object>(p_propName, p_endVal));
			return this;
		}

		public TweenParms Ease(EaseType p_easeType)
		{
			easeType = p_easeType;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			onComplete = p_function;
			return this;
		}
	}

	public class Tweener
	{
		readonly object target;
		readonly float duration;
		readonly TweenParms parms;
		readonly object[] startValues;
		float elapsed;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
			startValues = parms.props.ConvertAll(p => GetValue(p.Key)).ToArray();
		}

		// Moves the tween on by dt; true once it has reached its end (or lost its target).
		internal bool Advance(float dt)
		{
			if (target is Object && (Object)target == null) return true;
			elapsed += dt;
			float f = duration > 0f ? elapsed / duration : 1f;
			for (int i = 0; i < startValues.Length; i++)
			{
				object end = parms.props[i].Value;
				SetValue(parms.props[i].Key, f >= 1f ? end : Lerp(startValues[i], end, f));
			}
			return f >= 1f;
		}

		internal void Complete()
		{
			if (parms.onComplete != null && !(target is Object && (Object)target == null)) parms.onComplete();
		}

		static object Lerp(object from, object to, float f)
		{
			if (from is Vector3) return Vector3.Lerp((Vector3)from, (Vector3)to, f);
			return Mathf.Lerp(System.Convert.ToSingle(from), System.Convert.ToSingle(to), f);
		}

		object GetValue(string name)
		{
			PropertyInfo p = target.GetType().GetProperty(name);
			return p != null ? p.GetValue(target, null) : target.GetType().GetField(name).GetValue(target);
		}

		void SetValue(string name, object value)
		{
			PropertyInfo p = target.GetType().GetProperty(name);
			if (p != null) p.SetValue(target, value, null);
			else target.GetType().GetField(name).SetValue(target, value);
		}
	}

	public class HOTween : MonoBehaviour
	{
		static HOTween runner;
		readonly List<Tweener> tweens = new List<Tweener>();

		public static void Init()
		{
			if (runner != null) return;
			GameObject go = new GameObject("HOTween");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<HOTween>();
		}

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			Init();
			Tweener tweener = new Tweener(p_target, p_duration, p_parms);
			runner.tweens.Add(tweener);
			return tweener;
		}

		void Update()
		{
			foreach (Tweener tweener in tweens.ToArray())
			{
				if (!tweener.Advance(Time.deltaTime)) continue;
				tweens.Remove(tweener);
				tweener.Complete();
			}
		}
	}
}
