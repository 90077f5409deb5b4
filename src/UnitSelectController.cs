/*
 * Runs the unit-selection screen that sits between song selection and a live. Awake starts Init,
 * which copies the incoming delivery into fields, waits for the number atlas, loads the user's
 * units into the list and shows the play button only when a mode was given. Button handlers then
 * either return to the previous scene, open youkai selection carrying the same delivery values,
 * save the unit, or start a live. Starting a live is a two-step coroutine: a begin-live request
 * fills the audience, drop and transaction fields, then a LiveDelivery is built from them. The
 * in-flight flags, checked through IsTapBan, keep these actions from overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MasterData;

public class UnitSelectController : UseSceneBase
{
	[SerializeField]
	private UnitSelectListController ListController;

	[SerializeField]
	private GameObject PlayButton;

	/// <summary>
	/// Kept as received; the Delivery* fields below are copies, so values changed here (the stage
	/// ID in RunBeginLive) do not touch the original object.
	/// </summary>
	private UnitSelectDelivery ReceiveDeliveryData;
	private UnitSelectDelivery.Type CurrentType;
	private int DeliveryCode;
	private int DeliveryStageCode;
	private int DeliveryStageID;
	private int DeliveryStageIconIndex;
	private int DeliveryDifficulty;
	private int DeliverySortNumber;
	/// <summary>
	/// Values are forwarded unchanged to every outgoing delivery; with no delivery this is a
	/// three-element zero array.
	/// </summary>
	private int[] DeliveryYoukaiAppealActivations;

	/// <summary>
	/// The audience and drop lists stay null until RunBeginLive succeeds, and CoOnPlay only reads
	/// them after that success.
	/// </summary>
	private List<int> AudienceYoukaiIds;
	private List<int> AudienceYoukaiLevels;
	private List<int> DropItemIDs;
	/// <summary>
	/// Holds the server's transaction ID from begin-live so the live scene receives it; empty
	/// before that.
	/// </summary>
	private string TransactionID = string.Empty;

	/// <summary>
	/// Stays true after a successful begin-live, so taps remain blocked while the scene changes; it
	/// is cleared only on failure.
	/// </summary>
	private bool IsBeginLive;
	private bool IsSaveUserUnit;

	private List<UserUnit> UserUnits;

	public bool IsInit
	{
		get;
		private set;
	}
	
	/// <summary>
	/// With no UnitSelectDelivery (the scene was opened directly), the mode becomes
	/// UnspecifiedScene and all codes are zero, which hides the play button and sends Back to the
	/// previous scene.
	/// </summary>
	private void GetDeliveryData()
	{
		ReceiveDeliveryData = Singleton<GameSceneManager>.Instance.DeliveryData as UnitSelectDelivery;

		if ( ReceiveDeliveryData != null )
		{
			CurrentType = ReceiveDeliveryData.DeliveryType;
			DeliveryCode = ReceiveDeliveryData.Code;
			DeliveryStageCode = ReceiveDeliveryData.StageCode;
			DeliveryStageID = ReceiveDeliveryData.StageID;
			DeliveryDifficulty = ReceiveDeliveryData.Difficulty;
			DeliverySortNumber = ReceiveDeliveryData.SortNumber;
			DeliveryYoukaiAppealActivations = ReceiveDeliveryData.YoukaiAppealActivations;
		}
		else
		{
			CurrentType = UnitSelectDelivery.Type.UnspecifiedScene;
			DeliveryCode = 0;
			DeliveryStageCode = 0;
			DeliveryStageID = 0;
			DeliveryDifficulty = 0;
			DeliverySortNumber = 0;
			DeliveryYoukaiAppealActivations = new int[3];
		}
	}

	/// <summary>
	/// Plays the song's preview BGM again on restart, but only in LiveBattle or Rhythm mode, where
	/// Code is a Music ID.
	/// </summary>
	public override IEnumerator RestartScene()
	{
		ReceiveDeliveryData = Singleton<GameSceneManager>.Instance.DeliveryData as UnitSelectDelivery;

		if ( ReceiveDeliveryData != null )
		{
			if ( ReceiveDeliveryData.DeliveryType == UnitSelectDelivery.Type.LiveBattle || ReceiveDeliveryData.DeliveryType == UnitSelectDelivery.Type.Rhythm )
			{
				Music m = Database<Music>.Get( ReceiveDeliveryData.Code );
				CreateSoundSourceBgmName( m.PreviewBgmCueName() );
			}
		}

		yield break;
	}

	protected override IEnumerator OnStart()
	{
		yield break;
	}

	private void Awake()
	{
		IsInit = false;
		// IsInit is false until Init finishes, so IsTapBan rejects every button press during
		// loading.
		StartCoroutine( this.Init() );
	}

	private IEnumerator Init()
	{
		GetDeliveryData();

		Singleton<AtlasDataManager>.Instance.Init( AtlasDataManager.Category.TextNumber );

		// テキスト用フォント読み込み待ち
		bool loop = true;
		// Polls once per frame until the TextNumber atlas reports that it is loaded, because the
		// list shows numbers from that atlas.
		while ( loop )
		{
			if ( Singleton<AtlasDataManager>.Instance.IsInitEnd( AtlasDataManager.Category.TextNumber ) )
			{
				loop = false;
				break;
			}
			yield return 0;
		}

		UserUnits = Singleton<UserDataManager>.Instance.GetUserUnitList();
		
		ListController.Init( UserUnits );
		// In UnspecifiedScene there is no song to play, so the button is hidden.
		PlayButton.SetActive( CurrentType != UnitSelectDelivery.Type.UnspecifiedScene );

		IsReadyScene = true;
		IsInit = true;
		yield break;
	}

	public void SetUnitName( string name )
	{
		StartCoroutine( RunSaveUserUnit( name ) );
	}

	public void OnMedalSet()
	{
		DialogController dialog = null;
		dialog = DialogController.StartDialog("メダルセット機能が実装されるのは\n１２月以降予定です", () => {
			PlaySe(SoundDefine.SeNumber.Ok);
			dialog.CloseDialog();
		}, true, false, null);
	}

	public void OnBackScene()
	{
		if ( IsTapBan() )
		{
			return;
		}

		// Ignored while a scene change is already loading, so repeated taps cannot start two
		// transitions.
		if ( !Singleton<GameSceneManager>.Instance.IsLoading() )
		{
			if ( CurrentType == UnitSelectDelivery.Type.UnspecifiedScene )
			{ // 戻る
				// When the previous scene was song select, its stored delivery is passed back so
				// it opens in its earlier state; any other previous scene gets null.
				if (Singleton<GameSceneManager>.Instance.GetPrevSceneName()==GameSceneName.MusicSelect){
					//曲選別デリバリー
	                Singleton<GameSceneManager>.Instance.ChangeScene( GameSceneName.MusicSelect, Singleton<GameSceneManager>.Instance.MusicSelectDeliveryData, false, true, true,false,false );
				}else{
	                Singleton<GameSceneManager>.Instance.ChangeScene( Singleton<GameSceneManager>.Instance.GetPrevSceneName(), null, false, true, true,false,false );
				}
			}
			else
			{
				// A fresh song-select delivery is rebuilt from the copied values; every type other
				// than LiveBattle becomes Rhythm here.
				var deliveryData = new MusicSelectDelivery();
				if( CurrentType == UnitSelectDelivery.Type.LiveBattle ) {
					deliveryData.DeliveryType = MusicSelectDelivery.Type.LiveBattle;
				} else {
					deliveryData.DeliveryType = MusicSelectDelivery.Type.Rhythm;
				}
				deliveryData.StageId = DeliveryStageID;
				deliveryData.StageIconIndex = DeliveryStageIconIndex;
				deliveryData.MusicId = DeliveryCode;
				deliveryData.SortNumber = DeliverySortNumber;
				deliveryData.Difficulty = DeliveryDifficulty;
				deliveryData.YoukaiAppealActivations = DeliveryYoukaiAppealActivations;
				Singleton<GameSceneManager>.Instance.ChangeScene( GameSceneName.MusicSelect, deliveryData, false, true, true,false,false );
			}
		}
	}

	public void OnPlay()
	{
		if ( IsTapBan() )
		{
			return;
		}

		// Play only works in LiveBattle or Rhythm mode, the same modes in which the button is
		// shown.
		if ( CurrentType != UnitSelectDelivery.Type.LiveBattle && CurrentType != UnitSelectDelivery.Type.Rhythm )
		{
			return;
		}

		// The check uses the unit chosen by the manager's current unit number, while CoOnPlay and
		// RunBeginLive read UserUnits at the list's current index.
		UserUnit userUnit = Singleton<UserDataManager>.Instance.GetUserUnit( Singleton<UserDataManager>.Instance.GetCurrentUnitNo() );
		bool isExist = true;

		// Every slot must hold a positive ID that resolves to an owned youkai; one empty or
		// unknown slot shows the member-shortage dialog and no request is sent.
		for ( int i = 0; i < userUnit.user_youkai_ids.Length; i++ )
		{
			if ( userUnit.user_youkai_ids[ i ] <= 0 )
			{
				isExist = false;
				break;
			}

			UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai( userUnit.user_youkai_ids[ i ] );

			if ( userYoukai == null )
			{
				isExist = false;
				break;
			}
		}

		if ( isExist )
		{
			StartCoroutine( CoOnPlay() );
		}
		else
		{
			DialogController dialog = null;
			dialog = DialogController.StartDialog(
				"メンバー不足",
				"ユニットのメンバーが足りていません。",
				() => {
					dialog.CloseDialog();
				}
			);
		}
	}

	/// <summary>
	/// Opens youkai selection for the tapped member, carrying the mode and all delivery values so
	/// that screen can return here with the same context.
	/// </summary>
	public void OnChangeScene( int userYoukaiID )
	{
		if ( IsTapBan() )
		{
			return;
		}

		if ( !Singleton<GameSceneManager>.Instance.IsLoading() )
		{
			ArtistYoukaiSelectDelivery deliveryData = new ArtistYoukaiSelectDelivery();

			if ( CurrentType == UnitSelectDelivery.Type.LiveBattle )
			{
				deliveryData.DeliveryType = ArtistYoukaiSelectDelivery.Type.LiveBattle;
			}
			else if ( CurrentType == UnitSelectDelivery.Type.Rhythm )
			{
				deliveryData.DeliveryType = ArtistYoukaiSelectDelivery.Type.Rhythm;
			}
			else
			{
				deliveryData.DeliveryType = ArtistYoukaiSelectDelivery.Type.UnspecifiedScene;
			}

			deliveryData.UserYoukaiID = userYoukaiID;
			deliveryData.Code = DeliveryCode;
			deliveryData.StageCode = DeliveryStageCode;
			deliveryData.StageID = DeliveryStageID;
			deliveryData.Difficulty = DeliveryDifficulty;
			deliveryData.SortNumber = DeliverySortNumber;
			deliveryData.YoukaiAppealActivations = DeliveryYoukaiAppealActivations;

			Singleton<GameSceneManager>.Instance.ChangeScene( GameSceneName.ArtistYoukaiSelect, deliveryData, false, true, true,false,false );
		}
	}

	/// <summary>
	/// True until Init finishes and while begin-live or unit save is running; every input handler
	/// except OnMedalSet checks it first.
	/// </summary>
	public bool IsTapBan()
	{
		if ( !IsInit )
		{
			return true;
		}

		if ( IsBeginLive || IsSaveUserUnit )
		{
			return true;
		}

		return false;
	}

	private IEnumerator CoOnPlay()
	{
		yield return StartCoroutine( RunBeginLive() );
		// RunBeginLive sets IsBeginLive back to false only on failure, so this tells whether the
		// request succeeded.
		if ( !IsBeginLive )
		{
			yield break;
		}

		// Slots 0 to 4 are read directly, so the unit's ID array must have at least five entries.
		int[] arrayUserYoukaiID = UserUnits[ ListController.GetCurrentUnitIndex() ].user_youkai_ids;
		
		UserYoukai userYoukai1 = Singleton<UserDataManager>.Instance.GetUserYoukai( arrayUserYoukaiID[ 0 ] );
		UserYoukai userYoukai2 = Singleton<UserDataManager>.Instance.GetUserYoukai( arrayUserYoukaiID[ 1 ] );
		UserYoukai userYoukai3 = Singleton<UserDataManager>.Instance.GetUserYoukai( arrayUserYoukaiID[ 2 ] );
		UserYoukai userYoukai4 = Singleton<UserDataManager>.Instance.GetUserYoukai( arrayUserYoukaiID[ 3 ] );
		UserYoukai userYoukai5 = Singleton<UserDataManager>.Instance.GetUserYoukai( arrayUserYoukaiID[ 4 ] );

		UserYoukai[] userYoukais = { userYoukai1, userYoukai2, userYoukai3, userYoukai4, userYoukai5 };

		LiveDelivery sendDeliveryData = new LiveDelivery();

		// Atlas and image data are released before the heavy live scene loads.
		Singleton<AtlasDataManager>.Instance.AllEnd();
		Singleton<ImageDataManager>.Instance.AllEnd();

		bool isBoss = false;

		// The guest-boss flag comes only from the first audience youkai; an empty list leaves it
		// false.
		if ( 0 < AudienceYoukaiIds.Count ) {
			AudienceYoukai ay = Database<AudienceYoukai>.Get( AudienceYoukaiIds[ 0 ] );
			isBoss = ay.BossFlag() != 0;
		}
		

		sendDeliveryData.BgmNumber = DeliveryCode;
		sendDeliveryData.UserYoukaiIds = arrayUserYoukaiID;
		sendDeliveryData.StageID = DeliveryStageID;
		sendDeliveryData.TransactionID = TransactionID;
		sendDeliveryData.UserYoukais = userYoukais;
		sendDeliveryData.difficulty = DeliveryDifficulty;
		sendDeliveryData.AudienceYoukaiIds = AudienceYoukaiIds.ToArray();
		sendDeliveryData.AudienceYoukaiLevels = AudienceYoukaiLevels.ToArray();
		sendDeliveryData.isGuestBoss = isBoss;
		sendDeliveryData.IsAttackMode = IsLiveBattle();
		sendDeliveryData.YoukaiAppealActivations = DeliveryYoukaiAppealActivations;
		sendDeliveryData.DropItemIDs = DropItemIDs.ToArray();

		// The scene is chosen only by mode: LiveBattle mode opens LiveBattle, and Rhythm opens
		// LiveRhythm.
		GameSceneName nextSceneName = sendDeliveryData.IsAttackMode ? GameSceneName.LiveBattle : GameSceneName.LiveRhythm;
		
		Singleton<GameSceneManager>.Instance.ChangeScene( nextSceneName, sendDeliveryData, false, true, true,true,false );
	}

	private IEnumerator RunBeginLive()
	{
		// Re-entry guard: a second call while a request is running, or after one has succeeded,
		// sends nothing.
		if (IsBeginLive) { yield break; }

		IsBeginLive = true;

		MessageQuestBeginLive.MessageSendData sendData = new MessageQuestBeginLive.MessageSendData();

		// In non-battle mode a stage ID of 0 is replaced with 101. The field itself changes, so
		// later deliveries carry 101 too.
		if ( ( !IsLiveBattle() ) && ( DeliveryStageID == 0 ) )
		{
			DeliveryStageID = 101;
		}

		// The score is looked up by music ID and difficulty. The integer difficulty is cast to the
		// Difficulty enum, so it must be a valid value of that enum.
		MusicScore score = MusicScoreDatabase.GetMusicIDAndDifficulty( DeliveryCode, ( Difficulty )DeliveryDifficulty );
		sendData.stage_id = DeliveryStageID;
		sendData.music_score_id = score.Id();
		sendData.unit_no = UserUnits[ ListController.GetCurrentUnitIndex() ].unit_no;
		
		MessageQuestBeginLive msg = new MessageQuestBeginLive( sendData );
		// Connection errors are retried inside Send. Reaching the failure branch means the request
		// failed for good, and that is reported as a fatal error.
		msg.IsRetryWithConnectionError = true;
		yield return StartCoroutine( msg.Send() );

		if ( !msg.IsSuccess )
		{
			FatalError.ReportBreak( GameErrorCode.LiveBeginFailed, "ライブ開始失敗" );
			IsBeginLive = false;
		}
		else
		{
			MessageQuestBeginLive.MessageReceiveData recvData = ( msg.ReceiveData as MessageQuestBeginLive.MessageReceiveData );
			
			// On success the server's user data replaces the local copy, and the live parameters
			// are stored for CoOnPlay.
			Singleton<UserDataManager>.Instance.SetUserData( recvData.user, msg.ServerTime );
			TransactionID = recvData.transaction_id;
			AudienceYoukaiIds = recvData.audience_youkai_ids;
			AudienceYoukaiLevels = recvData.audience_youkai_levels;
			DropItemIDs = recvData.drop_item_ids;
		}
		yield break;
	}

	private IEnumerator RunSaveUserUnit( string name )
	{
		// A second save while one is running is dropped, not queued, so the name in the later call
		// is lost.
		if (IsSaveUserUnit) { yield break; }

		IsSaveUserUnit = true;

		MessageYoukaiSaveUserUnit.MessageSendData sendData = new MessageYoukaiSaveUserUnit.MessageSendData();

		// The list's current index picks both the unit number and its members, so the saved unit
		// is the one shown on screen.
		sendData.unit_no = UserUnits[ ListController.GetCurrentUnitIndex() ].unit_no;
		sendData.name = name;
		sendData.user_youkai_ids = UserUnits[ ListController.GetCurrentUnitIndex() ].user_youkai_ids;

		MessageYoukaiSaveUserUnit msg = new MessageYoukaiSaveUserUnit( sendData );
		msg.IsRetryWithConnectionError = true;
		yield return StartCoroutine( msg.Send() );

		if ( !msg.IsSuccess )
		{
			FatalError.ReportBreak( GameErrorCode.UserUnitSaveFailed, "ユニット情報保存失敗" );
			IsSaveUserUnit = false;
		}
		else
		{
			MessageYoukaiSaveUserUnit.MessageReceiveData recvData = ( msg.ReceiveData as MessageYoukaiSaveUserUnit.MessageReceiveData );

			Singleton<UserDataManager>.Instance.UpdateUserUnit( recvData.user_unit );
		}

		// The flag is cleared on both success and failure, so saving can be tried again.
		IsSaveUserUnit = false;

		yield break;
	}

	public bool IsLiveBattle()
	{
		return CurrentType == UnitSelectDelivery.Type.LiveBattle;
	}
}
