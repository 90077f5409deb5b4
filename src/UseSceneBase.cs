/*
 * Routes sound and screen-fade requests from derived scenes to the SoundManager and
 * GameSceneManager singletons. Most members forward a single call. The coroutines add waiting:
 * each Play…Coroutine polls every frame until its channel reports enabled, then plays once.
 * CoStopBgmFadeVolume lowers BGM volume over VolumeFadeOutTime, stops it, then restores the user's
 * volume. FadeWait sets IsFadeScreenRunning, passes FadeScreenFinish as the fade's completion
 * callback, and yields until that callback clears the flag; the fade wrappers only pick colour and
 * direction.
 */
using System;
using System.Collections;
using UnityEngine;

public class UseSceneBase : SceneBase
{
	public UseSceneBase()
	{
	}

	/// <summary>
	/// Only logs, then ends on its first step.
	/// </summary>
	public override IEnumerator RestartScene()
	{
		Debug.Log("BaseManager.RestartScene!");
		yield break;
	}

	protected void CreateSoundSource()
	{
		Singleton<SoundManager>.Instance.CreateAtomSource();
	}

	protected void CreateSoundSource(int bgmNumber, string[] voiceFileNames = null, bool isInternalBGM = true)
	{
		Singleton<SoundManager>.Instance.CreateAtomSource(bgmNumber, voiceFileNames, isInternalBGM);
	}

	/// <summary>
	/// Does nothing for a null or empty name. Otherwise it recreates the sound source and starts
	/// the cue at time 0, unless that cue is already named as playing and BGM is playing.
	/// </summary>
	protected void CreateSoundSourceBgmName(string bgmName = "")
	{
		if (string.IsNullOrEmpty(bgmName))
		{
			return;
		}
		if (!this.IsPlayingBgmName(bgmName) || !Singleton<SoundManager>.Instance.IsPlayBgm())
		{
			this.CreateSoundSource();
			this.StartBgm(bgmName, 0);
		}
	}

	/// <summary>
	/// Same condition as CreateSoundSourceBgmName, written as an early return.
	/// </summary>
	protected void CreateSoundSourceAndPlayBgm(string bgmName = "")
	{
		if (string.IsNullOrEmpty(bgmName) || (this.IsPlayingBgmName(bgmName) && Singleton<SoundManager>.Instance.IsPlayBgm()))
		{
			return;
		}
		this.CreateSoundSource();
		this.StartBgm(bgmName, 0);
	}

	protected bool IsBgmEnable()
	{
		return Singleton<SoundManager>.Instance.IsBgmEnable();
	}

	/// <summary>
	/// Returns 0 while BGM is not enabled. The result, including that 0, is cached in BgmTimeThis
	/// for GetBgmTimeThis.
	/// </summary>
	protected long GetBgmTime()
	{
		long num = 0L;
		if (this.IsBgmEnable())
		{
			num = Singleton<SoundManager>.Instance.GetBgmTime();
		}
		this.BgmTimeThis = num;
		return num;
	}

	protected long GetBgmTimeThis()
	{
		return this.BgmTimeThis;
	}

	protected void StartBgm(string cueName = null, int time = 0)
	{
		Singleton<SoundManager>.Instance.StartBgm(cueName, time);
	}

	protected bool StopBgm()
	{
		return Singleton<SoundManager>.Instance.StopBgm();
	}

	/// <summary>
	/// Example: a stored user volume of 80 gives baseVolume 0.8. With 0.25 s left of the 0.5 s
	/// fade, percent is 0.5 and the volume is set to 0.4.
	/// </summary>
	protected IEnumerator CoStopBgmFadeVolume()
	{
		float baseVolume = (float)Singleton<UserDataManager>.Instance.GetBgmVolume() / 100f;
		float timer = this.VolumeFadeOutTime;
		while (true)
		{
			timer -= Time.deltaTime;
			if (timer < 0f)
			{
				break;
			}
			float percent = timer / this.VolumeFadeOutTime;
			Singleton<SoundManager>.Instance.SetBgmVolume(baseVolume * percent);
			yield return null;
		}
		this.StopBgm();
		yield return null;
		yield return null;
		yield return null;
		// Restoring after the stop leaves the volume at the user's level rather than at the last
		// faded value near zero.
		Singleton<SoundManager>.Instance.SetBgmVolume(baseVolume);
		yield break;
	}

