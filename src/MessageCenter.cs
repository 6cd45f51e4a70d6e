/*
 * Hands the socket's replies and pushes to the screens that wait for them. Screens register one
 * observer per ProtocolCommand (several may share a command, and all of them are called). The
 * socket's receive thread fills SocketManager.netMessageDataQueue; Update empties it on the main
 * thread and passes each body to the observers of its command. Observers added or removed by a
 * handler take effect at once: a removed one is not called again, an added one from the next
 * message on. The object lives across scene loads, as its observers sit in several scenes.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageCenter : Singleton<MessageCenter>
{
	Dictionary<ProtocolCommand, List<Callback_NetMessage_Handle>> _observers = new Dictionary<ProtocolCommand, List<Callback_NetMessage_Handle>>();

	void Awake()
	{
		// A second pass through the launcher scene must not add a second pump on the same queue.
		if (Instance != null && Instance != this)
		{
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	public void addObsever(ProtocolCommand protocolType, Callback_NetMessage_Handle handle)
	{
		List<Callback_NetMessage_Handle> handles;
		if (!_observers.TryGetValue(protocolType, out handles))
		{
			handles = new List<Callback_NetMessage_Handle>();
			_observers.Add(protocolType, handles);
		}
		handles.Add(handle);
	}

	// Delegates compare by target and method, so a new delegate for the same method removes it.
	public void removeObserver(ProtocolCommand protocolType, Callback_NetMessage_Handle handle)
	{
		List<Callback_NetMessage_Handle> handles;
		if (_observers.TryGetValue(protocolType, out handles))
		{
			handles.Remove(handle);
		}
	}

	void Update()
	{
		Queue<Event_NetMessageData> queue = SocketManager.Instance.netMessageDataQueue;
		while (true)
		{
			Event_NetMessageData msgData;
			lock (queue)
			{
				if (queue.Count == 0)
				{
					break;
				}
				msgData = queue.Dequeue();
			}

			List<Callback_NetMessage_Handle> handles;
			if (!_observers.TryGetValue(msgData._eventType, out handles) || handles.Count == 0)
			{
				Debug.Log("[MessageCenter] No observer for " + msgData._eventType);
				continue;
			}
			// Calls a copy, so handlers may change the list; one removed meanwhile is skipped.
			foreach (Callback_NetMessage_Handle handle in handles.ToArray())
			{
				if (handles.Contains(handle))
				{
					handle(msgData._eventData);
				}
			}
		}
	}
}
