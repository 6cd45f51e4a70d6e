/*
 * Holds serializable tuning values for automatic quality lowering: a frame-rate floor, a delay
 * before lowering quality, and how starting up and manual quality changes are handled.
 */
using UnityEngine;

namespace net.evtanex.AutoQualityChooser {
	[System.Serializable]
	public class AutoQualityChooserSettings{
		public float minAcceptableFramerate = 20;
		public int timeBeforeQualityDowngrade = 5;
		public bool disableAfterManualQualityChange = true;
		public bool forceBestQualityOnStart = true;
	}

}
