/*
 * Drives the item catalog's skill-up panel, where one of two consumable items raises a selected
 * character's rhythm skill level or appeal level by one. Init picks the panel from the item ID,
 * reads stock counts, loads the character, fills the before and after numbers, descriptions and
 * cost markers, then sets the use buttons from the counts. A button press runs a coroutine that
 * sends the reinforce request and stores the returned user, item and character data. It then plays
 * the level-up animation and sound, calls Init again to redraw, waits a fixed time and shows any
 * guide dialogs. A mask object and the IsRunningReinforce flag block further presses while this
 * runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ItemCatalogSkillUpUIController : MonoBehaviour {


	// 玉の種類.
	private enum SkillUpItemType {
		RhythmSkill = 0,
		AppealSkill = 1,
		Max = 2,
	};


	/// <summary>
	/// Item IDs aligned with SkillUpItemType, so index 0 is the rhythm item and 1 the appeal item;
	/// the same index picks the button, the count text and the item put into the request.
	/// </summary>
	private readonly int[] SkillUpItemIdList          = { 4001, 5001 };					// 玉のID.
	/// <summary>
	/// Filled by SetStockBallCount and read by SetButton, so Init must call them in that order for
	/// the buttons to match current stock.
	/// </summary>
	private readonly int[] StockSkillUpItemCounts     = new int[( int )SkillUpItemType.Max];	// 所持している玉の量.



	private readonly float WaitLevelUpAnimTime           = 1.5f;								// レベルアップ表示が表示される時間.
	/// <summary>
	/// Passed as the colour argument to both description lookups in SetYoukaiData.
	/// </summary>
	private readonly string ReinforcedParamTextColor     = "#28FF00FF";
	private ItemCatalogController ItemCatalogController  = null;					// アイテムカタログ管理クラス.



	/// <summary>
	/// Set in Init; later selects which panel animator runs, which sound plays and which item ID
	/// the guide dialogs check.
	/// </summary>
	private ItemCatalogSkillUpUIController.SkillUpItemType CurrentSkillUpItemType;	// 現在表示しているスキルアップ画面.
	[SerializeField] private TextNumberObject[] CurrentSkillMaxLevelNumberList;					// 現在のスキルのレベルの最大値の数字.
	[SerializeField] private TextNumberObject[] CurrentSkillLevelNumberList;					// 現在のスキルの数字.
	[SerializeField] private TextNumberObject[] AfterSkillMaxLevelNumberList;					// 反映後のスキルのレベルの最大値の数字.
	[SerializeField] private TextNumberObject[] AfterSkillLevelNumberList;						// 反映後のスキルのの数字.
	[SerializeField] private TextNumberObject[] ItemCountList;									// アイテムの数.
	[SerializeField] private Image   AppealWazaNameImage;										// アピールわざ名.
	[SerializeField] private Text[] ItemNameTextList;											// アイテムの名前のテキスト.
	[SerializeField] private Text RhythmSkillDescriptionText;									// リズムスキルの説明のテキスト.
	[SerializeField] private Text[] AppealSkillDescriptionText;									// アピールスキルの説明のテキスト( [0]↓後.[1]反映後).
	[SerializeField] private GameObject[] BeforeCostObjcts;										// 強化玉を使う前のコスト.
	[SerializeField] private Animator[] BeforeCostAnimators;									// 強化玉を使う前のコストのアニメーター.
	[SerializeField] private GameObject[] AfterCostObjects;										// 反映後のコスト.
	[SerializeField] private GameObject[] LevelUpObjcts;										// レベルアップとraisedのオブジェクト.
	[SerializeField] private GameObject UseButtonMask;											// 使用ボタン.
	/// <summary>
	/// Loaded in Init from UserDataManager; OnClickDecision sends its id as the character to
	/// reinforce, so Init must run before any press.
	/// </summary>
	private UserYoukai CurrentYoukai                  = null;					// 現在選択している妖怪の情報.


	[SerializeField] private GameObject[] SkillUpUIPanel;										// スキルアップ画面.
	[SerializeField] private Animator[] SkillUpUiPanelAnimators;						// スキルアップ画面のアニメーター.
	[SerializeField] private Button[] UseButtonList;											// アイテムを使用する.


	/// <summary>
	/// True from the start of the reinforce coroutine to its end; IsTapBan returns it so repeated
	/// presses are dropped.
	/// </summary>
	bool IsRunningReinforce;	// 強化通信中かどうか.



	/// <summary>
	/// ItemCatalogController情報と選択しているアイテムの種類を受け取って初期化.
	/// </summary>
	/// <param name="itemCatalogController">ItemCatalogController情報.</param>
	/// <param name="itemId">アイテムの種類.</param>
	internal void Init( ItemCatalogController itemCatalogController, ItemId itemId ) {

		this.ItemCatalogController = itemCatalogController;

		// どちらのスキルアップ画面か判定.
		ItemCatalogSkillUpUIController.SkillUpItemType skillUpType = ( itemId == ItemId.RhythmSkillUp )
		                                   ? ItemCatalogSkillUpUIController.SkillUpItemType.RhythmSkill : ItemCatalogSkillUpUIController.SkillUpItemType.AppealSkill;

		this.CurrentSkillUpItemType = skillUpType;

		// ↑の場合に応じて表示する画面を切り替える.
		this.SkillUpUIPanel[0].SetActive( this.CurrentSkillUpItemType == ItemCatalogSkillUpUIController.SkillUpItemType.RhythmSkill );
		this.SkillUpUIPanel[1].SetActive( this.CurrentSkillUpItemType == ItemCatalogSkillUpUIController.SkillUpItemType.AppealSkill );



		// アピールスキルの時はコストの表示を一度消す.
		if( this.CurrentSkillUpItemType == ItemCatalogSkillUpUIController.SkillUpItemType.AppealSkill ) {
			// Only the appeal panel clears its cost markers here, because SetYoukaiData only
			// switches markers on; without this, markers switched on by an earlier call would stay
			// visible after a redraw.
			for( int i = 0; i < this.BeforeCostObjcts.Length; i++ ) {
				this.BeforeCostObjcts[i].SetActive( false );
				this.AfterCostObjects[i].SetActive( false );
			}
		}

		// Re-shows the level-up objects that OnDisable hid.
		for( int i = 0; i < this.LevelUpObjcts.Length; i++ ) {
			this.LevelUpObjcts[i].SetActive( true );
		}


		this.SetStockBallCount();

		// プレイヤーの所持している妖怪情報を得る.
		this.CurrentYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai( itemCatalogController.GetCurrentSelectedYoukai().id );

		this.SetYoukaiData( this.CurrentYoukai );
		this.SetButton();
	}


	/// <summary>
	/// 使用ボタンのマスクを外す.
	/// </summary>
	private void OnEnable() {
		// Each time the panel is shown, the use buttons start unmasked.
		this.UseButtonMask.SetActive( false );
	}



	// レベルアップが出ないように.
	private void OnDisable() {
		// Hides the level-up objects while the panel is disabled; Init turns them back on.
		for( int i = 0; i < this.LevelUpObjcts.Length; i++ ) {
			this.LevelUpObjcts[i].SetActive( false );
		}
	}



	/// <summary>
	/// Fills numbers, item names and descriptions for both the rhythm and appeal sides regardless
	/// of which panel is active, then starts the appeal-name image load and sets the cost markers.
	/// </summary>
	internal void SetYoukaiData( UserYoukai currentYoukai ) {

		// AppealWazaNameタグで表示している画像をリロードさせるから、一度非表示にする.
		this.AppealWazaNameImage.enabled = false;

		MasterData.Youkai youkaiMasterData = Database<MasterData.Youkai>.Get( currentYoukai.youkai_id );
		MasterData.YoukaiAppeal youkaiAppealMasterData = Database<MasterData.YoukaiAppeal>.Get( youkaiMasterData.YoukaiAppealId() );


		// 現在のスキル、アピールのレベル.
		int skillLevel = (currentYoukai.skill_level >= GameConstantDatabase.ToInt("USER_YOUKAI_SKILL_LEVEL_MAX")) ? currentYoukai.skill_level	: currentYoukai.skill_level + 1;
		int appealLevel   = (currentYoukai.appeal_level >= GameConstantDatabase.ToInt("USER_YOUKAI_APPEAL_LEVEL_MAX"))   ? currentYoukai.appeal_level	: currentYoukai.appeal_level + 1;

		// 使用前と使用後の数字のリスト.
		int[] currentLevelNumbers	= new[] { currentYoukai.skill_level, currentYoukai.appeal_level };
		// Index 0 holds the skill maximum and index 1 the appeal maximum, matching
		// SkillUpItemType; the same maximum is shown on both the before and after sides.
		int[] currentMaxLevelNumbers = new[] { GameConstantDatabase.ToInt("USER_YOUKAI_SKILL_LEVEL_MAX"), GameConstantDatabase.ToInt("USER_YOUKAI_APPEAL_LEVEL_MAX") };

		// 数字の上限値とレベル.
		for( int i = 0; i < (int)SkillUpItemType.Max; i++ ) {
			Singleton<GameManager>.Instance.SetNumber( this.CurrentSkillMaxLevelNumberList[i].GetNumbers(),	currentMaxLevelNumbers[i], SpriteTextCategory.Page );
			Singleton<GameManager>.Instance.SetNumber( this.AfterSkillMaxLevelNumberList[i].GetNumbers(),	currentMaxLevelNumbers[i], SpriteTextCategory.Page );
			Singleton<GameManager>.Instance.SetNumber( this.CurrentSkillLevelNumberList[i].GetNumbers(),		currentLevelNumbers[i], SpriteTextCategory.Page );
			// The "after" number is the current level plus one, capped at the maximum.
			Singleton<GameManager>.Instance.SetNumber( this.AfterSkillLevelNumberList[i].GetNumbers(),		( i == ( int )SkillUpItemType.RhythmSkill ) ? skillLevel : appealLevel, SpriteTextCategory.Page );

			// The name comes from item master data by the ID at the same index.
			this.ItemNameTextList[i].text	= Database<MasterData.Item>.Get( this.SkillUpItemIdList[i] ).Name();


			// スキルの説明.
			if( i == ( int )SkillUpItemType.RhythmSkill ) {
				this.RhythmSkillDescriptionText.text	= YoukaiSkillParameterDatabase.GetSkillDescriptionFromIdAndLevel( youkaiMasterData.YoukaiSkillId(), skillLevel, this.ReinforcedParamTextColor );
			} else {
				// Both appeal texts use the same capped level and differ only in the boolean and
				// model-id arguments.
				this.AppealSkillDescriptionText[0].text	= YoukaiAppealParameterDatabase.GetAppealDescriptionFromIdAndLevel( youkaiMasterData.YoukaiAppealId(), appealLevel, true, 0, this.ReinforcedParamTextColor );
				this.AppealSkillDescriptionText[1].text	= YoukaiAppealParameterDatabase.GetAppealDescriptionFromIdAndLevel( youkaiMasterData.YoukaiAppealId(), appealLevel, false, youkaiMasterData.YoukaiModelId(), this.ReinforcedParamTextColor );
			}
		}


		// アピール名を画像で取得.
		StartCoroutine( this.CoLoadAppealText( youkaiAppealMasterData.PngName() ) );



		// コストの部分を取得とアニメをしない.
		{
			// 前後のconsumptionの数を取得.
			MasterData.YoukaiAppealParameter beforAppealParam	= YoukaiAppealParameterDatabase.GetYoukaiAppealIdAndLevel( youkaiAppealMasterData.Id(), currentYoukai.appeal_level );
			// The before cost uses the stored appeal level and the after cost uses the capped next
			// level, so at the maximum both sides show the same count.
			MasterData.YoukaiAppealParameter afterAppealParam	= YoukaiAppealParameterDatabase.GetYoukaiAppealIdAndLevel( youkaiAppealMasterData.Id(), appealLevel );

			// 強化玉使用前.
			for( int i = 0; i < beforAppealParam.AttackGaugeConsumption(); i++ ) {
				// Switches on the first N markers, where N is the gauge consumption; markers past
				// N are left as they were.
				this.BeforeCostObjcts[i].SetActive( true );
			}

			// 強化玉使用後.
			for( int i = 0; i < afterAppealParam.AttackGaugeConsumption(); i++ ) {
				this.AfterCostObjects[i].SetActive( true );
			}
		}
	}


	internal void SetStockBallCount() {

		// 所持している玉の量.
		for( int i = 0; i < ( int )SkillUpItemType.Max; i++ ) {

			// ユーザーの個数を得る.
			if( Singleton<UserDataManager>.Instance.GetUserItem( this.SkillUpItemIdList[i] ) != null ) {
				// An item absent from user data counts as zero stock.
				this.StockSkillUpItemCounts[i]	= Singleton<UserDataManager>.Instance.GetUserItem( this.SkillUpItemIdList[i]).item_count;
			} else {
				this.StockSkillUpItemCounts[i]	= 0;	// 所持していない時.
			}

			// After the digits are set, each digit image is resized to its sprite's native size.
			Singleton<GameManager>.Instance.SetNumber( this.ItemCountList[i].GetNumbers(), this.StockSkillUpItemCounts[i], SpriteTextCategory.Page );
			this.SetImageNativeSize( this.ItemCountList[i].GetNumbers() );
		}
	}


	/// <summary>
	/// Enables a use button only when its item's stock is above zero. The click motion and click
	/// sound components follow the button's state, so a zero-stock button neither reacts nor plays.
	/// </summary>
	internal void SetButton() {
		// アイテムを使用するボタンの設定.
		for( int i = 0; i < ( int )SkillUpItemType.Max; i++ ) {

			// 玉が0個の時はボタンを押せないようにする.
			if( this.StockSkillUpItemCounts[i] == 0 ) {
				this.UseButtonList[i].enabled	= false;
				this.UseButtonList[i].GetComponent<UIButtonClickMotion>().enabled	= this.UseButtonList[i].enabled;
				this.UseButtonList[i].GetComponent<UIButtonClickSound>().enabled	= this.UseButtonList[i].enabled;
			} else {
				this.UseButtonList[i].enabled	= true;
				this.UseButtonList[i].GetComponent<UIButtonClickMotion>().enabled	= this.UseButtonList[i].enabled;
				this.UseButtonList[i].GetComponent<UIButtonClickSound>().enabled	= this.UseButtonList[i].enabled;
			}
		}
	}



	// アイテムを使用するボタン.
	public void OnClickDecision( int type ) {

		// ボタンが押せない時は処理を外に出す.
		if( this.IsTapBan() ) return;

		// スキルを強化.
		StartCoroutine( RunReinforceUserYoukaiFromItem( this.CurrentYoukai.id, type ) );
	}



	/// <summary>
	/// アイテムで強化.
	/// </summary>
	/// <param name="reinforceYoukaiID"></param>
	/// <returns></returns>
	private IEnumerator RunReinforceUserYoukaiFromItem( int reinforceYoukaiID, int type ) {
		// 強化通信中.
		IsRunningReinforce	= true;

		// Hides the shared back button and raises the mask, so neither navigation nor another
		// press can happen during the request.
		this.ItemCatalogController.SetActiveCommonBackButton( false );
		this.UseButtonMask.SetActive( true );

		// No material characters are consumed; only the item list below feeds the reinforcement.
		int[] ids = new int[]{ };


		// データを送る.
		MessageReinforceReinforceUserYoukai.MessageSendData sendData		= new MessageReinforceReinforceUserYoukai.MessageSendData();
		sendData.user_youkai_id			= reinforceYoukaiID;
		sendData.material_user_youkai_ids	= ids;

		// 強化アイテムリスト.
		List<MaterialItem> materialItems		= new List<MaterialItem>();

		// The type argument is an index into SkillUpItemIdList: 0 sends one rhythm item, 1 sends
		// one appeal item, and any other value leaves the list empty.
		for( int i = 0; i < this.SkillUpItemIdList.Length; i++ ) {
			if( i == type ) {
				materialItems.Add( new MaterialItem( this.SkillUpItemIdList[i], 1 ) );
				break;
			}
		}

		// 強化アイテムのリストをデータに反映する.
		sendData.material_items					= materialItems.ToArray();


		// 強化.
		var msg = new MessageReinforceReinforceUserYoukai( sendData );
		msg.IsRetryWithConnectionError	= true;

		// 送信.
		yield return StartCoroutine( msg.Send() );


		// 失敗時.
		if( !msg.IsSuccess ) {
			// On failure the error is reported and the mask is lifted; the flow still falls
			// through to clear IsRunningReinforce and restore the back button.
			FatalError.ReportBreak( GameErrorCode.ReinforceYoukaiApiFailed, "妖怪強化API失敗" );
			this.UseButtonMask.SetActive( false );

		} else {

			// Local user, item and character data are updated and saved before the redraw, because
			// Init reads the character back from UserDataManager.
			MessageReinforceReinforceUserYoukai.MessageReceiveData receiveData = (MessageReinforceReinforceUserYoukai.MessageReceiveData)msg.ReceiveData;

			// プレイヤー情報を更新.
			Singleton<UserDataManager>.Instance.SetUserData( receiveData.user, msg.ServerTime );

			// アイテムデータを更新.
			Singleton<UserDataManager>.Instance.UpdateUserItems( receiveData.user_items );

			// 妖怪データを更新.
			Singleton<UserDataManager>.Instance.UpdateUserYoukais( receiveData.user_youkais, true );

			// 保存.
			Singleton<UserDataManager>.Instance.Save();

			// 選択中の妖怪のパラメータ表示を更新.
			this.ItemCatalogController.YoukaiCatalogController.UpdateSelectYoukaiParam( Singleton<UserDataManager>.Instance.GetUserYoukai( this.CurrentYoukai.id ), true );



			// 使用前のアピールコストオブジェクトを非表示に.
			for( int i = 0; i < this.BeforeCostObjcts.Length; i++ ) {
				// Hides the before-side cost markers ahead of the animation; SetYoukaiData,
				// reached through Init below, switches the needed ones back on.
				this.BeforeCostObjcts[i].SetActive( false );
			}


			// レベルアップのアニメーション開始.
			this.SkillUpUiPanelAnimators[( int )this.CurrentSkillUpItemType].SetTrigger( "Start" );
			
			
			if( ( int )this.CurrentSkillUpItemType == ( int )SkillUpItemType.RhythmSkill ) {
				Singleton<SoundManager>.Instance.PlaySe( SoundDefine.SeNumber.UseItemRythmLevelUp );
			} else {
				Singleton<SoundManager>.Instance.PlaySe( SoundDefine.SeNumber.UseItemAppealLevelUp );
			}




			// 画面の表示内容を更新.
			this.Init( this.ItemCatalogController, ( ItemId )this.ItemCatalogController.CurrentItemCatalogListData.ID );


			// レベルアップアニメーション終了まで待つ.
			 yield return StartCoroutine( this.CoWaitLevelUpAnimation() );



			// ガイドをみる.
			bool isLevelMaxDialog	= this.ItemCatalogController.IsShowLevelMaxDialog( this.ItemCatalogController.GetCurrentUIStatus() );
			// Both checks run after the data update, so they see the new level and the remaining
			// stock.
			bool isItemCutDialog	= this.ItemCatalogController.IsShowItemCutDialog( this.SkillUpItemIdList[( int )this.CurrentSkillUpItemType] );


			// どちらもガイドが出ない時は、処理を次にする.
			if( !isLevelMaxDialog && !isItemCutDialog ) {
				// With no dialog to show, the buttons are unmasked at once.
				this.UseButtonMask.SetActive( false );

				// 両方ガイドが出る時は、レベル最大からアイテム切れの順で出させる.
			} else if( isLevelMaxDialog && isItemCutDialog ) {
				// The two dialogs chain through callbacks: the stock dialog opens only after the
				// level dialog closes, and the mask lifts only in the last callback.
				this.ItemCatalogController.ShowLevelMaxDialog( this.ItemCatalogController.GetCurrentUIStatus(), ()=>{

					this.ItemCatalogController.ShowItemCutDialog( this.SkillUpItemIdList[( int )this.CurrentSkillUpItemType], ()=>{

						// 押せるようにする.
						this.EnableUseButton();
					} );
				} );
			} else {
				// ガイドの処理を変える.
				if( isLevelMaxDialog ) {

					// In the single-dialog cases the mask likewise stays up until that dialog's
					// callback runs.
					this.ItemCatalogController.ShowLevelMaxDialog( this.ItemCatalogController.GetCurrentUIStatus(), ()=>{
						// 押せるようにする.
						this.EnableUseButton();
					} );
				
				} else if( isItemCutDialog ) {
					this.ItemCatalogController.ShowItemCutDialog( this.SkillUpItemIdList[( int )this.CurrentSkillUpItemType], ()=>{

						// 押せるようにする.
						this.EnableUseButton();
					} );
				}
			}
		}

		// 強化終了.
		IsRunningReinforce	= false;
		// Runs on success and failure alike and does not wait for the dialogs, so IsTapBan turns
		// false while the mask may still block the buttons.
		this.ItemCatalogController.SetActiveCommonBackButton( true );
			
	}




	/// <summary>
	/// 画像のサイズをデフォルトに.
	/// </summary>
	/// <param name="imageList"></param>
	private void SetImageNativeSize( List<UnityEngine.UI.Image> imageList ) {
		
		// リストの要素数分画像サイズをデフォに変える.
		foreach( UnityEngine.UI.Image item in imageList ) {
			// Sets each image's size to the native size of its current sprite.
			item.SetNativeSize();
		}
	}



	// レベルアップアニメーション終了待ち.
	private IEnumerator CoWaitLevelUpAnimation() {

		// 待つ時間分待つ.
		float waitTime	= this.WaitLevelUpAnimTime;
		// WaitForSeconds counts scaled game time, so the 1.5-second pause stretches or shrinks
		// with the time scale.
		yield return new WaitForSeconds( waitTime );
	}



	/// <summary>
	/// アピールテキストをロード.
	/// 両方のアピール側で使用される.
	/// </summary>
	/// <param name="spriteName"></param>
	/// <returns></returns>
	private IEnumerator CoLoadAppealText( string spriteName ) {
		// Only the load callback sets this to false.
		bool isLoop	= true;

		// Apeal文字はロードしたものを入れるから、存在しないと空扱いになる.
		Singleton<ImageDataManager>.Instance.Load( ImageDataManager.Category.AppealText, spriteName, ( Sprite sprite ) => {

			// 取ったspriteをつける.
			this.AppealWazaNameImage.sprite	= sprite;

			// 再度表示するようにする.
			this.AppealWazaNameImage.enabled	= true;

			isLoop	= false;
		} );

		// Polls once per frame until the callback runs; if it never runs, the coroutine keeps
		// waiting and the image stays hidden.
		while( isLoop ) { yield return 0; }
		yield break;
	}



	/// <summary>
	/// ボタンを押せるようにする.
	/// </summary>
	private void EnableUseButton() {
		// Removing the mask is all that is needed, because each button keeps the enabled state
		// SetButton gave it.
		this.UseButtonMask.SetActive( false );
	}



	/// <summary>
	/// アイテムを使用できない状態かどうかを返す.
	/// 今はAPIが使用中かどうか.
	/// </summary>
	public bool IsTapBan() {
		// Only the request flag is checked; the mask object blocks input separately.
		return( this.IsRunningReinforce );
	}
}
