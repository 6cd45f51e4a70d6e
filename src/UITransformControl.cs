/*
 * Once at start, sets this object's local position by blending two preset positions according to
 * the screen aspect ratio.
 */
using UnityEngine;
using UnityEngine.Events;

public class UITransformControl : MonoBehaviour {
	private const float ratio4w3h = 4f / 3f;
	private const float ratio16w9h = 16f / 9f;
		
	public Vector3 perfectTransformWhen16w9h = new Vector3(0, 0, 0);
	public Vector3 perfectTransformWhen4w3h = new Vector3(0, 0, 0);
	
	private Vector3 _currentTransform;
	public Vector3 CurrentTransform
	{
		get { return  _currentTransform; }
	}
	
	
	// Use this for initialization
	void Start () 
	{
		float currentRatio = 1f * Screen.width / Screen.height;
		_currentTransform = default(Vector3);
		// x and y interpolate linearly: at 4:3 they equal the 4:3 preset and at 16:9 the 16:9
		// preset. A 16:10 screen sits 60% of the way between them, and ratios outside that range
		// extrapolate. z always takes the 16:9 preset.
		_currentTransform.x = perfectTransformWhen4w3h.x + (perfectTransformWhen16w9h.x - perfectTransformWhen4w3h.x) * (currentRatio - ratio4w3h) / (ratio16w9h - ratio4w3h);
		_currentTransform.y = perfectTransformWhen4w3h.y + (perfectTransformWhen16w9h.y - perfectTransformWhen4w3h.y) * (currentRatio - ratio4w3h) / (ratio16w9h - ratio4w3h);
		_currentTransform.z = perfectTransformWhen16w9h.z;
		transform.localPosition = new Vector3(_currentTransform.x, _currentTransform.y, _currentTransform.z);
	}
	
	void Update () 
	{
		
	}
}
