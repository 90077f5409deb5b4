// Stand-in for the Unity engine's Application, Screen, SystemInfo, QualitySettings and the platform enums.
// Folders: dataPath = the repo's Assets folder (GAME_ASSETS_DIR, else found upward from the current and the
// program's folder), persistentDataPath = GAME_SAVE_DIR or a folder under the system temp folder.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		tvOS = 31
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		private static string s_DataPath;
		private static string s_PersistentDataPath;
		internal static bool s_QuitRequested;

		/// <summary>The Assets folder (forward slashes, as Unity gives it).</summary>
		public static string dataPath
		{
			get
			{
				if (s_DataPath == null)
				{
					s_DataPath = FindAssetsFolder();
				}
				return s_DataPath;
			}
			internal set { s_DataPath = value == null ? null : Path.GetFullPath(value).Replace('\\', '/').TrimEnd('/'); }
		}

		public static string streamingAssetsPath
		{
			get { return dataPath + "/StreamingAssets"; }
		}

		public static string persistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
				{
					string env = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
					persistentDataPath = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "game-save") : env;
				}
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
			internal set { s_PersistentDataPath = value == null ? null : Path.GetFullPath(value).Replace('\\', '/').TrimEnd('/'); }
		}

		public static string temporaryCachePath
		{
			get
			{
				string p = persistentDataPath + "/Cache";
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static RuntimePlatform platform
		{
			// Fixed, whereas Unity gives the platform actually running, so any branch for iOS,
			// desktop or the editor is never taken here.
			get { return RuntimePlatform.Android; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string version { get; internal set; } = "1.0.0";

		public static string identifier { get; internal set; } = "com.example.game";

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>No browser here: logs the address, an http(s) one pointed at this machine as ServerHost does.</summary>
		public static void OpenURL(string url)
		{
			Uri uri;
			Debug.Log("Application.OpenURL: " + (Uri.TryCreate(url, UriKind.Absolute, out uri) ? ServerHost.Redirect(uri).AbsoluteUri : url));
		}

		/// <summary>Ends the host's frame loop; PlayerPrefs are saved.</summary>
		public static void Quit()
		{
			s_QuitRequested = true;
			PlayerPrefs.Save();
		}

		private static string FindAssetsFolder()
		{
			string env = Environment.GetEnvironmentVariable("GAME_ASSETS_DIR");
			if (!string.IsNullOrEmpty(env))
			{
				return Path.GetFullPath(env).Replace('\\', '/').TrimEnd('/');
			}
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources")))
					{
						return Path.Combine(d.FullName, "Assets").Replace('\\', '/');
					}
				}
			}
			return Path.Combine(Directory.GetCurrentDirectory(), "Assets").Replace('\\', '/');
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1334;
		public static int height { get; internal set; } = 750;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public sealed class SleepTimeout
	{
		public const int SystemSetting = -2;
	}

	public sealed class SystemInfo
	{
		public static string deviceModel
		{
			// Fixed text, whereas Unity gives the model of the real device.
			get { return "Stand-in device"; }
		}

		public static string deviceName
		{
			get { return Environment.MachineName; }
		}

		public static string deviceUniqueIdentifier
		{
			get { return "00000000000000000000000000000000"; }
		}
	}

	public sealed class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}
}
