/*
 * Drives the experience-ball reinforcement tab. The player picks counts of four ball item kinds,
 * each change sends a server prediction request whose answer updates the view, and the decision
 * button sends the real reinforcement request. Init reads stock counts and per-ball exp values,
 * clears the selections and loads the selected youkai. SetButton then recomputes the plus, minus,
 * all and reset buttons from the shared selection and stock arrays. Each tap handler sets IsTap
 * while its coroutine runs, so the other handlers refuse input until it finishes. After a
 * successful reinforcement Init runs again, the exp count-up plays, and an instrument change,
 * level max or out-of-items dialog may follow.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// ItemCatalogの妖怪強化タブのロジック
/// </summary>
public class ItemCatalogExpController : MonoBehaviour
{
	/// <summary>
	/// Viewのルートオブジェクト
	/// </summary>
	[SerializeField]
	ItemCatalogExpView View = default;

	/// <summary>
	/// アイテム一覧のコントローラー
	/// </summary>
	ItemCatalogController ItemCatalogController = default;
	
	/// <summary>
	/// 強化後妖怪のデータ
	/// </summary>
	internal UserYoukai CurrentYoukai { get; private set; }

	/// <summary>
	/// 強化前の妖怪のデータ
	/// </summary>
	internal UserYoukai PreYoukai { get; private set; }
	
	/// <summary>
	/// 強化予測妖怪のデータ
	/// </summary>
	internal UserYoukai PredictionYoukai { get; private set; }

	/// <summary>
	/// 楽器変更ダイアログを出しているかどうか
	/// </summary>
	internal bool IsOpenInstrumentChangeDialog { get; private set; }

	/// <summary>
	/// アーティスト妖怪表示オブジェクト
	/// </summary>
	[SerializeField]
	GameObject ArtistYoukaiIconObj = default;

	/// <summary>
	/// 玉の選択ボタンリスト
	/// </summary>
	[SerializeField]
	UnityEngine.UI.Button[] PlusButtonList = default;

	/// <summary>
	/// 玉の選択戻すボタンリスト
	/// </summary>
	[SerializeField]
	UnityEngine.UI.Button[] MinusButtonList = default;

	/// <summary>
	/// なつき度を使用して強化するボタン無効時のマスクオブジェクト
	/// </summary>
	[SerializeField]
	GameObject UseButtonMask = default;

	/// <summary>
	/// スキップ押下可能かどうか
	/// </summary>
	bool IsTap = false;

	/// <summary>
	/// 連打タップ可能かどうか
	/// </summary>
	bool IsLongTap = false;

	/// <summary>
	/// 楽器変更のコールバック
	/// </summary>
	System.Action ChangeInstCallBack = default;

	/// <summary>
	/// 経験値UI部分タッチ回数
	/// </summary>
	int CurrentSkipExpCountTapCount = 0;

	/// <summary>
	/// 許容レベルオーバーダイアログ表示時にレベルUPに必要な経験値玉の追加を制限するか
	/// </summary>
	bool IsBanAddExpBall = false;

	/// <summary>
	/// 現在の妖怪が.最大レベルになるのに必要な経験値-今の経験値
	/// </summary>
	int CurrentYoukaiSurplusExp = 0;

	/// <summary>
	/// 玉の個数
	/// 			
	/// </summary>
	int[] SelectedExpBallCounts = new int[4];
	
	/// <summary>
	/// 玉の所持数
	/// </summary>
	int[] StockExpBallCounts = new int[4];

	/// <summary>
	/// 玉の加算値
	/// </summary>
	int[] ExpBallGetExpValueList = new int[4];

	// アイテムの種類
	internal int[] ExpItemIdList = new int[]
	{ 3002, 3003, 3004, 3005 };

	
	/// <summary>
	/// LongTap検出時間
	/// </summary>
	readonly float LongTapTime = 0.7f;

	/// <summary>
	/// スキップタッチ検知数
	/// </summary>
	readonly int TotalSkipExpCountTapCount = 2;


	/// <summary>
	/// なつき度全選択ボタンリスト
	/// </summary>
	[SerializeField]
	UnityEngine.UI.Button[] SelectAllButtonList = default;


	/// <summary>
	/// なつき度全選択ボタンテキストリスト
	/// </summary>
	[SerializeField]
	UnityEngine.UI.Image[] SelectAllButtonTextImageList = default;

	/// <summary>
	/// 選択した経験値リセットボタンリスト
	/// </summary>
	[SerializeField]
	UnityEngine.UI.Button[] ResetButtonList = default;

	/// <summary>
	/// 選択した経験値リセットボタンテキストリスト
	/// </summary>
	[SerializeField]
	UnityEngine.UI.Image[] ResetButtonTextImageList = default;

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="itemCatalogController">アイテム一覧のコントローラー</param>
	/// <param name="changeInstCallBack">楽器変更のコールバック</param>
	internal void Init(ItemCatalogController itemCatalogController,System.Action changeInstCallBack)
	{
		// Cleared here so a limit reported for an earlier selection does not keep plus buttons
		// locked after reinitialisation.
		IsBanAddExpBall = false;
		IsOpenInstrumentChangeDialog = false;
		ItemCatalogController = itemCatalogController;
		// The loop below reads four entries of ExpItemIdList and writes four entries of the stock
		// and value arrays.
		if (ExpItemIdList.Length <= 4)
		{
			for (int i = 0; i < 4; i++)
			{
				// A missing user item is treated as owning none, so its stock is zero.
				if (Singleton<UserDataManager>.Instance.GetUserItem(ExpItemIdList[i]) != null)
				{
					StockExpBallCounts[i] = Singleton<UserDataManager>.Instance.GetUserItem(ExpItemIdList[i]).item_count;
				}
				else
				{
					StockExpBallCounts[i] = 0;
				}
				// ItemParam1 of the master item is used as the exp one ball adds; CalcAddExp
				// multiplies it by the selected count.
				ExpBallGetExpValueList[i] = Database<MasterData.Item>.Get (ExpItemIdList[i]).ItemParam1();
			}
		}
		for (int i = 0; i < SelectedExpBallCounts.Length; i++)
		{
			SelectedExpBallCounts[i] = 0;
		}
		// Refetched from UserDataManager by the catalog's selected id, so a re-Init after
		// reinforcement picks up the updated youkai.
		CurrentYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(itemCatalogController.GetCurrentSelectedYoukai().id);
		// Until a prediction returns, the prediction equals the current youkai, so the view shows
		// no gain.
		SetYoukaiData(CurrentYoukai, CurrentYoukai);
		// This remaining exp is the cap used by SetButton and AllButton when comparing against
		// CalcAddExp.
		CurrentYoukaiSurplusExp = CalcYoukaiSurplus(CurrentYoukai);
		// Selections were just cleared, so the decision button is masked; SetButton hides the mask
		// once any ball is selected.
		UseButtonMask.SetActive(true);
		View.Init(this);
		SetButton();
		// When reinforcement calls Init again, it passes this same stored callback back in.
		ChangeInstCallBack = changeInstCallBack;
	}

	/// <summary>
	/// 元妖怪の情報と予測妖怪の情報をセットします
	/// </summary>
	/// <param name="currentYoukai">元妖怪の情報</param>
	/// <param name="predictionYoukai">予測妖怪の情報</param>
	internal void SetYoukaiData(UserYoukai currentYoukai,UserYoukai predictionYoukai)
	{
		CurrentYoukai = currentYoukai;
		PredictionYoukai = predictionYoukai;
	}

	#region 経験値選択関連
	/// <summary>
	/// 経験値玉+ボタン選択時に呼ばれる
	/// </summary>
	/// <param name="index">ボタンの位置</param>
	public void OnTapPlusButton(int index)
	{
		// IsTapBan is true while any SetValues, ResetButton, AllButton or UseButton coroutine is
		// still running.
		if (IsTapBan())
		{
			return;
		}
		// Once the server has reported the limit, additions are refused here, but the minus button
		// still works.
		if(IsBanAddExpBall)
		{
			return;
		}
		StartCoroutine(SetValues(index, 1));
	}

	/// <summary>
	/// 経験値玉-ボタン選択時に呼ばれる
	/// </summary>
	/// <param name="index">ボタンの位置</param>
	public void OnTapMinusButton(int index)
	{
		if (IsTapBan())
		{
			return;
		}
		StartCoroutine(SetValues(index, -1));
	}

	/// <summary>
	/// 指定のボタンを押し続けている間、SetItemUseCountをコールします
	/// </summary>
	/// <returns></returns>
	public IEnumerator SetValues(int index, int value)
	{
        // IsTap stays true until ButtonLongTap ends, so other buttons are blocked for the whole
        // press.
        IsTap = true;
        IsLongTap = true;
        // The first step applies at once on press; further steps come only after the hold passes
        // LongTapTime.
        SetItemUseCount(index, value);
        yield return ButtonLongTap(index, value);

		IsTap = false;
	}

	/// <summary>
	/// ボタンを離した場合、Itemの選択数の増減処理を止めます
	/// </summary>
	public void OnPointerUp()
	{
        // Ends the ButtonLongTap loop, which lets SetValues clear IsTap.
        IsLongTap = false;
    }

    /// <summary>
    /// ボタンを押し続けている間trueになります
    /// </summary>
    /// <param name="index"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    private IEnumerator ButtonLongTap(int index, int value)
    {
        // time sums frame deltas. Once it passes 0.7 seconds, one step is applied every frame
        // until release.
        float time = 0;
        while (IsLongTap)
        {
			// A prediction that sets the limit ends the loop for additions, so SetValues clears
			// IsTap even while the button is still held.
			if (IsBanAddExpBall && value > 0)
			{
				yield break;
			}
			if(time > LongTapTime)
            {
                SetItemUseCount(index, value);
            }
            time += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// 経験値玉を予測に使う数を変更します
    /// </summary>
    /// <param name="index">ボタンの位置</param>
    /// <param name="value">値</param>
    void SetItemUseCount(int index, int value)
	{
		// Counts outside 0..stock are dropped without sound. For example, with stock 3 and
		// selected 3, +1 gives 4 and returns.
		var newSelectItemCount = SelectedExpBallCounts[index] + value;

		if (newSelectItemCount < 0
			|| newSelectItemCount > StockExpBallCounts[index])
		{
			return;
		}

		Singleton<SoundManager>.Instance.PlaySe ( SoundDefine.SeNumber.Ok );

		SelectedExpBallCounts[index] = newSelectItemCount;
		View.SetSelectedExpBallCount(SelectedExpBallCounts);

		// Not awaited, so a long press can start several predictions in a row; each success
		// overwrites PredictionYoukai and IsBanAddExpBall.
		StartCoroutine(RunPredictionUserYoukaiFromItem(CurrentYoukai.id, CurrentMaterialItems()));
		// Uses the default true here; the prediction callback calls SetButton again with the limit
		// flag.
		SetButton();
	}

	/// <summary>
	/// リセットボタン押下時に呼ばれます
	/// </summary>
	/// <param name="index">ボタンの位置</param>
	public void OnClickReset(int index)
	{
		if (IsTapBan())
		{
			return;
		}
		StartCoroutine(ResetButton(index));
	}

	/// <summary>
	/// リセットボタンを押しました
	/// </summary>
	/// <returns></returns>
	public IEnumerator ResetButton(int index)
	{
		IsTap = true;
		
		// Only this ball kind is cleared; the other kinds keep their counts.
		SelectedExpBallCounts[index] = 0;
		View.SetSelectedExpBallCount(SelectedExpBallCounts);

		// Awaited, so buttons stay locked until the server answers and SetButton has run.
		yield return RunPredictionUserYoukaiFromItem(CurrentYoukai.id, CurrentMaterialItems());
		SetButton();

		IsTap = false;
	}
	#endregion

	#region レベルを満たすように選択ボタン
	/// <summary>
	/// オールボタン押下時に呼ばれます
	/// </summary>
	/// <param name="index">ボタンの位置</param>
	public void OnClickAll(int index)
	{
		if (IsTapBan())
		{
			return;
		}
		StartCoroutine(AllButton(index));
	}

	/// <summary>
	/// オールボタンを押しました
	/// </summary>
	/// <returns></returns>
	public IEnumerator AllButton(int index)
	{
		IsTap = true;

		var isLevelMax = false;
		// Raises this kind's count from 0 toward stock and stops at the first total that reaches
		// the cap. For example, with a cap of 250, 100 exp per ball, no others selected and stock
		// 5, it stops at 3 (300). If the cap is never reached, the full stock is selected.
		for (int i = 0; i <= StockExpBallCounts[index]; i++)
		{
			SelectedExpBallCounts[index] = i;
			if (CalcAddExp() >= CurrentYoukaiSurplusExp)
			{
				isLevelMax = true;
				break;
			}
		}

		View.SetSelectedExpBallCount(SelectedExpBallCounts);

		yield return RunPredictionUserYoukaiFromItem(CurrentYoukai.id, CurrentMaterialItems());
		SetButton();

		IsTap = false;
	}
	#endregion

	#region 決定ボタン
	/// <summary>
	/// 決定ボタン押下時に呼ばれます
	/// </summary>
	public void OnClickDecision()
	{
		if (IsTapBan())
		{
			return;
		}
		StartCoroutine(UseButton());
	}

	/// <summary>
	/// なつき度を使う決定ボタンを押しました
	/// </summary>
	/// <returns></returns>
	public IEnumerator UseButton()
	{
		IsTap = true;

		int selectedExpCount = 0;
		// Counts balls rather than exp, only to check that something is selected.
		foreach (var expBallCount in SelectedExpBallCounts)
		{
			selectedExpCount += expBallCount;
		}

		if (selectedExpCount > 0)
		{
			// IsTap is cleared only after the whole reinforcement, including any instrument
			// dialog, has finished.
			yield return RunReinforceUserYoukaiFromItem(CurrentYoukai.id, CurrentYoukai.instrument, () =>
			{	// エフェクトに合わせて経験値の数値が増減する
				ItemCatalogController.YoukaiCatalogController.PlaySe ( SoundDefine.SeNumber.CountUp );
			},() => {	// エフェクトに合わせてゲージバーが増減する
				ItemCatalogController.YoukaiCatalogController.PlaySe ( SoundDefine.SeNumber.Fanfare );
			});
			IsTap = false;
		}
		else
		{
			// With nothing selected, IsTap is cleared only from the dialog's close callback, so
			// input stays blocked while the dialog is shown.
			DialogController errDialog = null;
		    errDialog = DialogController.StartDialog
			(
				"経験値玉を選択してください。", 
				() =>
				{
			        errDialog.CloseDialog();
					IsTap = false;
				}
			);
		}
	}

	/// <summary>
	/// 経験値玉の所持数リストを返します
	/// </summary>
	/// <returns>経験値玉の所持数リスト</returns>
	internal int[] GetStockExpBallCountList()
	{
		return StockExpBallCounts;
	}

	/// <summary>
	/// 経験値玉を使った場合の強化結果を予測する
	/// </summary>
	/// <param name="reinforceYoukaiID">強化する妖怪ID</param>
	/// <param name="materialItems">使用する経験値玉</param>
	/// <returns></returns>
	IEnumerator RunPredictionUserYoukaiFromItem(int reinforceYoukaiID, List<MaterialItem> materialItems)
	{
		// No material youkai are sent; only the item counts take part.
		int[] ids = new int[] { };

		MessageReinforceCalculateReinforceYoukai.MessageSendData sendData = new MessageReinforceCalculateReinforceYoukai.MessageSendData();
		sendData.user_youkai_id = reinforceYoukaiID;
		sendData.material_user_youkai_ids = ids;
		sendData.material_items = materialItems.ToArray();

		var msg = new MessageReinforceCalculateReinforceYoukai(sendData, null);
		msg.IsRetryWithConnectionError = true;
		// The prediction is computed on the server; IsRetryWithConnectionError is set on the
		// message before sending.
		yield return StartCoroutine(msg.Send());

		if ( msg.IsSuccess == false )
		{
			// On failure the error is reported and the predicted state and limit flag stay as they
			// were.
			FatalError.ReportBreak (
					GameErrorCode.ReinforceYoukaiApiFailed,
					"妖怪強化予測計算API連携失敗"
				);
		}
		else
		{
			// The pre-reinforcement youkai is kept so the count-up after a reinforcement can
			// animate from it.
			PreYoukai = CurrentYoukai;
			var receiveData = msg.ReceiveData as MessageReinforceCalculateReinforceYoukai.MessageReceiveData;
			PredictionYoukai = receiveData.user_youkai;
			View.SetSelectedYoukai(CurrentYoukai, PredictionYoukai);
			View.SetExpGauge(CurrentYoukai, PredictionYoukai, CalcAddExp());

			// 上限を超える場合は経験値玉を追加できないようにする
			IsBanAddExpBall = receiveData.limit == 1;
			// Passing !IsBanAddExpBall disables plus and all buttons at the limit; minus and reset
			// depend only on counts.
			SetButton(!IsBanAddExpBall);
		}
	}

	/// <summary>
	/// 経験値玉を使って強化する
	/// </summary>
	/// <param name="reinforceYoukaiID">強化する妖怪ID</param>
	/// <param name="instrumentType">楽器の種類</param>
	/// <param name="playCountUpSECallBack">カウントアップの音を再生するコールバック</param>
	/// <param name="playLevelUpSECallBack">レベルアップ時の音を再生するコールバック</param>
	/// <returns></returns>
	public IEnumerator RunReinforceUserYoukaiFromItem(int reinforceYoukaiID, int instrumentType, System.Action playCountUpSECallBack, System.Action playLevelUpSECallBack)
	{
		// The shared back button is hidden for the whole request and animation and shown again at
		// the end.
		ItemCatalogController.SetActiveCommonBackButton(false);

		int[] ids = new int[] { };

		MessageReinforceReinforceUserYoukai.MessageSendData sendData = new MessageReinforceReinforceUserYoukai.MessageSendData();
		sendData.user_youkai_id = reinforceYoukaiID;
		sendData.material_user_youkai_ids = ids;
		// Built like CurrentMaterialItems, zero counts included; kept for the depletion check
		// after the dialogs.
		var materialItems = new List<MaterialItem>();
		for(int i = 0; i < ExpItemIdList.Length; i++)
		{
			materialItems.Add(new MaterialItem(ExpItemIdList[i], SelectedExpBallCounts[i]));
		}

		sendData.material_items = materialItems.ToArray();
		
		var msg = new MessageReinforceReinforceUserYoukai(sendData, null);
		msg.IsRetryWithConnectionError = true;
		yield return StartCoroutine(msg.Send());

		if ( msg.IsSuccess == false ) 
		{
			FatalError.ReportBreak ( 
					GameErrorCode.ReinforceYoukaiApiFailed, 
					"妖怪強化API失敗"
				);
		} 
		else 
		{
			var receiveData = msg.ReceiveData as MessageReinforceReinforceUserYoukai.MessageReceiveData;

			// 強化後妖怪のローカルのステータスも更新しておく
			Singleton<UserDataManager>.Instance.SetUserData (receiveData.user, msg.ServerTime);
			Singleton<UserDataManager>.Instance.UpdateUserItems (receiveData.user_items);
			Singleton<UserDataManager>.Instance.UpdateUserYoukais (receiveData.user_youkais, true);
			// Local user data, items and youkai are replaced from the response before Save, so the
			// re-Init below reads the new stock and exp.
			Singleton<UserDataManager>.Instance.Save();

			// UI再初期化
			Init(ItemCatalogController, ChangeInstCallBack);

			// CurrentYoukai was reloaded by Init, so its id still matches the reinforced youkai.
			ItemCatalogController.YoukaiCatalogController.UpdateSelectYoukaiParam(Singleton<UserDataManager>.Instance.GetUserYoukai(CurrentYoukai.id), false);

			// PreYoukai came from the last prediction, before this reinforcement; CurrentYoukai
			// now holds the post-reinforcement data.
			yield return StartCoroutine(View.ExpCountUp(PreYoukai, CurrentYoukai,playCountUpSECallBack,playLevelUpSECallBack));

			//　楽器変更ダイアログを出すかどうか
			var userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(reinforceYoukaiID);
			var youkai = Database<MasterData.Youkai>.Get(userYoukai.youkai_id);
			var isLoop = false;
			var preInstrumentModelId = 0;
			// Maps the instrument index held before reinforcement (0 to 3) to a model id; any
			// other value leaves 0.
			switch (instrumentType)
			{
				case 0:
					preInstrumentModelId = youkai.InstrumentModelId();
					break;
				case 1:
					preInstrumentModelId = youkai.InstrumentModelId2();
					break;
				case 2:
					preInstrumentModelId = youkai.InstrumentModelId3();
					break;
				case 3:
					preInstrumentModelId = youkai.InstrumentModelId4();
					break;
			}
			var currentInstrumentModelId = 0;
			// Same mapping for the instrument index stored after reinforcement.
			switch (userYoukai.instrument)
			{
				case 0:
					currentInstrumentModelId = youkai.InstrumentModelId();
					break;
				case 1:
					currentInstrumentModelId = youkai.InstrumentModelId2();
					break;
				case 2:
					currentInstrumentModelId = youkai.InstrumentModelId3();
					break;
				case 3:
					currentInstrumentModelId = youkai.InstrumentModelId4();
					break;
			}
			var isChanged = preInstrumentModelId != currentInstrumentModelId;
			var isFourthRelease = userYoukai.instrument == 3;
			var isNoFourthInstrument = youkai.InstrumentModelId3() == youkai.InstrumentModelId4();
			var isThirdReleased = PreYoukai.is_instruments[2] != 0;

			if (isChanged)
			{
				// The dialog is skipped when the new index is 3, models 3 and 4 are identical, and
				// the third instrument was already released before reinforcement.
				if (!(isFourthRelease && isNoFourthInstrument && isThirdReleased))
				{
					IsOpenInstrumentChangeDialog = true;
					DialogController dialog = null;
					dialog = DialogController.StartDialog
					(
						DialogController.ChangeInstrument.GetNew,
						TextDatabase.Get("INSTRUMENT_CHANGE_DIALOG_TITLE", youkai.Name()),
						TextDatabase.Get("INSTRUMENT_CHANGE_DIALOG_SUPPLEMENT"),
						reinforceYoukaiID,
						() =>
						{
							// Setting isLoop in the close callback releases the wait loop below.
							isLoop = true;
							dialog.CloseDialog();
							IsOpenInstrumentChangeDialog = false;
							if (ChangeInstCallBack != null)
							{
								ChangeInstCallBack();
							}
						},
						() =>
						{
							Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.ChangeInst);
						}
					);
				}
				else
				{
					isLoop = true;
				}
			}
			else
			{
				isLoop = true;
			}

			// Waits one frame at a time until the instrument dialog closes; without a dialog
			// isLoop is already true.
			while (isLoop == false)
			{
				yield return 0;
			}

			var isLevelMax = ItemCatalogController.IsShowLevelMaxDialog(ItemCatalogController.UIStatus.ExpUI);
			var itemCut = true;

			var userItems = Singleton<UserDataManager>.Instance.GetUserItemList();

			// itemCut stays true unless some owned item with Function 3 still has a count above
			// zero.
			foreach(var userItem in userItems)
			{
				var item = Database<MasterData.Item>.Get(userItem.item_id);
				if(item.Function() == 3
					&& userItem.item_count > 0)
				{
					itemCut = false;
					break;
				}
			}

			// Any ball kind used this time whose stock is now zero is removed from the selected
			// items.
			for(int i = 0; i < materialItems.Count; i++)
			{
				var materialItem = materialItems[i];
				var userItem = Singleton<UserDataManager>.Instance.GetUserItem(materialItem.item_id);
				var itemCount = userItem == null ? 0 : userItem.item_count;
				if(materialItem.item_count > 0 && itemCount <= 0)
				{
					Singleton<UserDataManager>.Instance.RemoveSelectedItem(materialItem.item_id);
				}
			}


			// When both apply, the level max dialog shows first and opens the item cut dialog when
			// it closes.
			if (isLevelMax && itemCut)
			{
				ItemCatalogController.ShowLevelMaxDialog(ItemCatalogController.UIStatus.ExpUI, () =>
				{
					// 3002 is the first entry of ExpItemIdList.
					ItemCatalogController.ShowItemCutDialog(3002, null);
				});
			}
			else if (isLevelMax)
			{
				ItemCatalogController.ShowLevelMaxDialog(ItemCatalogController.UIStatus.ExpUI, null);
			}
			else if (itemCut)
			{
				ItemCatalogController.ShowItemCutDialog(3002, null);
			}
		}
		// Reached after either branch, so the catalog view is redrawn and the back button restored
		// even after a failed request.
		var currentYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(reinforceYoukaiID);
		// 妖怪強化後UIを再描画する
		ItemCatalogController.YoukaiCatalogController.SetYoukaiData(currentYoukai);

		ItemCatalogController.SetActiveCommonBackButton(true);
	}
	#endregion

	/// <summary>
	/// アーティスト妖怪表示オブジェクトの座標を返します
	/// </summary>
	/// <returns></returns>
	internal Vector3 GetArtistYoukaiIconObjPos()
	{
		return ArtistYoukaiIconObj.transform.position;
	}

	/// <summary>
	/// 指定経験値球の選択数から、包含する経験値値を集計する
	/// </summary>
	int CalcAddExp()
	{
		int addExp = 0;
		// Sum of count times per-ball exp. For example, counts {2,0,1,0} with values
		// {100,_,1000,_} give 2*100 + 1*1000 = 1200.
		for (int i = 0; i < 4; i++)
		{
			addExp += (SelectedExpBallCounts [i] * ExpBallGetExpValueList [i]);
		}
		return addExp;
	}

	/// <summary>
	/// ボタンを有効にするかどうか更新
	/// </summary>
	internal void SetButton (bool isCanTapPlusButton = true)
	{
		// レベルオーバーしない場合 合計値 現在の合計値
		var totalSelectedValue = 0;

		// 指定を超えるなら増やせないように
		var currentAddExp = CalcAddExp();
		// Plus and all buttons are enabled only while the selected exp is below the cap and the
		// server limit is off. For example, a cap of 250 with 300 selected gives false.
		var isActiveButton = ((currentAddExp < CurrentYoukaiSurplusExp) && isCanTapPlusButton);

		for (int i = 0; i < 4; i++)
		{
			// 個数が0なら戻せないように
			if (SelectedExpBallCounts[i] == 0)
			{
				MinusButtonList[i].interactable = false;
			}
			else
			{
			    MinusButtonList[i].interactable = true;
			}

			// 持っている数を超えてセットできないように
			if (StockExpBallCounts[i] == SelectedExpBallCounts[i])
			{
			    PlusButtonList[i].interactable = false;
			}
			else
			{
			    PlusButtonList[i].interactable = isActiveButton;
			}

			totalSelectedValue += SelectedExpBallCounts[i];
		}

		for (int i = 0; i < SelectAllButtonList.Length; i++)
		{
            // The all and reset lists index the four-entry stock and selection arrays in parallel
            // with their text image lists.
            SetActiveButton(SelectAllButtonList[i], SelectAllButtonTextImageList[i], isActiveButton && !(StockExpBallCounts[i] == SelectedExpBallCounts[i]));
		}

        for (int i= 0; i < ResetButtonList.Length; i++)
        {
            SetActiveButton(ResetButtonList[i], ResetButtonTextImageList[i], SelectedExpBallCounts[i] > 0);
        }

        // The mask is toggled only when its state differs from the selection state.
        if(totalSelectedValue > 0 && UseButtonMask.activeSelf)
		{
			UseButtonMask.SetActive(false);
		}
		else if(totalSelectedValue <= 0 && !UseButtonMask.activeSelf)
		{
			UseButtonMask.SetActive(true);
		}
	}

	#region スキップ処理
	/// <summary>
	/// 経験値が変動するUIをタップした時の処理
	/// </summary>
	public void OnSkipExpCountUp()
	{
		// Two taps are needed to skip the count-up; the counter resets after each skip.
		CurrentSkipExpCountTapCount++;
		if(CurrentSkipExpCountTapCount < TotalSkipExpCountTapCount)
		{
			return;
		}
		CurrentSkipExpCountTapCount = 0;
		View.SetSkipExpCountUp();
	}
	#endregion

	#region Controllerからの独自メソッド
	/// <summary>
	/// 選択した経験値玉の妖怪の登録情報を返す
	/// </summary>
	List<MaterialItem> CurrentMaterialItems()
	{
		var materialItems = new List<MaterialItem>();
		for(int i = 0; i < ExpItemIdList.Length; i++)
		{
			materialItems.Add(new MaterialItem(ExpItemIdList[i], SelectedExpBallCounts[i]));
		}
		return materialItems;
	}

	/// <summary>
	/// 妖怪の余剰経験値を算出する
	/// </summary>
	/// <returns>余剰経験値</returns>
	int CalcYoukaiSurplus (UserYoukai youkai)
	{
		// For example, if reaching max level needs 10000 total exp and the youkai has 7500, the
		// result is 2500.
		var levelMax = YoukaiParameterDatabase.GetLevelMax (youkai.youkai_id);
		var needExpFromLevel1 = YoukaiParameterDatabase.GetYoukaiIdAndLevel (youkai.youkai_id, levelMax).Exp ();

		// 最大レベルまでに必要な経験値から持ってる経験値を引いたもの = 余剰となる経験値
		var needExpFromMaxLevel = needExpFromLevel1 - youkai.exp;

		return needExpFromMaxLevel;
	}

	/// <summary>
	/// ボタンのアクティブ・非アクティブを状態によって切り替える
	/// 非アクティブの場合はボタンと文字をグレーアウトし、Raycastも飛ばない＆選択操作ができないようにする
	/// </summary>
	/// <param name="button">ボタン</param>
	/// <param name="image">文字が含まれる画像</param>
	/// <param name="isActive">アクティブにする場合true</param>
	internal void SetActiveButton(UnityEngine.UI.Button button, UnityEngine.UI.Image image, bool isActive)
    {
        button.interactable = isActive;
        // The button image and its text image are greyed out together so the two always match.
        ColorManager.GrayOutImage(button.image, !isActive);
        ColorManager.GrayOutImage(image, !isActive);
        button.image.raycastTarget = isActive;
        // Each button is expected to carry a UIButtonClickSound, which is switched off while the
        // button is inactive.
        button.GetComponent<UIButtonClickSound>().enabled = isActive;
    }

    /// <summary>
    /// 各ボタンの押下に制限をかける処理
    /// </summary>
    /// <returns></returns>
    bool IsTapBan()
	{
		// Gates every tap handler except OnTapPlusButton's extra limit check and OnPointerUp.
		return IsTap ;
    }

    /// <summary>
    /// 経験値表示が上昇中であるかどうか
    /// </summary>
    /// <returns>上昇中ならtrue</returns>
    internal bool IsExpCountUp()
	{
		// Reports whether the view's exp count-up animation is still running.
		return View.IsExpCountUp;
	}
	#endregion
}
