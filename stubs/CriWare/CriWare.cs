// Stand-in for the CRI middleware's set-up pieces (CriWare, CriWareInitializer, CriWareErrorHandler,
// CriAtomServer, CriAtomExLatencyEstimator): paths from the engine's Application, the library counts
// as initialized once an initializer has woken, and the latency estimate is 0 (no audio device).
using System.IO;
using UnityEngine;

public static class CriWare
{
	/// <summary>Where relative sound file paths are read from.</summary>
	public static string streamingAssetsPath { get { return Application.streamingAssetsPath; } }

	/// <summary>Where installed (downloaded) sound files go.</summary>
	public static string installTargetPath { get { return Application.persistentDataPath; } }

	/// <summary>A relative path is taken under streamingAssetsPath (unless it is that folder's own path without its leading '/'); a "file://" prefix is dropped.</summary>
	internal static string ResolvePath(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return path;
		}
		if (path.StartsWith("file://"))
		{
			path = path.Substring("file://".Length);
		}
		if (Path.IsPathRooted(path))
		{
			return path;
		}
		// An absolute path under streamingAssetsPath whose leading '/' the caller dropped.
		if (("/" + path).StartsWith(streamingAssetsPath + "/"))
		{
			return "/" + path;
		}
		return Path.Combine(streamingAssetsPath, path);
	}
}

public class CriWareInitializer : MonoBehaviour
{
	static bool initialized;

	void Awake()
	{
		initialized = true;
	}

	public static bool IsInitialized()
	{
		return initialized;
	}
}

public class CriWareErrorHandler : MonoBehaviour
{
}

/// <summary>The library's per-frame server object; its GameObject is named "CRIWARE".</summary>
public class CriAtomServer : MonoBehaviour
{
	static CriAtomServer s_instance;

	public static CriAtomServer instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new GameObject("CRIWARE").AddComponent<CriAtomServer>();
			}
			return s_instance;
		}
	}
}

public static class CriAtomExLatencyEstimator
{
	public enum Status
	{
		Stop,
		Processing,
		Done,
		Error,
	}

	public struct EstimatorInfo
	{
		public Status status;
		/// <summary>Estimated output latency in milliseconds.</summary>
		public uint estimated_latency;
	}

	static bool initialized;

	public static void InitializeModule()
	{
		initialized = true;
	}

	public static void FinalizeModule()
	{
		initialized = false;
	}

	/// <summary>No audio device is driven, so once started the estimate is done at 0 ms.</summary>
	public static EstimatorInfo GetCurrentInfo()
	{
		var info = new EstimatorInfo();
		info.status = initialized ? Status.Done : Status.Stop;
		info.estimated_latency = 0;
		return info;
	}
}
