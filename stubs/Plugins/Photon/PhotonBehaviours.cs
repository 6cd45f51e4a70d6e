/*
 * Plug-in stand-in: Photon PUN classic (1.x) base classes Photon.MonoBehaviour (photonView) and
 * Photon.PunBehaviour (the callbacks the game overrides; PhotonNetwork raises them by name).
 */
using System;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		[NonSerialized]
		private PhotonView _pvCache;

		/// <summary>
		/// The PhotonView on this GameObject. Scenes are not written here, so a scene object that has
		/// none (GameMain, UIRoomNew) gets one on first use, with a scene view id (1..999, no owner).
		/// </summary>
		public PhotonView photonView
		{
			get
			{
				if (_pvCache == null)
				{
					_pvCache = GetComponent<PhotonView>();
					if (_pvCache == null)
					{
						_pvCache = gameObject.AddComponent<PhotonView>();
						_pvCache.viewID = PhotonNetwork.AllocateSceneViewID();
					}
				}
				return _pvCache;
			}
		}
	}

	public class PunBehaviour : Photon.MonoBehaviour
	{
		public virtual void OnConnectedToPhoton()
		{
		}

		public virtual void OnDisconnectedFromPhoton()
		{
		}

		public virtual void OnConnectedToMaster()
		{
		}

		public virtual void OnJoinedLobby()
		{
		}

		public virtual void OnCreatedRoom()
		{
		}

		public virtual void OnJoinedRoom()
		{
		}

		public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg)
		{
		}

		public virtual void OnLeftRoom()
		{
		}
	}
}
