// Stand-in for the Unity engine's Debug log (to standard output; errors and warnings prefixed) and
// UnityEngine.Assertions. EngineHost can also hand each line to a listener.
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Debug
	{
		/// <summary>Every logged line (text, stack or null, type); EngineHost exposes it.</summary>
		internal static event Action<string, string, LogType> s_Logged;

		internal static bool s_IsDebugBuild;

		public static bool isDebugBuild
		{
			get { return s_IsDebugBuild; }
		}

		internal static void Write(LogType type, string text, string stack)
		{
			string prefix;
			switch (type)
			{
				case LogType.Error:
				case LogType.Exception:
				case LogType.Assert:
					prefix = "[Error] ";
					break;
				case LogType.Warning:
					prefix = "[Warning] ";
					break;
				default:
					prefix = "";
					break;
			}
			lock (typeof(Debug))
			{
				Console.Out.WriteLine(prefix + text + (stack != null ? "\n" + stack : ""));
				Console.Out.Flush();
			}
			s_Logged?.Invoke(text, stack, type);
		}

		private static string Str(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Write(LogType.Log, Str(message), null);
		}

		public static void Log(object message, Object context)
		{
			// The context object is ignored here, as in the other context overloads, while Unity
			// uses it to link the message to that object.
			Log(message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Write(LogType.Log, string.Format(format, args), null);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, Str(message), null);
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			Write(LogType.Warning, string.Format(format, args), null);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, Str(message), null);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			Write(LogType.Error, string.Format(format, args), null);
		}

		public static void LogException(Exception exception)
		{
			Exception e = exception;
			// Reflection wrappers are peeled off so the thrower's own type and message are logged,
			// whereas Unity logs the exception as given.
			while (e is System.Reflection.TargetInvocationException && e.InnerException != null)
			{
				e = e.InnerException;
			}
			string stack = e.StackTrace;
			if (stack != null)
			{
				// the reflection frames of the engine's own message calls say nothing
				string[] lines = stack.Split('\n');
				stack = string.Join("\n", Array.FindAll(lines, l => !l.Contains("InvokeStub_") && !l.Contains("System.Reflection.")));
			}
			Write(LogType.Exception, e.GetType().Name + ": " + e.Message, stack);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}
	}
}
