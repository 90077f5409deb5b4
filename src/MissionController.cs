/*
 * Drives the mission screen. On start it reads the tab passed by the scene manager, waits for
 * three icon atlases, sets up item icons and the mission list, and lights the matching tab once
 * the list has data. Tab buttons refill the list from the user data manager. Claims go through
 * RunReceiveMissionReward, which sends the mission IDs, writes the returned user state back and
 * picks a reward dialog or animation. ReceiveRewardProcessing is held while a claim runs; together
 * with IsTapBan it gates the back key in Update. Two handlers keep the scrollbar and the list
 * content in step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// ミッション画面
/// </summary>
public class MissionController : UseSceneBase
{

	#region //-- メンバー変数宣言 --//

	// スクロール
	private readonly float ScorllInitValue = 1.0f;
	/// <summary>
	/// Local y of the list content when scrolled to the top; ReSetScrollBar places the content here
	/// and SetScrollBar measures offsets from it.
	/// </summary>
	private float ScrollContentTopPosY = 200;
	/// <summary>
	/// Subtracted from the content height in SetScrollBar to get the scrollable range, e.g. 10 rows
	/// of 112 give 1120 - 400 = 720.
	/// </summary>
	private float ScrollContentButtomPosY = 400;
	/// <summary>
	/// Rows per page, divided by the row count in ReSetScrollBar.
	/// </summary>
	private readonly int ListNumForOnePage = 4;
	private readonly float ScorllBarMinSize = 0.33f;
	/// <summary>
	/// Height of one list row; ReSetScrollBar sets the content height to this times the row count.
	/// </summary>
	private readonly int ListHeightSize = 112;
	
	[SerializeField]
	private MissionListController ListController;

	[SerializeField]
	private GameObject LiveRhythmButtonOn;
	[SerializeField]
	private GameObject LiveRhythmButtonOff;
	[SerializeField]
	private GameObject LiveBattleButtonOn;
	[SerializeField]
	private GameObject LiveBattleButtonOff;
	[SerializeField]
	private GameObject ArtistYoukaiButtonOn;
	[SerializeField]
	private GameObject ArtistYoukaiButtonOff;
	[SerializeField]
	private GameObject OtherButtonOn;
	[SerializeField]
	private GameObject OtherButtonOff;
	[SerializeField]
	private RectTransform ScrollContentTransform;
	[SerializeField]
	private Button BackButton;

	/// <summary>
	/// Transition arguments from the scene manager; null when the screen was entered without
	/// MissionDelivery data.
	/// </summary>
	private MissionDelivery ReceiveDeliveryData;
	//--スクロールバー
	public Scrollbar ScorllBar;
	/// <summary>
	/// Each flag is raised while its handler runs so the other handler returns early instead of
	/// echoing the movement back.
	/// </summary>
	private bool IsTapScorllBar;
	private bool IsTapScorllContent;
	/// <summary>
	/// Scrollbar value seen on the previous OnScrollBar call; the difference to the current value
	/// drives the content movement.
	/// </summary>
	private float ScorllBarPreValue;
	/// <summary>
	/// Content offset below the top position recorded by the last SetScrollBar update, so the
	/// scrollbar is rewritten only when the content actually moved.
	/// </summary>
	private float ScrollContentPrePosY;

	/// <summary>
	/// Mission list from RunGetUserMissions or from a successful claim; null until one of them has
	/// run.
	/// </summary>
	private List<UserMission> UserMissions;

	/// <summary>
	/// Active tab; replaced from the delivery data in Init and by every SetActiveCategory call.
	/// </summary>
	internal MissionCategory CurrentCategory = MissionCategory.LiveRhythm;
	private IconItemController ItemController;

	private readonly string AnimationPrefabPath = "Prefabs/Mission/Canvas_GetItem";
	[SerializeField]
	private Transform AnimationObject;

	[SerializeField]
	private Button AllGetbutton;
	[SerializeField]
	private Image AllGetbuttonTextImage;

	/// <summary>
	/// True from the start of a claim until its final dialog or animation callback clears it;
	/// Update ignores the back key meanwhile.
	/// </summary>
	private bool ReceiveRewardProcessing;

	/// <summary>
	/// Gray tint for the all-claim button text while the button is disabled.
	/// </summary>
	private readonly Color ButtonOffColor = new Color32(178,178,178, 255);  
	private readonly Color ButtonOnColor = new Color32(255, 255, 255, 255);
	#endregion

	/// <summary>
	/// 初期化が完了したかどうかを返す。
	/// </summary>
	/// <value><c>true</c> if is init; otherwise, <c>false</c>.</value>
	public bool IsInit{ get; private set;}

	/// <summary>
	/// 遷移時の引数データを取得
	/// </summary>
	private void GetDeliveryData()
	{
		// The as cast gives null both when no delivery data was set and when it is another type,
		// and either case falls back to the rhythm tab.
		ReceiveDeliveryData = Singleton<GameSceneManager>.Instance.DeliveryData as MissionDelivery;
		if(ReceiveDeliveryData != null)
		{
			CurrentCategory = ReceiveDeliveryData.DeliveryMissionCategory;
		}
		else
		{
			CurrentCategory = MissionCategory.LiveRhythm;
		}
	}

	/// <summary>
	/// Called when returning to this scene: it only restarts the main theme BGM and reloads no
	/// data.
	/// </summary>
	public override IEnumerator RestartScene()
	{
		//BGMを再開
		CreateSoundSourceBgmName(SoundDefine.BgmNameMainTheme);
		yield break;
    }

    protected override IEnumerator OnStart()
    {
        yield break;
    }

    /// <summary>
    /// IsInit is cleared before the coroutine starts so IsTapBan blocks every button until Init
    /// reaches its flag.
    /// </summary>
    private void Awake()
	{
		IsInit = false;
		StartCoroutine (Init ());
	}

	/// <summary>
	/// Setup order matters: delivery data first so CurrentCategory is known, then atlases, icons
	/// and list, and only after the list has content the tab state, the scene script and
	/// IsReadyScene.
	/// </summary>
	private IEnumerator Init()
	{
		GetDeliveryData();

		// AtlasDataの作成指示
		Singleton<AtlasDataManager>.Instance.Init( AtlasDataManager.Category.ItemIcon );
		// All three atlas builds are requested before any wait so they run together; the loops
		// below then poll each one in turn, one frame per check.
		Singleton<AtlasDataManager>.Instance.Init( AtlasDataManager.Category.ArtistCardS );
		Singleton<AtlasDataManager>.Instance.Init( AtlasDataManager.Category.AudienceMedal );

		// Memo:アトラス生成完了まで待つ
		while( !Singleton<AtlasDataManager>.Instance.IsInitEnd( AtlasDataManager.Category.ItemIcon ) ){ yield return 0;}
		while( !Singleton<AtlasDataManager>.Instance.IsInitEnd( AtlasDataManager.Category.ArtistCardS ) ){ yield return 0;}
		while( !Singleton<AtlasDataManager>.Instance.IsInitEnd( AtlasDataManager.Category.AudienceMedal ) ){ yield return 0;}

		// GetSprite forwards to this controller, so it must not be called before this point.
		ItemController = new IconItemController ();
		ItemController.Init ();
		
		ListController.Init ();
		
		// IsInit turns true before the list is filled, but IsTapBan still blocks taps until
		// ListController.IsChange is true.
		IsInit = true;

		// スクロールリストに値が入ってくるまで待つ
		while(!ListController.IsChange)
		{
			yield return 0;
		}

		// Tabs are set only after the list has data; SetActiveCategory also moves the list's hint
		// mark for the category.
		SetActiveCategory (CurrentCategory);
		
		// 初期化時のスクリプト再生
		Singleton<ScriptManager>.Instance.CheckScriptStart( GameSceneName.Mission, ScriptManager.ScriptTimingID.ScriptAfter, null );

		// シーンの初期化が完了したフラグを立てる
		IsReadyScene = true;
	}

	/// <summary>
	/// Icon sprite for an item ID, served by the IconItemController built in Init.
	/// </summary>
	public Sprite GetSprite(int itemID)
	{
		return ItemController.GetSprite (itemID);
	}

	/// <summary>
	/// カテゴリーのボダンの色などを設定
	/// </summary>
	private void SetActiveCategory(MissionCategory category)
	{
		// All eight tab objects are hidden first, then the chosen tab shows its On object and the
		// other three their Off object; a category outside the four leaves every tab hidden but is
		// still stored.
		LiveRhythmButtonOn.SetActive (false);
		LiveRhythmButtonOff.SetActive (false);
		
		LiveBattleButtonOn.SetActive (false);
		LiveBattleButtonOff.SetActive (false);

		ArtistYoukaiButtonOn.SetActive (false);
		ArtistYoukaiButtonOff.SetActive (false);

		OtherButtonOn.SetActive (false);
		OtherButtonOff.SetActive (false);
		
		if(category == MissionCategory.LiveRhythm)
		{
			LiveRhythmButtonOn.SetActive (true);
			
			LiveBattleButtonOff.SetActive (true);
			
			ArtistYoukaiButtonOff.SetActive (true);
			
			OtherButtonOff.SetActive (true);
		}
		else if(category == MissionCategory.LiveBattle)
		{
			LiveRhythmButtonOff.SetActive (true);
			
			LiveBattleButtonOn.SetActive (true);

			ArtistYoukaiButtonOff.SetActive (true);

			OtherButtonOff.SetActive (true);
		}
		else if(category == MissionCategory.ArtistYoukai)
		{
			LiveRhythmButtonOff.SetActive (true);
			
			LiveBattleButtonOff.SetActive (true);
			
			ArtistYoukaiButtonOn.SetActive (true);
			
			OtherButtonOff.SetActive (true);
		}
		else if(category == MissionCategory.Other)
		{
			LiveRhythmButtonOff.SetActive (true);
			
			LiveBattleButtonOff.SetActive (true);
			
			ArtistYoukaiButtonOff.SetActive (true);
			
			OtherButtonOn.SetActive (true);
		}
		// Stored after the visuals so the click handlers' CurrentCategory check skips reloading
		// the tab that is already shown.
		CurrentCategory = category;
		// ヒントマークの位置セット
		ListController.SetHintMarkPos (category);
	}

	#region //-- ButtonEvent --//
	
	/// <summary>
	/// ヘッダーの戻るボタンからのコールバック
	/// </summary>
	public void OnBackScene()
	{
		// Dropped during init, before the list has data, or with several fingers down.
		if(IsTapBan())
		{
			return;
		}
		
		// While a scene is loading, the tap is dropped rather than queued.
		if(!Singleton<GameSceneManager>.Instance.IsLoading())
		{
			//１つ前のシーンがMusicSelectシーンだった場合
			if(Singleton<GameSceneManager>.Instance.GetPrevSceneName( true ) == GameSceneName.MusicSelect ) 
			{
				// Going back to music select hands over the scene manager's stored
				// MusicSelectDeliveryData; any other previous scene goes through
				// ChangePreSceneAndOpenMenu.
				Singleton<GameSceneManager>.Instance.ChangeScene( GameSceneName.MusicSelect, 
				                                              Singleton<GameSceneManager>.Instance.MusicSelectDeliveryData,
				                                              false , true , true, false, false );
			}
			//１つ前のシーンがMusicSelectシーン以外だった場合
			else
			{
				Singleton<GameSceneManager>.Instance.ChangePreSceneAndOpenMenu();
			}
		}
	}

	/// <summary>
	/// ライブパフォーマンスボタンからのコールバック
	/// </summary>
	public void OnClickPerformance()
	{
		if(IsTapBan())
		{
			return;
		}

		// Reloads only on an actual tab change, rebuilding the list from the user data manager's
		// current mission list rather than from UserMissions.
		if(CurrentCategory != MissionCategory.LiveRhythm)
		{
			SetActiveCategory(MissionCategory.LiveRhythm);
			ListController.Change(Singleton<UserDataManager>.Instance.GetUserMissionList());
		}
	}

	/// <summary>
	/// ライブバトルボタンからのコールバック
	/// </summary>
	public void OnClickLiveBattle()
	{
		if(IsTapBan())
		{
			return;
		}

		// Same pattern as OnClickPerformance, for the battle tab.
		if(CurrentCategory != MissionCategory.LiveBattle)
		{
			SetActiveCategory(MissionCategory.LiveBattle);
			ListController.Change(Singleton<UserDataManager>.Instance.GetUserMissionList());
		}
	}

	/// <summary>
	/// 貢ぎ妖怪ボタンからのコールバック
	/// </summary>
	public void OnClickArtistYoukai()
	{
		if(IsTapBan())
		{
			return;
		}

		// Same pattern as OnClickPerformance, for the artist youkai tab.
		if(CurrentCategory != MissionCategory.ArtistYoukai)
		{
			SetActiveCategory(MissionCategory.ArtistYoukai);
			ListController.Change(Singleton<UserDataManager>.Instance.GetUserMissionList());
		}
	}

	/// <summary>
	/// その他ボタンからのコールバック
	/// </summary>
	public void OnClickOther()
	{
		if(IsTapBan())
		{
			return;
		}

		// Same pattern as OnClickPerformance, for the other tab.
		if(CurrentCategory != MissionCategory.Other)
		{
			SetActiveCategory(MissionCategory.Other);
			ListController.Change(Singleton<UserDataManager>.Instance.GetUserMissionList());
		}
	}

	/// <summary>
	/// 全て受け取るボタンからのコールバック
	/// </summary>
	public void OnAllGet()
	{
		if(IsTapBan())
		{
			return;
		}
		// Set before the confirm dialog so the back key is locked while it is open; the cancel
		// path clears it only after the dialog has closed.
		ReceiveRewardProcessing = true;
		// Declared before assignment so both callbacks can capture it; they run only after
		// StartDialog has returned it.
		DialogController dialog = null;
		dialog = DialogController.StartDialog("達成した全ミッションのごほうびを\nまとめて受け取りますか？",
		                        () =>
		                        {
									// Starts the claim coroutine and then closes the confirm
									// dialog; GetAllReward does not wait for the request.
									GetAllReward();
									dialog.CloseDialog(null);
									return;
								},
								() =>
								{
									dialog.CloseDialog( () => 
									{
										ReceiveRewardProcessing = false;
										return;
									} );
		                            return;
								});
	}

	#endregion

	/// <summary>
	/// タップ不可状態かどうか
	/// </summary>
	/// <returns><c>true</c>, if tap ban was ised, <c>false</c> otherwise.</returns>
	public bool IsTapBan()
	{
		// 初期化中はタップ不可
		if( !IsInit )
		{
			return true;
		}
		// 初期化中はタップ不可
		if(!ListController.IsChange)
		{
			return true;
		}
		
		// 複数タッチはタップ不可
		bool isMultiTouch = Input.touchCount > 1;
		// Counts touches from Unity's input; two or more block the tap.
		if( isMultiTouch )
		{
			return true;
		}

		return false;
	}
	#region //-- Get/Set --//

	/// <summary>
	/// Returns the cached list reference itself, so a later claim that replaces UserMissions is
	/// seen only on the next call.
	/// </summary>
	internal List<UserMission> GetUserMissions()
	{
		return UserMissions;
	}

	internal MissionCategory GetCurrentCategory()
	{
		return CurrentCategory;
	}

	#endregion

	#region 通信処理

	/// <summary>
	/// ミッション報酬受け取りAPIリクエスト送信
	/// </summary>
	/// <returns>The receive mission reward.</returns>
	internal IEnumerator CoReceiveMissionReward( int[] missionIDs )
	{
		// Entry point for other classes; forwards to the private request coroutine and finishes
		// when it does.
		yield return RunReceiveMissionReward( missionIDs );
	}

	/// <summary>
	/// ミッション情報取得処理
	/// </summary>
	internal IEnumerator RunGetUserMissions()
	{
		MessageMissionGetUserMissions.MessageReceiveData msgRetData = null;
		
		// Connection-error retry is switched on before Send is started and awaited.
		MessageMissionGetUserMissions msg = new MessageMissionGetUserMissions( null );
		msg.IsRetryWithConnectionError = true;
		// 情報取得リクエストを送信
		yield return StartCoroutine( msg.Send() );
		
		if(!msg.IsSuccess)
		{
			// A failed response reports a fatal error and ends the coroutine, leaving UserMissions
			// unchanged.
			FatalError.ReportBreak( GameErrorCode.GetUserMissionApiFailed, "ミッション情報取得API失敗" );
			yield break;
		}
		
		//受け取ったデータを取得
		msgRetData = msg.ReceiveData as MessageMissionGetUserMissions.MessageReceiveData;
		
		// Replaces the cached list as a whole with the server's list.
		UserMissions = msgRetData.user_missions;
	}
	
	/// <summary>
	/// ミッション報酬受け取りAPIリクエスト送信
	/// </summary>
	/// <returns>The receive mission reward.</returns>
	private IEnumerator RunReceiveMissionReward( int[] missionIDs )
	{
		// Set here as well, so callers that reach the claim without OnAllGet also lock the back
		// key.
		ReceiveRewardProcessing = true;
		
		MessageMissionReceiveMissionRewards.MessageSendData sendData = new MessageMissionReceiveMissionRewards.MessageSendData();
		// All requested IDs go in one message; an empty array is still sent.
		sendData.mission_ids = missionIDs;
		
		// ミッションの報酬受取り
		MessageMissionReceiveMissionRewards.MessageReceiveData msgRetData = null;
		MessageMissionReceiveMissionRewards msg = new MessageMissionReceiveMissionRewards( sendData , null );
		// コネクションエラーループ
		msg.IsRetryWithConnectionError = true;
		// 情報取得リクエストを送信
		yield return StartCoroutine( msg.Send() );
		
		if( !msg.IsSuccess)
		{
			FatalError.ReportBreak( GameErrorCode.ReceiveMissionRewardApiFailed, "ミッション報酬受け取りAPI失敗" );
		}
		else
		{
			// 受け取ったデータを取得
			msgRetData = msg.ReceiveData as MessageMissionReceiveMissionRewards.MessageReceiveData;
			
			// ユーザーアイテム更新
			Singleton<UserDataManager>.Instance.UpdateUserDeliveryItems( msgRetData.user_delivery_items);
			// ユーザー所持アイテム更新
			Singleton<UserDataManager>.Instance.UpdateUserItems( msgRetData.user_items );
			// ユーザー妖怪情報を更新
			Singleton<UserDataManager>.Instance.UpdateUserYoukais( msgRetData.user_youkais, false );
			// ユーザー取得メダル情報を更新
			Singleton<UserDataManager>.Instance.UpdateUserMedals( msgRetData.user_medals );
			// ユーザーメダルアルバム開放情報を更新
			Singleton<UserDataManager>.Instance.UpdateUserMedalAlbumSection( msgRetData.user_medals,false );
			// ユーザー楽譜情報を更新
			Singleton<UserDataManager>.Instance.UpdateUserMusicScores( msgRetData.user_music_scores );
			// ユーザーステージ情報を更新
			Singleton<UserDataManager>.Instance.UpdateUserStages( msgRetData.user_stages );
			// ユーザーミッション情報の更新
			Singleton<UserDataManager>.Instance.UpdateUserMissions(msgRetData.user_missions);
			// Keeps this screen's cache in step with the user data manager so GetAllReward sees
			// the new mission states.
			this.UserMissions = msgRetData.user_missions;
		}
		
		//報酬受け取りダイアログ
		if( missionIDs.Length == 1)
		{
			// For a single claim, the dialog is chosen by the category of the mission's first
			// reward item, read from master data rather than the server reply.
			MasterData.Mission mission = Database<MasterData.Mission>.Get(missionIDs[0]);
			MasterData.Item item = Database<MasterData.Item>.Get(mission.ItemId1());
			if(item.Category() == (int)ItemCategory.Consumable )
			{
				// Consumables get the item dialog with the reward sound on open; the list
				// refreshes as closing begins, and the lock clears once the close has finished.
				OpenGetItemDialog( mission.ItemId1() , mission.ItemCount1(),0, 
				                  () =>
				                  {
									//リストを更新する
									ListController.Change();
									return;
								  },
									()=>
									{	
										Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.MissionGetReward);
										return;
									},
								() =>
				                  {
									ReceiveRewardProcessing = false;
									return;
								  });
										
			}
			else if(item.Category() == (int)ItemCategory.Youkai)
			{
				//現在のレベルに必要な経験値を越えた分を経験値とする
				int youleId = Database<MasterData.Item>.Get(mission.ItemId1()).YoukaiId();
				UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukaiForYoukaiID(youleId);
				int nowLevel = mission.ItemParameter1();
				MasterData.YoukaiParameter youkaiParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(youleId, nowLevel);
				int nowExp = userYoukai.exp;
				// Gap between the experience listed for the mission's level parameter and the
				// youkai's current exp, clamped at zero: 500 listed and 320 held gives 180, while
				// 600 held gives 0.
				int excessExp = youkaiParameter.Exp() - nowExp;
				if(excessExp < 0 )
				{
					excessExp = 0;
				}
				
				//妖怪の経験値の更新
				UserYoukai addedUserYoukai = Singleton<UserDataManager>.Instance.AddExpUserYoukai( userYoukai, excessExp );
				Singleton<UserDataManager>.Instance.UpdateUserYoukai( addedUserYoukai, false );
				
				//妖怪演出の再生
				Singleton<HeaderManager>.Instance.gameObject.SetActive(false);
								
				// The header is hidden for the animation and shown again by the fade-out callback;
				// the close callback restores the list and clears the lock.
				YoukaiAndMedalGetAnimation(youleId, false, 
				    () => 
				    {
					//リストを更新する
					ScrollContentTransform.gameObject.SetActive(true);
					ListController.Change();
					ReceiveRewardProcessing = false;
					return;
				},addedUserYoukai.level,
		        ()=>{
										Singleton<HeaderManager>.Instance.gameObject.SetActive(true);
										return;
									});
					
				// アニメーション演出中は、スクロールリストをアクティブでなくする
				ScrollContentTransform.gameObject.SetActive(false);
     
			}
			//同好会メダルGET				
			else if(item.Category() == (int)ItemCategory.YoukaiMedal )
			{
				// Medal rewards pass the reward item ID with isMedal true and the default level 1.
				YoukaiAndMedalGetAnimation( mission.ItemId1(), true, 
				() => 
				{
					//リストを更新する
					ListController.Change();
					ReceiveRewardProcessing = false;
					return;
				});
			}
			
			//楽譜GET
			else if(item.Category() == (int)ItemCategory.MusicScore )
			{
				// The mission's second item ID is passed, so OpenGetItemDialog uses the two-item
				// form whenever that ID is non-zero.
				OpenGetItemDialog( mission.ItemId1() , mission.ItemCount1(),mission.ItemId2(), 
				                  () =>
				                  {
									//リストを更新する
									ListController.Change();
									return;
								  },
				                  ()=>
								  {
									Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.GetMusicScore);
									return;
								  },
								  () =>
				                  {
									ReceiveRewardProcessing = false;
									return;
								  });
			}
			// セーブ
			SaveData.Save();
		}
		else
		{
			// An empty ID list, which GetAllReward sends when no completed consumable mission
			// exists, shows a plain message, clears the lock on close and does not save.
			if( missionIDs.Length < 1 )
			{
				DialogController dialog = null;
				dialog = DialogController.StartDialog("ごほうびをまとめてうけとりました！",
				  										() => {
																	dialog.CloseDialog( () => 
																	{
																		ReceiveRewardProcessing = false;
																		return;
																	} );
																return;
															},
														true);
			}
			else
			{
				// Parallel lists: index i holds the first reward item and its count for
				// missionIDs[i], so IDs {7, 9} give two entries in mission order, duplicates
				// included.
				List<int> getItemList = new List<int>();
				List<int> getItemCountList = new List<int>();
				for( int i = 0 ; i < missionIDs.Length ; i ++ )
				{
					MasterData.Mission mission = Database<MasterData.Mission>.Get(missionIDs[i]);
					getItemList.Add( mission.ItemId1());
					getItemCountList.Add( mission.ItemCount1());
				}
				
				DialogController dialog = null;
				// The list refresh and lock release wait until the summary dialog has fully
				// closed.
				dialog = DialogController.StartDialog( getItemList ,getItemCountList ,() => {
																dialog.CloseDialog( () => 
																{
																	//リストを更新する
																	ListController.Change();
																	ReceiveRewardProcessing = false;
																	return;
																} );
															return;
														},
		                            						() =>
														{	
															Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.MissionGetReward);
															return;
														});
				// セーブ
				SaveData.Save();
			}
		}
	}

	/// <summary>
	/// 報酬をまとめて受け取る
	/// </summary>
	private void GetAllReward()
	{
		// Collects only Complete missions whose first reward item is a Consumable; other completed
		// missions are skipped.
		List<UserMission> userMissionList = GetUserMissions();
		List<int> getItemList = new List<int>();
		
		if(userMissionList != null)
		{
			for(int i = 0 ; userMissionList.Count > i ; i ++ ) 
			{
				UserMission CheckMission = userMissionList[i];
				//報酬受け取り可能の場合
				if(CheckMission.state == (int)MissionState.Complete)
				{
					MasterData.Mission mission = Database<MasterData.Mission>.Get(CheckMission.mission_id);
					MasterData.Item item = Database<MasterData.Item>.Get(mission.ItemId1());
					
					//報酬が石の場合のみ、受け取る
					if(item.Category() == (int)ItemCategory.Consumable )
					{
						getItemList.Add(CheckMission.mission_id);
					}
				}
			}
			// Started even when the array is empty, which leads to the plain message branch.
			int[] getArray = getItemList.ToArray();
			StartCoroutine(CoReceiveMissionReward(getArray));
		}
	}

	/// <summary>
	/// An itemId2 of 0 selects the one-item dialog; any other value selects the overload that also
	/// takes itemId2 and a true flag. In both cases closeCallBack runs as closing begins,
	/// finishedDialogCallBack runs after the close completes, and openDialogCallBack is passed
	/// through to the dialog.
	/// </summary>
	public void OpenGetItemDialog( int ItemId1, int itemCount1,int itemId2 = 0,Action closeCallBack = null , Action openDialogCallBack = null, Action finishedDialogCallBack = null)
	{
		DialogController dialog = null;
		if(itemId2 == 0)
		{
			dialog = DialogController.StartDialog( ItemId1, itemCount1, 
				() =>
				{
					if( closeCallBack != null )
					{
						closeCallBack();
					}
					dialog.CloseDialog(()=>
					                   {
										if( finishedDialogCallBack != null )
										{
											finishedDialogCallBack();
										}
										return;
									   });
					return;
				},openDialogCallBack);
		}
		else
		{
			dialog = DialogController.StartDialog(ItemId1, itemCount1, 
			                                       () =>
			                                       {
													if( closeCallBack != null )
													{
														closeCallBack();
													}
													dialog.CloseDialog(()=>
					                   {
										if( finishedDialogCallBack != null )
										{
											finishedDialogCallBack();
										}
										return;
									   });
													return;
											   },
													openDialogCallBack ,
													itemId2,
													true);
		}
	}
	#endregion

	#region スクロールバー


	/// <summary>
	/// スクロールバーをタップした時のコールバック
	/// </summary>
	public void OnScrollBar()
	{
		//スクロールコンテンツタッチ中は、処理しない
		if(IsTapScorllContent)
		{
			return;
		}
		// Raised while the content is moved here so SetScrollBar stays out.
		IsTapScorllBar = true;

		// The content moves by the value change times the content height, negated: with a height
		// of 1120, a drop from 1.0 to 0.9 gives -0.1 and raises the content y by 112.
		if(ScorllBarPreValue != ScorllBar.value)
		{
			//動かすスクロールバーの移動量
			float moveScorllBarValue = ScorllBar.value - ScorllBarPreValue;
			ScrollContentTransform.localPosition = ScrollContentTransform.localPosition 
				+ new Vector3( 0.0f, -(ScrollContentTransform.sizeDelta.y * moveScorllBarValue),0.0f);

		}
		
		// Stored even when nothing moved, so the next delta starts from here.
		ScorllBarPreValue = ScorllBar.value;

		IsTapScorllBar = false;
	}

	/// <summary>
	/// スクロールバーを動かす
	/// </summary>
	public void SetScrollBar()
	{
		//スクロールバータッチ中は、処理しない
		if(IsTapScorllBar)
		{
			return;
		}
		IsTapScorllContent = true;
		
		// Offset of the content below its top position; the scrollbar is updated only when this
		// offset has changed since the last call.
		if(ScrollContentPrePosY != ScrollContentTransform.localPosition.y - ScrollContentTopPosY)
		{
			// Maps the offset to a value with 1 at the top: for a height of 1120, an offset of 360
			// gives 1 - 360 / (1120 - 400) = 0.5; an offset of 0 gives 1 and 720 gives 0.
			ScorllBar.value = 1 - (ScrollContentTransform.localPosition.y - ScrollContentTopPosY)/(ScrollContentTransform.sizeDelta.y - ScrollContentButtomPosY);
			ScrollContentPrePosY = ScrollContentTransform.localPosition.y - ScrollContentTopPosY;
		}

		IsTapScorllContent = false;
	}
	
	/// <summary>
	/// listCount分スクロールバーの大きさを再セットする。（リストを作り直した時）
	/// </summary>
	/// <param name="listCount">List count.</param>
	public void ReSetScrollBar( int listCount )
	{
		// Both flags are raised so neither handler reacts to the value and position written below.
		IsTapScorllBar = true;
		IsTapScorllContent = true;
		
		float valueSize = ListNumForOnePage/listCount;
		if(valueSize < ScorllBarMinSize)
		{
			valueSize = ScorllBarMinSize;
		}
		
		// Back to the top: scrollbar at 1, content at ScrollContentTopPosY, stored offset 0, and
		// 112 per row of height, so 10 rows give 1120.
		ScorllBar.value =  ScorllInitValue;
		ScrollContentPrePosY = 0.0f;
		ScrollContentTransform.localPosition = new Vector3(0.0f , ScrollContentTopPosY ,0.0f);
		ScrollContentTransform.sizeDelta = new Vector3(0.0f , ListHeightSize * listCount ,0.0f);
		ScorllBarPreValue = ScorllInitValue;
		
		IsTapScorllContent = false;
		IsTapScorllBar = false;
	}

	#endregion

	public void YoukaiAndMedalGetAnimation(int Id , bool isMedal, System.Action closeCallBack,int level = 1 , Action fadeOutCallBack = null)
	{
		string path = AnimationPrefabPath;
		
		// Loads the prefab from Resources on each call and places the copy under AnimationObject's
		// parent, not under AnimationObject.
		GameObject canvas = Instantiate(Resources.Load(path)) as GameObject;
		
		// 親を設定
		canvas.transform.SetParent(AnimationObject.parent);
		
		//sizeの初期化
		canvas.transform.localScale = Vector3.one;
		// Unit scale and z of 0 replace whatever the prefab or the new parent left, keeping x and
		// y.
		Vector3 newPos = canvas.transform.localPosition;
		newPos.z = 0;
		canvas.transform.localPosition = newPos;
		
		// Hands the ID, the main camera, the medal flag, both callbacks and the level to
		// YoukaiGetAnimationController.
		canvas.GetComponent<YoukaiGetAnimationController>().Init(Id, Camera.main, isMedal, closeCallBack,level,fadeOutCallBack);
	}

	/// <summary>
	/// AllGetボタンのインタラクト操作
	/// </summary>
	/// <param name="isActive"></param>
	public void SetAllGetButton( bool isActive )
	{
		// Disabling also turns off the click motion and sound components and dims the text image,
		// so a disabled button neither animates nor plays a sound.
		AllGetbutton.interactable = isActive;
		AllGetbutton.GetComponent<UIButtonClickMotion>().enabled = isActive;
		AllGetbutton.GetComponent<UIButtonClickSound>().enabled = isActive;
		if(isActive)
		{
			AllGetbuttonTextImage.color = ButtonOnColor;
		}
		else
		{
			AllGetbuttonTextImage.color = ButtonOffColor;
		}
	}

	/// <summary>
	/// Turns the back key into a tap on BackButton, only when no scene change, tap ban, running
	/// script, list dialog or reward claim is in progress.
	/// </summary>
	private void Update()
	{
		//表示が終わっていないときは、処理しない
		if( cTouchUtil.IsBackKeyDown() && !Singleton<GameSceneManager>.Instance.IsChangingScene 
		    && !IsTapBan() && Singleton<ScriptManager>.Instance.IsFinished() && !ListController.IsDialogOpen() && !ReceiveRewardProcessing)
		{
			cTouchUtil.EmulateTapButton(BackButton);
		}
	}
}
