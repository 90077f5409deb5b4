/*
 * Draws a debug overlay. An FPS label is updated every frame from the last frame's delta time. A
 * text block shows the build number, the current server and memory figures, and the memory part is
 * refreshed only every half second.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Profiling;

public class DebugMenuManager : Singleton<DebugMenuManager>
{
	[SerializeField]
	private Text FramePerSecondTextObject;

	[SerializeField]
	private Text DebugInfoText;

	private static float CurrentFPS;

	private static readonly int MegaByteSize = 1048576;

	private static readonly float UpdateInterval = 0.5f;

	/// <summary>
	/// Starts equal to the interval, so the memory text is filled on the very first frame.
	/// </summary>
	private float ElapsedTime = UpdateInterval;

	private string MemoryInfoText = string.Empty;

	private StringBuilder DebugInfoBuilder = new StringBuilder();

	private void Update()
	{
		ElapsedTime += Time.deltaTime;
		if (UpdateInterval <= ElapsedTime)
		{
			UpdateUsedMemorySize();
			// Subtracting rather than zeroing keeps the overshoot: an elapsed 0.53 s leaves 0.03 s
			// toward the next refresh.
			ElapsedTime -= UpdateInterval;
		}
		UpdateFPS();

        DebugInfoBuilder.Length = 0;
		DebugInfoBuilder.Append("BuildVer : " + Singleton<GameManager>.Instance.BuildNumberForDebug + "\n");
		DebugInfoBuilder.Append("Server : " + NetworkDefinition.CurrentServer() + "\n");
		DebugInfoBuilder.Append(MemoryInfoText);
		DebugInfoText.text = DebugInfoBuilder.ToString();
	}

	private void UpdateFPS()
	{
		FramePerSecondTextObject.text = GetFPS();
	}

	private void UpdateUsedMemorySize()
	{
		MemoryInfoText = GetUsedMemorySize();
	}

	public static string GetFPS()
	{
		// This is the instantaneous rate, so a 0.016 s frame gives "62.50". The value is also
		// cached for GetCurrentFPS.
		CurrentFPS = 1f / Time.deltaTime;
		return CurrentFPS.ToString("0.00") + " / " + Application.targetFrameRate + " FPS";
    }

	public static float GetCurrentFPS()
	{
		return CurrentFPS;
    }

  public static string GetUsedMemorySize()
	{
		float num = -1f;
		float num2 = 0f;
		// Dividing a long by an int truncates to whole megabytes before the float conversion, so
		// 5,767,168 bytes prints as "5.00".
		num = Profiler.GetTotalUnusedReservedMemory() / MegaByteSize;
		num2 = Profiler.GetTotalAllocatedMemory() / MegaByteSize;
		return string.Format("FREE: {0} MB\nUSED: {1} MB", num.ToString("0.00"), num2.ToString("0.00"));
	}
}
