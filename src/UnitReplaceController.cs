using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ユニットの妖怪入れ替え確認ダイアログ。On OK the selected character takes the unit member's
/// slot in unit 1 (or the two swap slots when both are members), and the callback gets the slot,
/// the new member ids and whether the new member is still marked new.
/// </summary>
public class UnitReplaceController : MonoBehaviour
{
	[SerializeField]
	private Text UnitYoukaiNameText;
	[SerializeField]
	private Text UnitYoukaiLevelText;
	[SerializeField]
	private Text SelectYoukaiNameText;
	[SerializeField]
	private Text SelectYoukaiLevelText;
	[SerializeField]
	private DialogBase Dialog;

	private UserYoukai UnitYoukai;
	private UserYoukai SelectYoukai;
	private Action<int, int[], bool> CallbackReplace;

	/// <summary>
	/// ユニット番号（アーティスト選択は常にユニット1）
	/// </summary>
	private readonly int UnitNo = 1;

	internal void Init(UserYoukai unitYoukai, UserYoukai selectYoukai, Action<int, int[], bool> callback)
	{
		UnitYoukai = unitYoukai;
		SelectYoukai = selectYoukai;
		CallbackReplace = callback;

		UnitYoukaiNameText.text = Database<MasterData.Youkai>.Get(unitYoukai.youkai_id).Name();
		UnitYoukaiLevelText.text = "Lv." + unitYoukai.level;
		SelectYoukaiNameText.text = Database<MasterData.Youkai>.Get(selectYoukai.youkai_id).Name();
		SelectYoukaiLevelText.text = "Lv." + selectYoukai.level;
	}

	/// <summary>
	/// 入れ替えボタン
	/// </summary>
	public void OnClickReplace()
	{
		UserUnit unit = Singleton<UserDataManager>.Instance.GetUserUnit(UnitNo);
		int[] ids = (int[])unit.user_youkai_ids.Clone();
		int index = Array.IndexOf(ids, UnitYoukai.id);
		if (index < 0)
		{
			Debug.LogWarning("ユニットに居ない妖怪の入れ替えです userYoukaiId=" + UnitYoukai.id);
			return;
		}

		// 選んだ妖怪が既にユニットに居れば位置を入れ替える
		int selectIndex = Array.IndexOf(ids, SelectYoukai.id);
		if (selectIndex >= 0)
		{
			ids[selectIndex] = UnitYoukai.id;
		}
		ids[index] = SelectYoukai.id;

		unit.user_youkai_ids = ids;
		Singleton<UserDataManager>.Instance.UpdateUserUnit(unit);
		Singleton<UserDataManager>.Instance.Save();

		if (CallbackReplace != null)
		{
			CallbackReplace(index, ids, SelectYoukai.possession_state == (int)PossessionState.New);
		}
	}

	/// <summary>
	/// キャンセルボタン
	/// </summary>
	public void OnClickCancel()
	{
		StartCoroutine(Dialog.Close());
	}
}
