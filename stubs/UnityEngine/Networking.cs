// Stand-in for the Unity engine's web access: WWW and UnityEngine.Networking.UnityWebRequest with its download
// and upload handlers. file:// URLs and plain paths read files (at once); http(s) goes only to this machine
// (127.0.0.1 / localhost, a real request, waited for as it is made: frames run at full speed, and a timeout the
// game counts in frames must not end a request this machine answers at once); any other host fails with an
// error, as on a closed network. The hosts the game's code names are first pointed at this machine (ServerHost).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// The setting that points every host the game's code names (its server, asset and sound storage, sign-in
	/// service…) at this machine: the environment variable GAME_SERVER_HOST, "host" or "host:port", default
	/// 127.0.0.1. An http(s) URL naming any other host goes there instead, as plain http (what stands in for those
	/// hosts here is a plain server, such as a file server), so a named host is never contacted; a setting that is
	/// not this machine fails like any other host.
	/// </summary>
	internal static class ServerHost
	{
		internal static Uri Redirect(Uri uri)
		{
			if ((uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) || uri.IsLoopback || WebTransfer.IsLocalHost(uri.Host))
			{
				return uri;
			}
			string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
			host = string.IsNullOrWhiteSpace(host) ? "127.0.0.1" : host.Trim();
			var builder = new UriBuilder(uri) { Scheme = Uri.UriSchemeHttp, Port = uri.IsDefaultPort ? -1 : uri.Port };
			int colon = host.LastIndexOf(':');
			int port;
			if (colon > 0 && colon == host.IndexOf(':') && int.TryParse(host.Substring(colon + 1), out port))
			{
				builder.Port = port;
				host = host.Substring(0, colon);
			}
			builder.Host = host;
			return builder.Uri;
		}
	}

	/// <summary>One transfer: a file read, or an HTTP request to this machine.</summary>
	internal sealed class WebTransfer
	{
		private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
		private readonly object m_Lock = new object();
		private Task m_Task;
		private bool m_Done;
		internal byte[] m_Data = new byte[0];
		internal string m_Error;
		internal long m_ResponseCode;
		internal string m_LocalPath;
		internal readonly Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		internal bool IsDone
		{
			get
			{
				lock (m_Lock)
				{
					return m_Done;
				}
			}
		}

		internal static bool IsLocalHost(string host)
		{
			return host == "127.0.0.1" || host == "localhost" || host == "::1" || host == "[::1]";
		}

		internal void Start(string url, string method, byte[] body, IDictionary<string, string> headers)
		{
			Uri uri;
			if (string.IsNullOrEmpty(url))
			{
				Finish(null, "Malformed URL", 0);
				return;
			}
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || !url.Contains("://"))
			{
				string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
				m_LocalPath = path;
				if (File.Exists(path))
				{
					Finish(File.ReadAllBytes(path), null, 200);
				}
				else if (Directory.Exists(path))
				{
					Finish(new byte[0], null, 200);
				}
				else
				{
					Finish(null, "Couldn't open file " + path, 0);
				}
				return;
			}
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
			{
				Finish(null, "Unsupported protocol", 0);
				return;
			}
			uri = ServerHost.Redirect(uri);
			if (!IsLocalHost(uri.Host))
			{
				Finish(null, "Cannot resolve destination host", 0);
				return;
			}
			var request = new HttpRequestMessage(new HttpMethod(method ?? "GET"), uri);
			var contentHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			if (headers != null)
			{
				foreach (var h in headers)
				{
					if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
					{
						contentHeaders[h.Key] = h.Value;
					}
					else
					{
						request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
			}
			if (body != null)
			{
				request.Content = new ByteArrayContent(body);
				foreach (var h in contentHeaders)
				{
					if (!string.Equals(h.Key, "Content-Length", StringComparison.OrdinalIgnoreCase))
					{
						request.Content.Headers.Remove(h.Key);
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
			}
			m_Task = Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
					{
						byte[] data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						lock (m_Lock)
						{
							foreach (var h in response.Headers)
							{
								m_ResponseHeaders[h.Key] = string.Join(", ", h.Value);
							}
							foreach (var h in response.Content.Headers)
							{
								m_ResponseHeaders[h.Key] = string.Join(", ", h.Value);
							}
						}
						int code = (int)response.StatusCode;
						Finish(data, code >= 400 ? code + " " + response.ReasonPhrase : null, code);
					}
				}
				catch (Exception e)
				{
					Finish(null, e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host", 0);
				}
			});
			m_Task.Wait();
		}

		private void Finish(byte[] data, string error, long code)
		{
			lock (m_Lock)
			{
				if (m_Done)
				{
					return;
				}
				m_Data = data ?? new byte[0];
				m_Error = error;
				m_ResponseCode = code;
				m_Done = true;
			}
		}

		internal void Abort()
		{
			Finish(null, "Request aborted", 0);
		}
	}

	/// <summary>A download (or POST) by URL; yield it to wait for the end.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private readonly WebTransfer m_Transfer = new WebTransfer();
		private readonly string m_Url;
		private AssetBundle m_AssetBundle;
		private Texture2D m_Texture;

		public WWW(string url)
		{
			m_Url = url;
			m_Transfer.Start(url, "GET", null, null);
		}

		public WWW(string url, byte[] postData)
		{
			m_Url = url;
			m_Transfer.Start(url, postData != null ? "POST" : "GET", postData, null);
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			m_Transfer.Start(url, postData != null ? "POST" : "GET", postData, headers);
		}

		public string url
		{
			get { return m_Url; }
		}

		public bool isDone
		{
			get { return m_Transfer.IsDone; }
		}

		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		/// <summary>Null while running and on success.</summary>
		public string error
		{
			get { return isDone ? m_Transfer.m_Error : null; }
		}

		public byte[] bytes
		{
			get { return isDone ? m_Transfer.m_Data : new byte[0]; }
		}

		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		public Texture2D texture
		{
			get
			{
				if (m_Texture == null)
				{
					m_Texture = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(m_Url ?? "") };
					m_Texture.LoadImage(bytes);
				}
				return m_Texture;
			}
		}

		/// <summary>The bundle at a folder path, or in the downloaded zip bytes; null otherwise.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (m_AssetBundle == null && isDone && m_Transfer.m_Error == null)
				{
					m_AssetBundle = AssetBundle.Open(m_Transfer.m_LocalPath, m_Transfer.m_Data);
				}
				return m_AssetBundle;
			}
		}

		public void Dispose()
		{
		}
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		internal byte[] m_Data = new byte[0];

		public byte[] data
		{
			get { return m_Data; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(m_Data); }
		}

		public bool isDone { get; internal set; }

		public void Dispose()
		{
		}
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
	}

	public class UploadHandler : IDisposable
	{
		internal byte[] m_Data;

		public byte[] data
		{
			get { return m_Data; }
		}

		public string contentType { get; set; }

		public void Dispose()
		{
		}
	}

	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data)
		{
			m_Data = data;
		}
	}

	public class UnityWebRequest : IDisposable
	{
		private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private WebTransfer m_Transfer;
		private bool m_Finished;

		public UnityWebRequest()
		{
		}

		public UnityWebRequest(string url) : this(url, "GET")
		{
		}

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		public string url { get; set; }
		public string method { get; set; }
		public int timeout { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public DownloadHandler downloadHandler { get; set; }

		public void SetRequestHeader(string name, string value)
		{
			m_Headers[name] = value;
		}

		/// <summary>Starts the request; the operation is done when it ends.</summary>
		public AsyncOperation Send()
		{
			m_Transfer = new WebTransfer();
			if (uploadHandler != null && uploadHandler.contentType != null && !m_Headers.ContainsKey("Content-Type"))
			{
				m_Headers["Content-Type"] = uploadHandler.contentType;
			}
			m_Transfer.Start(url, method, uploadHandler != null ? uploadHandler.m_Data : null, m_Headers);
			AsyncOperation op = new AsyncOperation();
			op.m_Poll = () => isDone;
			return op;
		}

		public bool isDone
		{
			get
			{
				if (m_Transfer == null || !m_Transfer.IsDone)
				{
					return false;
				}
				if (!m_Finished)
				{
					m_Finished = true;
					if (downloadHandler != null)
					{
						downloadHandler.m_Data = m_Transfer.m_Data;
						downloadHandler.isDone = true;
					}
				}
				return true;
			}
		}

		public string error
		{
			get { return isDone ? m_Transfer.m_Error : null; }
		}

		/// <summary>A system error (no connection, aborted); an HTTP error status is not one.</summary>
		public bool isError
		{
			get { return isDone && m_Transfer.m_Error != null && m_Transfer.m_ResponseCode < 400; }
		}

		public void Abort()
		{
			if (m_Transfer != null)
			{
				m_Transfer.Abort();
			}
		}

		public void Dispose()
		{
		}
	}
}
