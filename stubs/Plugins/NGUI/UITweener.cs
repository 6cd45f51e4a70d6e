// Plug-in stand-in: NGUI's UITweener and TweenAlpha. While enabled, a tweener's Update moves its
// factor by Time.deltaTime / duration toward the end of its direction, samples it, and disables
// itself at the end. TweenAlpha writes the lerped alpha to the UIWidget on its object.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mFactor;
	bool mForward = true;

	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor = Mathf.Clamp01(mFactor + (mForward ? step : -step));
		OnUpdate(mFactor);
		if (mFactor == (mForward ? 1f : 0f)) enabled = false;
	}

	public void ResetToBeginning()
	{
		mFactor = mForward ? 0f : 1f;
		OnUpdate(mFactor);
	}

	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = Mathf.Lerp(from, to, factor);
	}
}
