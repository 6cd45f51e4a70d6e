/*
 * Plug-in stand-in: Photon PUN classic (1.x) PhotonView. Holds the view id and owner; RPC runs the
 * [PunRPC] method at once on this GameObject's components when the target includes the local
 * player (All*, MasterClient, or the local PhotonPlayer); Others reach nobody.
 */
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
	[SerializeField]
	private int _viewID;

	/// <summary>1..999 for scene views, actor * 1000 + n for PhotonNetwork.Instantiate.</summary>
	public int viewID
	{
		get { return _viewID; }
		set { _viewID = value; }
	}

	/// <summary>The instantiating player; null for a scene view (owned by the master client).</summary>
	public PhotonPlayer owner { get; internal set; }

	public bool isMine
	{
		get { return owner == null ? PhotonNetwork.isMasterClient : owner.IsLocal; }
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered)
			return;
		PhotonNetwork.ExecuteRpc(this, methodName, parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		if (targetPlayer != null && targetPlayer.IsLocal)
			PhotonNetwork.ExecuteRpc(this, methodName, parameters);
	}
}
