/*
 * Measures the frame rate: currentFrameRate is the average over the last sampleTime seconds.
 */
using UnityEngine;

namespace net.evtanex.FPSCounter {
	public class FramerateCounter : MonoBehaviour {
		public float sampleTime = 0.5f;
		public float currentFrameRate;

		int frames;
		float elapsed;

		void Update () {
			frames++;
			elapsed += Time.unscaledDeltaTime;
			if (elapsed >= sampleTime) {
				currentFrameRate = frames / elapsed;
				frames = 0;
				elapsed = 0;
			}
		}
	}
}