	protected bool IsStartBgm()
	{
		return Singleton<SoundManager>.Instance.IsStartBgm();
	}

	protected bool IsBgmEnd()
	{
		return Singleton<SoundManager>.Instance.IsBgmEnd();
	}

	protected bool IsPlayingBgmName(string bgmName)
	{
		return Singleton<SoundManager>.Instance.IsPlayingBgmName(bgmName);
	}

	protected void SetBgmVolume(float volume)
	{
		Singleton<SoundManager>.Instance.SetBgmVolume(volume);
	}

	/// <summary>
	/// Goes through the tap-SE path, exactly like PlayTapSe.
	/// </summary>
	protected void PlaySeDetermine(string cueName)
	{
		Singleton<SoundManager>.Instance.PlayTapSe(cueName);
	}

	protected void PlaySe(string cueName)
	{
		Singleton<SoundManager>.Instance.PlaySeBySimple(cueName);
	}

	internal void PlaySe(SoundDefine.SeNumber number)
	{
		this.PlaySe(SoundDefine.GetSeName(number));
	}

	protected void PlayTapSe(string cueName)
	{
		Singleton<SoundManager>.Instance.PlayTapSe(cueName);
	}

	protected void PlaySeBySimple(string cueName)
	{
		Singleton<SoundManager>.Instance.PlaySeBySimple(cueName);
	}

	/// <summary>
	/// Never finishes while SE stays disabled, so the caller must be able to stop it.
	/// </summary>
	internal IEnumerator PlaySeCoroutine(SoundDefine.SeNumber number)
	{
		for (;;)
		{
			if (Singleton<SoundManager>.Instance.IsSeEnable())
			{
				this.PlaySe(number);
				break;
			}
			yield return null;
		}
		yield break;
	}

