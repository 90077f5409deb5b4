/*
 * Plays a sound effect on click, unless there is multi-touch, IsSoundActive is off, the Button
 * component is disabled, or the button has stayed non-interactable since the last played click.
 * Each instance registers with its optional UIButtonClickSoundGroup in Awake. After playing, it
 * makes the group disable every member, which stays in force until the group's object is enabled
 * or disabled again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIButtonClickSound : MonoBehaviour, IPointerClickHandler
{
	// 再生するSE番号
	[SerializeField]
	internal SoundDefine.SeNumber SoundID = SoundDefine.SeNumber.Max;

	// ボタンによって音を鳴らさない条件があるかどうか
	[SerializeField]
	internal bool IsCheckInteractable = false;

	// アタッチしているボタンコンポーネント
	Button AttachButton = null;

	// 前回クリック時のボタンのクリック可能状態
	bool IsPreInteractable = true;

	// ボタンのクリック音グループ
	[SerializeField]
	UIButtonClickSoundGroup ClickSoundGroup = null;

	[SerializeField]
	bool IsBanMultiTap = true;


	public bool IsSoundActive
	{
		get;set;
	}


	// 初期化
	void Awake () 
	{
		IsSoundActive = true;

		// SE番号がMaxの場合はスクリプトを止める
		if (SoundID == SoundDefine.SeNumber.Max)
		{
			enabled = false;
			IsSoundActive = false;
		}

		AttachButton = base.gameObject.GetComponent<Button>();

		if (AttachButton != null)
		{
			IsPreInteractable = AttachButton.interactable;
		}
		else
		{
			IsPreInteractable = true;
		}

		// クリック音グループがあるかどうか
		if (ClickSoundGroup != null)
		{
			ClickSoundGroup.AddButtonClickSound(this);
		}
}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (IsBanClickSe())
		{
			return;
		}

		// ボタンのインタラプト状態をチェックするかどうか
		if (IsCheckInteractable && AttachButton != null && !AttachButton.interactable && !IsPreInteractable)
		{
			return;
		}

		if(IsSoundActive == false)
		{
			return;
		}

		Button cd = GetComponent<Button>();
		if (cd != null && cd.enabled == false)
		{
			return;
		}

		// サウンドマネージャのインスタンスを取得して、再生する
		Singleton<SoundManager>.Instance.PlaySe(SoundID);

		// 現在のクリック可能状態を保存
		if (AttachButton != null)
		{
			IsPreInteractable = AttachButton.interactable;
		}
		else
		{
			IsPreInteractable = true;
		}

		// クリック音グループがあるかどうか
		if (ClickSoundGroup != null)
		{
			ClickSoundGroup.SetClickSoundsActive(false);
		}
	}


	bool IsBanClickSe()
	{
		return(IsBanMultiTap && (1 < Input.touchCount));
	}
}
