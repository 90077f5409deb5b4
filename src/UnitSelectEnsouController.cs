/*
 * Runs the rhythm-mode unit list. Init wires the snap-scroll controller's page callbacks and the
 * input lock supplied by the screen controller, requests the starting page, fills each list item
 * with the user's units sorted by unit number, and shows the music details. It then lights effects
 * on youkai cards whose attribute matches the song attribute or whose instrument category matches
 * the first recommended instrument, and sets the detail panel flags for the unit on the current
 * page. When a scroll starts, a mask is shown and the page indicator moves. When it ends, the mask
 * is hidden and the panel and instrument effects are refreshed for the new page.
 */
using System.Collections.Generic;
using UnityEngine;

//演奏モードのユニット選択スクロールリスト
public class UnitSelectEnsouController : MonoBehaviour
{
	[SerializeField] private UnitSelectListItem[] SelectListItemList;				// ユニット選択リスト一覧
	[SerializeField] private GameObject[] PageOnImageObject;						// ページ明かり
	[SerializeField] private cScrollRectSnapController ScrollRectSnapController;	// スクロール制御
    [SerializeField] private UnitMusicDetailComponent CurrentMusicDetailComponent;
    [SerializeField] private GameObject Mask;                                       //ページ移動中のマスク
	
    /// <summary>
    /// Kept from Init so the page-end updates can recheck matches against the same music.
    /// </summary>
    private int MusicId;

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="defaultUnitNumber">遷移前のUnitSelectDeliveryが送ってきた初期ユニット番号</param>
    /// <param name="musicId">楽曲ID</param>
    /// <param name="musicScoreId">譜面ID</param>
    /// <param name="saveUnitNameCallback">ユニット名保存</param>
    /// <param name="callbackClickYoukaiImage">妖怪画像タップ</param>
    /// <param name="isTapBanCallback">入力制御判定</param>
    /// <param name="setIsTapCallback">タップ状態設定</param>
	public void Init(int defaultUnitNumber, int musicId, int musicScoreId, System.Action<int,string> saveUnitNameCallback, System.Action<int> callbackClickYoukaiImage,  System.Func<bool> isTapBanCallback, System.Action<bool> setIsTapCallback)
	{
	    this.MusicId = musicId;
		ScrollRectSnapController.DoInit();									// スクロールコントローラ初期化
		ScrollRectSnapController.pageUpdateStartCallBack = OnPageStartUpdate;
		ScrollRectSnapController.pageUpdateEndCallBack = OnPageEndUpdate;
		
        //入力制御関係の読み込み
        ScrollRectSnapController.IsTapBanCallback = isTapBanCallback;
        // Shares the screen controller's lock callbacks with the scroll, so swipes obey the same
        // lock as buttons.
        ScrollRectSnapController.SetIsTapCallback = setIsTapCallback;
        
        //妖怪選択ページを遷移前状態に戻す
		//デリバリーで初期遷移先ページが指定されているのならば、そのページ
		if (defaultUnitNumber < 0)
		{
			// A negative default means none was requested, so the saved 1-based unit number
			// becomes a 0-based page; for example, saved unit 2 gives page 1.
			var unitNumber = Singleton<UserDataManager>.Instance.GetCurrentUnitNo() - 1;
			ScrollRectSnapController.RequestBannerPage(unitNumber);
		}
		else
		{
			ScrollRectSnapController.RequestBannerPage(defaultUnitNumber);
		}
		
		
		
		//妖怪リスト
	    var unitList = Singleton<UserDataManager>.Instance.GetUserUnitList();
	    // Sorts a copy, so the user data list itself is not reordered.
	    var sortUnitList = new List<UserUnit>(unitList);
	    //ユニット番号順にソート
	    sortUnitList.Sort((UserUnit a, UserUnit b) => a.unit_no - b.unit_no);
	    //リストの中身
		for (int i = 0; i < SelectListItemList.Length; ++i)					// リストアイテム数分ループ
		{
            if (SelectListItemList[i] != null)
            {
                if (i < sortUnitList.Count)
                {
                    SelectListItemList[i].UpdateListItem(sortUnitList[i], saveUnitNameCallback, callbackClickYoukaiImage, isTapBanCallback, setIsTapCallback);
                }
                else
                {
                    // Slots beyond the user's unit count are cleared with null data and callbacks.
                    SelectListItemList[i].UpdateListItem(null, null, null, null, null);
                }
            }
		}
		
        // 楽曲詳細
        CurrentMusicDetailComponent.Init(musicId, musicScoreId);

		//妖怪のエフェクト更新
	    UpdateSameMusicAttributeEffectForYoukai(musicId);
	    UpdateSameInstrumentForYoukai(musicId);

	    //楽曲属性と妖怪の関係があるかどうかを判定
	    bool isSameMusicAttribute = CheckSameMusicAttribute(musicId);
	    // The detail panel flags reflect only the unit on the current page, while the card effects
	    // above cover every list item.
	    CurrentMusicDetailComponent.SetMusicAttributeEffectActive(isSameMusicAttribute);
	    //楽曲楽器と妖怪の関係があるか判定
	    bool isSameInstrument = CheckSameInstrument(musicId);
	    CurrentMusicDetailComponent.SetInstrumentEffectActive(isSameInstrument);
	}

