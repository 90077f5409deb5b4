using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アーティスト選択一覧の1ページ分のカード。Add places one card per slot (0..23) under this
/// object; a tap hands the slot, its data and this page's update callback to the list.
/// </summary>
public class ArtistYoukaiSelectItemUIController : MonoBehaviour
{
	/// <summary>
	/// 入れ替え後のカード更新（スロット、外れた妖怪、入った妖怪、NEW表示）
	/// </summary>
	public delegate void ChangeUnitUIEvent(int index, int prevYoukaiID, int currentYoukaiID, bool isNew);

	private readonly string CardPrefabPath = "Prefabs/ArtistYoukaiSelect/ArtistYoukaiSelectListCard";

	private Action<int, ArtistYoukaiSelectListData, ChangeUnitUIEvent> CallbackEvent;
	private readonly List<ArtistYoukaiSelectListData> ListData = new List<ArtistYoukaiSelectListData>();
	private readonly List<ArtistYoukaiIconController> Icons = new List<ArtistYoukaiIconController>();

	internal void Init(Action<int, ArtistYoukaiSelectListData, ChangeUnitUIEvent> callback)
	{
		CallbackEvent = callback;
	}

	/// <summary>
	/// カードを1枚追加する。isSelect: 既に見た妖怪（NEWを出さない）、isNextSelectEnable: 選択枠を出す、
	/// isUnit: ユニットに居る、isIconEnable: オフマスクを出す
	/// </summary>
	internal void Add(int index, ArtistYoukaiSelectListData youkaiData, bool isSelect, bool isNextSelectEnable, bool isUnit, bool isIconEnable)
	{
		GameObject card = Instantiate(Resources.Load(CardPrefabPath)) as GameObject;
		card.transform.SetParent(this.transform);
		card.transform.localScale = Vector3.one;
		Vector3 pos = card.transform.localPosition;
		pos.z = 0.0f;
		card.transform.localPosition = pos;

		ArtistYoukaiIconController icon = card.GetComponent<ArtistYoukaiIconController>();
		icon.Init(youkaiData.ID, isUnit, false, !isSelect, isNextSelectEnable);
		icon.SetOffMask(isIconEnable);

		// Slots are filled in order 0, 1, 2 …, so the lists stay indexed by slot.
		ListData.Add(youkaiData);
		Icons.Add(icon);

		Button button = card.GetComponent<Button>();
		if (button != null)
		{
			button.onClick.AddListener(() => OnClick(index));
		}
	}

	private void OnClick(int index)
	{
		Icons[index].SetActiveNewIcon(false);
		if (CallbackEvent != null)
		{
			CallbackEvent(index, ListData[index], ChangeUnitUI);
		}
	}

	/// <summary>
	/// 入れ替え後：外れた妖怪と入った妖怪のユニット表示、タップしたカードのNEW表示を更新
	/// </summary>
	private void ChangeUnitUI(int index, int prevYoukaiID, int currentYoukaiID, bool isNew)
	{
		for (int i = 0; i < ListData.Count; i++)
		{
			if (ListData[i].ID == prevYoukaiID)
			{
				Icons[i].SetActiveUnitIcon(false);
			}
			if (ListData[i].ID == currentYoukaiID)
			{
				Icons[i].SetActiveUnitIcon(true);
			}
		}
		if (index >= 0 && index < Icons.Count)
		{
			Icons[index].SetActiveNewIcon(isNew);
		}
	}
}
