// Stand-in for the CRI file system's web installer (CriFsWebInstaller): Copy(url, path) copies a
// file from a "file://" URL or over HTTP from this machine only (a loopback host such as
// 127.0.0.1; the hosts the game names are pointed here first, see UnityEngine.ServerHost); any other host
// fails with Error.Connection without being contacted. The copy runs in
// ExecuteMain (called once a frame by the user), and status/error/sizes report how it went.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

public class CriFsWebInstaller : IDisposable
{
	public enum Status
	{
		Stop,
		Busy,
		Complete,
		Error,
	}

	public enum Error
	{
		None,
		Timeout,
		Memory,
		LocalFs,
		DNS,
		Connection,
		SSL,
		HTTP,
		Internal,
	}

	public struct StatusInfo
	{
		public Status status;
		public Error error;
		public int httpStatusCode;
		/// <summary>Size of the file in bytes; -1 while unknown.</summary>
		public long contentsSize;
		public long receivedSize;
	}

	public struct ModuleConfig
	{
		public uint numInstallers;
		public string proxyHost;
		public ushort proxyPort;
		public string userAgent;
		public uint inactiveTimeoutSec;
		public bool allowInsecureSSL;
	}

	public static ModuleConfig defaultModuleConfig
	{
		get
		{
			var config = new ModuleConfig();
			config.numInstallers = 2;
			config.proxyHost = null;
			config.proxyPort = 0;
			config.userAgent = null;
			config.inactiveTimeoutSec = 300;
			config.allowInsecureSSL = false;
			return config;
		}
	}

	static ModuleConfig moduleConfig;
	static readonly List<CriFsWebInstaller> pending = new List<CriFsWebInstaller>();

	public static bool isInitialized { get; private set; }

	public static void InitializeModule(ModuleConfig config)
	{
		moduleConfig = config;
		isInitialized = true;
	}

	public static void FinalizeModule()
	{
		pending.Clear();
		isInitialized = false;
	}

	/// <summary>Carries out the copies started since the last call.</summary>
	public static void ExecuteMain()
	{
		var work = pending.ToArray();
		pending.Clear();
		foreach (var installer in work)
		{
			installer.Run();
		}
	}

	StatusInfo info;
	string url;
	string dstPath;

	public CriFsWebInstaller()
	{
		info.status = Status.Stop;
		info.contentsSize = -1;
	}

	public void Copy(string url, string dstPath)
	{
		this.url = url;
		this.dstPath = dstPath;
		info = new StatusInfo();
		info.contentsSize = -1;
		if (!isInitialized)
		{
			Fail(Error.Internal, 0);
			return;
		}
		info.status = Status.Busy;
		pending.Add(this);
	}

	public void Stop()
	{
		pending.Remove(this);
		if (info.status == Status.Busy)
		{
			info.status = Status.Stop;
		}
	}

	public StatusInfo GetStatusInfo()
	{
		return info;
	}

	public void Dispose()
	{
		Stop();
	}

	void Fail(Error error, int httpStatusCode)
	{
		info.status = Status.Error;
		info.error = error;
		info.httpStatusCode = httpStatusCode;
	}

	void Run()
	{
		if (info.status != Status.Busy)
		{
			return;
		}
		Uri uri;
		if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
		{
			Fail(Error.Internal, 0);
			return;
		}
		uri = UnityEngine.ServerHost.Redirect(uri);
		byte[] data;
		if (uri.IsFile)
		{
			if (!File.Exists(uri.LocalPath))
			{
				Fail(Error.HTTP, 404);
				return;
			}
			data = File.ReadAllBytes(uri.LocalPath);
		}
		else if ((uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) && uri.IsLoopback)
		{
			try
			{
				using (var client = new HttpClient())
				{
					client.Timeout = TimeSpan.FromSeconds(moduleConfig.inactiveTimeoutSec > 0 ? moduleConfig.inactiveTimeoutSec : 300);
					using (var response = client.Send(new HttpRequestMessage(HttpMethod.Get, uri)))
					{
						if (!response.IsSuccessStatusCode)
						{
							Fail(Error.HTTP, (int)response.StatusCode);
							return;
						}
						using (var stream = response.Content.ReadAsStream())
						using (var memory = new MemoryStream())
						{
							stream.CopyTo(memory);
							data = memory.ToArray();
						}
						info.httpStatusCode = (int)response.StatusCode;
					}
				}
			}
			catch (TaskCanceledException)
			{
				Fail(Error.Timeout, 0);
				return;
			}
			catch (HttpRequestException)
			{
				Fail(Error.Connection, 0);
				return;
			}
		}
		else
		{
			// Only this machine is reachable.
			Fail(Error.Connection, 0);
			return;
		}
		info.contentsSize = data.Length;
		try
		{
			File.WriteAllBytes(dstPath, data);
		}
		catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
		{
			Fail(Error.LocalFs, info.httpStatusCode);
			return;
		}
		info.receivedSize = data.Length;
		info.status = Status.Complete;
	}
}
