using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Title: Human Interface 操作画面の見た目
/// </summary>
public class OptionView : MonoBehaviour {

	#region -Public Values-
	[SerializeField]
	public Slider BgmSlider = null;

	[SerializeField]
	public Slider SeSlider = null;

	[SerializeField]
	public Slider TapSeSlider = null;
	#endregion

	#region -Private Values-
	[SerializeField]
	private GameObject[] VisibilityButtonMaskObjs = null;
	#endregion

	#region -Enum-
	/// <summary>
	/// The order matters if used as an index: On is 0 and Off is 1.
	/// </summary>
	public enum VisibilityStatus {
		On,
		Off
	};
	#endregion

	#region -Public Methods-
	/// <summary>
	/// BGMの音量設定用スライダーに情報を設定する
	/// </summary>
	public void SetBgmSlider( int current, int max, int min ) {
		// The range is set before the value, so Unity clamps current to the new min and max.
		BgmSlider.maxValue = max;
		BgmSlider.minValue = min;
		BgmSlider.value = ( float )current;
	}

	/// <summary>
	/// SEの音量設定用スライダーに情報を設定する
	/// </summary>
	public void SetSeSlider( int current, int max, int min ) {
		SeSlider.maxValue = max;
		SeSlider.minValue = min;
		SeSlider.value = ( float )current;
	}

	/// <summary>
	/// タップ音の音量設定用スライダーに情報を設定する
	/// </summary>
	public void SetTapSeSlider( int current, int max, int min ) {
		TapSeSlider.maxValue = max;
		TapSeSlider.minValue = min;
		TapSeSlider.value = ( float )current;
	}

	/// <summary>
	/// 可視化ボタンの背景色を指定された数値に合わせて設定
	/// </summary>
	public void SetVisibilityButtonMask( int index ) {
		// Exactly one mask is shown, the one at index; an index out of range hides them all.
		for( int i = 0; i < this.VisibilityButtonMaskObjs.Length; ++i ) {
			this.VisibilityButtonMaskObjs[ i ].SetActive( i == index );
		}
	}
	#endregion

}
