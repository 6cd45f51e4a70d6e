/*
 * Captures Unity error and exception logs with their stack traces into an in-memory UTF-8 buffer
 * and posts that buffer as a form to ServerManager.s_logServerUrl. Awake hooks LogHandler into
 * Unity's log callback, and LogHandler writes through the lazily created FileHandler instance and
 * starts the upload coroutine when a limit is reached. The coroutine copies the buffer and swaps
 * in a fresh one before waiting on the request, so logging continues during the upload. OnDestroy
 * releases the buffer and unhooks the callback.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;

public class DebugManager : Singleton<DebugManager>
{
    private FpsCounter _fpsCounter;
    public FpsCounter fpsCounter
    {
        // Cached after the first GetComponent lookup on this object.
        get
        {
            if (_fpsCounter == null)
            {
                _fpsCounter = GetComponent<FpsCounter>();
            }
            return _fpsCounter;
        }
    }

    public bool isShowRiver = true;//金币池
    public bool isShowItem = true;//物品
    public bool isShowAI = true;//AI
    public bool isShowJiaju = true;
    public bool isShowFangzi = true;
    public bool isShowWujian = true;
    public bool isShowZhiwu = true;
    public bool isShowCao = true;
    public bool isShowChe = true;

    private void Awake()
    {
        // Survives scene loads, so one instance keeps capturing logs; RegisterLogCallback routes
        // each Unity log message to LogHandler.
        GameObject.DontDestroyOnLoad(gameObject);
        Application.RegisterLogCallback(LogHandler);
    }

    public void SendLogToServer()
    {
        StartCoroutine(DebugManager.FileHandler.Instance.SendLogFileToServer());
    }

    protected void OnDestroy()
    {
        DebugManager.FileHandler.Instance.Dispose();
        Application.RegisterLogCallback(null);
    }

    #region Private Methods
    private const int k_max_error_count = 5;
    private const int k_max_log_size = 10240;//10KB
    private int _errorCount;

    /// <summary>
    /// Only Error and Exception entries are written: the message and log type, then each stack
    /// trace line on its own tab-indented line.
    /// </summary>
    private void LogHandler(string logString, string stackTrace, LogType logType)
    {
        if (logType == LogType.Error || logType == LogType.Exception)
        {
            _errorCount++;
            //Write to log file
            StringBuilder sbResult = new StringBuilder();
            sbResult.Append(string.Format("{0}\nStackTrace({1}):\n",
                logString, logType.ToString()));

            string[] _stackTraceArray = stackTrace.Split('\n');
            foreach (string stack in _stackTraceArray)
            {
                sbResult.Append(string.Format("\t{0}\n", stack));
            }

            DebugManager.FileHandler.Instance.WriteLog(sbResult.ToString());
        }

        // The send check runs for every log type, not only errors. It compares the errors counted
        // since the last send and the buffer's byte length against the limits. The counter resets
        // here, and the buffer is reset inside SendLogFileToServer.
        if (_errorCount >= k_max_error_count
            || DebugManager.FileHandler.Instance.LogSize > k_max_log_size)
        {
            SendLogToServer();
            _errorCount = 0;
        }
    }
    #endregion //Private Methods

    #region FileHandler
    /// <summary>
    /// A single static instance is created on first use; Init disposes any previous streams before
    /// creating new ones.
    /// </summary>
    private class FileHandler//Thread Not Safe
    {
        private static DebugManager.FileHandler _instance;
        private MemoryStream _memStream;
        private StreamWriter _streamWriter;

        public FileHandler()
        {
            Init();
        }

        public static DebugManager.FileHandler Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DebugManager.FileHandler();
                }

                return _instance;
            }
        }

        public long LogSize
        {
            get
            {
                return (_memStream != null) ? _memStream.Length : 0;
            }
        }

        private void Init()
        {
            Dispose();
            _memStream = new MemoryStream();
            // The writer flushes on every line, so LogSize reflects each write at once; the
            // encoding is set to emit a UTF-8 byte-order mark.
            _streamWriter = new StreamWriter(_memStream, new UTF8Encoding(true));
            _streamWriter.AutoFlush = true;
        }

        #region Public Methods
        public void WriteLog(string s)
        {
            _streamWriter.WriteLine(s);
        }

        private int _sendLogCount = 0;
        public IEnumerator SendLogFileToServer()
        {
            // With no URL set, nothing is sent and the buffer is kept.
            if (string.IsNullOrEmpty(ServerManager.s_logServerUrl))
            {
                Debug.LogError("[DebugManager] log server url is empty!");
                yield break;
            }

            WriteLog(string.Format("[DebugManager] Sending {0} bytes...", _memStream.Length));

            _memStream.Seek(0, SeekOrigin.Begin);

            WWWForm form = new WWWForm();
            // The file name joins the user name, a timestamp and a send counter padded to three
            // digits, so a counter of 7 gives 007.
            string filename = string.Format("{0}_{1}_{2:D3}.log",
                U8SDKInterface.Instance.Username,
                Utils.GetTimeStamp(true),
                _sendLogCount++);
            form.AddField("filename", filename);

            string content = System.Text.Encoding.UTF8.GetString(_memStream.ToArray());
            form.AddField("content", content, System.Text.Encoding.UTF8);
            // The whole buffer, including the Sending line, is already in the form when Init
            // replaces the stream, so lines logged during the upload go to the new buffer.
            Init();

            var www = new WWW(ServerManager.s_logServerUrl, form);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("[DebugManager] upload log error: " + www.error);
            }
            else
            {
                Console.WriteLine("Log sent to server successfully");
            }
        }

        public void Dispose()
        {
            if (_memStream != null)
            {
                _memStream.Dispose();
                _memStream.Close();
                _memStream = null;
            }

            if (_streamWriter != null)
            {
                _streamWriter.Dispose();
                _streamWriter.Close();
                _streamWriter = null;
            }
        }
        #endregion //Public Methods
    }
    #endregion //FileHandler
}
