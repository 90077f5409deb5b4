/*
 * A CriAtomSource that plays through Adx2Manager so that each playback is recorded under a
 * category. SetManager must be called before any play method, and plays are skipped until the
 * manager is initialized. SetDefaultCategory lets the shorter PlayNormal and PlayFast overloads
 * leave out the category; for BGM it also attaches a fader with a fade-out time of 500.
 */
using UnityEngine;

/// <summary>
/// ADX2サウンドプレイヤー
/// </summary>
public class Adx2Player : CriAtomSource{

    public string LastSoundName { get; set; }

	private Adx2Manager m_Adx2Manager;

	/// <summary>
	/// SEの場合のプール時に削除する為のデフォルトの考慮情報
	/// </summary>
    private Adx2Const.CATEGORY m_DefaultCategory;

	/// <summary>
	/// Manager設定
	/// </summary>
	public void SetManager( Adx2Manager manager )
	{
		m_Adx2Manager = manager;
	}

	/// <summary>
	/// cueSheetに登録されていることが前提の再生
	/// </summary>
	public void PlayNormal( Adx2Const.CATEGORY category, string soundName, float volume, bool isLoop = false )
	{
		// Loop is applied to this source before the manager plays through it, so the setting
		// covers the new playback.
		if( this.m_Adx2Manager.IsInitialized )
		{
			SetLoop( isLoop );
			this.m_Adx2Manager.Play( category, soundName, volume, this );
			LastSoundName = soundName;
		}
	}

	public void PlayFast( Adx2Const.CATEGORY category, string sourceName, string soundName, float volume, bool isLoop = false)
	{
		if (this.m_Adx2Manager.IsInitialized)
		{
			SetLoop(isLoop);

			this.m_Adx2Manager.PlayFast (category, sourceName, soundName, volume, this);
			this.LastSoundName = soundName;
		}
	}

	/// <summary>
	/// プレイヤー準備
	/// </summary>
	public void SetDefaultCategory(Adx2Const.CATEGORY category)
	{
		this.m_DefaultCategory = category;

		// BGMの場合のデフォルトFADE値を指定する
		if(category == Adx2Const.CATEGORY.BGM)
		{
			player.AttachFader();
			player.SetFadeOutTime(500);
		}
	}
	/// <summary>
	/// cueSheetに登録されていることが前提の再生
	/// </summary>
	public void PlayNormal( string soundName, float volume, bool isLoop = false )
	{
		PlayNormal( this.m_DefaultCategory, soundName, volume, isLoop );
	}

	public void PlayFast( string sourceName, string soundName, float volume, bool isLoop = false)
	{
		PlayFast (this.m_DefaultCategory, sourceName, soundName, volume, isLoop);
	}

    /// <summary>
    /// 再生中
    /// </summary>
    /// <returns>再生中（またはブザー再生中）であればTrue</returns>
    public bool IsPlaying()
    {
        // Prep counts as playing, so this is true from the moment a play is requested.
        if ((status == Status.Prep) || (status == Status.Playing))
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// 再生終了
	/// </summary>
	/// <returns>サウンド再生が終了していたらTrue</returns>
	public bool IsEnd()
	{
		if( status == Status.PlayEnd )
			return true;
		return false;
	}

	/// <summary>
	/// Playerに対してLoop設定を反映させる
	/// </summary>
	private void SetLoop( bool isLoop )
	{
		this.loop = isLoop;
		// The underlying player may not exist yet; the loop flag on the source is set either way.
		if (player != null) {
			this.player.Loop (isLoop);
		}
	}

	/// <summary>
	/// 一時中断
	/// </summary>
	public void SetPause()
	{
		Pause( true );
	}

	/// <summary>
	/// 中断解除
	/// </summary>
	public void SetResume()
	{
		// Unpausing only when paused means a resume on a running source does nothing.
		if( IsPaused() )
		{
			Pause( false );
		}
	}

}
