/*
 * Queues protobuf commands, posts each one as a single framed HTTP request and hands the replies
 * to callbacks. SendMessage only enqueues; Update drains the queue into Send coroutines and holds
 * back everything behind a blocking command until that command is answered. Send waits under an
 * adaptive timeout and sorts transport failures, plain-text server errors and protobuf replies
 * into a NetResponse. Failed blocking commands are parked in an error list, and Update retries the
 * whole wait list up to three times before raising commandRetryError.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using ProtoBuf;
using HttpCommand;



//指令处理对
internal struct CommandPair
{
    public ServerCallbackDelegate callback;
    /// <summary>
    /// Goes up by one with each SendMessage call, which keeps copies distinct when List.Remove
    /// matches this struct by value.
    /// </summary>
    public int serialNo;
    public int timeOut;
    public bool isBlocking;
    public IExtensible iExtensible;
    public ProtocolCommand protocalType;
    public CommandPair(ServerCallbackDelegate callback, int serialNo, bool isBlocking, int timeOut, ProtocolCommand protocalType, IExtensible iExtensible = null)
    {
        this.callback = callback;
        this.serialNo = serialNo;
        this.isBlocking = isBlocking;
        this.timeOut = timeOut;
        this.iExtensible = iExtensible;
        this.protocalType = protocalType;
    }
}


/// <summary>
/// 网络消息管理器
/// </summary>
public class HttpManager : MonoBehaviour
{
    static HttpManager _instance;
    int _serialNo = 0;
    /// <summary>
    /// Set once commandRetryError has fired; Update then stops retrying until Retry clears it.
    /// </summary>
    bool _errorReported = false;
    /// <summary>
    /// Counts consecutive automatic retries. It is reset to zero by any reply that decodes as
    /// protobuf, and again once retries run out.
    /// </summary>
    int _retryTimes = 0;
    const int _maxRetryTime = 3;
    const int _commandTimeOut = 5;
    /// <summary>
    /// Receives the error code of session failures; when set, Send passes those failures here
    /// instead of to the command's callback.
    /// </summary>
    public CommonDelegate.DelegateVoid_Int commandMessageError;
    /// <summary>
    /// Raised after the retry limit for a blocking failure is reached; Update retries automatically
    /// only while this is set.
    /// </summary>
    public CommonDelegate.DelegateVoid_Void commandRetryError;

    public static HttpManager Instance { get { return _instance; } }

    /// 指令队列
    Queue<CommandPair> _cmdQueue = new Queue<CommandPair>();

    //发生错误未回复的队列
    List<CommandPair> _cmdErrorList = new List<CommandPair>();

    //等待回复指令队列
    List<CommandPair> _cmdWaitList = new List<CommandPair>();

    string _serverUrl;

    //设置链接url
    public string serverUrl
    {
        set
        {
            _serverUrl = value;
        }
    }

    /// <summary>
    /// Seconds Send waits for each request, starting at 5 and kept between 3 and 10 by
    /// SetAutoTimeOut.
    /// </summary>
    float _currentTimeOut = _commandTimeOut;
    float _lastTimeOut;
    const int k_standard_time_out = 3;
    const int k_max_timeout = 10;

    void Awake()
    {
        // A later instance replaces the earlier one as the shared instance.
        HttpManager._instance = this;
    }

    public void SendMessage(ProtocolCommand _protocalType, IExtensible data = null, ServerCallbackDelegate callback = null, bool isBlocking = false)
    {
        // Only enqueues, so nothing is sent until the next Update. The serial number is taken
        // before the increment, so the first command gets 0.
        _cmdQueue.Enqueue(new CommandPair(callback, _serialNo++, isBlocking, _commandTimeOut, _protocalType, data));
    }

    /// <summary>
    /// 生成ProtoBuff包体
    /// </summary>
    public byte[] EncodeProtoBuff(IExtensible iExtensible, ProtocolCommand protocalType)
    {
        try
        {
            byte[] data = SocketManager.ProtoBuf_Serializer(iExtensible);

            // The length field counts the 6 header bytes as well: a 20-byte payload gives 26,
            // written in 4 bytes, followed by the protocol type cut to a short in 2 bytes.
            int protoBuffLength = data.Length + Constants.HEAD_LEN;

            byte[] protoBuff = new byte[protoBuffLength];

            byte[] pbLen = BitConverterBigEndian.GetBytes(protoBuffLength);
            byte[] ptcType = BitConverterBigEndian.GetBytes((short)protocalType);

            System.Array.Copy(pbLen, 0, protoBuff, 0, Constants.HEAD_DATA_LEN);
            System.Array.Copy(ptcType, 0, protoBuff, Constants.HEAD_DATA_LEN, Constants.HEAD_TYPE_LEN);
            System.Array.Copy(data, 0, protoBuff, Constants.HEAD_LEN, data.Length);

            return protoBuff;
        }
        catch (Exception e)
        {
            Debug.LogError("序列化出错:" + e.Message);
        }
        // Reached only after a serialization failure; Send then posts this empty array as the
        // request body.
        return new byte[0];
    }

    /// <summary>
    /// Reads the 6-byte header and returns the payload bytes. Each header field is reversed before
    /// BitConverter reads it, turning big-endian wire order into the order BitConverter reads on
    /// little-endian hosts. The length field includes the header, so a 10-byte reply declaring 10
    /// gives a 4-byte payload. A declared length below 6 or beyond the bytes received throws
    /// FormatException, and input shorter than 6 bytes gives null with type -1.
    /// </summary>
    public byte[] DecodeProtoBuff(byte[] data,out short protocalType)
    {
        if (data.Length >= Constants.HEAD_LEN)
        {
            byte[] lenBit = new byte[Constants.HEAD_DATA_LEN];
            System.Array.Copy(data, 0, lenBit, 0, Constants.HEAD_DATA_LEN);
            System.Array.Reverse(lenBit);
            int length = BitConverter.ToInt32(lenBit, 0);


            byte[] typeBit = new byte[Constants.HEAD_TYPE_LEN];
            System.Array.Copy(data, Constants.HEAD_DATA_LEN, typeBit, 0, Constants.HEAD_TYPE_LEN);
            System.Array.Reverse(typeBit);
            protocalType = BitConverter.ToInt16(typeBit, 0);


            int dataLen = length - Constants.HEAD_LEN;
            if (dataLen < 0 || dataLen > data.Length - Constants.HEAD_LEN)
            {
                throw new FormatException("包长度不合法:" + length + ", 实际长度:" + data.Length);
            }

            // Any bytes past the declared length are ignored.
            byte[] dataByte = new byte[dataLen];
            System.Array.Copy(data, Constants.HEAD_LEN, dataByte, 0, dataLen);
            return dataByte;
        }
        protocalType = -1;
        return null;
    }


    /// <summary>
    /// 自动超时调整
    /// </summary>
    /// <param name="timeOut"></param>
    void SetAutoTimeOut(bool timeOut)
    {
        if (timeOut)
        {
            // Clamping the maximum against itself always gives 10 seconds after a timeout.
            _currentTimeOut = Mathf.Clamp(k_max_timeout, k_standard_time_out, k_max_timeout);
        }
        else
        {
            // Each success halves the wait down to a floor of 3 seconds: 10 becomes 5, then 3,
            // because 2.5 is raised to 3.
            _currentTimeOut = Mathf.Clamp(0.5f * _currentTimeOut, k_standard_time_out, k_max_timeout);
        }
    }

    /// <summary>
    /// Coroutine started once for each dispatch of a command, and again by Retry. Each frame it
    /// adds the frame time until the request finishes, reports an error or reaches _currentTimeOut.
    /// A timeout lengthens the next wait, and a finished request shortens it. The reply then goes
    /// to the callback and the command leaves the wait list, except for blocking failures and
    /// handled session errors, which stay in the list.
    /// </summary>
    IEnumerator Send(CommandPair cmdPair)
    {
        byte[] postData = EncodeProtoBuff(cmdPair.iExtensible, cmdPair.protocalType);
        // Passing a body makes WWW send a POST to _serverUrl.
        WWW www = new WWW(_serverUrl, postData);
        float timeElasped = 0f;
        while (!www.isDone && string.IsNullOrEmpty(www.error) && timeElasped < _currentTimeOut)
        {
            timeElasped += Time.deltaTime;
            yield return null;
        }

        ErrorType error = ErrorType.none;
        string errorMsg = string.Empty;

        // A transport error takes priority over a timeout, and in that case the timeout length
        // stays unchanged.
        if (!string.IsNullOrEmpty(www.error))
        {
            error = ErrorType.www_error;
            errorMsg = www.error;
        }
        else if (timeElasped >= _currentTimeOut)
        {
            error = ErrorType.time_out;
            SetAutoTimeOut(true);
        }
        else
        {
            SetAutoTimeOut(false);
        }
        // Without a callback the outcome, error or not, is dropped and the command simply leaves
        // the wait list.
        if (cmdPair.callback == null)
        {
            _cmdWaitList.Remove(cmdPair);
            yield break;
        }
        if (error != ErrorType.none)
        {
            NetResponse msg = new NetResponse();
            msg.errorCode = (int)error;
            msg.errorMsg = errorMsg;
            ShowError(cmdPair, msg);
            // A blocking failure is logged but not passed to its callback, and it stays in the
            // wait list so Update can retry it; a non-blocking failure receives the error response
            // at once.
            if (cmdPair.isBlocking)
            {
                _cmdErrorList.Add(cmdPair);
            }
            else
            {
                cmdPair.callback(msg);
                _cmdWaitList.Remove(cmdPair);
            }
        }
        else
        {
            NetResponse msg = new NetResponse();

            // try to decode
            if (www.bytes == null || www.bytes.Length == 0)
            {
                // An empty body counts as a decode failure and skips the content checks.
                msg.errorCode = (int)ErrorType.decode_fail;
            }
            else
            {
                try
                {
                    // A text/plain reply carries a server error message, and any other content
                    // type is read as a framed protobuf reply. If the header is missing, the
                    // dictionary indexer throws and the reply ends as ErrorType.exception.
                    var contentType = www.responseHeaders["CONTENT-TYPE"];
                    if (contentType == "text/plain")
                    {
                        msg.errorMsg = www.text;
                        // The text checks run in this order and the first match decides; text that
                        // matches none of them becomes unknown_error.
                        if (www.text.StartsWith("Client Error:session_timeout"))
                        {
                            msg.errorCode = (int)ErrorType.invalid_session;
                        }
                        else if (www.text.StartsWith("Client Error:decode_error"))
                        {
                            msg.errorCode = (int)ErrorType.decode_error;
                        }
                        else if (www.text.StartsWith("Client Error:decode_unknown_error"))
                        {
                            msg.errorCode = (int)ErrorType.decode_error_unknown;
                        }
                        else if (www.text.StartsWith("Client Error:session_error"))
                        {
                            msg.errorCode = (int)ErrorType.user_session_not_found;
                        }
                        else if (www.text == "LogicNode Busy!")
                        {
                            msg.errorCode = (int)ErrorType.ser_server_busy;
                        }
                        else if (www.text == "Logic not handle user cmd!")
                        {
                            msg.errorCode = (int)ErrorType.ser_not_find_cmd;
                        }
                        else if (www.text.EndsWith("maybe down!"))
                        {
                            // Only the ending is tested, so any message ending this way counts as
                            // server_down, because this check runs before the generic Error!
                            // suffix check.
                            msg.errorCode = (int)ErrorType.server_down;
                        }
                        else if (www.text.EndsWith("Error!"))
                        {
                            msg.errorCode = (int)ErrorType.server_error;
                        }
                        else
                        {
                            msg.errorCode = (int)ErrorType.unknown_error;
                        }
                    }
                    else
                    {
                        short protocalType;
                        msg.msgData = DecodeProtoBuff(www.bytes, out protocalType);
                        msg.protocalType = (ProtocolCommand)protocalType;
                        // The counter resets only when decoding returns without throwing.
                        _retryTimes = 0;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception during the header lookup or decoding becomes
                    // ErrorType.exception, with the stack trace in errorMsg.
                    msg.errorCode = (int)ErrorType.exception;
                    msg.errorMsg = ex.Message + "\n" + ex.StackTrace;
                }
            }

            // Codes above ErrorType.none are logged. Session errors then go to commandMessageError
            // when it is set, which skips the callback and leaves the command in the wait list.
            if (msg.errorCode > (int)ErrorType.none)
            {
                ShowError(cmdPair, msg);
                if (msg.errorCode == (int)ErrorType.invalid_session || msg.errorCode == (int)ErrorType.user_session_not_found)
                {
                    if (commandMessageError != null)
                    {
                        commandMessageError(msg.errorCode);
                        yield break;
                    }
                }
            }
            // Every other outcome, logged server errors included, reaches the callback, which has
            // to check Succeeded.
            cmdPair.callback(msg);
            _cmdWaitList.Remove(cmdPair);
        }
    }

    /// <summary>
    /// Logs one line with the command type, payload text, url, numeric and named error code,
    /// message and serial number.
    /// </summary>
    void ShowError(CommandPair cmdPair, NetResponse msg)
    {
        Debug.LogError(string.Format("[FCComm] Error! Cmd = \"{0}\"\tRequest = \"{1}\"\n\tUrl = \"{2}\"\n\tError = {3}\n\tErrorType = \"{4}\"\n\tErrorMsg = \"{5}\"\n\tCmdIdx = {6}",
                                   cmdPair.protocalType,
                                   cmdPair.iExtensible,
                                   _serverUrl,
                                   msg.errorCode,
                                   (ErrorType)msg.errorCode,
                                   msg.errorMsg,
                                   cmdPair.serialNo));
    }

    /// <summary>
    /// Starts Send again for every command still in the wait list, not only the failed ones, and
    /// clears the error state so Update can detect new failures. The commands stay in the wait list
    /// while they are resent.
    /// </summary>
    public void Retry()
    {
        foreach (CommandPair item in _cmdWaitList)
        {
            StartCoroutine(Send(item));
        }
        _errorReported = false;
        _cmdErrorList.Clear();
    }

    // Update is called once per frame
    public void Update()
    {
        // While any failure is pending, nothing new is sent. A retry starts only when every
        // waiting command has failed, the newest waiting command is blocking and commandRetryError
        // is set; after three retries that callback fires and _errorReported stops further
        // retries.
        if (_cmdErrorList.Count > 0)
        {
            if (_cmdWaitList.Count == _cmdErrorList.Count && !_errorReported)
            {
                if (_cmdWaitList.Count > 0)
                {
                    if (_cmdWaitList[_cmdWaitList.Count - 1].isBlocking)
                    {
                        if (commandRetryError != null)
                        {
                            if (_retryTimes < _maxRetryTime)
                            {
                                _retryTimes++;
                                Retry();
                            }
                            else
                            {
                                commandRetryError();
                                _retryTimes = 0;
                                _errorReported = true;
                            }

                        }
                    }
                }
            }
        }
        else
        {
            if (_cmdWaitList.Count > 0)
            {
                // A blocking command still waiting for its reply holds back the whole queue.
                if (_cmdWaitList[_cmdWaitList.Count - 1].isBlocking)
                {
                    return;
                }
            }
            // Sends queued commands in order within one frame and stops right after a blocking
            // one; with a queue of A, B (blocking) and C, this frame sends A and B, and C waits
            // for B's reply.
            while (_cmdQueue.Count > 0)
            {
                CommandPair cmdPair = _cmdQueue.Dequeue();
                StartCoroutine(Send(cmdPair));
                _cmdWaitList.Add(cmdPair);
                if (cmdPair.isBlocking)
                {
                    break;
                }
            }
        }
    }
}
