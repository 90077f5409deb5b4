// Stand-in for the CRI ADX2 sound library's players (CriAtomSource, CriAtomExPlayer,
// CriAtomExPlayback): playback as state. A playback's time (GetTimeSyncedWithAudio, in ms) runs
// on the engine's clock (Time.realtimeSinceStartup) from its Play, starting at the source's
// startTime, and stands still while its player is paused. A cue with a length ends after it
// (unless looped); Stop ends a playback at once. No sound is made.
using System.Collections.Generic;
using UnityEngine;

public class CriAtomSource : MonoBehaviour
{
	public enum Status
	{
		Stop,
		Prep,
		Playing,
		PlayEnd,
		Error,
	}

	public string cueSheet = string.Empty;
	public string cueName = string.Empty;
	public float volume = 1.0f;
	public bool loop;
	/// <summary>Start position in milliseconds for the next Play.</summary>
	public int startTime;
	public bool androidUseLowLatencyVoicePool;

	CriAtomExPlayer playerInstance = new CriAtomExPlayer();
	CriAtomExPlayback lastPlayback;

	public CriAtomExPlayer player { get { return playerInstance; } }

	/// <summary>State of the latest playback: Stop before any, PlayEnd once it has ended.</summary>
	public Status status
	{
		get
		{
			if (!lastPlayback.IsValid)
			{
				return Status.Stop;
			}
			switch (lastPlayback.GetStatus())
			{
				case CriAtomExPlayback.Status.Prep: return Status.Prep;
				case CriAtomExPlayback.Status.Playing: return Status.Playing;
				default: return Status.PlayEnd;
			}
		}
	}

	public CriAtomExPlayback Play()
	{
		return Play(cueName);
	}

	/// <summary>Starts a cue of the cue sheet named by cueSheet; an unknown sheet or cue gives an ended playback.</summary>
	public CriAtomExPlayback Play(string cueName)
	{
		this.cueName = cueName;
		long length = -1;
		bool found = false;
		CriAtomCueSheet sheet = CriAtom.GetCueSheet(cueSheet);
		CriAtomEx.CueInfo info;
		if (sheet != null && sheet.acb != null && sheet.acb.GetCueInfo(cueName, out info))
		{
			found = true;
			length = info.length;
		}
		else
		{
			Debug.LogWarning("[CriAtomSource] cue not found: " + cueSheet + "/" + cueName);
		}
		lastPlayback = playerInstance.Start(startTime, length, loop, found);
		return lastPlayback;
	}

	public void Stop()
	{
		playerInstance.Stop();
	}

	public void Pause(bool sw)
	{
		playerInstance.Pause(sw);
	}

	public bool IsPaused()
	{
		return playerInstance.IsPaused();
	}

	void OnDestroy()
	{
		playerInstance.Stop();
	}
}

public class CriAtomExPlayer
{
	readonly List<CriAtomExPlayback.State> playbacks = new List<CriAtomExPlayback.State>();
	bool paused;
	bool loop;

	public bool hasFader { get; private set; }
	/// <summary>Fade-out time in milliseconds (kept; a stop ends the playback at once).</summary>
	public int fadeOutTime { get; private set; }

	public void AttachFader()
	{
		hasFader = true;
	}

	public void SetFadeOutTime(int ms)
	{
		fadeOutTime = ms;
	}

	public void Loop(bool sw)
	{
		loop = sw;
	}

	internal CriAtomExPlayback Start(long startTimeMs, long lengthMs, bool sourceLoop, bool found)
	{
		playbacks.RemoveAll(p => p.IsRemoved);
		var state = new CriAtomExPlayback.State(startTimeMs, lengthMs, sourceLoop || loop, paused);
		if (!found)
		{
			state.Stop();
		}
		playbacks.Add(state);
		return new CriAtomExPlayback(state);
	}

	public void Stop()
	{
		foreach (var p in playbacks)
		{
			p.Stop();
		}
		playbacks.Clear();
	}

	public void Pause(bool sw)
	{
		paused = sw;
		foreach (var p in playbacks)
		{
			p.SetPaused(sw);
		}
	}

	public bool IsPaused()
	{
		return paused;
	}
}

public struct CriAtomExPlayback
{
	public enum Status
	{
		Prep,
		Playing,
		Removed,
	}

	/// <summary>Shared state of one playback (the struct is a handle to it).</summary>
	internal sealed class State
	{
		readonly long startTimeMs;
		readonly long lengthMs;
		readonly bool loop;
		double accumulatedMs;
		double resumedAt;
		bool paused;
		bool stopped;

		public State(long startTimeMs, long lengthMs, bool loop, bool paused)
		{
			this.startTimeMs = startTimeMs;
			this.lengthMs = lengthMs;
			this.loop = loop;
			this.paused = paused;
			resumedAt = Now;
		}

		static double Now { get { return Time.realtimeSinceStartup; } }

		double ElapsedMs { get { return accumulatedMs + (paused ? 0.0 : (Now - resumedAt) * 1000.0); } }

		public long Position { get { return startTimeMs + (long)ElapsedMs; } }

		public bool IsRemoved
		{
			get { return stopped || (!loop && lengthMs >= 0 && Position >= lengthMs); }
		}

		public void Stop()
		{
			stopped = true;
		}

		public void SetPaused(bool sw)
		{
			if (sw == paused)
			{
				return;
			}
			if (sw)
			{
				accumulatedMs = ElapsedMs;
			}
			else
			{
				resumedAt = Now;
			}
			paused = sw;
		}
	}

	readonly State state;

	internal CriAtomExPlayback(State state)
	{
		this.state = state;
	}

	internal bool IsValid { get { return state != null; } }

	public Status status { get { return GetStatus(); } }

	public Status GetStatus()
	{
		return state == null || state.IsRemoved ? Status.Removed : Status.Playing;
	}

	/// <summary>Playback position in milliseconds; -1 once the playback has ended.</summary>
	public long GetTimeSyncedWithAudio()
	{
		return state == null || state.IsRemoved ? -1 : state.Position;
	}

	public void Stop()
	{
		if (state != null)
		{
			state.Stop();
		}
	}
}
