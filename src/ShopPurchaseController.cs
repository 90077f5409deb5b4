/*
 * Runs the purchase and download flows for one shop list entry. Init must be called first: it
 * stores the entry, scene type, shop type, parent controller and close callback, and shows the
 * buttons that match the saved purchase state. Tap handlers then start one of three flows.
 * Exchange spends points in the GP scene. Purchase makes a store payment for DLC, which downloads
 * and test-loads the youkai models first, then retries the payment on network errors, checks the
 * receipt, sends any unregistered purchase logs and finally calls GetDLC. Download installs music
 * files. The PurchaseProcessing flag is shared by all flows; it is set when a flow starts and
 * cleared when its last dialog or animation ends. The two dialog flags feed IsOpenDialog.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MasterData;

/// <summary>
/// Every coroutine here is started on this component, so each flow's waits stop if this object is
/// disabled or destroyed.
/// </summary>
public class ShopPurchaseController : MonoBehaviour
{

	/// <summary>
	/// Placeholder defaults; Init overwrites both before any flow reads them.
	/// </summary>
	private ShopController.SceneType CurrentSceneType = ShopController.SceneType.GP;
	private ShopController.ShopType CurrentShopType = ShopController.ShopType.Music;
	/// <summary>
	/// Number of retries allowed after network failures in one purchase; CoConfirmRetry takes one
	/// off per "retry" answer.
	/// </summary>
	private readonly int RetryCountMax = 10;
	private readonly string MusicGetPrefabPath = "Prefabs/Shop/MusicGetDialog";
	private readonly string AnimationPrefabPath = "Prefabs/Mission/Canvas_GetItem";
	private readonly string PurchaseRetryDialogPrefabPath = "Prefabs/Shop/PurchaseRetryDialog";
	private readonly string YoukaiGetDialogPrefabPath = "Prefabs/Shop/YoukaiGetDialog";
	/// <summary>
	/// Starts as a no-op so calls made before Init do not hit a null delegate.
	/// </summary>
	private System.Action CloseDialogCallBack = () =>
	{
	};
	/// <summary>
	/// Both flags are reset to true at the start of each DLC purchase and only set to false by the
	/// youkai download check and the model load test.
	/// </summary>
	private bool IsDowndloadYoukaiSuccess = true;
	private bool IsDowndloadFileLoadSuccess = true;
	/// <summary>
	/// Subtracted from a purchase id to find the RealMoneyShop record; for example, purchase id
	/// 1005 reads record 5.
	/// </summary>
	private readonly int PurchaseIdToDlcIdDiff = 1000;

	[SerializeField]
	private GameObject PurchaseButton = null;
	[SerializeField]
	private GameObject ExchangeButton = null;
	[SerializeField]
	private GameObject DownloadButton = null;
	[SerializeField]
	private GameObject PurchasedImage = null;
	[SerializeField]
	private GameObject ExchangedImage = null;
	[SerializeField]
	private GameObject GrayoutImage = null;
	[SerializeField]
	private RectTransform AnimationObject = null;
	[SerializeField]
	private Camera MainCamera = null;
	[SerializeField]
	private Camera AnimationCamera = null;

	private ShopController ParentShopController = null;
	private ShopListData ListData = null;
	private int RetryCount = 0;
	/// <summary>
	/// True while a flow is running, so the parent shop can ignore other input; each flow's last
	/// dialog, animation or early exit clears it.
	/// </summary>
	private bool PurchaseProcessing = false;
	private bool IsOpenPurchaseConsentDialog = false;
	private bool IsOpenDownloadFailureDialog = false;

	//--------------------------.
	// パブリック.
	//--------------------------.
	public void Init(ShopController shopController, ShopController.SceneType sceneType, ShopController.ShopType shopType, ShopListData shopListData, System.Action callback)
	{
		ParentShopController = shopController;
		CurrentSceneType = sceneType;
		CurrentShopType = shopType;
		ListData = shopListData;
		CloseDialogCallBack = callback;

		// The state lookup uses ListData.ID and ListData.SceneType, not the sceneType argument.
		int state = Singleton<UserDataManager>.Instance.GetUserPurchase(ListData.ID, (int)ListData.SceneType).purchaseState;

		// 通常商品.
		if (sceneType == ShopController.SceneType.GP)
		{
			// In the GP scene, exchange is offered only for an unpurchased item, and the
			// "exchanged" mark only for the Downloaded state.
			ExchangeButton.SetActive(state == (int)ShopState.NotPurchased);     // 購入可能.

			ExchangedImage.SetActive(state == (int)ShopState.Downloaded);  // 購入済み.

			// The gray-out is set whatever the purchase state is; for example, price 300 with 200
			// points gives true, which hides nothing but shows the gray-out.
			bool isPurchase = (ListData.Price <= Singleton<UserDataManager>.Instance.GetGeraPoint());
			GrayoutImage.SetActive(!isPurchase);
		}
		// DLC商品.
		else
		{
			// In the DLC scene the purchase button and purchased mark follow the same state rules
			// as the GP exchange button and mark.
			PurchaseButton.SetActive(state == (int)ShopState.NotPurchased);           // 購入可能.

			PurchasedImage.SetActive(state == (int)ShopState.Downloaded);  // 購入済み.
		}

		// Shared by both scene types: downloading is offered only in the Purchased state, between
		// buying and the files being installed.
		DownloadButton.SetActive(state == (int)ShopState.Purchased);           // ダウンロード可能.
	}
	public bool IsPurchaseProcessing()
	{
		return PurchaseProcessing;
	}
	public bool IsOpenDialog()
	{
		// True while either the download-failure dialog from CoDowndloadMusic or the one from
		// CoPurchaseDLC is on screen.
		return IsOpenPurchaseConsentDialog || IsOpenDownloadFailureDialog;
	}

	/// <summary>
	/// ゲラポイントでの購入.
	/// </summary>
	public void OnTapExchange()
	{
		//タップに失敗したときは、ダイアログを１度だけ出すために、ダイアログ開閉処理を行っている.
		if (Input.touchCount > 1)
		{
			// With two or more touches active the tap is dropped, so one gesture cannot start the
			// flow twice.
			return;
		}
		PurchaseProcessing = true;
	
		// Enough points: points are deducted first, then the item is recorded if its saved state
		// is still 0. Not enough points: only the shortage dialog is shown.
		if (ListData.Price <= Singleton<UserDataManager>.Instance.GetGeraPoint())
		{
			// Points are deducted on every pass of the price check, whether or not the record
			// below changes.
			Singleton<UserDataManager>.Instance.AddGeraPoint(-ListData.Price);
			//１度も購入していない楽曲を購入したら通知を保存.
			if (Singleton<UserDataManager>.Instance.GetUserPurchase(ListData.ID, (int)ListData.SceneType).purchaseState == 0)
			{
				// Music entries are stored with purchase state 2 and other types with 1. The
				// record is written with CurrentSceneType, while the lookup above used
				// ListData.SceneType.
				int purchaseState = CurrentShopType == ShopController.ShopType.Music ? 2 : 1;
				UserPurchase buyPurchase = new UserPurchase(ListData.ID, (int)CurrentSceneType, purchaseState);
				Singleton<UserDataManager>.Instance.UpdateUserPurchaseList(buyPurchase);
				//妖怪の場合は購入時に妖怪を獲得.
				if (CurrentShopType == ShopController.ShopType.Youkai)
				{
					//妖怪獲得.
					GetYoukai();
				}
				// One save covers the new purchase record and any youkai granted just before it.
				Singleton<UserDataManager>.Instance.Save();
			}
			if (CurrentShopType == ShopController.ShopType.Music)
			{
				// OpenMusicGetDialog writes zero scores before the stage unlocks run, and the save
				// that follows stores both; PurchaseProcessing is cleared when the get dialog
				// closes.
				OpenMusicGetDialog();
				UpdateUserStage();
				Singleton<UserDataManager>.Instance.Save();
			}
			else if (CurrentShopType == ShopController.ShopType.Youkai)
			{
				DialogController dialog = null;
				// The completion dialog's OK runs the close callback and then the get animation;
				// the animation's finish handler clears PurchaseProcessing.
				dialog = DialogController.StartDialog(TextDatabase.Get("GPSHOP_DIALOG_EXCHANGE_COMPLETE"), () =>
				{
					CloseDialogCallBack();
					YoukaiGetAnimation();
					dialog.CloseDialog();
				}, true);
			}
		}
		else
		{
			//ゲラポイントが足りない場合.
			DialogController dialog = null;
			dialog = DialogController.StartDialog(TextDatabase.Get("GPSHOP_DIALOG_EXCHANGE_SHORTAGE"), () =>
			{
				// Only the shortage path clears the flag through the dialog's close callback,
				// after the dialog has fully closed.
				dialog.CloseDialog(() => { PurchaseProcessing = false; });
			}, true);
		}
	}

	/// <summary>
	/// ダウンロードボタン.
	/// </summary>
	public void OnTapDownload()
	{
		//タップに失敗したときは、ダイアログを１度だけ出すために、ダイアログ開閉処理を行っている.
		if (Input.touchCount > 1)
		{
			return;
		}
		// The flag is cleared when the confirm dialog closes, by either answer, even though a
		// "yes" download keeps running behind the loading screen.
		PurchaseProcessing = true;
		//ダウンロード確認ダイアログの表示.
		DialogController dialog = null;
		dialog = DialogController.StartDialog(TextDatabase.Get("DLC_DIALOG_DOWNLOAD_MUSIC"), () =>
		{
			//「はい」.
			dialog.CloseDialog(() => { PurchaseProcessing = false; });
			// Passing false means a successful install only runs CloseDialogCallBack instead of
			// opening the music get dialog.
			DownloadMusic(false);
		}, () =>
		{
			//「いいえ」.
			dialog.CloseDialog(() => { PurchaseProcessing = false; });
		});
	}

	/// <summary>
	/// 楽曲ダウンロード.
	/// </summary>
	/// <param name="isShowCompleteDialog">Is show complete dialog.</param>
	public void DownloadMusic(bool isShowCompleteDialog = true)
	{
		StartCoroutine(CoDowndloadMusic(ListData, isShowCompleteDialog));
	}
	/// <summary>
	/// Queues every music id of the entry, installs the files while the loading screen is shown,
	/// then records Downloaded or shows a failure dialog.
	/// </summary>
	private IEnumerator CoDowndloadMusic(ShopListData data, bool isShowCompleteDialog)
	{
		Singleton<Loading>.Instance.Begin();

		//ダウンロード予約.
		for (int i = 0; i < data.MusicDataList.Count; i++)
		{
			// All files must be queued before StartIndividualInstall, which processes the queued
			// entries.
			Singleton<SoundManager>.Instance.EntryIndividualInstallFile(data.MusicDataList[i].ID);
		}


		Singleton<SoundManager>.Instance.StartIndividualInstall();
		//ダウンロードが終了するまで待つ.
		while (!Singleton<SoundManager>.Instance.IsIndividualInstallFinished())
		{
			// Polls once per frame until the sound manager reports the install finished, whether
			// it succeeded or not.
			yield return 0;
		}

		Singleton<Loading>.Instance.End();

		if (Singleton<SoundManager>.Instance.IsInstallSucceeded()) //成功
		{
			//読み込み成功時に、楽曲データのセーブを行う.
			UserPurchase buyPurchase = new UserPurchase(data.ID, (int)CurrentSceneType, (int)ShopState.Downloaded);
			// Only a successful install moves the record to Downloaded; a failed install leaves
			// the saved state as it was, so the download button stays available.
			Singleton<UserDataManager>.Instance.UpdateUserPurchaseList(buyPurchase);
			Singleton<UserDataManager>.Instance.Save();
			if (isShowCompleteDialog)
			{
				OpenMusicGetDialog();
			}
			else
			{
				CloseDialogCallBack();
			}
		}
		else //失敗
		{
			// Failed writes get the file-specific message; any other failure keeps the general
			// download message.
			string textKey = "DLC_DIALOG_DOWNLOAD_FAILED_MUSIC";
			//書き込み失敗.
			if (!Singleton<SoundManager>.Instance.IsInstallSucceededWrite())
			{
				textKey = "DLC_DIALOG_DOWNLOAD_FAILED_MUSIC_FILE";
			}
			bool isLoop = true;
			// Uses the consent dialog prefab path defined on HomeController.
			// IsOpenPurchaseConsentDialog stays true until the dialog's callback runs.
			GameObject prefabResources = Resources.Load(HomeController.PurchaseConsentDialogPrefabPath) as GameObject;
			GameObject dialogRootObject = Instantiate(prefabResources);
			IsOpenPurchaseConsentDialog = true;
			PurchaseConsentDialogController controller = dialogRootObject.GetComponent<PurchaseConsentDialogController>();
			// The open animation runs as a coroutine on the dialog's own component, so it lives
			// and dies with the dialog object.
			controller.StartCoroutine(controller.Dialog.Open());
			controller.Init(TextDatabase.Get(textKey), () =>
			{
				isLoop = false;
				IsOpenPurchaseConsentDialog = false;
			});
			// Waits frame by frame until the dialog's callback clears isLoop, then destroys the
			// dialog and ends the flow.
			while (isLoop)
			{
				yield return 0;
			}
			Destroy(dialogRootObject);
			CloseDialogCallBack();
			// The success path does not clear the flag here; that is left to the music get
			// dialog's close callback or to the download confirm dialog.
			PurchaseProcessing = false;
		}
	}

	/// <summary>
	/// 妖怪獲得.
	/// </summary>
	public void GetYoukai()
	{
		//ゲラポイント妖怪.
		if (ListData.SceneType == ShopController.SceneType.GP)
		{
			// GP youkai: grants the entry's first youkai, then raises its exp to the level stored
			// in the GpShop record's ItemId2.
			Singleton<UserDataManager>.Instance.UpdateUserYoukaiAndInstrument(ListData.YoukaiDataList[0].Id(), 1);
			GpShop gpShopData = Database<GpShop>.Get(ListData.ID);
			UserYoukai updateYoukai = Singleton<UserDataManager>.Instance.GetUserYoukaiForYoukaiID(ListData.YoukaiDataList[0].Id());
			int level = gpShopData.ItemId2();
			YoukaiParameter youkaiParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(ListData.YoukaiDataList[0].Id(), level);
			int updateYoukaiExp = updateYoukai.exp;
			// Worked example: exp needed for the target level 500, current exp 320, so 180 is
			// added; with current exp 600 the clamp below makes it 0, so exp is never lowered.
			int addExp = youkaiParameter.Exp() - updateYoukaiExp;
			if (addExp <= 0)
			{
				addExp = 0;
			}
			UserYoukai addExpUserYoukai = Singleton<UserDataManager>.Instance.AddExpUserYoukai(updateYoukai, addExp);
			Singleton<UserDataManager>.Instance.UpdateUserYoukai(addExpUserYoukai);
		}
		//DLC妖怪.
		else if (ListData.SceneType == ShopController.SceneType.DLC)
		{
			// DLC youkai: the RealMoneyShop record's category picks between one youkai and a range
			// of them.
			RealMoneyShop purchaseShopData = Database<RealMoneyShop>.Get(ListData.ID);
			//1体のみ購入の場合.
			if (purchaseShopData.Category() == 3)
			{
				// Category 3 grants the entry's first youkai and levels it from the same record.
				Singleton<UserDataManager>.Instance.UpdateUserYoukaiAndInstrument(ListData.YoukaiDataList[0].Id(), 1);
				SetUserYoukaiLevel(purchaseShopData);
			}
			//複数体購入の場合.
			else if (purchaseShopData.Category() == 5)
			{
				int startSortNumber = purchaseShopData.StartId();
				int endSortNumber = purchaseShopData.EndId();

				// Category 5 walks the inclusive sort-number range on the same platform, reading
				// each category-3 record; for example, StartId 4 and EndId 6 grant and level three
				// youkai.
				for (int i = startSortNumber; i <= endSortNumber; i++)
				{
					RealMoneyShop packageYoukaiShopData = RealMoneyShopDatabase.GetDataFromSortNum(purchaseShopData.PlatformId(), i, 3);
					int packageYoukaiId = packageYoukaiShopData.ItemId1();
					Singleton<UserDataManager>.Instance.UpdateUserYoukaiAndInstrument(packageYoukaiId, 1);
					SetUserYoukaiLevel(packageYoukaiShopData);
				}
			}
		}
	}

	/// <summary>
	/// 楽曲獲得ダイアログの表示.
	/// </summary>
	public void OpenMusicGetDialog()
	{
		// Runs before the dialog is built, so zero-score rows exist for every difficulty of each
		// track when the dialog shows them.
		UpdateMusicScore();

		//獲得楽曲ダイアログ作成.
		string musicGetDialogPath = MusicGetPrefabPath;
		GameObject resources = Resources.Load(musicGetDialogPath) as GameObject;
		GameObject musicGetDialogObject = Instantiate(resources);
		MusicGetDialogController musicGetDialogContoller = musicGetDialogObject.GetComponent<MusicGetDialogController>();
		musicGetDialogContoller.StartCoroutine(musicGetDialogContoller.Dialog.Open());
		// The close callback notifies the caller, passes the entry back to the parent shop only in
		// the GP scene, and ends the flow.
		musicGetDialogContoller.Init(ListData, () =>
		{
			CloseDialogCallBack();

			if (ListData.SceneType == ShopController.SceneType.GP)
			{
				ParentShopController.SetPurchaseItemData(ListData);
			}
			PurchaseProcessing = false;
		});
	}


	/// <summary>
	/// 購入する.
	/// </summary>
	public void OnTapPurchased()
	{
		//タップに失敗したときは、ダイアログを１度だけ出すために、ダイアログ開閉処理を行っている.
		if (Input.touchCount > 1)
		{
			return;
		}

		// Flag setting and every check happen inside the coroutine, so this method returns at
		// once.
		StartCoroutine(CoPurchaseDLC());
	}

	/// <summary>
	/// DLC購入のコルーチン.
	/// </summary>
	private IEnumerator CoPurchaseDLC()
	{
		PurchaseProcessing = true;
		// Reused as the wait condition for several dialogs in this coroutine.
		bool isLoop = true;
		// Init、購入時情報取得に失敗していたら、購入できない
		if (!Singleton<PurchaserManager>.Instance.IsInitializeSuccess()
			|| !PurchaserUtility.GetAnalysisReceiptResultSuccess())
		{
			{
				DialogController dialog = null;
				// Fails early, with a blocking dialog, when the purchaser did not initialize or
				// the last receipt analysis did not succeed.
				dialog = DialogController.StartDialog("購入することができません。\n端末の設定などをご確認下さい。", () =>
				{
					dialog.CloseDialog();
					isLoop = false;
				}, true);
				while (isLoop)
				{
					yield return 0;
				}
			}
			PurchaseProcessing = false;
			yield break;
		}

		Debug.Log("Purchse Start : " + ListData.ID);

		Singleton<Loading>.Instance.Begin();
		// Resetting here keeps an earlier purchase's failure from cancelling this one.
		IsDowndloadYoukaiSuccess = true;
		IsDowndloadFileLoadSuccess = true;

		// 妖怪をダウンロード
		if (CurrentShopType == ShopController.ShopType.Youkai
			|| CurrentShopType == ShopController.ShopType.YoukaiPackage)
		{
			// 購入時にダウンロードファイル読み込み失敗がたっていたら、処理をキャンセル
			if (!Singleton<GameManager>.Instance.IsDowndloadFileLoadFailed)
			{
				// Youkai models are downloaded before any payment is made, so a download failure
				// cancels the purchase without charging.
				yield return StartCoroutine(CoDowndloadYoukai(ListData));

				// ダウンロードしたモデルデータが使用できるかチェック(事前に読み込んでビジュアル、操作登場させる処理で誰でも確認できる)
				if (IsDowndloadYoukaiSuccess)
				{
					// A successful download is then checked by actually loading each model; a load
					// failure sets a GameManager flag that persists.
					yield return StartCoroutine(CoIsYoukaiModelFileLoadSuccess(ListData));
					if (!IsDowndloadFileLoadSuccess)
					{
						// Once set, later youkai purchases skip the download and go straight to
						// the failure branch below.
						Singleton<GameManager>.Instance.IsDowndloadFileLoadFailed = true;
					}
				}
			}
			else
			{
				// Treated like a load failure, so the message will be the low-storage one with the
				// restart hint.
				IsDowndloadFileLoadSuccess = false;
			}
		}

		// 妖怪のダウンロード、モデルファイル読み込みに失敗してら処理をキャンセルさせる
		if (!IsDowndloadYoukaiSuccess || !IsDowndloadFileLoadSuccess)
		{
			DeleteYoukaiModelFile(ListData);
			Singleton<Loading>.Instance.End();
			// The network message is shown only when the asset error is not an IOException and
			// loading did not fail. Otherwise, a download failure gets the general storage message
			// and a load failure gets the restart hint.
			if (Singleton<AssetBundleManager>.Instance.ErrorType != AssetBundleManager.ProcessErrorType.IOException && IsDowndloadFileLoadSuccess)
			{// ネットワークエラーがあったときのみ
				DialogController dialog = null;
				IsOpenDownloadFailureDialog = true;
				dialog = DialogController.StartDialog("通信に失敗したため\nダウンロードができませんでした。", () =>
				{
					dialog.CloseDialog();
					isLoop = false;
					IsOpenDownloadFailureDialog = false;
				}, true);
			}
			else
			{
				DialogController dialog = null;
				IsOpenDownloadFailureDialog = true;
				string announce = IsDowndloadFileLoadSuccess ?
					 "端末の空き容量などの問題のため\nダウンロードができませんでした。" :
					 "端末の空き容量が足りないため\nダウンロードができませんでした。\n容量を空けて再起動すると解消されます。";
				dialog = DialogController.StartDialog(announce, () =>
				{
					dialog.CloseDialog();
					isLoop = false;
					IsOpenDownloadFailureDialog = false;
				}, true);
			}
			// Waits for the failure dialog's OK before clearing the flag and ending.
			while (isLoop)
			{
				yield return 0;
			}
			PurchaseProcessing = false;
			yield break;
		}

		// These locals carry the store callback results out of the lambdas into the checks after
		// the retry loop.
		isLoop = true;
		bool isFailure = false;
		UnityEngine.Purchasing.Product sendProduct = null;
		string sendReceipt = null;
		UnityEngine.Purchasing.PurchaseFailureReason failureReason = UnityEngine.Purchasing.PurchaseFailureReason.Unknown;
		PurchaserManager.BuyFailureResult failureResult = PurchaserManager.BuyFailureResult.None;

		// Every purchase starts with the full retry budget and a receipt-analysis result reset to
		// success.
		RetryCount = RetryCountMax;
		PurchaserUtility.SetAnalysisReceiptResultSuccess();
		// retryCountが無くなるまでリトライ可能
		while (RetryCount > 0)
		{
			isLoop = true;

			// 購入処理実行
			failureResult = Singleton<PurchaserManager>.Instance.BuyProductID(ListData.ID.ToString(), (product) =>
			{
				//購入が成功した後の解析
				Debug.Log("BuyProductID Success");

				string errorMsg = null;

				sendProduct = product;
				// The analysis stores its result where GetAnalysisReceiptResult reads it after the
				// loop; sendProduct and sendReceipt are assigned but not read later here.
				PurchaserUtility.AnalysisReceipt(product, out sendReceipt, out errorMsg);
				isLoop = false;
			}, (product, reason) =>
			{
				Debug.Log("failure:" + reason);
				// 失敗
				Singleton<Loading>.Instance.End();
				// The failure callback hides the loading screen itself and records the reason for
				// the dialogs chosen below.
				failureReason = reason;
				isLoop = false;
				isFailure = true;
			});
			// None means the request was started; the loop then waits for one of the two
			// callbacks.
			if (failureResult == PurchaserManager.BuyFailureResult.None)
			{
				// Nothing
			}
			else if (failureResult == PurchaserManager.BuyFailureResult.NonNetwork)
			{
				// NonNetwork asks the user to retry. If the budget runs out or the user declines,
				// CoConfirmRetry has already switched to the title scene and this flow ends.
				Singleton<Loading>.Instance.End();
				yield return StartCoroutine(CoConfirmRetry());
				if (RetryCount <= 0)
				{
					PurchaseProcessing = false;
					yield break;
				}
				continue;
			}
			else
			{
				// Any other result, such as CannotMakePayments, ends the loop at once without
				// waiting for a callback.
				isFailure = true;
				break;
			}

			// Waits until a store callback clears isLoop.
			while (isLoop)
			{
				yield return 0;
			}

			// Only a started request gets here, so failureResult is None and the loop ends; only
			// NonNetwork causes another pass.
			if (failureResult == PurchaserManager.BuyFailureResult.None)
			{
				break;
			}
		}

		// 購入時処理の解析結果
		PurchaserUtility.AnalysisReceiptResult analysisResult = PurchaserUtility.GetAnalysisReceiptResult();
		// Any result other than Success shows the buy error, ending the flow without granting
		// anything.
		switch (analysisResult)
		{
			case PurchaserUtility.AnalysisReceiptResult.Success:
				// Nothing
				break;
			default:
				{
					if (CurrentShopType == ShopController.ShopType.Youkai
					|| CurrentShopType == ShopController.ShopType.YoukaiPackage)
					{// モデルファイルをキャンセル
						DeleteYoukaiModelFile(ListData);
					}
					Singleton<Loading>.Instance.End();
					{
						DialogController dialog = null;
						dialog = DialogController.StartDialog(TextDatabase.Get("PURCHASE_DIALOG_BUY_ERROR"), () =>
						{
							isLoop = false;
							isFailure = true;
							dialog.CloseDialog();
						}, true);
					}
					// Here the flag is cleared right after the dialog is opened, not when it
					// closes.
					PurchaseProcessing = false;
					yield break;
				}
		}

		// 決済出来なかったならば、エラーダイアログを出して終了
		if (failureResult == PurchaserManager.BuyFailureResult.CannotMakePayments
			|| failureReason == UnityEngine.Purchasing.PurchaseFailureReason.PaymentDeclined)
		{
			// Reached when the store refused payment up front or the callback reported
			// PaymentDeclined.
			if (CurrentShopType == ShopController.ShopType.Youkai
			    || CurrentShopType == ShopController.ShopType.YoukaiPackage)
			{// モデルファイルをキャンセル
				DeleteYoukaiModelFile(ListData);
			}
			Singleton<Loading>.Instance.End();
			{
				DialogController dialog = null;
				dialog = DialogController.StartDialog(TextDatabase.Get("PURCHASE_DIALOG_BUY_ERROR"), () =>
				{
					isLoop = false;
					isFailure = true;
					dialog.CloseDialog(() => { PurchaseProcessing = false; });
				}, true);
			}
			yield break;
		}

		// Hidden on every remaining path; the failure callback may already have hidden it.
		Singleton<Loading>.Instance.End();
		// 購入に失敗していたら終了
		if (isFailure)
		{
			if (CurrentShopType == ShopController.ShopType.Youkai
			    || CurrentShopType == ShopController.ShopType.YoukaiPackage)
			{// モデルファイルをキャンセル
				DeleteYoukaiModelFile(ListData);
			}

			// ユーザーキャンセルならキャンセルダイアログ、それ以外は失敗ダイアログ
			DialogController dialog = null;
			// A user cancellation gets the cancel message; every other failure reason gets the
			// general failure message.
			bool isUserCacanceled = (failureReason == UnityEngine.Purchasing.PurchaseFailureReason.UserCancelled);
			if (isUserCacanceled)
			{
				dialog = DialogController.StartDialog(TextDatabase.Get("PURCHASE_DIALOG_BUY_CANCEL"), () =>
				{
					dialog.CloseDialog(() => { PurchaseProcessing = false; });
				}, true);
			}
			else
			{
				dialog = DialogController.StartDialog(TextDatabase.Get("PURCHASE_DIALOG_BUY_FAILED"), () =>
				{
					dialog.CloseDialog(() => { PurchaseProcessing = false; });
				}, true);
			}
		}
		else
		{
			// After a successful payment, each unregistered purchase log is sent one at a time,
			// but only when a gdkey exists.
			string gdkey = Singleton<GameManager>.Instance.GetGdkey();
			if (!string.IsNullOrEmpty(gdkey))
			{
				List<UserPurchaseLog> logList = Singleton<UserDataManager>.Instance.GetUserPurchaseLogList();
				for (int i = 0; i < logList.Count; ++i)
				{
					UserPurchaseLog log = logList[i];
					if (!log.registered)
					{
						bool isFinished = false;
						MelmeZoPurchaseLogEntryAPI api = new MelmeZoPurchaseLogEntryAPI(log.transaction_id, log.id);
						// The coroutine waits for each response before the next call. Only a true
						// result marks the log registered, so failed entries stay unregistered for
						// a later purchase.
						api.CallAPI((response) =>
							{
								isFinished = true;
								if (response.result)
								{
									log.registered = true;
								}
							});
						while (!isFinished)
						{
							yield return null;
						}
					}
				}
			}
		}
		// A failed purchase ends here; its dialog's close callback clears the flag.
		if (isFailure)
		{
			yield break;
		}

		// Only a successful, analysed payment reaches GetDLC.
		GetDLC();
	}

	/// <summary>
	/// リトライ確認.
	/// </summary>
	private IEnumerator CoConfirmRetry()
	{
		Debug.Log("retryCount : " + RetryCount);
		bool isLoop = true;
		//リトライ確認ダイアログ.
		GameObject prefabResources = Resources.Load(PurchaseRetryDialogPrefabPath) as GameObject;
		GameObject dialogRootObject = Instantiate(prefabResources);
		PurchaseRetryDialogController controller = dialogRootObject.GetComponent<PurchaseRetryDialogController>();
		controller.StartCoroutine(controller.Dialog.Open());
		// "Retry" spends one unit of the budget; the other answer sets it to zero.
		controller.Init(TextDatabase.Get("PURCHASE_DIALOG_RETRY_ANNOUNCE1"), TextDatabase.Get("PURCHASE_DIALOG_RETRY_ANNOUNCE2"), () =>
		{
			RetryCount -= 1;
			isLoop = false;
		}, () =>
		{
			RetryCount = 0;
			isLoop = false;
		});
		while (isLoop)
		{
			yield return 0;
		}

		// Reaching zero by either answer leaves the shop for the title scene; for example, the
		// tenth retry answer with a budget of 10.
		if (RetryCount <= 0)
		{
			// タイトルへ遷移
			Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.Title);
		}
	}

	//--------------------------.
	// 妖怪獲得演出.
	//--------------------------.
	/// <summary>
	/// 妖怪獲得演出.
	/// </summary>
	/// <param name="currentIndex">複数体獲得したときの獲得妖怪のインデックス.</param>
	/// <param name="isCanSkip">Is can skip.</param>
	public void YoukaiGetAnimation(int currentIndex = 0, bool isCanSkip = false)
	{
		string prefabPath = AnimationPrefabPath;
		GameObject listItem = Instantiate(Resources.Load(prefabPath)) as GameObject;
		// The item is placed beside the anchor object under the same parent, with scale one and z
		// zeroed so it stays on the canvas plane.
		listItem.transform.SetParent(AnimationObject.parent);
		listItem.transform.localScale = Vector3.one;
		Vector3 vec = listItem.transform.localPosition;
		vec.z = 0;
		listItem.transform.localPosition = vec;

		System.Action skipAction = null;
		// Only chained animations can be skipped; skipping destroys the item, restores the main
		// camera and ends the flow without playing the remaining youkai.
		if (isCanSkip)
		{
			skipAction = () =>
			{
				DestroyImmediate(listItem);
				MainCamera.enabled = true;
				AnimationCamera.enabled = false;
				PurchaseProcessing = false;
			};
		}

		// The level is read from the first youkai in the list and passed for every index.
		UserYoukai youkai = Singleton<UserDataManager>.Instance.GetUserYoukaiForYoukaiID(ListData.YoukaiDataList[0].Id());

		listItem.GetComponent<YoukaiGetAnimationController>().Init(ListData.YoukaiDataList[currentIndex].Id(), MainCamera, AnimationCamera, () =>
			{
				ParentShopController.SetPurchaseItemData(ListData);
			}, false, youkai.level, () =>
			{
				// The finish handler destroys this item and, while youkai remain, sets the flag
				// again and starts the next animation.
				DestroyImmediate(listItem);
				PurchaseProcessing = false;

				//複数妖怪獲得時の演出.
				currentIndex += 1;
				// Example: three youkai play indices 0, 1 and 2 one after another; after the last
				// one the flag stays false.
				if (currentIndex < ListData.YoukaiDataList.Count)
				{
					PurchaseProcessing = true;
					YoukaiGetAnimation(currentIndex, true);
				}
			}, skipAction);
	}

	/// <summary>
	/// DLC購入成功後の処理.
	/// </summary>
	public void GetDLC()
	{
		// Zeroes the price on the shared list data, so anything reading this entry afterwards sees
		// it as free.
		ListData.Price = 0;

		// 以前に購入済みか
		if (Singleton<UserDataManager>.Instance.GetUserPurchase(ListData.ID, (int)ListData.SceneType).purchaseState == (int)ShopState.NotPurchased)
		{
			// Only a first purchase writes the Purchased record, unlocks package contents and
			// grants youkai; a repeat purchase skips straight to the dialogs.
			UserPurchase buyPurchase = new UserPurchase(ListData.ID, (int)CurrentSceneType, (int)ShopState.Purchased);
			Singleton<UserDataManager>.Instance.UpdateUserPurchaseList(buyPurchase);
			CheackPackagePurchaseData(buyPurchase);
			//妖怪の場合は購入時に妖怪を獲得.
			if (CurrentShopType == ShopController.ShopType.Youkai)
			{
				//妖怪獲得.
				GetYoukai();
			}
			// One save stores the record, the package unlocks and any granted youkai.
			Singleton<UserDataManager>.Instance.Save();
		}

		// 楽曲DLCの場合はダウンロード確認.
		if (CurrentShopType == ShopController.ShopType.Music)
		{
			DialogController dialog = null;
			// "Yes" downloads the tracks and then shows the get dialog; "no" shows the get dialog
			// without downloading, so the download button stays available later.
			dialog = DialogController.StartDialog(TextDatabase.Get("PURCHASE_DIALOG_BUY_DOWNLOAD_CONFIRM"), () =>
			{
				DownloadMusic(true);    //楽曲を試聴できるようにする.
				dialog.CloseDialog();
			}, () =>
			{
				OpenMusicGetDialog();
				dialog.CloseDialog();
			});
		}
		//妖怪DLC購入完了ダイアログの表示.
		else if (CurrentShopType == ShopController.ShopType.Youkai)
		{
			// Single youkai and package youkai use the same coroutine, which branches on the
			// entry's own ShopType.
			StartCoroutine(CoDowndloadYoukaiSuccess(ListData));
		}
		//妖怪DLC（パッケージ）の取得完了ダイアログの表示.
		else if (CurrentShopType == ShopController.ShopType.YoukaiPackage)
		{
			StartCoroutine(CoDowndloadYoukaiSuccess(ListData));
		}
		// Runs on GameManager so the level-5 button refresh keeps going even if this object is
		// destroyed.
		Singleton<GameManager>.Instance.StartCoroutine(ParentShopController.RunUpdateLevel5Button());
	}

	/// <summary>
	/// 妖怪ダウンロード.
	/// </summary>
	private IEnumerator CoDowndloadYoukai(ShopListData data)
	{
		// The single type uses the entry's first youkai; a package reads one category-Youkai
		// record per sort number in its inclusive range.
		List<int> charaIdList = new List<int>();
		if (data.ShopType == ShopController.ShopType.Youkai)
		{
			charaIdList.Add(data.YoukaiDataList[0].Id());
		}
		else if (data.ShopType == ShopController.ShopType.YoukaiPackage)
		{
			//パッケージ妖怪のためfor文で回す.
			RealMoneyShop packageData = Database<RealMoneyShop>.Get(data.ID);
			int startSortNumber = packageData.StartId();
			int endSortNumber = packageData.EndId();

			for (int i = startSortNumber; i <= endSortNumber; i++)
			{
				RealMoneyShop packageYoukaiData = RealMoneyShopDatabase.GetDataFromSortNum(packageData.PlatformId(), i, (int)RealMoneyShopCategory.Youkai);
				charaIdList.Add(packageYoukaiData.ItemId1());
			}
		}
		// モデルのダウンロード
		yield return StartCoroutine(DownloadArtistYoukaiModel(charaIdList));

		// ダウンロードしたモデルファイルが存在するかチェック
		List<int> CharaIdExistList = Singleton<GameManager>.Instance.GetExistDownloadArtistYoukaiModels(charaIdList);

		// Any id without an existing model file after the download marks the whole download as
		// failed; for example, 3 requested and 2 found.
		if (charaIdList.Count != CharaIdExistList.Count)
		{
			IsDowndloadYoukaiSuccess = false;
		}
	}

	private void DeleteYoukaiModelFile(ShopListData data)
	{
	}

	private IEnumerator CoIsYoukaiModelFileLoadSuccess(ShopListData data)
	{
		List<int> charaIdList = new List<int>();
		if (data.ShopType == ShopController.ShopType.Youkai)
		{
			charaIdList.Add(data.YoukaiDataList[0].Id());
		}
		else if (data.ShopType == ShopController.ShopType.YoukaiPackage)
		{
			//パッケージ妖怪のためfor文で回す.
			RealMoneyShop packageData = Database<RealMoneyShop>.Get(data.ID);
			int startSortNumber = packageData.StartId();
			int endSortNumber = packageData.EndId();

			for (int i = startSortNumber; i <= endSortNumber; i++)
			{
				RealMoneyShop packageYoukaiData = RealMoneyShopDatabase.GetDataFromSortNum(packageData.PlatformId(), i, (int)RealMoneyShopCategory.Youkai);
				charaIdList.Add(packageYoukaiData.ItemId1());
			}
		}

		// Each SetReq callback counts one finished load, and any null model clears the load flag.
		int loadCount = 0;
		for (int i = 0; i < charaIdList.Count; ++i)
		{
			CharacterCreateController.SetReq(charaIdList[i], this.gameObject, (model, instrument, animator) =>
			{
				if (model == null)
				{
					IsDowndloadFileLoadSuccess = false;
				}
				loadCount++;
			});
		}
		// Waits until every requested load has reported back.
		while (loadCount < charaIdList.Count)
		{
			yield return null;
		}
		yield break;
	}


	/// <summary>
	/// DLCダウンロード成功.
	/// </summary>
	private IEnumerator CoDowndloadYoukaiSuccess(ShopListData data)
	{
		bool isLoop = true;
		// 単体購入の場合
		if (data.ShopType == ShopController.ShopType.Youkai)
		{
			DialogController dialog = null;
			// Single purchase: the completion dialog's OK starts the get animation without
			// skipping.
			dialog = DialogController.StartDialog(TextDatabase.Get("PURCHASE_DIALOG_BUY_COMPLETE"), () =>
			{
				CloseDialogCallBack();
				YoukaiGetAnimation();
				dialog.CloseDialog();
				isLoop = false;
			}, true);
		}
		// パッケージ購入の場合
		else
		{
			// Package purchase: the get dialog lists the entry, and its OK starts a skippable
			// chain of animations from index 0.
			string prefabPath = YoukaiGetDialogPrefabPath;
			GameObject prefabResources = Resources.Load(prefabPath) as GameObject;
			GameObject youkaiGetDialogObject = Instantiate(prefabResources);
			YoukaiGetDialogController youkaiGetDialogContoller = youkaiGetDialogObject.GetComponent<YoukaiGetDialogController>();
			youkaiGetDialogContoller.StartCoroutine(youkaiGetDialogContoller.Dialog.Open());
			youkaiGetDialogContoller.Init(ListData, () =>
			{
				CloseDialogCallBack();
				YoukaiGetAnimation(0, true);
				youkaiGetDialogContoller.Dialog.Close();
				isLoop = false;
			});
		}
		// The coroutine ends only after the chosen dialog's OK.
		while (isLoop)
		{
			yield return 0;
		}
	}

	/// <summary>
	/// 妖怪モデルのダウンロード.
	/// </summary>
	private IEnumerator DownloadArtistYoukaiModel(List<int> charaIdList)
	{
		Singleton<Loading>.Instance.Begin();
		// Waits for the start coroutine, then keeps polling GameManager until it reports the
		// download ended.
		yield return StartCoroutine(Singleton<GameManager>.Instance.StartDownloadArtistYoukaiModels(charaIdList, true));
		while (!Singleton<GameManager>.Instance.IsDownloadEnd)
		{
			yield return null;
		}
		Singleton<Loading>.Instance.End();
	}

	/// <summary>
	/// 楽曲データ更新.
	/// </summary>
	private void UpdateMusicScore()
	{
		// Writes score 0 for each track at difficulties 0, 1 and 2; a track with three
		// difficulties gets three rows.
		foreach (MusicSelectListData musicData in ListData.MusicDataList)
		{
			//すべての難易度のスコアを0で保存.
			for (int i = 0; i < 3; ++i)
			{
				UserMusicScore saveMusicScore = new UserMusicScore(MusicScoreDatabase.GetMusicIDAndDifficulty(musicData.ID, (Difficulty)i).Id(), 0);
				Singleton<UserDataManager>.Instance.UpdateUserMusicScore(saveMusicScore);
			}
		}
	}

	private void UpdateUserStage()
	{
		// Collects every stage whose music score id matches one of the entry's scores.
		List<Stage> stageDataList = new List<Stage>();
		List<Stage> allStagesData = StageDatabase.GetAllStageData();
		foreach (var data in allStagesData)
		{
			foreach (var music in ListData.MusicScoreList)
			{
				if (data.MusicScoreId() == music.Id())
				{
					stageDataList.Add(data);
				}
			}
		}

		List<UserStage> saveUserStageList = new List<UserStage>();
		foreach (var stageData in stageDataList)
		{
			UserStage userStage = Singleton<UserDataManager>.Instance.GetUserStageData(stageData.Id());
			Debug.Log("stage_id: " + userStage.stage_id + ", state: " + userStage.state +
											", secret_unlock1: " + userStage.is_secret_unlock_1 +
											", secret_unlock2: " + userStage.is_secret_unlock_2 +
											", secret_unlock3: " + userStage.is_secret_unlock_3);
			// Stages in state 1 are left untouched.
			if (userStage.state == 1)
			{
				continue;
			}

			// ノーマルルートのみのステージ.
			if (stageData.Category() == 3)
			{
				// フリーアクセスの楽曲を解放.
				userStage.is_secret_unlock_1 = 1;

				// 総合クリアの場合.
				if (IsLastClear(userStage))
				{
					// The stage moves to state 6 only when both other unlock flags are 1, and
					// audience lists are created for it.
					userStage.state = 6;

					// 観客妖怪リストを作成.
					List<int>[] audienceYoukais = ApiQuestSaveLive.CreateAudienceYoukais(stageData);
					// Index 0 of the returned array holds the youkai ids and index 1 holds their
					// levels.
					userStage.audience_youkai_ids = audienceYoukais[0].ToArray();
					userStage.audience_youkai_levels = audienceYoukais[1].ToArray();
				}

				saveUserStageList.Add(userStage);
			}
			// フリーアクセス楽曲があり、クリアフラグの更新が必要なとき.
			else if (userStage.state == 4 ||
					userStage.state == 5)
			{
				// Stages outside category 3 change only when they are in state 4 or 5, and both go
				// to 6.
				userStage.state = 6;
				saveUserStageList.Add(userStage);
			}
		}

		// The store is updated only when at least one stage changed.
		if (saveUserStageList.Count > 0)
		{
			Singleton<UserDataManager>.Instance.UpdateUserStages(saveUserStageList);
		}
	}

	private bool IsLastClear(UserStage userStage)
	{
		return (userStage.is_secret_unlock_2 == 1 && userStage.is_secret_unlock_3 == 1);
	}

	/// <summary>
	/// パッケージ購入時のアンロック処理.
	/// </summary>
	/// <param name="purchase">Purchase.</param>
	private void CheackPackagePurchaseData(UserPurchase purchase)
	{
		// The DLC record is found by subtracting the offset from the purchase id; for example, id
		// 1012 reads record 12.
		RealMoneyShop purchaseShopData = Database<RealMoneyShop>.Get(purchase.id - PurchaseIdToDlcIdDiff);  // 取得したDLC購入データ.

		int category = purchaseShopData.Category();
		// Only the three package categories unlock contents; every other category returns here.
		if (category != (int)RealMoneyShopCategory.DlcPackage
			&& category != (int)RealMoneyShopCategory.YoukaiPackage
			&& category != (int)RealMoneyShopCategory.MusicPackage)
		{
			return;
		}

		int startSortNumber = purchaseShopData.StartId();
		int endSortNumber = purchaseShopData.EndId();

		// DLCパッケージ購入時の楽曲獲得判定
		if (category == (int)RealMoneyShopCategory.DlcPackage ||
			category == (int)RealMoneyShopCategory.MusicPackage)
		{
			List<MusicScore> musicScoreList = new List<MusicScore>();
			// The purchased package's score list is kept to compare against the other music
			// packages below.
			musicScoreList = LoadMusicScoreDataList(purchaseShopData, null);

			for (int i = startSortNumber; i <= endSortNumber; i++)
			{
				// Each music record in the range is set to Purchased, replacing whatever state it
				// had.
				RealMoneyShop packageMusicShopData = RealMoneyShopDatabase.GetDataFromSortNum(purchaseShopData.PlatformId(), i, (int)RealMoneyShopCategory.Music);
				//楽曲購入データの取得.
				UserPurchase packageMusicPurchase = Singleton<UserDataManager>.Instance.GetUserPurchase(packageMusicShopData.Id(), (int)ShopController.SceneType.DLC);
				// 楽曲購入処理.
				packageMusicPurchase.purchaseState = (int)ShopState.Purchased;
				Singleton<UserDataManager>.Instance.UpdateUserPurchaseList(packageMusicPurchase);
			}

			// DLCパッケージの場合は楽曲パッケージの購入判定を行う
			if (category == (int)RealMoneyShopCategory.DlcPackage)
			{
				// A music package on the same platform is marked Downloaded when its first score
				// is also in this DLC package's score list.
				foreach (RealMoneyShop data in RealMoneyShopDatabase.GetAllRealMoneyShopDataList())
				{
					if (data.PlatformId() != purchaseShopData.PlatformId())
					{
						continue;
					}
					if (data.Category() != (int)RealMoneyShopCategory.MusicPackage)
					{
						continue;
					}

					int dataStartSortNum = data.StartId();
					int dataEndSortNum = data.EndId();

					List<MusicScore> dataMusicScoreList = null;
					dataMusicScoreList = LoadMusicScoreDataList(data, null);

					if (musicScoreList.Contains(dataMusicScoreList[0]))
					{
						//楽曲購入データの取得.
						UserPurchase packageMusicPurchase = new UserPurchase(data.Id(), (int)ShopController.SceneType.DLC, (int)ShopState.Downloaded);
						Singleton<UserDataManager>.Instance.UpdateUserPurchaseList(packageMusicPurchase);
					}
				}
			}
		}
		// パッケージ妖怪の場合
		if (category == (int)RealMoneyShopCategory.YoukaiPackage)
		{
			// Youkai records in the range change only if they exist and are NotPurchased; they go
			// straight to Downloaded.
			for (int i = startSortNumber; i <= endSortNumber; i++)
			{
				RealMoneyShop packageYoukaiShopData = RealMoneyShopDatabase.GetDataFromSortNum(purchaseShopData.PlatformId(), i, (int)RealMoneyShopCategory.Youkai);
				//妖怪購入データの取得.
				UserPurchase packageMusicPurchase = Singleton<UserDataManager>.Instance.GetUserPurchase(packageYoukaiShopData.Id(), (int)ShopController.SceneType.DLC);
				if (packageMusicPurchase != null && packageMusicPurchase.purchaseState == (int)ShopState.NotPurchased)
				{
					// 妖怪購入処理.
					packageMusicPurchase.purchaseState = (int)ShopState.Downloaded;
					Singleton<UserDataManager>.Instance.UpdateUserPurchaseList(packageMusicPurchase);
				}
			}
		}
	}


	/// <summary>
	/// ユーザーズ妖怪のレベルを取得し、レベルアップするのに必要な経験値分だけ付与を行う処理.
	/// </summary>
	/// <param name="realMoneyShopData">Real money shop data.</param>
	private void SetUserYoukaiLevel(RealMoneyShop realMoneyShopData)
	{
		// Same exp top-up as the GP path: raise exp to the level in ItemId2, clamped at 0 so exp
		// is never lowered.
		int youkaiId = realMoneyShopData.ItemId1();
		UserYoukai updateYoukai = Singleton<UserDataManager>.Instance.GetUserYoukaiForYoukaiID(youkaiId);
		int level = realMoneyShopData.ItemId2();
		YoukaiParameter youkaiParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(realMoneyShopData.ItemId1(), level);
		int updateYoukaiExp = updateYoukai.exp;
		int addExp = youkaiParameter.Exp() - updateYoukaiExp;
		if (addExp <= 0)
		{
			addExp = 0;
		}
		UserYoukai addExpUserYoukai = Singleton<UserDataManager>.Instance.AddExpUserYoukai(updateYoukai, addExp);
		Singleton<UserDataManager>.Instance.UpdateUserYoukai(addExpUserYoukai);
	}

	/// <summary>
	/// 楽曲のスコアデータリストを読み込む.
	/// </summary>
	/// <returns>The music score data list.</returns>
	private List<MusicScore> LoadMusicScoreDataList(RealMoneyShop shopData, List<MusicScore> scoreList)
	{
		// A null list gets a new one; otherwise the scores are appended to the given list.
		if (scoreList == null)
		{
			scoreList = new List<MusicScore>();
		}

		int startSortNumber = shopData.StartId();
		int endSortNumber = shopData.EndId();

		Debug.Log("shopDataId:" + shopData.Id() + ",Start:" + startSortNumber + ",End:" + endSortNumber);
		// Each sort number adds three scores, ItemId1 to ItemId3; for example, range 1 to 2 yields
		// six entries.
		for (int sortNumber = startSortNumber; sortNumber <= endSortNumber; sortNumber++)
		{
			RealMoneyShop packageMusicShopData = RealMoneyShopDatabase.GetDataFromSortNum(shopData.PlatformId(), sortNumber, (int)RealMoneyShopCategory.Music);
			Debug.Log("PackageSortNum:"+packageMusicShopData.PackageSortNum());
			scoreList.Add(MusicScoreDatabase.GetDataFromID(packageMusicShopData.ItemId1()));
			scoreList.Add(MusicScoreDatabase.GetDataFromID(packageMusicShopData.ItemId2()));
			scoreList.Add(MusicScoreDatabase.GetDataFromID(packageMusicShopData.ItemId3()));
		}
		return scoreList;
	}
}
