/*
 * Plays sounds by cue name through the SoundManager singleton. OnPlayVoiceSe passes SeFileName as
 * the file, which is set in the Inspector or by SetSeFileName. OnPlayCommonSe always passes the
 * fixed common file name.
 */
using UnityEngine;

/// <summary>
/// 子供のオブジェクトのアニメーションで音声を指定再生する
/// </summary>
public class AnimationSeContoroller : MonoBehaviour 
{
	[SerializeField]
	private string				SeFileName;				// 再生時指定するファイル名

	readonly string InGameCommonSeFileName = "external_InGame_SE_MEM";

	/// <summary>
	/// 指定CueNameを再生する
	/// </summary>
    public void OnPlayVoiceSe(string cueName)
    {
		Singleton<SoundManager>.Instance.PlayVoiceFromSeName(cueName, SeFileName );

	}

	/// <summary>
	/// ＳＥ＿Ｃｏｍｍｏｎを再生する
	/// </summary>
    public void OnPlayCommonSe( string cueName )
	{
		Singleton<SoundManager>.Instance.PlayVoiceFromSeName(cueName, InGameCommonSeFileName );
	}

	public void SetSeFileName(string seFileName)
	{
		SeFileName = seFileName;
	}

}
