/*
 * Shows a live-result reward item on one of two panels: the battle panel when achieveContent is
 * None, the rhythm panel otherwise. Every per-panel array is indexed by the Type value, so element
 * order must match Type. Name and description are set at once. The icon is set by a coroutine
 * after the item icon atlas finishes loading. Rhythm results also show the achievement text and a
 * rank icon.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

using MasterData;

public class DialogLiveResultItemInfo : DialogViewBase
{
	private string[] DescriptionStrList = { "スコア達成", "最大コンボ数達成", "クリア回数達成" };

	[SerializeField]
	private GameObject[] PanelList;

	[SerializeField]
	private Text[] RewardDescriptionTextList;

	[SerializeField]
	private Text[] ItemNameTextList;

	[SerializeField]
	private Text[] ItemDescriptionTextList;

	[SerializeField]
	private Image[] ItemIconImageList;

	[SerializeField]
	private Image[] RankIconImageList;

	[SerializeField]
	private DialogBase Dialog;

	[SerializeField]
	private Button BackButton;

	private bool IsLiveBattle;

	private Type CurrentType;

	#region Public

	public void Init(int itemId, int itemCount, int musicAchieveId, AchieveContent achieveContent, MusicAchieveRank musicAchieveRank, System.Action closeCallback)
	{
		PressNoCallback = closeCallback;
		var item = Database<MasterData.Item>.Get(itemId);

		IsLiveBattle = (achieveContent == AchieveContent.None);
		SetPanelType();

		ItemNameTextList[(int)CurrentType].text = item.Name();
		ItemDescriptionTextList[(int)CurrentType].text = item.Description();
		StartCoroutine(LoadItemIconImage(item.ItemIcon()));

		if (!IsLiveBattle)
		{
			// Both lookups use the enum's integer value as an array index; for example, an
			// achieveContent of 1 picks the second description and rank 2 turns on the third rank
			// icon.
			RewardDescriptionTextList[(int)CurrentType].text = DescriptionStrList[(int)achieveContent];
			RankIconImageList[(int)musicAchieveRank].gameObject.SetActive(true);
		}
	}

	private void SetPanelType()
	{
		if (IsLiveBattle)
		{
			CurrentType = Type.LiveBattle;
		}
		else
		{
			CurrentType = Type.LiveRyhthm;
		}

		PanelList[(int)CurrentType].SetActive(true);
	}

	private IEnumerator LoadItemIconImage(string itemIconName)
	{
		// アイコンの読込
		Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ItemIcon);
		// Waits one frame per loop until the atlas reports ready, so the sprite is read only from
		// a loaded atlas.
		while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ItemIcon))
		{
			yield return 0;
		}

		ItemIconImageList[(int)CurrentType].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.ItemIcon, itemIconName);
	}

	private void Update()
	{
		if (cTouchUtil.IsBackKeyDown() && Dialog.IsBlocksRaycasts())
		{
			cTouchUtil.EmulateTapButton(BackButton);
		}
	}

	#endregion

	/// <summary>
	/// These values are array indexes: LiveRyhthm is 0 and LiveBattle is 1.
	/// </summary>
	private enum Type
	{
		LiveRyhthm,
		LiveBattle,
	};
}
