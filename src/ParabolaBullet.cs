/*
 * Flies a projectile in an arc to the role's aim point and triggers the grenade effect there.
 * InitData must run after the object is placed, because it records the starting distance that
 * scales the pitch.
 */
using System;
using UnityEngine;

public class ParabolaBullet : MonoBehaviour
{
	private void Start()
	{
	}

	public void InitData(Role _role, int _skillID)
	{
		this.role = _role;
		this.skillID = _skillID;
		this.targetPos = this.role.roleData.scopePosition;
		this.distanceToTarget = Vector3.Distance(base.transform.position, this.targetPos);
	}

	private void FixedUpdate()
	{
		base.transform.LookAt(this.targetPos);
		// Pitch eases from 60 degrees upward at launch to 0 at the target; at halfway it is 30.
		float x = Mathf.Min(1f, Vector3.Distance(base.transform.position, this.targetPos) / this.distanceToTarget) * 60f;
		base.transform.rotation = base.transform.rotation * Quaternion.Euler(Mathf.Clamp(-x, -60f, 60f), 0f, 0f);
		float remaining = Vector3.Distance(base.transform.position, this.targetPos);
		if (remaining < 0.5f)
		{
			Singleton<SkillManager>.Instance.PlayEffectGrenade(this.role, this.skillID);
			UnityEngine.Object.Destroy(base.gameObject);
		}
		// Capping the step at the remaining distance keeps the projectile from passing the target.
		base.transform.Translate(Vector3.forward * Mathf.Min(this.speed * Time.deltaTime, remaining));
	}

	public float speed = 15f;

	private bool move = true;

	private float distanceToTarget;

	private Vector3 targetPos;

	private int skillID;

	private Role role;
}
