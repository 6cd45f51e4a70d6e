/*
 * Scales this object, and the start size of its child particle systems, by a factor blended from
 * the screen aspect ratio, once on first enable.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class UIScalerControl : MonoBehaviour 
{
	private const float ratio4w3h = 4f / 3f;
	private const float ratio16w9h = 16f / 9f;

    public float perfectScaleWhen4w3h = 0.75f;

	private float _currentScale;
	public float CurrentScale
	{
		get { return _currentScale; }
	}

    private Dictionary<ParticleSystem, float> psScaleMapping = new Dictionary<ParticleSystem, float>();

	void OnEnable()
    {
		// Zero marks the first enable; later enables keep the stored scale.
		if( _currentScale == 0 )
		{
			float currentRatio = 1f * Screen.width / Screen.height;
		
            // This is linear in aspect ratio: 4:3 gives perfectScaleWhen4w3h and 16:9 gives 1.
            // With the default 0.75 and a 16:10 screen (1.6), the blend is (1.6-1.333)/0.444 =
            // 0.6, so the scale is 0.75+0.25*0.6 = 0.9.
            _currentScale = perfectScaleWhen4w3h + (1f - perfectScaleWhen4w3h) * (currentRatio - ratio4w3h) / (ratio16w9h - ratio4w3h);
			transform.localScale = new Vector3(_currentScale, _currentScale, _currentScale);

            ApplyScale(gameObject);
		}
	}

    public void ApplyScale(GameObject go)
    {
        ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>(true);
        foreach( ParticleSystem ps in pss )
        {
            float startSize = 0;
            // The first scaled size is cached per system, so repeat calls reapply it instead of
            // compounding the scale.
            if( psScaleMapping.ContainsKey(ps) )
            {
                startSize = psScaleMapping[ps];
            }
            else
            {
                startSize = _currentScale * ps.startSize;
                psScaleMapping.Add(ps, startSize);
            }
            
            ps.startSize = startSize;
        }
    }
}