    /// <summary>
    /// スクロールによって画面のバナーを変えている最中の処理
    /// </summary>
	private void OnPageStartUpdate()
	{
        OnPageUpdate(true);
        Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.PageMove);
        // The mask stays up while the page moves and is hidden again in OnPageEndUpdate.
        this.Mask.SetActive(true);
	}

    /// <summary>
    /// スクロールによる画面制御が終わった後の処理
    /// </summary>
	private void OnPageEndUpdate()
	{
		OnPageUpdate(false);
	    // Rechecks the panel flags for the page the scroll settled on.
	    UpdateMusicDetailIconEffect();
        Mask.SetActive(false);
	}
	

	
    /// <summary>
    /// 画面下部のページ表示の更新
    /// </summary>
    /// <param name="isStart"></param>
	void OnPageUpdate(bool isStart)
	{
		// currentBannerIndex is used directly as an index, so it must be within PageOnImageObject.
		int currentIndex = ScrollRectSnapController.currentBannerIndex;
		
		for (int i = 0; i < PageOnImageObject.Length; ++i) 
		{
			PageOnImageObject[i].SetActive(false);
		}
		//今自分が止まっている場所に対して、表示状態に移行
		PageOnImageObject[currentIndex].SetActive(true);
	}

    /// <summary>
    /// 現在表示中のページ番号を得る
    /// </summary>
    /// <returns></returns>
	public int GetPageIndex()
	{
	    // Returns a 0-based page; the screen controller adds 1 to get the unit number.
	    return ScrollRectSnapController.currentBannerIndex;
	}

    /// <summary>
    /// 各妖怪に張り付いている楽曲属性のエフェクト
    /// </summary>
    /// <param name="musicId"></param>
    private void UpdateSameMusicAttributeEffectForYoukai(int musicId)
    {
        //指定IDの楽曲データ
        var music = Database<MasterData.Music>.Get(musicId);
        //指定Detailの楽曲属性データ
        var musicDetail = Database<MasterData.MusicDetail>.Get(music.DetailId());

        //更新処理
        for (int i = 0; i < SelectListItemList.Length; ++i)
        {
            // Item i is paired with unit number i + 1, following the ascending order used to fill
            // the list in Init.
            var unit = Singleton<UserDataManager>.Instance.GetUserUnit(i + 1);
            var youkaiCardControllerList = SelectListItemList[i].GetYoukaiCardControllerList();

            // Card j is taken to display member j of the unit.
            for (int j = 0; j < unit.user_youkai_ids.Length; ++j)
            {
                var userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(unit.user_youkai_ids[j]);
                var youkai = Database<MasterData.Youkai>.Get(userYoukai.youkai_id);

                //楽曲と属性が合う妖怪の場合
                if (musicDetail.SongAttribute() == youkai.YoukaiAttribute())
                {
                    // The effect index passed is the attribute value minus one; for example,
                    // attribute 2 selects index 1.
                    youkaiCardControllerList[j].SetMusicAttributeEffectActive(youkai.YoukaiAttribute() - 1, true);
                    youkaiCardControllerList[j].PlayAttributeIconAnimator("Play");
                }
                //楽曲と属性が合わないのでストップ
                else
                {
                    youkaiCardControllerList[j].PlayAttributeIconAnimator("Stop");
                }

            }
        }
    }

    /// <summary>
    /// 楽曲と属性を合わせる妖怪の存在確認
    /// </summary>
    /// <param name="musicId"></param>
    /// <returns></returns>
    private bool CheckSameMusicAttribute(int musicId)
    {
        var music = Database<MasterData.Music>.Get(musicId);
        var musicDetail = Database<MasterData.MusicDetail>.Get(music.DetailId());

        // Only the unit on the current page is checked, and the search stops at the first member
        // whose attribute equals the song attribute.
        var unitNumber = this.ScrollRectSnapController.currentBannerIndex;
        var unit = Singleton<UserDataManager>.Instance.GetUserUnit(unitNumber + 1);

        var isHit = false;
        for (int j = 0; j < unit.user_youkai_ids.Length; ++j)
        {
            var userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(unit.user_youkai_ids[j]);
            var youkai = Database<MasterData.Youkai>.Get(userYoukai.youkai_id);

            if (musicDetail.SongAttribute() == youkai.YoukaiAttribute())
            {
                isHit = true;
                break;
            }
        }

        return isHit;
    }

    /// <summary>
    /// 楽曲の推奨楽器と合う妖怪の存在確認
    /// </summary>
    /// <param name="musicId"></param>
    /// <returns></returns>
    private bool CheckSameInstrument(int musicId)
    {
        var music = Database<MasterData.Music>.Get(musicId);
        var musicDetail = Database<MasterData.MusicDetail>.Get(music.DetailId());

        // Compares each member's instrument model category against only the music's first
        // recommended instrument ID, stopping at the first match.
        var unitNumber = this.ScrollRectSnapController.currentBannerIndex;
        var unit = Singleton<UserDataManager>.Instance.GetUserUnit(unitNumber + 1);

        var isHit = false;
        for (int j = 0; j < unit.user_youkai_ids.Length; ++j)
        {
            var userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(unit.user_youkai_ids[j]);
            var youkai = Database<MasterData.Youkai>.Get(userYoukai.youkai_id);
            var instrumentModel = Database<MasterData.InstrumentModel>.Get(youkai.InstrumentModelId());
			
			if (musicDetail.RecommendationInstId1() == instrumentModel.Category())
            {
                isHit = true;
                break;
            }
        }

        return isHit;
    }
	
    /// <summary>
    /// 各妖怪に張り付いている楽器のエフェクト
    /// </summary>
    /// <param name="musicId"></param>
    private void UpdateSameInstrumentForYoukai(int musicId)
    {
        var music = Database<MasterData.Music>.Get(musicId);
        var musicDetail = Database<MasterData.MusicDetail>.Get(music.DetailId());

        for (int i = 0; i < SelectListItemList.Length; ++i)
        {
            var unit = Singleton<UserDataManager>.Instance.GetUserUnit(i + 1);
            //Slotの一つ一つに入っているItemController
            var ArtistYoukaiCardControllerList = SelectListItemList[i].GetYoukaiCardControllerList();

            //ユニットの妖怪の数だけ
            for (int j = 0; j < unit.user_youkai_ids.Length; ++j)
            {
                var isPlay1 = false;
                var isPlay2 = false;
                var isPlay3 = false;
                var userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(unit.user_youkai_ids[j]);
                var youkai = Database<MasterData.Youkai>.Get(userYoukai.youkai_id);
                var instrumentModel = Database<MasterData.InstrumentModel>.Get(youkai.InstrumentModelId());
				
				// A card lights when its instrument category equals the first recommended
				// instrument; otherwise its animator gets the Stop trigger.
				if (musicDetail.RecommendationInstId1() == instrumentModel.Category())
                {
                    isPlay1 = true;
                }
                
                //カテゴリ合ってたら発光する
                if (isPlay1 || isPlay2 || isPlay3)
                {
                    ArtistYoukaiCardControllerList[j].SetInstrumentEffectActive(true);
                    ArtistYoukaiCardControllerList[j].PlayInstrumentIconAnimator("Play");
                }
                else
                {
                    ArtistYoukaiCardControllerList[j].PlayInstrumentIconAnimator("Stop");
                }
            }
        }
    }

    /// <summary>
    /// 楽曲詳細アイコンと妖怪のエフェクトを更新
    /// </summary>
    private void UpdateMusicDetailIconEffect()
    {
        //楽曲属性と合わせる妖怪がいるかどうかを判定
        var isSameMusicAttribute = CheckSameMusicAttribute(MusicId);
        // Uses the music ID kept from Init together with the page the scroll just settled on.
        CurrentMusicDetailComponent.SetMusicAttributeEffectActive(isSameMusicAttribute);
        //楽曲楽器とのペアがあるかどうかを判定
        var isSameInstrument = CheckSameInstrument(MusicId);
        CurrentMusicDetailComponent.SetInstrumentEffectActive(isSameInstrument);
        //妖怪のエフェクトも更新
        UpdateSameInstrumentForYoukai(MusicId);
    }
}
