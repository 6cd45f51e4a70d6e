/*
 * Lowers the quality level one step whenever the measured frame rate has stayed below
 * settings.minAcceptableFramerate for settings.timeBeforeQualityDowngrade seconds.
 */
using UnityEngine;

namespace net.evtanex.AutoQualityChooser {
	public class AutoQualityChooser : MonoBehaviour {
		public AutoQualityChooserSettings settings = new AutoQualityChooserSettings();

		float timeBelow;

		void Update () {
			if (Singleton<net.evtanex.FPSCounter.FramerateCounter>.Instance.currentFrameRate >= settings.minAcceptableFramerate) {
				timeBelow = 0;
				return;
			}
			timeBelow += Time.unscaledDeltaTime;
			if (timeBelow >= settings.timeBeforeQualityDowngrade) {
				timeBelow = 0;
				QualitySettings.DecreaseLevel();
			}
		}
	}
}
