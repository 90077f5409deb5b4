// Stand-in for the Unity engine's Input: a device with no touches and no mouse (touchCount 0, every button up);
// a key is down only while the player holds it (EngineHost.PressKey, a line of the start program naming the key).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32,
		A = 97,
		D = 100,
		E = 101,
		Q = 113,
		R = 114,
		S = 115,
		T = 116,
		W = 119,
		Y = 121,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}

	public static class Input
	{
		public static int touchCount
		{
			get { return 0; }
		}

		public static Touch[] touches
		{
			get { return new Touch[0]; }
		}

		public static bool multiTouchEnabled { get; set; } = true;

		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static Vector2 mouseScrollDelta
		{
			get { return Vector2.zero; }
		}

		public static Touch GetTouch(int index)
		{
			throw new UnityException("Index out of bounds.");
		}

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}

		/// <summary>Key → the first and the last frame it is held.</summary>
		internal static readonly Dictionary<KeyCode, (int from, int to)> s_Held = new Dictionary<KeyCode, (int from, int to)>();

		public static bool GetKey(KeyCode key)
		{
			(int from, int to) held;
			return s_Held.TryGetValue(key, out held) && held.from <= Time.frameCount && Time.frameCount <= held.to;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			(int from, int to) held;
			return s_Held.TryGetValue(key, out held) && held.from == Time.frameCount;
		}
	}
}
