/*
 * Volume slider that plays a sound effect when the pointer is released, so the player hears the
 * level just set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// Title: 音量用Slider
/// </summary>
public class OptionVolumeSlider : Slider {

	#region -Privavte Values-
	/// <summary>
	/// Set through SetSeType; until then it holds the enum's default value.
	/// </summary>
	private SoundDefine.SeNumber SeType;
	#endregion

	#region -Public Methods-
	/// <summary>
	/// ポインターダウン
	/// </summary>
	public override void OnPointerDown( PointerEventData eventData ) {
		base.OnPointerDown( eventData );
	}

	/// <summary>
	/// ポインターアップ
	/// 確認のためSEを鳴らす
	/// </summary>
	public override void OnPointerUp( PointerEventData eventData ) {
		base.OnPointerUp( eventData );
		Singleton<SoundManager>.Instance.PlaySe( this.SeType );
	}
	#endregion

	#region -Internal Methods-
	/// <summary>
	/// 鳴らすSEを指定
	/// </summary>
	internal void SetSeType( SoundDefine.SeNumber seType ) {
		this.SeType = seType;
	}
	#endregion

}
