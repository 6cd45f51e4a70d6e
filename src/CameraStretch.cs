/*
 * Widens the camera's field of view up to 12 while stretching. RestoreCamera eases it back to the
 * value recorded in Awake, while StopStretch only halts widening.
 */
using UnityEngine;

public class CameraStretch : MonoBehaviour
{
	public void Awake()
	{
		this.fieldOfView = this.mainCamera.fieldOfView;
	}

	public void PlayStretch()
	{
		this.isStretching = true;
		this.isResetStreth = false;
	}

	public void StopStretch()
	{
		this.isStretching = false;
	}

	public void RestoreCamera()
	{
		this.isStretching = false;
		this.isResetStreth = true;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (this.isStretching)
		{
			if (this.mainCamera.fieldOfView >= 12f)
			{
				this.isStretching = false;
			}
			else
			{
				// Adds 4 degrees per second; from 8 it would reach 12 in 1 s.
				this.mainCamera.fieldOfView += Time.deltaTime * 2f * 2f;
			}
		}
		else if (this.isResetStreth)
		{
			// Shrinks at 3*speed per second, 15 by default, then snaps to the saved value.
			this.mainCamera.fieldOfView -= Time.deltaTime * 3f * this.speed;
			if (this.mainCamera.fieldOfView <= this.fieldOfView)
			{
				this.mainCamera.fieldOfView = this.fieldOfView;
				this.isResetStreth = false;
			}
		}
	}

	public Camera mainCamera;

	private bool isStretching;

	private float fieldOfView;

	private bool isResetStreth;

	public int speed = 5;
}
