/*
 * Bullet subtype whose Unity and Photon hooks are all empty.
 */
using UnityEngine;

public class Fist : Bullet
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
	}
}
