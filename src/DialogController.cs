/*
 * Builds, shows and tears down modal dialogs from one shared prefab. Every static Start method
 * loads that prefab from Resources and instantiates it. It then calls a private Init method that
 * points the canvas at the main camera, switches on the small or medium panel pair, and activates
 * and fills one child view. Finally it fetches the first active DialogBase on or below the
 * instance and starts its Open coroutine. The returned controller is the caller's handle:
 * CloseDialog plays DialogBase.Close and destroys the instance, GetInputText reads the unit-select
 * input view, and AddSortingOrder shifts the canvas in draw order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MasterData;

/// <summary>
/// One instance exists per shown dialog; nothing here tracks or limits how many are open, so each
/// Start call stacks another copy of the prefab.
/// </summary>
public class DialogController : MonoBehaviour
{
	/// <summary>
	/// The public enums mostly act as overload selectors: which enum type is passed decides the
	/// factory, and inside most factories the value itself changes nothing. AssetBundle is an
	/// exception, since FirstDownload and any other value lead to different views, panel sizes and
	/// callback sets.
	/// </summary>
	public enum AssetBundle
	{
		FirstDownload,
		UpdateDownload,
	}
	public enum ChangeInstrument
	{
		GetNew,
	}
	public enum Hitodama
	{
		ExchangeCheck,
	}
	public enum Mission
	{
		Description,
	}

	/// <summary>
	/// Unlike most enums here, the value is acted on. Item builds the small rank-info view, while
	/// MusicScore and MultipleMusicScore both build the medium view and differ only in which of its
	/// Init overloads is called.
	/// </summary>
	public enum MusicDetailRankInfo
	{
		Item,
		MusicScore,
		MultipleMusicScore,
	}

	/// <summary>
	/// Both values reach the same two factories, and argument count decides which one runs, not the
	/// value. Three arguments give the receive-all view; five give the single-receive view with a
	/// message and item id.
	/// </summary>
	public enum PresentBox
	{
		Receive,
		AllReceive,
	}
	public enum RarityUp
	{
		Check,
		MaterialLocation,
	}
	public enum Title
	{
		Support,
		DownloadAgain,
	}
	public enum UnitSelect
	{
		Input,
	}
	public enum YMoney
	{
		MoneyOver,
	}

	/// <summary>
	/// Each size is backed by a panel object and a background object; SetPanelSize keeps one pair
	/// active and the other inactive.
	/// </summary>
	private enum PanelType
	{
		SizeS,
		SizeM,
	}

	// 簡易ダイアログ
	private static readonly string DialogPrefabResourcesName = "Prefabs/CommonUI/DialogController";

	/// <summary>
	/// These fields are filled from the prefab's serialized data. A slot left unassigned stays
	/// null, and the Init method that touches it throws NullReferenceException.
	/// </summary>
	[SerializeField]
	private GameObject PanelSizeS = null;
	[SerializeField]
	private GameObject PanelBgSizeS = null;
	[SerializeField]
	private GameObject PanelSizeM = null;
	[SerializeField]
	private GameObject PanelBgSizeM = null;
	[SerializeField]
	private DialogNoTitleAndYesButtonView NoTitleAndYesButtonView = null;
	[SerializeField]
	private DialogNoTitleAndYesNoButtonView NoTitleAndYesNoButtonView = null;
	[SerializeField]
	private DialogTitleAndYesButtonView TitleAndYesButtonView = null;
	[SerializeField]
	private DialogTitleAndYesNoButtonView TitleAndYesNoButtonView = null;
	[SerializeField]
	private DialogUnitSelectInputFieldView UnitSelectInputFieldView = null;
	[SerializeField]
	private DialogYMoneyMoneyOverView YMoneyMoneyOverView = null;
	[SerializeField]
	private DialogHitodamaExchangeCheckView HitodamaExchangeCheckView = null;
	[SerializeField]
	private DialogPresentBoxAllReceive PresentBoxAllReceive = null;
	[SerializeField]
	private DialogPresentBoxReceive PresentBoxReceive = null;
	[SerializeField]
	private DialogMissionDescriptionView MissionDescriptionView = null;
	[SerializeField]
	private DialogMissionDescriptionProView MissionDescriptionProView = null;
	[SerializeField]
	private DialogAssetBundleFirstDownloadView AssetBundleFirstDownloadView = null;
	[SerializeField]
	private DialogAssetBundleUpdateDownloadView AssetBundleUpdateDownloadView = null;
	[SerializeField]
	private DialogRarityUpCheckView RarityUpCheckView = null;
	[SerializeField]
	private DialogRarityUpMaterialLocationView RarityUpMaterialLocationView = null;
	[SerializeField]
	private DialogFriendConfirmView FriendConfirmView = null;
	/// <summary>
	/// Second instance of the same view type as NoTitleAndYesButtonView. StartDialog with isScroll
	/// true fills this one and puts it on the medium panel instead of the small one.
	/// </summary>
	[SerializeField]
	private DialogNoTitleAndYesButtonView ScrollTextView = null;
	[SerializeField]
	private DialogSupportView SupportView = null;
	[SerializeField]
	private DialogDownloadAgain DownloadAgainView = null;

	[SerializeField]
	private DialogMissionGetAllItems MissionGetAllItemsView = null;

	[SerializeField]
	private DialogMissionGetItem MissionGeItemView = null;
	[SerializeField]
	private DialogMissionGetMusicScore MissionGeIMusicScoreView = null;

	[SerializeField]
	private DialogMusicDetailRankInfoS MusicDetailRankInfoSView = null;

	[SerializeField]
	private DialogMusicDetailRankInfoM MusicDetailRankInfoMView = null;

	[SerializeField]
	private DialogUnitSelectUnitNameChangeView UnitSelectUnitNameChangeView = null;

	[SerializeField]
	private DialogGetNewInstrumentView GetNewInstrumentView = null;

	[SerializeField]
	private DialogLiveResultItemInfo LiveResultItemInfoView = null;

	[SerializeField]
	private DialogInputNickName InputNickNameView = null;

	[SerializeField]
	private DialogSelectSexView SelectSexView = null;

	[SerializeField]
	private DialogAreaReleaseView AreaReleaseView = null;

	/// <summary>
	/// Shares its type with DownloadAgainView. The Title.DownloadAgain factory fills this one when
	/// isDelectCache is true, on the small panel and with false as Open's first argument.
	/// </summary>
	[SerializeField]
	private DialogDownloadAgain DeleteCacheView = null;



	/// <summary>
	/// Set by every factory right after Init and read by CloseDialog. If no active DialogBase was
	/// found it stays null, and CloseDialog then does nothing.
	/// </summary>
	private DialogBase ControllerDialogBase;

	/// <summary>
	/// Receives Camera.main in every Init, and AddSortingOrder moves it in draw order.
	/// </summary>
	[SerializeField]
	private Canvas CameraCanvas = null;

	/// <summary>
	/// Only the first StartDialog overload touches this image, hiding it when isBackPanel is false;
	/// every other dialog keeps the prefab's setting.
	/// </summary>
	[SerializeField]
	private Image BackPanel = null;

	static Action alv;

	/// <summary>
	/// Shows a message with one Yes button. With isScroll false it uses the small fixed view and
	/// passes false as Open's first argument. With isScroll true it uses the scroll instance on the
	/// medium panel and passes true. openDialogEndCallback is handed to Open unchanged.
	/// </summary>
	public static DialogController StartDialog(string message, Action callbackOnClickYes, bool isBackPanel = true, bool isScroll = false, Action openDialogEndCallback = null)
	{

		// Resources.Load returns null when nothing sits at the path, and Instantiate then throws,
		// so a moved or renamed prefab breaks every dialog at once.
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();

		bool isOpenDialogSound = false;

		if (!isScroll)
		{
			script.InitTypeNoTitleAndYesButton(message, callbackOnClickYes);
		}
		else
		{
			script.InitScrollText(message, callbackOnClickYes);

			isOpenDialogSound = true;
		}
		// Must follow Init: GetComponentInChildren without arguments skips inactive objects, and
		// Init is what activates the chosen view. A null result makes the next line throw
		// NullReferenceException.
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(isOpenDialogSound, openDialogEndCallback));
		// Runs after Open has been started, because StartCoroutine executes the coroutine up to
		// its first yield immediately. The image is both made transparent and disabled, so it
		// stops drawing and stops catching pointer raycasts.
		if (!isBackPanel)
		{
			script.BackPanel.color = Color.clear;
			script.BackPanel.enabled = false;
		}
		return script;
	}
	/// <summary>
	/// Untitled message with Yes and No buttons on the small panel; the back panel is always kept,
	/// and Open gets false and no callback.
	/// </summary>
	public static DialogController StartDialog(string message, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();
		script.InitTypeNoTitleAndYesNoButton(message, callbackOnClickYes, callbackOnClickNo);
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(false, null));

		return script;
	}
	/// <summary>
	/// Titled message with a single Yes button on the small panel. Unlike the first overload, there
	/// is no back-panel or scroll option.
	/// </summary>
	public static DialogController StartDialog(string title, string message, Action callbackOnClickYes)
	{
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();
		script.InitTypeTitleAndYesButton(title, message, callbackOnClickYes);
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(false, null));

		return script;

	}
	public static DialogController StartDialog(string title, string message, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();
		script.InitTypeTitleAndYesNoButton(title, message, callbackOnClickYes, callbackOnClickNo);
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(false, null));

		return script;
	}
	/// <summary>
	/// Every unitSelectID value, named or not, reaches the same input-field view. Read the entered
	/// text afterwards with GetInputText on the returned controller.
	/// </summary>
	public static DialogController StartDialog(UnitSelect unitSelectID, string title, string message, string inputMessage, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		switch (unitSelectID)
		{
			case UnitSelect.Input:
				break;
			default:
				break;
		}
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();
		script.InitUnitSelectInputField(title, message, inputMessage, callbackOnClickYes, callbackOnClickNo);
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(false, null));

		return script;
	}
	/// <summary>
	/// moneyOverTitle and moneyOverPrice arrive as strings and go to the view unchanged, so any
	/// number formatting is done by the caller.
	/// </summary>
	public static DialogController StartDialog(YMoney ymoneyID, string message, string moneyOverTitle, string moneyOverPrice, Action callbackOnClickYes)
	{
		switch (ymoneyID)
		{
			case YMoney.MoneyOver:
				break;
			default:
				break;
		}
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();
		script.InitTypeYMoneyMoneyOver(message, moneyOverTitle, moneyOverPrice, callbackOnClickYes);
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(false, null));

		return script;
	}
	/// <summary>
	/// hitodama and ymoney are plain ints handed to the view with no range check here; both Yes and
	/// No callbacks are forwarded.
	/// </summary>
	public static DialogController StartDialog(Hitodama hitodamaID, string title, string message, int hitodama, int ymoney, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		switch (hitodamaID)
		{
			case Hitodama.ExchangeCheck:
				break;
			default:
				break;
		}
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();
		script.InitTypeHitodamaExchangeCheck(title, message, hitodama, ymoney, callbackOnClickYes, callbackOnClickNo);
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(false, null));

		return script;
	}
	/// <summary>
	/// Receive-all confirmation with no caller text. The view shown comes from the parameter list,
	/// so passing PresentBox.Receive here still builds the receive-all view.
	/// </summary>
	public static DialogController StartDialog(PresentBox presentBoxID, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		switch (presentBoxID)
		{
			case PresentBox.AllReceive:
				break;
			default:
				break;
		}
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();
		script.InitTypePresentBoxAllReceive(callbackOnClickYes, callbackOnClickNo);
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(false, null));

		return script;
	}
	/// <summary>
	/// With a message and an item id, this builds the single-item receive view whatever PresentBox
	/// value is passed.
	/// </summary>
	public static DialogController StartDialog(PresentBox presentBoxID, string message, int itemID, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		switch (presentBoxID)
		{
			case PresentBox.Receive:
				break;
			default:
				break;
		}
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();
		script.InitTypePresentBoxReceive(message, itemID, callbackOnClickYes, callbackOnClickNo);
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(false, null));

		return script;
	}

	/// <summary>
	/// Shows the mission description on the small panel with false as Open's first argument.
	/// conditionalCount arrives in InitTypeMissionDescription under the name condition.
	/// </summary>
	public static DialogController StartMissionDialog(
		Mission missionID, 
		MissionState missionState, 
		int conditionalCount, 
		int conditionalNum, 
		MasterData.Mission missionData, 
		Action callbackOnClickNo)
	{
		switch (missionID)
		{
			case Mission.Description:
				break;
			default:
				break;
		}

		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();


		script.InitTypeMissionDescription(missionState, conditionalCount, conditionalNum, missionData, callbackOnClickNo);


		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(false, null));

		return script;
	}

	/// <summary>
	/// Takes the same inputs as StartMissionDialog but builds the separate pro view on the medium
	/// panel and passes true as Open's first argument.
	/// </summary>
	public static DialogController StartMissionProDialog(
		Mission missionID,
		MissionState missionState,
		int conditionalCount,
		int conditionalNum,
		MasterData.Mission missionData,
		Action callbackOnClickNo)
	{
		switch (missionID)
		{
			case Mission.Description:
				break;
			default:
				break;
		}

		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();


		script.InitMissionDescriptionPro(missionState, conditionalCount, conditionalNum, missionData, callbackOnClickNo);


		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(true, null));

		return script;
	}

	/// <summary>
	/// FirstDownload builds the first-download view on the medium panel with both callbacks and
	/// true for Open. Any other value, including UpdateDownload, builds the update view on the
	/// small panel and drops callbackOnClickNo. For example, UpdateDownload with a No callback
	/// shows a dialog to which nothing here forwards that callback.
	/// </summary>
	public static DialogController StartDialog(AssetBundle assetBundleID, string title, string message1, string message2, Action callbackOnClickYes, Action callbackOnClickNo = null)
	{
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		bool isOpenDialogSound = false;

		DialogController script = instantiateObject.GetComponent<DialogController>();
		switch (assetBundleID)
		{
			case AssetBundle.FirstDownload:
				isOpenDialogSound = true;
				script.InitTypeAssetBundleFirstDownload(title, message1, message2, callbackOnClickYes, callbackOnClickNo);
				break;
			default:
				script.InitTypeAssetBundleUpdateDownload(title, message1, message2, callbackOnClickYes);
				break;
		}
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(isOpenDialogSound, null));

		return script;
	}
	/// <summary>
	/// Confirmation form of RarityUp; the material-location form below is told apart by its longer
	/// parameter list, not by the enum value.
	/// </summary>
	public static DialogController StartDialog(RarityUp rarityUpID, string title, string message1, string message2, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		switch (rarityUpID)
		{
			case RarityUp.Check:
				break;
			default:
				break;
		}
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();
		script.InitTypeRarityUpCheck(title, message1, message2, callbackOnClickYes, callbackOnClickNo);
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(false, null));

		return script;
	}
	/// <summary>
	/// needNumberNow and needNumberMax are passed as strings, so a display such as 3 against 10 is
	/// formatted by the caller; itemID is the only numeric input.
	/// </summary>
	public static DialogController StartDialog(RarityUp rarityUpID, string title, string itemName, string itemDescription, string locationDescription, string needTitle, string needNumberNow, string needNumberMax, int itemID, Action callbackOnClickYes)
	{
		switch (rarityUpID)
		{
			case RarityUp.MaterialLocation:
				break;
			default:
				break;
		}
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();
		script.InitTypeRarityUpMaterialLocation(title, itemName, itemDescription, locationDescription, needTitle, needNumberNow, needNumberMax, itemID, callbackOnClickYes);
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(false, null));

		return script;
	}

	/// <summary>
	/// Friend confirmation on the medium panel with true as Open's first argument; the profile,
	/// time strings and caution flag go to the view unchanged.
	/// </summary>
	internal static DialogController StartDialog(UserProfile user, string title, string message, string time, string timeDetail ,bool caution, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();
		script.InitTypeFriendCheck(user ,title, message, time, timeDetail, caution, callbackOnClickYes, callbackOnClickNo);
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(true, null));

		return script;
	}

	/// <summary>
	/// Support menu on the medium panel with true for Open. Each button callback and the
	/// TitleController pass straight through to the view, and the Title value has no effect on what
	/// is built.
	/// </summary>
	internal static DialogController StartDialog(
		Title support,
		string title,
		Action callbackOnClickDownloadAgain,
		Action callbackOnClickDeleteCache,
		Action callbackOnClickUpload,
		Action callbackOnClickDownload,
		Action callbackOnClickOfficialPage,
		Action callbackOnClickHowTo,
		Action callbackOnClickHelp,
		Action callbackOnClickNo,
		TitleController titleController)
	{
		switch (support)
		{
			case Title.Support:
				break;
			default:
				break;
		}
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();
		script.InitSupport(
			title,
			callbackOnClickDownloadAgain,
			callbackOnClickDeleteCache,
			callbackOnClickUpload,
			callbackOnClickDownload,
			callbackOnClickOfficialPage,
			callbackOnClickHowTo,
			callbackOnClickHelp,
			callbackOnClickNo,
			titleController);
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(true, null));

		return script;
	}

	/// <summary>
	/// isDelectCache chooses between two views of the same type. False gives DownloadAgainView on
	/// the medium panel and true as Open's first argument. True gives DeleteCacheView on the small
	/// panel and false, because Open receives !isDelectCache.
	/// </summary>
	internal static DialogController StartDialog(Title downloadAgain, string title, string description1, string description2, string description3, Action callbackOnClickYes, Action callbackOnClickNo , bool isDelectCache = false)
	{
		switch (downloadAgain)
		{
			case Title.DownloadAgain:
				break;
			default:
				break;
		}
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();
		if (!isDelectCache)
		{
			script.InitDownloadAgain(title, description1, description2, description3, callbackOnClickYes, callbackOnClickNo);
		}
		else
		{
			script.InitDeleteCache(title, description1, description2, description3, callbackOnClickYes, callbackOnClickNo);
		}
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(!isDelectCache, null));


		return script;
	}

	/// <summary>
	/// itemIds and itemNums go to the view as paired lists, and their lengths are not compared
	/// here. callbackOpenDialog is handed to Open, not to the view.
	/// </summary>
	internal static DialogController StartDialog(List<int> itemIds, List<int> itemNums, Action callbackOnClickNo , Action callbackOpenDialog)
	{
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();

		script.InitMissionCheakGetAllItems(itemIds, itemNums, callbackOnClickNo);


		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(true, callbackOpenDialog));

		return script;
	}
	/// <summary>
	/// isMusciScore picks between two views. False shows itemId1 with itemNum on the small panel,
	/// ignores itemid2 and achieveRank, and passes false to Open. True shows the music-score view
	/// on the medium panel with itemId1, itemid2 and achieveRank, ignores itemNum, and passes true.
	/// For example, (5, 3, close, open) shows item 5 with count 3.
	/// </summary>
	internal static DialogController StartDialog(int itemId1, int itemNum, Action callbackOnClickNo, Action callbackOpenDialog, int itemid2 = 0, bool isMusciScore = false, MusicAchieveRank achieveRank = MusicAchieveRank.None)
	{
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		bool isDeleyOpendDialogSound = false;

		DialogController script = instantiateObject.GetComponent<DialogController>();
		if (!isMusciScore)
		{
			script.InitMissionGetItem(itemId1, itemNum, callbackOnClickNo);
		}
		else
		{
			script.InitMissionGetMusicScore(itemId1, itemid2, callbackOnClickNo,achieveRank);
			isDeleyOpendDialogSound = true;
		}

		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(isDeleyOpendDialogSound, callbackOpenDialog));

		return script;
	}

	/// <summary>
	/// Same result as the overload above with isMusciScore false and a null open callback. Because
	/// callbackOpenDialog there has no default, a three-argument call always lands here.
	/// </summary>
	internal static DialogController StartDialog(int itemId, int itemNum, Action callbackOnClickNo)
	{
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();
		
		script.InitMissionGetItem(itemId, itemNum, callbackOnClickNo);


		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(false, null));

		return script;
	}

	/// <summary>
	/// The type value decides which arguments matter. Item uses itemId and itemNum and ignores
	/// itemIdList; both score types use itemIdList and ignore itemId and itemNum. A value outside
	/// the three named members calls no Init, so no view is activated, and the DialogBase found
	/// depends on what the prefab leaves active.
	/// </summary>
	internal static DialogController StartMusicDetailRankInfoDialog(MusicDetailRankInfo type, int rankType, int value, int itemId,int itemNum, Action callbackOnClickNo,List<int> itemIdList)
	{
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		bool isDelayOpenDialogSound = false;

		DialogController script = instantiateObject.GetComponent<DialogController>();

		switch (type)
		{
			case MusicDetailRankInfo.Item:
				script.InitMusicDetailRankInfoS(rankType, value, itemId,itemNum,callbackOnClickNo);

				break;
			case MusicDetailRankInfo.MusicScore:
				script.InitMusicDetailRankInfoM(rankType, value, itemIdList, false , callbackOnClickNo);
				isDelayOpenDialogSound = true;
				break;
			case MusicDetailRankInfo.MultipleMusicScore:
				script.InitMusicDetailRankInfoM(rankType, value, itemIdList, true,callbackOnClickNo);
				isDelayOpenDialogSound = true;
				break;
			default:
				break;
		}


		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(isDelayOpenDialogSound, null));

		return script;
	}

	/// <summary>
	/// yesCallback receives a string from the view. GetInputText reads a different view and does
	/// not apply to this dialog.
	/// </summary>
	internal static DialogController StartUnitSelectUnitNameChangeView(string baseUnitName, int unitNo, Action<string> yesCallback, Action noCallback)
	{
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);

		DialogController script = instantiateObject.GetComponent<DialogController>();

		script.InitUnitSelectUnitNameChange(baseUnitName, unitNo, yesCallback, noCallback);

		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(false, null));

		return script;
	}
	/// <summary>
	/// Passes true as Open's first argument and null as its callback. openCallBack goes to the
	/// view's Init instead, so the view decides when it runs.
	/// </summary>
	internal static DialogController StartDialog(ChangeInstrument changeInstrument, string title, string text, int youkaiID ,Action closeCallback, Action openCallBack)
	{
		switch (changeInstrument)
		{
			case ChangeInstrument.GetNew:
				break;
			default:
				break;
		}
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);
		bool isDelayOpenDialogSound = true;
		DialogController script = instantiateObject.GetComponent<DialogController>();
		script.InitGetNewInstrumentView(title, text, youkaiID, closeCallback, openCallBack);
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(isDelayOpenDialogSound, null));

		return script;
	}

	/// <summary>
	/// Item and achievement details on the small panel; only closeCallback is offered, and Open
	/// gets no callback.
	/// </summary>
	internal static DialogController StartLiveResultItemInfoDialog(int itemId, int itemCount, int musicAchieveId, AchieveContent achieveContent, MusicAchieveRank musicAchieveRank , Action closeCallback)
	{
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);
		DialogController script = instantiateObject.GetComponent<DialogController>();
		script.InitLiveResultItemInfoView(itemId,itemCount,musicAchieveId,achieveContent, musicAchieveRank , closeCallback);
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(false, null));

		return script;
	}

	/// <summary>
	/// Only a yes path is offered here, and its callback receives a string from the view.
	/// </summary>
	internal static DialogController StartInputNickNameDialog(Action<string> yesCallback)
	{
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);
		DialogController script = instantiateObject.GetComponent<DialogController>();
		script.InitInputNickNameView(yesCallback);
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(false, null));

		return script;
	}

	internal static DialogController StartSelectSexDialog(Action yesCallback, Action noCallback)
	{
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);
		DialogController script = instantiateObject.GetComponent<DialogController>();
		script.InitSelectSexView(yesCallback, noCallback);
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(false, null));

		return script;
	}

	/// <summary>
	/// Instead of a caller's open callback, Open receives a lambda that plays FanfareNewRecode
	/// through the SoundManager singleton. The sound therefore plays whenever Open invokes that
	/// callback.
	/// </summary>
	internal static DialogController StartAreaReleaseDialog(Action yesCallback, int areaId)
	{
		GameObject go = (GameObject)Resources.Load(DialogPrefabResourcesName);
		GameObject instantiateObject = Instantiate(go);
		DialogController script = instantiateObject.GetComponent<DialogController>();
		script.InitAreaReleaseView(yesCallback, areaId);
		script.ControllerDialogBase = script.GetComponentInChildren<DialogBase>();
		script.StartCoroutine(script.ControllerDialogBase.Open(false,() => { Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.FanfareNewRecode); }));


		return script;
	}

	/// <summary>
	/// Every Init follows the same four steps: set the canvas camera, pick the panel size, activate
	/// one view, then call that view's Init. Activation comes first so the view is live when it
	/// receives its data, and so the factory's later DialogBase lookup, which sees only active
	/// objects, can reach it.
	/// </summary>
	private void InitTypeNoTitleAndYesButton(string message, Action callbackOnClickYes)
	{
		// Camera.main is looked up by tag on each call and is null when no enabled camera carries
		// the MainCamera tag, leaving the canvas without a world camera.
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		NoTitleAndYesButtonView.gameObject.SetActive(true);

		NoTitleAndYesButtonView.Init(message, callbackOnClickYes);
	}

	private void InitTypeNoTitleAndYesNoButton(string message, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		NoTitleAndYesNoButtonView.gameObject.SetActive(true);

		NoTitleAndYesNoButtonView.Init(message, callbackOnClickYes, callbackOnClickNo);
	}

	private void InitTypeTitleAndYesButton(string title, string message, Action callbackOnClickYes)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		TitleAndYesButtonView.gameObject.SetActive(true);

		TitleAndYesButtonView.Init(title, message, callbackOnClickYes);
	}

	private void InitTypeTitleAndYesNoButton(string title, string message, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		TitleAndYesNoButtonView.gameObject.SetActive(true);

		TitleAndYesNoButtonView.Init(title, message, callbackOnClickYes, callbackOnClickNo);
	}

	private void InitUnitSelectInputField(string title, string message, string inputMessage, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		UnitSelectInputFieldView.gameObject.SetActive(true);

		UnitSelectInputFieldView.Init(title, message, inputMessage, callbackOnClickYes, callbackOnClickNo);
	}

	private void InitTypeYMoneyMoneyOver(string message, string moneyOverTitle, string moneyOverPrice, Action callbackOnClickYes)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		YMoneyMoneyOverView.gameObject.SetActive(true);

		YMoneyMoneyOverView.Init(message, moneyOverTitle, moneyOverPrice, callbackOnClickYes);
	}

	private void InitTypeHitodamaExchangeCheck(string title, string message, int hitodama, int ymoney, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		HitodamaExchangeCheckView.gameObject.SetActive(true);

		HitodamaExchangeCheckView.Init(title, message, hitodama, ymoney, callbackOnClickYes, callbackOnClickNo);
	}

	private void InitTypePresentBoxAllReceive(Action callbackOnClickYes, Action callbackOnClickNo)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		PresentBoxAllReceive.gameObject.SetActive(true);

		PresentBoxAllReceive.Init(callbackOnClickYes, callbackOnClickNo);
	}

	private void InitTypePresentBoxReceive(string message, int itemID, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		PresentBoxReceive.gameObject.SetActive(true);

		PresentBoxReceive.Init(message, itemID, callbackOnClickYes, callbackOnClickNo);
	}

	private void InitTypeMissionDescription(MissionState missionState, int condition, int conditionalNum, MasterData.Mission missionData,  Action callbackOnClickNo)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		MissionDescriptionView.gameObject.SetActive(true);

		MissionDescriptionView.Init(missionState, condition, conditionalNum, missionData, callbackOnClickNo);
	}

	private void InitMissionDescriptionPro(MissionState missionState, int conditionalCount, int conditionalNum, MasterData.Mission missionData, Action callbackOnClickNo)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeM);

		MissionDescriptionProView.gameObject.SetActive(true);

		MissionDescriptionProView.Init(missionState, conditionalCount, conditionalNum, missionData, callbackOnClickNo);
	}

	private void InitTypeAssetBundleFirstDownload(string title, string message1, string message2, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeM);

		AssetBundleFirstDownloadView.gameObject.SetActive(true);

		AssetBundleFirstDownloadView.Init(title, message1, message2, callbackOnClickYes, callbackOnClickNo);
	}

	private void InitTypeAssetBundleUpdateDownload(string title, string message1, string message2, Action callbackOnClickYes)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		AssetBundleUpdateDownloadView.gameObject.SetActive(true);

		AssetBundleUpdateDownloadView.Init(title, message1, message2, callbackOnClickYes);
	}

	private void InitTypeRarityUpCheck(string title, string message1, string message2, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		RarityUpCheckView.gameObject.SetActive(true);

		RarityUpCheckView.Init(title, message1, message2, callbackOnClickYes, callbackOnClickNo);
	}

	private void InitTypeRarityUpMaterialLocation(string title, string itemName, string itemDescription, string locationDescription, string needTitle, string needNumberNow, string needNumberMax, int itemID, Action callbackOnClickYes)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		RarityUpMaterialLocationView.gameObject.SetActive(true);

		RarityUpMaterialLocationView.Init(title, itemName, itemDescription, locationDescription, needTitle, needNumberNow, needNumberMax, itemID, callbackOnClickYes);
	}

	private void InitTypeFriendCheck(UserProfile user,string title, string message, string time, string timeDetail ,bool caution, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeM);

		FriendConfirmView.gameObject.SetActive(true);

		FriendConfirmView.Init(user, title, message, time, timeDetail, caution, callbackOnClickYes, callbackOnClickNo);
	}

	/// <summary>
	/// Fills the second DialogNoTitleAndYesButtonView instance and uses the medium panel; the Init
	/// call is the same as in InitTypeNoTitleAndYesButton.
	/// </summary>
	private void InitScrollText(string message, Action callbackOnClickYes)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeM);

		ScrollTextView.gameObject.SetActive(true);

		ScrollTextView.Init(message, callbackOnClickYes);
	}

	private void InitSupport(
		string title,
		Action callbackOnClickDownloadAgain,
		Action callbackOnClickDeleteCache,
		Action callbackOnClickUpload,
		Action callbackOnClickDownload,
		Action callbackOnClickOfficialPage,
		Action callbackOnClickHowTo,
		Action callbackOnClickHelp,
		Action callbackOnClickNo,
		TitleController titleController)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeM);

		SupportView.gameObject.SetActive(true);

		SupportView.Init(
			title,
			callbackOnClickDownloadAgain,
			callbackOnClickDeleteCache,
			callbackOnClickUpload,
			callbackOnClickDownload,
			callbackOnClickOfficialPage,
			callbackOnClickHowTo,
			callbackOnClickHelp,
			callbackOnClickNo,
			titleController);
	}

	private void InitDownloadAgain(string title, string description1, string description2, string description3, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeM);

		DownloadAgainView.gameObject.SetActive(true);

		DownloadAgainView.Init(title, description1, description2, description3, callbackOnClickYes, callbackOnClickNo);
	}

	/// <summary>
	/// Same view type and Init signature as InitDownloadAgain, but a different instance and the
	/// small panel.
	/// </summary>
	private void InitDeleteCache(string title, string description1, string description2, string description3, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		DeleteCacheView.gameObject.SetActive(true);

		DeleteCacheView.Init(title, description1, description2, description3, callbackOnClickYes, callbackOnClickNo);
	}

	private void InitMissionCheakGetAllItems(List<int> itemIds, List<int> itemNums, Action callbackOnClickNo)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeM);

		MissionGetAllItemsView.gameObject.SetActive(true);

		MissionGetAllItemsView.Init(itemIds, itemNums, callbackOnClickNo);
	}

	private void InitMissionGetItem(int itemID, int itemNum, Action callbackOnClickNo)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		MissionGeItemView.gameObject.SetActive(true);

		MissionGeItemView.Init(itemID,itemNum, callbackOnClickNo);
	}

	private void InitMissionGetMusicScore(int itemId1, int itemId2, Action callbackOnClickNo , MusicAchieveRank achieveRank = MusicAchieveRank.None)	
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeM);

		MissionGeIMusicScoreView.gameObject.SetActive(true);

		MissionGeIMusicScoreView.Init(itemId1, itemId2, callbackOnClickNo , achieveRank);
	}

	private void InitMusicDetailRankInfoS(int rankType, int value, int itemId1, int itemId2, Action callbackOnClickNo)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		MusicDetailRankInfoSView.gameObject.SetActive(true);

		MusicDetailRankInfoSView.Init(rankType, value, itemId1, itemId2, callbackOnClickNo);
	}

	/// <summary>
	/// Both score kinds share one view and one panel size. isMultiple only chooses between the
	/// view's two Init overloads, with true passed through explicitly in the multiple case.
	/// </summary>
	private void InitMusicDetailRankInfoM(int rankType, int value, List<int> itemIdList, bool isMultiple, Action callbackOnClickNo)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeM);


			MusicDetailRankInfoMView.gameObject.SetActive(true);

		if (!isMultiple)
		{
			MusicDetailRankInfoMView.Init(rankType, value, itemIdList, callbackOnClickNo);
		}
		else
		{
			MusicDetailRankInfoMView.Init(rankType, value, itemIdList, isMultiple, callbackOnClickNo);
		}
	}

	private void InitUnitSelectUnitNameChange(string baseUnitName, int unitNo, Action<string> yesCallback, Action noCallback)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		UnitSelectUnitNameChangeView.gameObject.SetActive(true);

		UnitSelectUnitNameChangeView.Init(baseUnitName, unitNo, yesCallback, noCallback);
	}

	private void InitGetNewInstrumentView(string title, string text, int youkaiID,Action closeCallback, Action openCallBack)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeM);

		GetNewInstrumentView.gameObject.SetActive(true);

		GetNewInstrumentView.Init(title, text, youkaiID , closeCallback,openCallBack);
	}

	private void InitLiveResultItemInfoView(int itemId, int itemCount, int musicAchieveId, AchieveContent achieveContent, MusicAchieveRank musicAchieveRank, Action closeCallback)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		LiveResultItemInfoView.gameObject.SetActive(true);

		LiveResultItemInfoView.Init(itemId, itemCount, musicAchieveId, achieveContent, musicAchieveRank, closeCallback);
	}

	private void InitInputNickNameView(Action<string> yesCallback)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		InputNickNameView.gameObject.SetActive(true);

		InputNickNameView.Init(yesCallback);
	}

	private void InitSelectSexView(Action yesCallback, Action noCallback)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeS);

		SelectSexView.gameObject.SetActive(true);

		SelectSexView.Init(string.Empty , yesCallback, noCallback);
	}

	private void InitAreaReleaseView(Action yesCallback, int areaId)
	{
		CameraCanvas.worldCamera = Camera.main;
		SetPanelSize(PanelType.SizeM);

		AreaReleaseView.gameObject.SetActive(true);

		AreaReleaseView.Init(yesCallback , areaId);
	}

	/// <summary>
	/// Plays the DialogBase close coroutine, then runs callbackOnFinished and destroys the whole
	/// instantiated prefab, in that order, so the callback still sees the dialog's objects. Destroy
	/// takes effect after the current frame's update. When ControllerDialogBase is null nothing
	/// happens: the callback is not run and the dialog stays.
	/// </summary>
	public void CloseDialog(Action callbackOnFinished = null)
	{
		if(ControllerDialogBase != null)
		{
			// The coroutine runs on this controller, so if this object is disabled or destroyed
			// before Close finishes, the coroutine stops and the callback never fires.
			StartCoroutine(ControllerDialogBase.Close(() => {
				if (callbackOnFinished != null)
				{
					callbackOnFinished();
				}

				Destroy(this.gameObject);
			}));
		}
	}

	/// <summary>
	/// Turns on one panel and its background and turns off the other pair. For example, SizeM
	/// leaves only PanelSizeM and PanelBgSizeM active.
	/// </summary>
	private void SetPanelSize(PanelType panel)
	{
		switch (panel)
		{
			case PanelType.SizeS:
				PanelSizeS.SetActive(true);
				PanelBgSizeS.SetActive(true);
				PanelSizeM.SetActive(false);
				PanelBgSizeM.SetActive(false);
				break;
			case PanelType.SizeM:
				PanelSizeS.SetActive(false);
				PanelBgSizeS.SetActive(false);
				PanelSizeM.SetActive(true);
				PanelBgSizeM.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// Reads UnitSelectInputFieldView whatever value is passed. The result reflects user input only
	/// on dialogs built by the UnitSelect StartDialog overload, because every other dialog leaves
	/// that view uninitialized here.
	/// </summary>
	public string GetInputText(UnitSelect unitSelect)
	{
		switch (unitSelect)
		{
			case UnitSelect.Input:
				break;
			default:
				break;
		}
		string text = UnitSelectInputFieldView.GetInputText();

		return text;
	}

	/// <summary>
	/// Adds to the current sortingOrder rather than setting it, so calls accumulate. Two calls with
	/// 10 on a canvas at 0 leave it at 20, and a negative num lowers it.
	/// </summary>
	public void AddSortingOrder(int num)
	{
		CameraCanvas.sortingOrder += num;
	}
}
