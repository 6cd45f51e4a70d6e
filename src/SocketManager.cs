/*
 * Runs one TCP connection to the game server on two background threads and passes framed messages
 * through two queues. Connect resolves the host and waits up to five seconds for the socket. On
 * success, StartSocket starts a receive thread, which splits incoming bytes into messages through
 * DataBuffer and puts them on netMessageDataQueue, and a send thread, which frames and sends each
 * queued SocketData in order. SendMessage serializes payloads and queues them. A dead socket leads
 * to ReConnect, which tears everything down and connects again with the reconnect flag set, and
 * after a reconnect the threads start only when DoReconnectEvent is called.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using ProtoCode;

// 网络事件管理器
//  网络事件管理器负责管理网络的连接，消息的收发
public class SocketManager
{
    /// <summary>
    /// Created on the first read of Instance.
    /// </summary>
    private static SocketManager _instance;

    // 当前的IP地址
    string _currIP;
    // 当前的端口
    int _currPort;
    // 是否已经连接
    bool _isConnected;

    // 连接用的socket
    System.Net.Sockets.Socket _clientSocket;
    // 接收用的线程
    Thread _receiveThread;
    // 发送用的线程
    Thread _sendThread;
    // socket收发数据缓冲区
    DataBuffer _databuffer = new DataBuffer(1024);
    // socket中转接收数据缓冲区
    private byte[] _tmpReceiveBuff = new byte[4096];
    //
    private SocketData _socketData = new SocketData();
 	// 向服务器发送数据队列
 	private Queue<SocketData> _netSendDataQuene = new Queue<SocketData>();
    // 网络服务器返回数据队列
    public Queue<Event_NetMessageData> netMessageDataQueue = new Queue<Event_NetMessageData>();

    /// <summary>
    /// Set to true on a connect timeout, a connect failure, a failed EndConnect and a send with no
    /// live socket; this class does not reset it.
    /// </summary>
    public bool _isNetError = false;

    /// <summary>
    /// Copied from Connect's argument; OnConnectSucess reads it to choose between starting the
    /// threads and only reporting success, and clears it there.
    /// </summary>
    private bool _isReConnect;

    /// <summary>
    /// Raised when a reconnect completes; this class does not clear it.
    /// </summary>
    public bool isReConnectSucessful;

    /// <summary>
    /// Address and port read by the parameterless Connect, so they are set before that call.
    /// </summary>
    public string CurrIP;
    public int CurrPort;

    public static SocketManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SocketManager();
            }
            return _instance;
        }
    }

    #region constructions

    public bool IsConnceted
    {
        get
        {
            return _isConnected;
        }
    }

    /// <summary>
    /// 关闭网络连接（不判断网络是否关闭）
    /// </summary>
    private void _close()
    {
        // Returns at once when the manager is not marked connected, so nothing is torn down if
        // StartSocket has not run, for example after a reconnect that has not been finished by
        // DoReconnectEvent.
        if (!_isConnected)
            return;

        _isConnected = false;

        // 关闭接收线程
        if (_receiveThread != null)
        {
            _receiveThread.Abort();
            _receiveThread = null;
        }

        // 关闭发送线程
        if (_sendThread != null)
        {
            _sendThread.Abort();
            _sendThread = null;
        }

        // 关闭socket
        if (_clientSocket != null)
        {
            // The socket is closed and its reference dropped only while it still reports
            // connected.
            if (_clientSocket.Connected)
            {
                _clientSocket.Close();
                _clientSocket = null;
            }
        }
    }

    /// <summary>
    /// 重新联通网络
    /// </summary>
    private void ReConnect()
    {
        // 关闭接收线程
        if (_receiveThread != null)
        {
            // Same teardown as _close but without the connected check, so it also runs while
            // _isConnected is false; the receive thread clears _receiveThread before calling this,
            // so it does not abort itself.
            _receiveThread.Abort();
            _receiveThread = null;
        }

        // 关闭发送线程
        if (_sendThread != null)
        {
            _sendThread.Abort();
            _sendThread = null;
        }

        // 关闭socket
        if (_clientSocket != null)
        {
            if (_clientSocket.Connected)
            {
                _clientSocket.Close();
                _clientSocket = null;
            }
        }

        // 重新连接
        Connect(_currIP, _currPort, true);
    }

    /// <summary>
    /// 连接到服务器
    /// </summary>
    private void OnConnet()
    {
        try
        {
            // An empty address list makes address[0] throw, and the catch then handles it as a
            // connect failure.
            IPAddress[] address = Dns.GetHostAddresses(_currIP);
            // The socket family follows the first resolved address, while BeginConnect is given
            // the whole list.
            if (address[0].AddressFamily == AddressFamily.InterNetworkV6)
            {
                _clientSocket = new System.Net.Sockets.Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
            }
            else
            {
                _clientSocket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            }

            IAsyncResult result = _clientSocket.BeginConnect(address, _currPort, new AsyncCallback(OnConnectSucess), _clientSocket);
            // Blocks the calling thread for up to 5000 ms; after a timeout the connect callback
            // can still run later.
            bool success = result.AsyncWaitHandle.WaitOne(5000, true);
            if (!success)
            {
                OnConnectOutTime();
            }
        }
        catch (Exception ex)
        {
            OnConnectFail();
            Debug.LogError("OnConnet exception:" + ex.ToString());
        }
    }

    /// <summary>
    /// 连接成功的回调
    /// </summary>
    /// <param name="iar"></param>
    private void OnConnectSucess(IAsyncResult iar)
    {
        try
        {
            System.Net.Sockets.Socket client = (System.Net.Sockets.Socket)iar.AsyncState;
            client.EndConnect(iar);

            // On a reconnect the threads are not started here; DoReconnectEvent ends with
            // StartSocket instead, and until then _isConnected stays false.
            if (_isReConnect)
            {
                isReConnectSucessful = true;
                _isReConnect = false;
            }
            else
            {
                StartSocket();
            }
        }
        catch (Exception ex)
        {
            Debug.Log("[OnConnectSucess] ex:" + ex.ToString());
            _isNetError = true;
            Close();
        }
    }

    /// <summary>
    /// 开启socket连接
    /// </summary>
    private void StartSocket()
    {
        _receiveThread = new Thread(new ThreadStart(OnReceiveSocket));
        _receiveThread.IsBackground = true;
        _receiveThread.Start();

        _sendThread = new Thread(new ThreadStart(OnSendSocket));
        _sendThread.IsBackground = true;
        _sendThread.Start();

        // _isConnected becomes true only here, after both threads have been started.
        _isConnected = true;
    }

    /// <summary>
    /// 在socket重连后进行事件重访，将正常游戏流程数据逻辑置为初始状态，并将当前发送数据完整发送
    /// </summary>
    public void DoReconnectEvent()
    {
        // Pending sends are moved aside so ReconnectionGame sees an empty send queue. They are put
        // back behind anything it queued, in their original order.
        Queue<SocketData> socketDataQueue = new Queue<SocketData>();
        if (_netSendDataQuene.Count > 0)
        {
            while (_netSendDataQuene.Count > 0)
            {
                SocketData data = _netSendDataQuene.Dequeue();
                socketDataQueue.Enqueue(data);
            }
        }

        Singleton<GameLogicManager>.Instance.ReconnectionGame();

        while (socketDataQueue.Count > 0)
        {
            SocketData data = socketDataQueue.Dequeue();
            _netSendDataQuene.Enqueue(data);
        }

        StartSocket();
    }

    /// <summary>
    /// 连接超时的时候处理
    /// </summary>
    private void OnConnectOutTime()
    {
        _isNetError = true;

        _close();
    }

    /// <summary>
    /// 连接失败的回调
    /// </summary>
    private void OnConnectFail()
    {
        _isNetError = true;

        _close();
    }

    private void _onSendMsg(IAsyncResult asyncSend)
    {
        try
        {
            System.Net.Sockets.Socket client = (System.Net.Sockets.Socket)asyncSend.AsyncState;
            client.EndSend(asyncSend);
        }
        catch (Exception ex)
        {
            Debug.Log("send msg exception:" + ex.StackTrace);
        }
    }

    /// <summary>
    /// 发送消息的线程执行函数
    /// </summary>
    private void OnSendSocket()
    {
        while (true)
        {
            // The loop checks the queue without waiting when it is empty, and it ends once the
            // socket reports disconnected or a send throws.
            if (!_clientSocket.Connected)
            {
                _isConnected = false;
                break;
            }

            try
            {
                lock (_netSendDataQuene)
                {
                    if (_netSendDataQuene.Count > 0)
                    {
                        // The head is only peeked before sending and is dequeued afterwards, so a
                        // send that throws leaves the message first in line for the next send
                        // thread.
                        byte[] _bytes = SocketDataToBytes(_netSendDataQuene.Peek());
                        _clientSocket.Send(_bytes);
                        _netSendDataQuene.Dequeue();
                    }
                }
            }
            catch (Exception)
            {
                _isConnected = false;
                break;
            }
        }
    }

    /// <summary>
    /// 接收消息的线程执行函数
    /// </summary>
    private void OnReceiveSocket()
    {
        while (true)
        {
            if (!_clientSocket.Connected)
            {
                _isConnected = false;
                _receiveThread = null;
                ReConnect();
                break;
            }

            try
            {
                // Receive blocks until data arrives. Up to 4096 bytes per call are appended to the
                // DataBuffer, which can hold a partial message across calls.
                int receiveCount = _clientSocket.Receive(_tmpReceiveBuff);
                if (receiveCount > 0)
                {
                    _databuffer.AddBuffer(_tmpReceiveBuff, receiveCount);
                    // Drains every complete message now in the buffer; each becomes an
                    // Event_NetMessageData holding its protocol type and payload.
                    while (_databuffer.GetData(out _socketData))
                    {
                        Event_NetMessageData msgData = new Event_NetMessageData();
                        msgData._eventType = _socketData._protocallType;
                        msgData._eventData = _socketData._data;
                        // The lock is taken on the queue itself, so code on other threads that
                        // reads the queue needs the same lock.
                        lock (netMessageDataQueue)
                        {
                            netMessageDataQueue.Enqueue(msgData);
                        }
                    }
                }
                else
                {
                    // Zero bytes means the peer closed the connection; closing here makes the next
                    // loop pass see a disconnected socket and call ReConnect.
                    _clientSocket.Close();
                }
            }
            catch (Exception ex)
            {
                // On an exception the socket is shut down and the thread ends without
                // reconnecting, unlike the closed-connection path.
                Debug.LogError(string.Format("[SocketManager] Connection error: {0}. Disconnect it.", ex.Message));
                _isConnected = false;
                if (_clientSocket != null)
                {
                    if (_clientSocket.Connected)
                        _clientSocket.Shutdown(SocketShutdown.Both);
                    _clientSocket.Disconnect(true);
                    _clientSocket.Close();
                }
                break;
            }
        }
    }

    #endregion

    /// <summary>
    /// byte[] to socketdata
    /// </summary>
    private SocketData BytesToSocketData(ProtocolCommand _protocalType, byte[] _data)
    {
        SocketData _tmpSocketData = new SocketData();
        // The total length counts the header plus the payload.
        _tmpSocketData._buffLength = Constants.HEAD_LEN + _data.Length;
        _tmpSocketData._dataLength = _data.Length;
        _tmpSocketData._protocallType = _protocalType;
        _tmpSocketData._data = _data;

        return _tmpSocketData;
    }
    /// <summary>
    /// socketdata to byte[]
    /// </summary>
    private byte[] SocketDataToBytes(SocketData tmpSocketData)
    {
        byte[] _tmpBuffer = new byte[tmpSocketData._buffLength];
        // Layout: the total length in the first HEAD_DATA_LEN bytes, the protocol type as a short
        // in the next HEAD_TYPE_LEN bytes, then the payload from offset HEAD_LEN. Example: a
        // 10-byte payload gives a buffer of HEAD_LEN + 10 bytes whose length field holds that same
        // total.
        byte[] _tmpLengthBuffer = BitConverterBigEndian.GetBytes(tmpSocketData._buffLength);
        byte[] _tmpTypeBuffer = BitConverterBigEndian.GetBytes((short)tmpSocketData._protocallType);

        Array.Copy(_tmpLengthBuffer, 0, _tmpBuffer, 0, Constants.HEAD_DATA_LEN);
        Array.Copy(_tmpTypeBuffer, 0, _tmpBuffer, Constants.HEAD_DATA_LEN, Constants.HEAD_TYPE_LEN);
        Array.Copy(tmpSocketData._data, 0, _tmpBuffer, Constants.HEAD_LEN, tmpSocketData._dataLength);

        return _tmpBuffer;
    }

    /// <summary>
    /// 序列化
    /// </summary>
    private byte[] DataToBytes(ProtocolCommand _protocalType, byte[] _data)
    {
        return SocketDataToBytes(BytesToSocketData(_protocalType, _data));
    }

    /// <summary>
    /// ProtoBuf序列化
    /// </summary>
    public static byte[] ProtoBuf_Serializer(ProtoBuf.IExtensible data)
    {
        using (MemoryStream memory = new MemoryStream())
        {
            byte[] bytes = null;

            // 序列化到流中
            ProtoBuf.Serializer.Serialize(memory, data);
            // 移动到起始
            memory.Position = 0;
            // 释放到bytes中
            int length = (int)memory.Length;
            // The stream is rewound before its bytes are copied out, so the copy starts at the
            // first serialized byte.
            bytes = new byte[length];
            memory.Read(bytes, 0, length);
            return bytes;
        }
    }

    /// <summary>
    /// ProtoBuf反序列化
    /// </summary>
    public static T ProtoBuf_Deserialize<T>(byte[] _data)
    {
        using (MemoryStream memory = new MemoryStream(_data))
        {
            return ProtoBuf.Serializer.Deserialize<T>(memory);
        }
    }
    /// <summary>
    /// 外部调用连接（目前用作连接游戏服务器）
    /// </summary>
    public void Connect(string _currIP, int _currPort, bool _isReConnect = false)
    {
        // Does nothing while the manager is marked connected, so an open connection is not
        // replaced.
        if (!IsConnceted)
        {
            this._currIP = _currIP;
            this._currPort = _currPort;
            this._isReConnect = _isReConnect;
            OnConnet();
        }
    }

    /// <summary>
    /// 外部调用连接（连接服务器）
    /// </summary>
    public void Connect()
    {
        if (!IsConnceted)
        {
            _currIP = CurrIP;
            _currPort = CurrPort;
            OnConnet();
        }
    }

    /// <summary>
    /// 发送消息
    /// </summary>
    private void SendMessgeBase(ProtocolCommand _protocalType, byte[] _data)
    {
        SocketData _tmpSocketData = BytesToSocketData(_protocalType, _data);
        lock (_netSendDataQuene)
        {
            _netSendDataQuene.Enqueue(_tmpSocketData);
        }

        // The message is queued first, so it is kept for sending after the reconnect even when the
        // socket is down now.
        if (_clientSocket == null || !_clientSocket.Connected)
        {
            _isNetError = true;
            ReConnect();
            return;
        }
    }
    public void SendMessage(ProtocolCommand _protocalType, StreamBuffer _byteStreamBuff)
    {        
        SendMessgeBase(_protocalType, _byteStreamBuff.ToArray());
    }

    public void SendMessage(ProtocolCommand _protocalType, ProtoBuf.IExtensible data)
    {
        bool _isSend = true;
        lock (_netSendDataQuene)
        {
            // If a message of the same protocol type is still waiting, the new one is not queued;
            // the connection is rebuilt instead.
            foreach (SocketData socketData in _netSendDataQuene)
            {
                if (socketData._protocallType == _protocalType)
                {
                    _isSend = false;
                    break;
                }
            }
        }
        if (_isSend)
        {
            SendMessgeBase(_protocalType, ProtoBuf_Serializer(data));
        }
        else
        {
            _isConnected = false;
            ReConnect();
        }
    }

    /// <summary>
    /// 关闭连接
    /// </summary>
    public void Close()
    {
        _close();
    }

    /// <summary>
    /// 更换区域前，关闭连接并清空消息队列
    /// </summary>
    public void ChangePhotonRegion()
    {
        _close();

        // The queues are emptied after closing, so messages not yet sent or not yet handled are
        // discarded.
        _netSendDataQuene.Clear();
        netMessageDataQueue.Clear();
    }
}