	protected IEnumerator PlayTapSeCoroutine(string cueName)
	{
		for (;;)
		{
			if (Singleton<SoundManager>.Instance.IsTapSeEnable())
			{
				this.PlayTapSe(cueName);
				break;
			}
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Plays once at once, then once per elapsed interval. Example: callCnt 3 and interval 0.2 play
	/// at about 0, 0.2 and 0.4 s. Subtracting the interval keeps the leftover time, so frame length
	/// does not add drift; at most one play happens per frame.
	/// </summary>
	protected IEnumerator PlaySeRepeat(string cueName, int callCnt, float callInterval)
	{
		this.PlaySe(cueName);
		int currentCnt = 1;
		float currentTime = 0f;
		for (;;)
		{
			currentTime += Time.deltaTime;
			if (currentTime >= callInterval)
			{
				this.PlaySe(cueName);
				currentTime -= callInterval;
				currentCnt++;
			}
			if (currentCnt >= callCnt)
			{
				break;
			}
			yield return null;
		}
		yield break;
	}

	protected void StopSe()
	{
		Singleton<SoundManager>.Instance.StopSe();
	}

	protected void StopTapSe(string cueName)
	{
		Singleton<SoundManager>.Instance.StopTapSe(cueName);
	}

	/// <summary>
	/// Voice cues keyed by SeNumber use the same SoundDefine.GetSeName lookup as SE.
	/// </summary>
	internal void PlayVoice(SoundDefine.SeNumber number)
	{
		this.PlayVoice(SoundDefine.GetSeName(number));
	}

	internal void PlayVoiceStr(SoundDefine.SeNumber number)
	{
		this.PlayVoiceStr(SoundDefine.GetSeName(number));
	}

	protected void PlayVoice(string cueName)
	{
		Singleton<SoundManager>.Instance.PlayVoice(cueName, false, string.Empty);
	}

	protected void PlayVoiceStr(string cueName)
	{
		Singleton<SoundManager>.Instance.PlayVoiceStr(cueName);
	}

	protected IEnumerator PlayVoiceCoroutine(string cueName)
	{
		for (;;)
		{
			if (Singleton<SoundManager>.Instance.IsVoiceEnable())
			{
				this.PlayVoice(cueName);
				break;
			}
			yield return null;
		}
		yield break;
	}

	protected IEnumerator PlayVoiceStrCoroutine(string cueName)
	{
		for (;;)
		{
			if (Singleton<SoundManager>.Instance.IsVoiceStrEnable())
			{
				this.PlayVoiceStr(cueName);
				break;
			}
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// A value not defined in enumType is logged and replaced by Enum.Parse of "0", which yields
	/// the enum's zero value even if no member has it.
	/// </summary>
	protected object ToEnumFromInt(object value, Type enumType)
	{
		object obj = null;
		if (Enum.IsDefined(enumType, value))
		{
			obj = Enum.Parse(enumType, value.ToString());
		}
		else
		{
			Debug.LogError(string.Concat(new object[]
			{
				"OutOfEnumValue enumType=",
				enumType,
				", value=",
				value,
				" ,DummySet=0"
			}));
			obj = Enum.Parse(enumType, "0");
		}
		return obj;
	}

	protected void FadeScreenFinish()
	{
		this.IsFadeScreenRunning = false;
	}

	protected IEnumerator FadeOutIn(bool isWhite, float outTime, float inTime)
	{
		yield return base.StartCoroutine(this.FadeWait(isWhite, true, outTime));
		yield return base.StartCoroutine(this.FadeWait(isWhite, false, inTime));
		yield break;
	}

	protected IEnumerator WhiteFadeOut(float time = 0.1f)
	{
		yield return base.StartCoroutine(this.FadeWait(true, true, time));
		yield break;
	}

	protected IEnumerator WhiteFadeIn(float time = 0.1f)
	{
		yield return base.StartCoroutine(this.FadeWait(true, false, time));
		yield break;
	}

	protected IEnumerator BlackFadeOut(float time = 0.1f)
	{
		yield return base.StartCoroutine(this.FadeWait(false, true, time));
		yield break;
	}

	protected IEnumerator BlackFadeIn(float time = 0.1f)
	{
		yield return base.StartCoroutine(this.FadeWait(false, false, time));
		yield break;
	}

	private IEnumerator FadeWait(bool isWhite, bool isOut, float time)
	{
		// Setting the flag before starting the fade means a callback that runs during the
		// FadeOut/FadeIn call still ends the wait at once.
		this.IsFadeScreenRunning = true;
		if (isOut)
		{
			Singleton<GameSceneManager>.Instance.FadeOut(time, new Action(this.FadeScreenFinish), isWhite);
		}
		else
		{
			Singleton<GameSceneManager>.Instance.FadeIn(time, new Action(this.FadeScreenFinish), isWhite);
		}
		while (this.IsFadeScreenRunning)
		{
			// Yields once per frame until FadeScreenFinish runs.
			yield return false;
		}
		yield break;
	}

	/// <summary>
	/// Cleared only by FadeScreenFinish and shared by every fade of this scene. Overlapping
	/// FadeWait calls therefore all end when the first callback arrives.
	/// </summary>
	private bool IsFadeScreenRunning;

	private const float WhiteFadeOutInTIme = 0.1f;

	private long BgmTimeThis;

	/// <summary>
	/// Length in seconds of the BGM fade, compared against Time.deltaTime.
	/// </summary>
	private readonly float VolumeFadeOutTime = 0.5f;
}
