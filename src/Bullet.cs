/*
 * Base fields shared by projectiles: lifetime, sender, skill ID, speed, combo and stop flag.
 */
using Photon;
using UnityEngine;

public class Bullet : Photon.MonoBehaviour
{
	public float lifeTime = 1f;

	public Role sender;

	public int skillID;

	public float speed = 1f;

	public int comboCount;

	public bool isStop;
}
