/*
 * Plug-in stand-in: Photon PUN classic (1.x) value types, enums and attributes that the game
 * scripts name: PhotonPlayer, Room, RoomOptions, TypedLobby, ServerSettings, PhotonStream,
 * PhotonMessageInfo, PunRPC, PhotonTargets, ClientState, CloudRegionCode, plus one marker type for
 * each namespace that is only imported (Photon.Realtime, ExitGames.Client.Photon).
 */
using System;
using System.Collections.Generic;

/// <summary>A player in the room. The only one here is the local player (PhotonNetwork.player).</summary>
public class PhotonPlayer
{
	public readonly int ID;
	public readonly bool IsLocal;

	public string NickName { get; set; }

	public bool IsMasterClient
	{
		get { return IsLocal && PhotonNetwork.isMasterClient; }
	}

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		IsLocal = isLocal;
		ID = actorID;
		NickName = name;
	}

	public override string ToString()
	{
		return string.Format("#{0:00} '{1}'", ID, NickName);
	}
}

/// <summary>The room the local player is in. Nobody else ever joins it.</summary>
public class Room
{
	public readonly string Name;
	public readonly byte MaxPlayers;

	public Room(string roomName, RoomOptions options)
	{
		Name = roomName;
		MaxPlayers = options == null ? (byte)0 : options.MaxPlayers;
	}

	public int PlayerCount
	{
		get { return PhotonNetwork.playerList.Length; }
	}
}

public class RoomOptions
{
	public byte MaxPlayers;
}

public class TypedLobby
{
}

/// <summary>PhotonNetwork.PhotonServerSettings: only the app id is set by the game.</summary>
public class ServerSettings
{
	public string AppID;
}

/// <summary>The data of one OnPhotonSerializeView call: an ordered queue of values.</summary>
public class PhotonStream
{
	private readonly bool _write;
	private readonly List<object> _data;
	private int _readPos;

	public PhotonStream(bool write, object[] incomingData)
	{
		_write = write;
		_data = incomingData == null ? new List<object>() : new List<object>(incomingData);
	}

	public bool isWriting
	{
		get { return _write; }
	}

	public bool isReading
	{
		get { return !_write; }
	}

	public int Count
	{
		get { return _data.Count; }
	}

	public void SendNext(object obj)
	{
		if (!_write)
			throw new InvalidOperationException("PhotonStream: SendNext on a reading stream");
		_data.Add(obj);
	}

	public object ReceiveNext()
	{
		if (_write)
			throw new InvalidOperationException("PhotonStream: ReceiveNext on a writing stream");
		return _data[_readPos++];
	}

	public object[] ToArray()
	{
		return _data.ToArray();
	}
}

public struct PhotonMessageInfo
{
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered,
	AllViaServer,
	AllBufferedViaServer
}

public enum ClientState
{
	PeerCreated,
	Joining,
	Joined,
	Leaving,
	Disconnected,
	ConnectedToMasterserver
}

public enum CloudRegionCode
{
	eu,
	us,
	asia,
	cn
}

namespace Photon.Realtime
{
	/// <summary>Marker: the namespace is only imported (UIWelcome.cs).</summary>
	internal static class PunRealtimeNamespaceMarker
	{
	}
}

namespace ExitGames.Client.Photon
{
	/// <summary>Marker: the namespace is only imported (Utils.cs).</summary>
	internal static class ExitGamesPhotonNamespaceMarker
	{
	}
}
