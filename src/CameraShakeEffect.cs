/*
 * Shakes the camera it sits on for shakeTime seconds around where the shake began, then puts it
 * back and calls OnShakeStopCallback. CameraFollow stands still meanwhile (GameMain.isCameraShake).
 */
using UnityEngine;

public class CameraShakeEffect : MonoBehaviour
{
	/// <summary>
	/// A plain field, not an event: GameMain tests it against null from outside.
	/// </summary>
	public CommonDelegate.DelegateVoid_Void OnShakeStopCallback;

	public float shakeTime = 0.3f;
	public float shakeAmount = 1f;

	private float timeLeft;
	private Vector3 originPos;

	public void StartShakeEffect()
	{
		if (this.timeLeft <= 0f)
		{
			this.originPos = base.transform.localPosition;
		}
		this.timeLeft = this.shakeTime;
	}

	private void Update()
	{
		if (this.timeLeft <= 0f)
		{
			return;
		}
		this.timeLeft -= Time.deltaTime;
		if (this.timeLeft > 0f)
		{
			base.transform.localPosition = this.originPos + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * this.shakeAmount;
			return;
		}
		base.transform.localPosition = this.originPos;
		if (this.OnShakeStopCallback != null)
		{
			this.OnShakeStopCallback();
		}
	}
}
