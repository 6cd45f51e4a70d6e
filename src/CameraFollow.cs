/*
 * Keeps the camera at a fixed offset from a target, snapping on the first frame and easing after;
 * it stands still while a camera shake runs.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	private void Awake()
	{
		this.mRoot = base.transform;
	}

	public void InitCamera(Transform _target)
	{
		this.target = _target;
		base.transform.position = this.target.position + this.offset;
		this.isInit = true;
	}

	private void Update()
	{
		if (this.target == null || GameMain.Instance.isCameraShake)
		{
			return;
		}
		if (this.isInit)
		{
			this.isInit = false;
			this.mRoot.position = this.target.position + this.offset;
		}
		else
		{
			// Covers deltaTime*5 of the remaining gap each frame, about 8% per frame at 60 fps.
			this.mRoot.position = Vector3.Lerp(this.mRoot.position, this.target.position + this.offset, Time.deltaTime * this.speed);
		}
	}

	private Transform target;

	private float speed = 5f;

	private Vector3 offset = new Vector3(0f, 85f, -70.55f);

	private Vector3 offsetPos;

	private Transform mRoot;

	private bool isInit = true;
}
