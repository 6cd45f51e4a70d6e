/*
 * Declares an abstract MonoBehaviour base whose subclasses must implement Elect.
 */
using UnityEngine;


namespace net.evtanex.Singleton {
	public abstract class SingletonBase : MonoBehaviour {
		public abstract void Elect ();
	}
}
