/*
 * Holds the click-sound components that registered in their Awake and switches their enabled flags
 * together. Enabling or disabling the group's own object re-enables them all, which undoes the
 * mute a member sets after playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIButtonClickSoundGroup : MonoBehaviour
{
	// ボタンのクリック音の登録
	List<UIButtonClickSound> ButtonClickSoundList = new List<UIButtonClickSound>();

	// SEの追加
	public void AddButtonClickSound(UIButtonClickSound buttonClickSound)
	{
		ButtonClickSoundList.Add(buttonClickSound);
	}

	void OnEnable()
	{
		SetClickSoundsActive(true);
	}

	void OnDisable()
	{
		SetClickSoundsActive(true);
	}

	// クリック音の有効状態を変更する
	public void SetClickSoundsActive(bool active)
	{
		for(int i = 0; i < ButtonClickSoundList.Count; i++)
		{
			ButtonClickSoundList[i].enabled = active;
		}
	}

	// クリック音の有効状態を変更する
	public void SetClickSoundsInActive(int index)
	{
		// Disables only the member at index and enables the rest; an index outside the list
		// enables every member.
		for (int i = 0; i < ButtonClickSoundList.Count; i++)
		{
			bool IsActive = (i == index);
			ButtonClickSoundList[i].enabled = IsActive == false;
		}
	}
}
