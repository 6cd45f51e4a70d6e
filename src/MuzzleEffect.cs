/*
 * Deactivates a muzzle flash after time seconds; the caller activates it, then calls
 * PlayerMuzzleEffect.
 */
using System.Collections;
using UnityEngine;

public class MuzzleEffect : MonoBehaviour
{
	private void Start()
	{
	}

	public void PlayerMuzzleEffect()
	{
		base.StartCoroutine(this.PlayerMuzzleEffectOver());
	}

	private IEnumerator PlayerMuzzleEffectOver()
	{
		yield return new WaitForSeconds(this.time);
		base.gameObject.SetActive(false);
		yield break;
	}

	private void Update()
	{
	}

	public float time;
}
