/*
 * Moves a pooled bullet in a straight line from a start point to an end point. On arrival it
 * deactivates, so the pool can reuse it. The first InitBullet overload resets the flight state,
 * and LateUpdate advances the position every frame after that. Skill 3004 instead stops on
 * arrival, shows its arrow_down child, and deactivates one second later.
 */
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class GunBullet : Bullet
{
	private void Start()
	{
	}

	/// <summary>
	/// Must be called on every reuse, since it restarts the clock and clears isStop.
	/// </summary>
	public void InitBullet(Vector3 sPos, Vector3 ePos, float speed, float bulletAccelerate, float bulletFinalSpeed)
	{
		this.isStop = false;
		this.startTime = Time.time;
		this.startPos = sPos;
		this.endPos = ePos;
		this.speed = speed;
		this.bulletAccelerate = bulletAccelerate;
		this.bulletFinalSpeed = bulletFinalSpeed;
		this.length = Vector3.Distance(this.startPos, this.endPos);
		if (this.skillID == 3004)
		{
			Transform arrowDown = base.transform.Find("arrow_down");
			if (arrowDown != null)
			{
				arrowDown.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Tweens the transform to ePos over a fixed 2 seconds without setting the fields LateUpdate
	/// reads.
	/// </summary>
	public void InitBullet(Vector3 sPos, Vector3 ePos)
	{
		HOTween.Init();
		TweenParms tweenParms = new TweenParms();
		tweenParms.Prop("position", ePos);
		tweenParms.Ease(EaseType.Linear);
		tweenParms.OnComplete(new TweenDelegate.TweenCallback(this.OnArrive));
		HOTween.To(base.transform, 2f, tweenParms);
	}

	private void OnArrive()
	{
		Debug.Log("OnArrive");
	}

	private void LateUpdate()
	{
		if (!this.isStop)
		{
			// When bulletFinalSpeed is zero or less, speed keeps rising by bulletAccelerate per
			// second with no cap.
			if (this.bulletFinalSpeed > 0f && this.speed >= this.bulletFinalSpeed)
			{
				this.speed = this.bulletFinalSpeed;
			}
			else
			{
				this.speed += this.bulletAccelerate * Time.deltaTime;
			}
			// Distance is elapsed time times the current speed. Example: length 10 and speed 20
			// give t = 1 after 0.5 s.
			float travelled = (Time.time - this.startTime) * this.speed;
			// Guards the division below; a zero-length shot then gets a huge t and lands at once.
			if (this.length == 0f)
			{
				this.length = 0.0001f;
			}
			float t = travelled / this.length;
			// Lerp clamps t to 1, so the position becomes exactly endPos and the equality check
			// below can succeed.
			base.transform.position = Vector3.Lerp(this.startPos, this.endPos, t);
			if (base.transform.position == this.endPos)
			{
				if (this.skillID == 3004)
				{
					this.isStop = true;
					this.effect.SetActive(false);
					Transform arrowDown = base.transform.Find("arrow_down");
					if (arrowDown != null)
					{
						arrowDown.gameObject.SetActive(true);
						base.StartCoroutine(this.HideBullet());
					}
				}
				else
				{
					base.gameObject.SetActive(false);
				}
			}
		}
	}

	private IEnumerator HideBullet()
	{
		yield return new WaitForSeconds(1f);
		base.gameObject.SetActive(false);
		yield break;
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
	}

	public Vector3 startPos;

	public Vector3 endPos;

	private float startTime;

	private float bulletAccelerate;

	private float bulletFinalSpeed;

	private float length;

	public GameObject effect;
}
