// Engine stand-in: UnityEngine.WWW and WWWForm. Local URLs (file://, jar:file://{dataPath}!/assets/X read from
// {dataPath}/assets/X) are read at once; http(s) runs GET, or POST when a body is given, with
// System.Net.HttpWebRequest on a background thread, so `yield return www` waits until it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		volatile bool m_done;
		int m_startFrame = -1;	// http: the frame it started in; as in the engine, its result shows from the next frame on
		byte[] m_bytes = new byte[0];
		string m_error;
		Dictionary<string, string> m_headers = new Dictionary<string, string>();

		public string url { get; private set; }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				m_startFrame = Time.frameCount;
				Interlocked.Increment(ref EngineRunner.requestsOut);
				new Thread(() => Http(url, postData, headers)) { IsBackground = true }.Start();
			}
			else
			{
				try { m_bytes = File.ReadAllBytes(Paths.Local(url)); }
				catch (Exception e) { m_error = e is FileNotFoundException || e is DirectoryNotFoundException ? "404 Not Found" : e.Message; }
				m_done = true;
			}
		}

		void Http(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var req = (HttpWebRequest)WebRequest.Create(url);
				req.Method = postData != null ? "POST" : "GET";
				if (req.RequestUri.IsLoopback) req.Proxy = null;
				if (headers != null)
					foreach (var kv in headers)
						if (string.Equals(kv.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) req.ContentType = kv.Value;
						else req.Headers[kv.Key] = kv.Value;
				if (postData != null)
				{
					if (req.ContentType == null) req.ContentType = "application/x-www-form-urlencoded";
					req.ContentLength = postData.Length;
					using (Stream s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
				}
				HttpWebResponse resp;
				try { resp = (HttpWebResponse)req.GetResponse(); }
				catch (WebException we) when (we.Response != null)
				{
					resp = (HttpWebResponse)we.Response;
					m_error = (int)resp.StatusCode + " " + resp.StatusDescription;
				}
				using (resp)
				{
					var h = new Dictionary<string, string>();
					h["STATUS"] = "HTTP/" + resp.ProtocolVersion + " " + (int)resp.StatusCode + " " + resp.StatusDescription;
					foreach (string k in resp.Headers.AllKeys) h[k.ToUpperInvariant()] = resp.Headers[k];
					var ms = new MemoryStream();
					using (Stream s = resp.GetResponseStream()) s.CopyTo(ms);
					m_headers = h;
					m_bytes = ms.ToArray();
				}
			}
			catch (Exception e) { m_error = e.Message; }
			m_done = true;
			Interlocked.Decrement(ref EngineRunner.requestsOut);
		}

		bool Done { get { return m_done && Time.frameCount != m_startFrame; } }
		public bool isDone { get { return Done; } }
		/// <summary>
		/// A fixed 0.5 until done, unlike Unity, which reports the transfer's real progress.
		/// </summary>
		public float progress { get { return Done ? 1f : 0.5f; } }
		public float uploadProgress { get { return Done ? 1f : 0.5f; } }
		public string error { get { return Done ? m_error : null; } }
		public byte[] bytes { get { return Done ? m_bytes : new byte[0]; } }
		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public Dictionary<string, string> responseHeaders { get { return Done ? m_headers : new Dictionary<string, string>(); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public override bool keepWaiting { get { return !Done; } }
		/// <summary>
		/// Does nothing here, unlike Unity, which aborts a request still running.
		/// </summary>
		public void Dispose() { }

		/// <summary>
		/// Spaces become %20 here, unlike Unity's EscapeURL, which writes them as +, and
		/// UnEscapeURL leaves + as is.
		/// </summary>
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}

	public class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		/// <summary>
		/// The encoding argument is ignored and values are always UTF-8, unlike Unity, which
		/// encodes them with the given encoding.
		/// </summary>
		public void AddField(string fieldName, string value, Encoding e)
		{
			if (body.Length > 0) body.Append('&');
			body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
	}
}
