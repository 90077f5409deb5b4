// Stand-in for small Unity engine parts: UnityException, AudioSource, TouchScreenKeyboard (no on-screen
// keyboard: not supported), the Android Java bridge (a few calls the code makes, answered from Application and
// SystemInfo), Profiler (the process's memory figures), and the UnityEngine.Video and .Assertions namespaces.
using System;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException()
		{
		}

		public UnityException(string message) : base(message)
		{
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		public bool isPlaying
		{
			get { return false; }
		}

		/// <summary>No sound here.</summary>
		public void PlayOneShot(AudioClip clip)
		{
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress
	}

	/// <summary>The device's on-screen keyboard: it is done as it opens, holding what the player typed
	/// (EngineHost.KeyboardInput), or else the text it opened with.</summary>
	public sealed class TouchScreenKeyboard
	{
		public string text { get; set; }
		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }

		public static bool isSupported
		{
			get { return true; }
		}

		public static bool visible
		{
			get { return false; }
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			return new TouchScreenKeyboard { text = EngineHost.KeyboardInput ?? text, done = true };
		}
	}

	/// <summary>The Android Java bridge: the UnityPlayer activity's package name and the device id.</summary>
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string m_ClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
		}

		public T Call<T>(string methodName, params object[] args)
		{
			object r = null;
			if (methodName == "getPackageName")
			{
				r = Application.identifier;
			}
			else if (typeof(T) == typeof(AndroidJavaObject))
			{
				r = new AndroidJavaObject(methodName);
			}
			else if (typeof(T) == typeof(string))
			{
				r = "";
			}
			return r == null ? default(T) : (T)r;
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			object r = typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(fieldName) : typeof(T) == typeof(string) ? (object)fieldName.ToLowerInvariant() : null;
			return r == null ? default(T) : (T)r;
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			object r = null;
			if (m_ClassName == "android.provider.Settings$Secure" && methodName == "getString")
			{
				r = SystemInfo.deviceUniqueIdentifier;
			}
			else if (typeof(T) == typeof(string))
			{
				r = "";
			}
			else if (typeof(T) == typeof(AndroidJavaObject))
			{
				r = new AndroidJavaObject(methodName);
			}
			return r == null ? default(T) : (T)r;
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}

namespace UnityEngine.Profiling
{
	/// <summary>Memory figures of this process.</summary>
	public static class Profiler
	{
		public static long GetTotalAllocatedMemory()
		{
			return GC.GetTotalMemory(false);
		}

		public static long GetTotalUnusedReservedMemory()
		{
			return Math.Max(0L, GC.GetGCMemoryInfo().TotalCommittedBytes - GC.GetTotalMemory(false));
		}
	}
}

namespace UnityEngine.Video
{
	/// <summary>Video playback: nothing plays here (a using names this namespace; no member is called).</summary>
	public sealed class VideoPlayer : Behaviour
	{
	}
}

namespace UnityEngine.Assertions
{
	/// <summary>Assertions (a using names this namespace; no member is called).</summary>
	public static class Assert
	{
	}
}
