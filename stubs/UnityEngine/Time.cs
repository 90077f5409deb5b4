// Stand-in for the Unity engine's Time: a fixed time step per frame, advanced by EngineCore.RunFrame
// (FixedUpdate runs on its own 0.02 s steps as in Unity).
// All clocks (realtimeSinceStartup too) count frames, so runs are repeatable.
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Step = 1f / 60f;
		internal static float s_Time;
		internal static float s_UnscaledTime;
		internal static float s_DeltaTime;
		internal static float s_LevelLoadTime;
		internal static float s_FixedTime;
		internal static bool s_InFixedStep;
		internal static int s_FrameCount;
		private static float s_TimeScale = 1f;

		public static float time
		{
			get { return s_Time; }
		}

		/// <summary>The frame's step (the fixed step inside FixedUpdate).</summary>
		public static float deltaTime
		{
			get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float realtimeSinceStartup
		{
			get { return s_UnscaledTime; }
		}

		public static float timeSinceLevelLoad
		{
			get { return s_Time - s_LevelLoadTime; }
		}

		public static int frameCount
		{
			get { return s_FrameCount; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance()
		{
			s_FrameCount++;
			s_DeltaTime = s_Step * s_TimeScale;
			s_Time += s_DeltaTime;
			s_UnscaledTime += s_Step;
		}

		internal static void Reset()
		{
			s_Time = 0f;
			s_UnscaledTime = 0f;
			s_DeltaTime = 0f;
			s_LevelLoadTime = 0f;
			s_FixedTime = 0f;
			s_InFixedStep = false;
			s_FrameCount = 0;
			s_TimeScale = 1f;
		}
	}
}
