/*
 * Raises a particle system's emission from zero, step by step, while the measured frame rate stays
 * near the quality chooser's minimum acceptable rate.
 */
using UnityEngine;

public class ParticleAmountIncreaser : MonoBehaviour {
	
	ParticleSystem particles;
	void Start () {
		particles = GetComponent<ParticleSystem>();
		particles.emissionRate = 0;
	}

	void Update () {
		// With the default floor of 20, the threshold is 18 fps. Each qualifying frame adds 10 per
		// second of frame time, and the rate is never lowered here.
		if(Singleton<net.evtanex.FPSCounter.FramerateCounter>.Instance.currentFrameRate >= 0.9* Singleton<net.evtanex.AutoQualityChooser.AutoQualityChooser>.Instance.settings.minAcceptableFramerate){
			particles.emissionRate += Time.deltaTime*10;
		}
	}

}
