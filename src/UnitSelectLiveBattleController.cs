/*
 * Drives the live battle unit picker: a snap-scrolling row of unit pages plus up to three guest
 * audience members (center, left, right) taken from the stage's data. Init binds the scroll
 * callbacks, jumps to a starting page and fills the list items with units sorted by unit number.
 * For each guest with a positive id it then loads the face sprite asynchronously, shows the
 * background and favourite-instrument image, and marks cards whose instrument or youkai the guest
 * favours. Page-start shows a mask and plays a sound; page-end re-evaluates the guest effects for
 * the newly shown unit and hides the mask. The three load-end flags let a caller wait until every
 * face sprite has arrived.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnitSelectLiveBattleController : MonoBehaviour
{
	/// <summary>
	/// List items in page order; index p shows unit number p + 1, and the guest-effect methods read
	/// cards from it by that rule.
	/// </summary>
	[SerializeField]
	private UnitSelectListItem[] SelectListItemList;

	/// <summary>
	/// Page indicator objects; after each page update only the one at the current banner index is
	/// active.
	/// </summary>
	[SerializeField]
	private GameObject[] PageOnImageObject;

	[SerializeField]
	private cScrollRectSnapController ScrollRectSnapController;

	/// <summary>
	/// Face images for center, left and right at indices 0, 1 and 2; GuestYoukaiFavoriteBgList and
	/// GuestYoukaiFavoriteEffectList use the same index order.
	/// </summary>
	[SerializeField]
	private Image[] GuestYoukaiImageList;

	[SerializeField]
	private GameObject GuestYoukaiImageRootCenter;

	[SerializeField]
	private GameObject GuestYoukaiImageRootLeft;

	[SerializeField]
	private GameObject GuestYoukaiImageRootRight;

	[SerializeField]
	private GameObject[] GuestYoukaiImageBgObjectCenter;

	[SerializeField]
	private GameObject[] GuestYoukaiImageBgObjectLeft;

	[SerializeField]
	private GameObject[] GuestYoukaiImageBgObjectRight;

	[SerializeField]
	private GameObject[] GuestYoukaiInstrumentImageObjectListCenter;

	[SerializeField]
	private GameObject[] GuestYoukaiInstrumentImageObjectListLeft;

	[SerializeField]
	private GameObject[] GuestYoukaiInstrumentImageObjectListRight;

	[SerializeField]
	private Animator CenterGuestYoukaiInstrumentAnimator;

	[SerializeField]
	private Animator LeftGuestYoukaiInstrumentAnimator;

	[SerializeField]
	private Animator RightGuestYoukaiInstrumentAnimator;

	[SerializeField]
	private GameObject[] GuestYoukaiFavoriteEffectList;

	[SerializeField]
	private GameObject[] GuestYoukaiFavoriteBgList;

	[SerializeField]
	private GameObject Mask;

	[SerializeField]
	private GameObject HardBossIcon;

	[SerializeField]
	private GameObject HardBossEffect;

	/// <summary>
	/// 3名の読み込みが終わっているか確認する
	/// </summary>
	/// <value><c>true</c> if this instance is load end; otherwise, <c>false</c>.</value>
	public bool IsCenterLoadEnd { get; private set; }
	/// <summary>
	/// Each flag turns true either in its sprite load callback or at once when that guest slot is
	/// empty.
	/// </summary>
	public bool IsLeftLoadEnd { get; private set; }
	public bool IsRightLoadEnd { get; private set; }

	/// <summary>
	/// Stage whose audience ids Init and OnPageEndUpdate read; GetLastBossCenterGuestId also checks
	/// it.
	/// </summary>
	private int StageId;

	public void Init(
		int defaultUnitNumber,
		int stageId,
		System.Action<int, string> saveUnitNameCallback,
		System.Action<int> callbackClickYoukaiImage,
		System.Func<bool> isTapBanCallback,
		System.Action<bool> setIsTapCallback
	)
	{
		// Reset before any load starts, so a caller polling the flags never sees a previous Init's
		// result.
		IsCenterLoadEnd = false;
		IsLeftLoadEnd = false;
		IsRightLoadEnd = false;

		StageId = stageId;

		ScrollRectSnapController.DoInit();
		ScrollRectSnapController.pageUpdateStartCallBack = this.OnPageStartUpdate;
		ScrollRectSnapController.pageUpdateEndCallBack = this.OnPageEndUpdate;
		ScrollRectSnapController.IsTapBanCallback = isTapBanCallback;
		ScrollRectSnapController.SetIsTapCallback = setIsTapCallback;
		// Any negative default falls back to the stored current unit number, converted from
		// 1-based to a 0-based page.
		if (defaultUnitNumber < 0) {
			int unitNumber = Singleton<UserDataManager>.Instance.GetCurrentUnitNo() - 1;
			ScrollRectSnapController.RequestBannerPage(unitNumber);
		} else {
			ScrollRectSnapController.RequestBannerPage(defaultUnitNumber);
		}

		List<UserUnit> userUnits = Singleton<UserDataManager>.Instance.GetUserUnitList();
		var sortUserUnits = new List<UserUnit>(userUnits);
		// The copy is sorted ascending by unit_no, so item i receives the i-th lowest unit number
		// while the manager's own list keeps its order.
		sortUserUnits.Sort((a, b) => {
			return a.unit_no - b.unit_no;
		});

		for (int i = 0; i < SelectListItemList.Length; ++i) {
			if (SelectListItemList[i] != null) {
				// Slots beyond the owned units are cleared by passing null for the unit and for
				// every callback.
				if (i < sortUserUnits.Count) {
					SelectListItemList[i].UpdateListItem(sortUserUnits[i], saveUnitNameCallback, callbackClickYoukaiImage, isTapBanCallback, setIsTapCallback);
				} else {
					SelectListItemList[i].UpdateListItem(null, null, null, null, null);
				}
			}
		}

		// ゲスト妖怪の設定
		UserStage userStage = Singleton<UserDataManager>.Instance.GetUserStageData(stageId);
		int guestYoukaiCenterId = 0;
		int guestYoukaiLeftId = 0;
		int guestYoukaiRightId = 0;
		// Ids are positional (0 center, 1 left, 2 right); slots missing from the array stay 0 and
		// are treated as empty below.
		if (userStage.audience_youkai_ids.Length >= 1) {
			guestYoukaiCenterId = userStage.audience_youkai_ids[0];
		}
		if (userStage.audience_youkai_ids.Length >= 2) {
			guestYoukaiLeftId = userStage.audience_youkai_ids[1];
		}
		if (userStage.audience_youkai_ids.Length >= 3) {
			guestYoukaiRightId = userStage.audience_youkai_ids[2];
		}
		// The override is applied before any use, so the replacement center guest drives both the
		// effects and the images.
		guestYoukaiCenterId = GetLastBossCenterGuestId(guestYoukaiCenterId);

		// 担当妖怪の所持チェック
		SetSameFavoriteYoukaiEffect(guestYoukaiCenterId, guestYoukaiLeftId, guestYoukaiRightId);

		// ゲスト妖怪は3妖怪とも必ずいるが、中央の子だけ過去の不具合で0になっている場合があるので
		// 妖怪ID登録されているときのみ設定を行います
		if (guestYoukaiCenterId > 0) {
			MasterData.AudienceYoukai masterAudienceYoukai = Database<MasterData.AudienceYoukai>.Get(guestYoukaiCenterId);
			GuestYoukaiImageRootCenter.SetActive(true);
			// The sprite arrives through a callback, and IsCenterLoadEnd turns true only then,
			// possibly after Init returns.
			Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.GuestMedal, "GuestFace_" + masterAudienceYoukai.FileKeyword(), (sprite) =>
				{
					GuestYoukaiImageList[0].sprite = sprite;
					this.IsCenterLoadEnd = true;
				});

			// Only the first background variant is shown; the rest are hidden.
			for (int i = 0; i < GuestYoukaiImageBgObjectCenter.Length; ++i) {
				if (i == 0) {
					GuestYoukaiImageBgObjectCenter[i].SetActive(true);
				} else {
					GuestYoukaiImageBgObjectCenter[i].SetActive(false);
				}
			}

			// Checked against the unit on the page requested above, read through
			// currentBannerIndex.
			bool isSameInstrument = CheckSameInstrument(guestYoukaiCenterId);
			if (isSameInstrument) {
				CenterGuestYoukaiInstrumentAnimator.Play("Play");
				GuestYoukaiFavoriteBgList[0].SetActive(true);
			} else {
				CenterGuestYoukaiInstrumentAnimator.Play("Stop");
				GuestYoukaiFavoriteBgList[0].SetActive(false);
			}

			SetGuestFavoriteInstrumentImage(0, guestYoukaiCenterId);
			// Called for each present guest in turn; because it only switches instrument effects
			// on, a card ends up highlighted if it matches any guest.
			UpdateSameInstrumentForYoukai(guestYoukaiCenterId);
			SetGuestFavoriteYoukaiEffect(0, guestYoukaiCenterId);

			// ハードボスアイコンの表示
			bool isHardBoss = AttackModeDefine.IsHardBoss(guestYoukaiCenterId);
			HardBossIcon.SetActive(isHardBoss);
			HardBossEffect.SetActive(isHardBoss);
		} else {
			// An empty center slot is hidden and counts as loaded, so waiting on the flags does
			// not stall.
			GuestYoukaiImageRootCenter.SetActive(false);
			this.IsCenterLoadEnd = true;
		}


		if (guestYoukaiLeftId > 0) {
			MasterData.AudienceYoukai masterAudienceYoukai = Database<MasterData.AudienceYoukai>.Get(guestYoukaiLeftId);
			GuestYoukaiImageRootLeft.SetActive(true);
			Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.GuestMedal, "GuestFace_" + masterAudienceYoukai.FileKeyword(), (sprite) =>
			{
				GuestYoukaiImageList[1].sprite = sprite;
				this.IsLeftLoadEnd = true;
			});
			
			for (int i = 0; i < GuestYoukaiImageBgObjectLeft.Length; ++i) {
				if (i == 0) {
					GuestYoukaiImageBgObjectLeft[i].SetActive(true);
				} else {
					GuestYoukaiImageBgObjectLeft[i].SetActive(false);
				}
			}

			bool isSameInstrument = CheckSameInstrument(guestYoukaiLeftId);
			if (isSameInstrument) {
				LeftGuestYoukaiInstrumentAnimator.Play("Play");
				GuestYoukaiFavoriteBgList[1].SetActive(true);
			} else {
				LeftGuestYoukaiInstrumentAnimator.Play("Stop");
				GuestYoukaiFavoriteBgList[1].SetActive(false);
			}
			SetGuestFavoriteInstrumentImage(1, guestYoukaiLeftId);
			UpdateSameInstrumentForYoukai(guestYoukaiLeftId);
			SetGuestFavoriteYoukaiEffect(1, guestYoukaiLeftId);
		} else {
			GuestYoukaiImageRootLeft.SetActive(false);
			this.IsLeftLoadEnd = true;
		}


		if (guestYoukaiRightId > 0) {
			MasterData.AudienceYoukai masterAudienceYoukai = Database<MasterData.AudienceYoukai>.Get(guestYoukaiRightId);
			GuestYoukaiImageRootRight.SetActive(true);
			Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.GuestMedal, "GuestFace_" + masterAudienceYoukai.FileKeyword(), (sprite) =>
			{
				GuestYoukaiImageList[2].sprite = sprite;
				this.IsRightLoadEnd = true;
			});

			
			for (int i = 0; i < GuestYoukaiImageBgObjectRight.Length; ++i) {
				if (i == 0) {
					GuestYoukaiImageBgObjectRight[i].SetActive(true);
				} else {
					GuestYoukaiImageBgObjectRight[i].SetActive(false);
				}
			}
			
			bool isSameInstrument = CheckSameInstrument(guestYoukaiRightId);
			if (isSameInstrument) {
				RightGuestYoukaiInstrumentAnimator.Play("Play");
				GuestYoukaiFavoriteBgList[2].SetActive(true);
			} else {
				RightGuestYoukaiInstrumentAnimator.Play("Stop");
				GuestYoukaiFavoriteBgList[2].SetActive(false);
			}
			SetGuestFavoriteInstrumentImage(2, guestYoukaiRightId);
			UpdateSameInstrumentForYoukai(guestYoukaiRightId);
			SetGuestFavoriteYoukaiEffect(2, guestYoukaiRightId);
		} else {
			GuestYoukaiImageRootRight.SetActive(false);
			this.IsRightLoadEnd = true;
		}

	}

	/// <summary>
	/// Scrolling began: refresh the indicators, play the page sound and show the mask until
	/// OnPageEndUpdate hides it.
	/// </summary>
	private void OnPageStartUpdate()
	{
		OnPageUpdate(true);
		Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.PageMove);
		Mask.SetActive(true);
	}

	/// <summary>
	/// ラスボスの場合は、中央を専用のゲストにする
	/// </summary>
	private int GetLastBossCenterGuestId(int guestYoukaiCenterId)
	{
		// Each override needs its state flag to equal 1 and its specific stage id; otherwise the
		// stage's own center id is returned unchanged.
		if (Singleton<UserDataManager>.Instance.GetCurrentLastBossState() == 1
			&& StageId == 813) {
			return 104;
		} else if (Singleton<UserDataManager>.Instance.GetCurrentHardLastBossState() == 1
			&& StageId == 823) {
			return 113;
		}
		return guestYoukaiCenterId;
	}

	/// <summary>
	/// After a scroll settles, re-reads the stage's guests the same way Init does and re-evaluates
	/// the instrument match and favourite-youkai effect against the newly shown unit; face and
	/// instrument images are not reloaded.
	/// </summary>
	private void OnPageEndUpdate()
	{
		OnPageUpdate(false);

		UserStage userStage = Singleton<UserDataManager>.Instance.GetUserStageData(StageId);
		int guestYoukaiCenterId = 0;
		int guestYoukaiLeftId = 0;
		int guestYoukaiRightId = 0;
		if (userStage.audience_youkai_ids.Length >= 1) {
			guestYoukaiCenterId = userStage.audience_youkai_ids[0];
		}
		if (userStage.audience_youkai_ids.Length >= 2) {
			guestYoukaiLeftId = userStage.audience_youkai_ids[1];
		}
		if (userStage.audience_youkai_ids.Length >= 3) {
			guestYoukaiRightId = userStage.audience_youkai_ids[2];
		}
		
		guestYoukaiCenterId = GetLastBossCenterGuestId(guestYoukaiCenterId);
		// Empty slots are skipped here and keep the state Init gave them.
		if (guestYoukaiCenterId > 0) {
			bool isSameInstrument = CheckSameInstrument(guestYoukaiCenterId);
			if (isSameInstrument) {
				CenterGuestYoukaiInstrumentAnimator.Play("Play");
				GuestYoukaiFavoriteBgList[0].SetActive(true);
			} else {
				CenterGuestYoukaiInstrumentAnimator.Play("Stop");
				GuestYoukaiFavoriteBgList[0].SetActive(false);
			}
			SetGuestFavoriteYoukaiEffect(0, guestYoukaiCenterId);
		}
		
		if (guestYoukaiLeftId > 0) {
			
			bool isSameInstrument = CheckSameInstrument(guestYoukaiLeftId);
			if (isSameInstrument) {
				LeftGuestYoukaiInstrumentAnimator.Play("Play");
				GuestYoukaiFavoriteBgList[1].SetActive(true);
			} else {
				LeftGuestYoukaiInstrumentAnimator.Play("Stop");
				GuestYoukaiFavoriteBgList[1].SetActive(false);
			}
			SetGuestFavoriteYoukaiEffect(1, guestYoukaiLeftId);
		}
		
		if (guestYoukaiRightId > 0) {
			
			bool isSameInstrument = CheckSameInstrument(guestYoukaiRightId);
			if (isSameInstrument) {
				RightGuestYoukaiInstrumentAnimator.Play("Play");
				GuestYoukaiFavoriteBgList[2].SetActive(true);
			} else {
				RightGuestYoukaiInstrumentAnimator.Play("Stop");
				GuestYoukaiFavoriteBgList[2].SetActive(false);
			}
			SetGuestFavoriteYoukaiEffect(2, guestYoukaiRightId);
		}
		
		// The mask is hidden last, after all effects reflect the new page.
		Mask.SetActive(false);
	}

	private void OnPageUpdate(bool isStart)
	{
		// currentBannerIndex must lie within PageOnImageObject; isStart is not used here.
		int currentPosition = ScrollRectSnapController.currentBannerIndex;
		for (int i = 0; i < PageOnImageObject.Length; ++i) {
			PageOnImageObject[i].SetActive(false);
		}

		PageOnImageObject[currentPosition].SetActive(true);
	}

	/// <summary>
	/// Returns the 0-based page; adding 1 gives the unit number.
	/// </summary>
	public int GetPageIndex()
	{
		return ScrollRectSnapController.currentBannerIndex;
	}

	/// <summary>
	/// 担当楽器を導きだす
	/// </summary>
	private void SetGuestFavoriteInstrumentImage(int position, int guestArtistId)
	{
		MasterData.AudienceYoukai masterAudienceYoukai = Database<MasterData.AudienceYoukai>.Get(guestArtistId);

		// ゲスト楽器
		GameObject[] guestYoukaiInstrumentImageObjectList = null;
		// Positions 0, 1 and 2 pick the center, left and right lists, matching the other
		// position-indexed arrays.
		if (position == 0) {
			guestYoukaiInstrumentImageObjectList = GuestYoukaiInstrumentImageObjectListCenter;
		} else if (position == 1) {
			guestYoukaiInstrumentImageObjectList = GuestYoukaiInstrumentImageObjectListLeft;
		} else if (position == 2) {
			guestYoukaiInstrumentImageObjectList = GuestYoukaiInstrumentImageObjectListRight;
		}


		// 楽器カテゴリが１から始まり、配列が0から始まるため、カテゴリ-1で比較する
		for (int i = 0; i < guestYoukaiInstrumentImageObjectList.Length; ++i) {
			// Example: a FavoriteInstrument1 of 3 shows element 2 and hides the rest; a value of 0
			// or one past the list shows none.
			if (i == masterAudienceYoukai.FavoriteInstrument1() - 1) {
				guestYoukaiInstrumentImageObjectList[i].SetActive(true);
			} else {
				guestYoukaiInstrumentImageObjectList[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns true when any youkai in the currently shown unit has an instrument model whose
	/// category equals the guest's FavoriteInstrument1; the loop continues after a match, but the
	/// result does not change.
	/// </summary>
	private bool CheckSameInstrument(int guestArtistId)
	{
		MasterData.AudienceYoukai masterAudienceYoukai = Database<MasterData.AudienceYoukai>.Get(guestArtistId);

		// ユニットのIDの順番と、SelectListItemListの順番は同じで管理している
		int position = ScrollRectSnapController.currentBannerIndex;
		// Page index 0 is unit number 1.
		UserUnit userUnit = Singleton<UserDataManager>.Instance.GetUserUnit(position + 1);

		bool result = false;
		for (int i = 0; i < userUnit.user_youkai_ids.Length; ++i) {
			//編成内の妖怪ユーザーデータ
			UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(userUnit.user_youkai_ids[i]);
			//編成内の妖怪
			MasterData.Youkai youkai = Database<MasterData.Youkai>.Get(userYoukai.youkai_id);
			//編成内の楽器
			MasterData.InstrumentModel instrument = Database<MasterData.InstrumentModel>.Get(youkai.InstrumentModelId());

			if (masterAudienceYoukai.FavoriteInstrument1() == instrument.Category()) {
				result = true;
			}
		}

		return result;
	}

	/// <summary>
	/// For every list item's unit, resets each card's instrument icon animator to Stop and switches
	/// the instrument effect on where the card's instrument category equals the guest's favourite;
	/// it never switches the effect off.
	/// </summary>
	private void UpdateSameInstrumentForYoukai(int guestArtistId)
	{
		MasterData.AudienceYoukai masterAudienceYoukai = Database<MasterData.AudienceYoukai>.Get(guestArtistId);

		// ユニットのIDの順番と、SelectListItemListの順番は同じで管理している
		for (int p = 0; p < SelectListItemList.Length; ++p) {

			UserUnit userUnit = Singleton<UserDataManager>.Instance.GetUserUnit(p + 1);

			// Cards are indexed in step with the unit's user_youkai_ids, so each item needs at
			// least as many cards as its unit has members.
			ArtistYoukaiCardController[] youkaiCardControllerList = SelectListItemList[p].GetYoukaiCardControllerList();

			
			for (int i = 0; i < userUnit.user_youkai_ids.Length; ++i) {
				//編成内の妖怪ユーザーデータ
				UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(userUnit.user_youkai_ids[i]);
				//編成内の妖怪
				MasterData.Youkai youkai = Database<MasterData.Youkai>.Get(userYoukai.youkai_id);
				//編成内の楽器
				MasterData.InstrumentModel instrument = Database<MasterData.InstrumentModel>.Get(youkai.InstrumentModelId());
				
				youkaiCardControllerList[i].PlayInstrumentIconAnimator("Stop");

				if (masterAudienceYoukai.FavoriteInstrument1() == instrument.Category()) {
					youkaiCardControllerList[i].SetInstrumentEffectActive( true );
				}
			}
		}
	}

	/// <summary>
	/// Marks each card in every unit whose youkai id equals any of FavoriteYoukai1 to 3 of any
	/// present guest; unlike the instrument effect, this sets the flag both on and off.
	/// </summary>
	private void SetSameFavoriteYoukaiEffect(int centerGuestArtistId, int leftGuestArtistId, int rightGuestArtistId)
	{
		MasterData.AudienceYoukai[] masterAudienceYoukaiList = new MasterData.AudienceYoukai[]
		{
			null,
			null,
			null
		};

		// A zero id leaves the entry null, so that guest adds no matches.
		if (centerGuestArtistId != 0) {
			masterAudienceYoukaiList[0] = Database<MasterData.AudienceYoukai>.Get(centerGuestArtistId);
		}
		if (leftGuestArtistId != 0) {
			masterAudienceYoukaiList[1] = Database<MasterData.AudienceYoukai>.Get(leftGuestArtistId);
		}
		if (rightGuestArtistId != 0) {
			masterAudienceYoukaiList[2] = Database<MasterData.AudienceYoukai>.Get(rightGuestArtistId);
		}

		// ユニットのIDの順番と、SelectListItemListの順番は同じで管理している
		for(int p = 0 ; p < SelectListItemList.Length ; ++p)
		{
			
			UserUnit userUnit = Singleton<UserDataManager>.Instance.GetUserUnit(p + 1);
			
			ArtistYoukaiCardController[] youkaiCardControllerList = SelectListItemList[p].GetYoukaiCardControllerList();
			for(int i = 0 ; i < userUnit.user_youkai_ids.Length ; ++i)
			{
				// Reset per card so that one card's match does not carry over to the next.
				bool isFavoriteYoukai = false;
				//編成内の妖怪ユーザーデータ
				UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(userUnit.user_youkai_ids[i]);
				
				if (masterAudienceYoukaiList[0] != null) {
					// 所持している場合は、エフェクトを付与する
					if (masterAudienceYoukaiList[0].FavoriteYoukai1() == userYoukai.youkai_id) {
						isFavoriteYoukai = true;
					}	
					if (masterAudienceYoukaiList[0].FavoriteYoukai2() == userYoukai.youkai_id) {
						isFavoriteYoukai = true;
					}	
					if (masterAudienceYoukaiList[0].FavoriteYoukai3() == userYoukai.youkai_id) {
						isFavoriteYoukai = true;
					}		
				}
				
				
				if (masterAudienceYoukaiList[1] != null) {
					// 所持している場合は、エフェクトを付与する
					if (masterAudienceYoukaiList[1].FavoriteYoukai1() == userYoukai.youkai_id) {
						isFavoriteYoukai = true;
					}	
					if (masterAudienceYoukaiList[1].FavoriteYoukai2() == userYoukai.youkai_id) {
						isFavoriteYoukai = true;
					}	
					if (masterAudienceYoukaiList[1].FavoriteYoukai3() == userYoukai.youkai_id) {
						isFavoriteYoukai = true;
					}		
				}
				
				
				if (masterAudienceYoukaiList[2] != null) {
					// 所持している場合は、エフェクトを付与する
					if (masterAudienceYoukaiList[2].FavoriteYoukai1() == userYoukai.youkai_id) {
						isFavoriteYoukai = true;
					}	
					if (masterAudienceYoukaiList[2].FavoriteYoukai2() == userYoukai.youkai_id) {
						isFavoriteYoukai = true;
					}	
					if (masterAudienceYoukaiList[2].FavoriteYoukai3() == userYoukai.youkai_id) {
						isFavoriteYoukai = true;
					}		
				}



				// Example: if the left guest's FavoriteYoukai2 equals this card's youkai id, the
				// effect shows even when the center and right guests match nothing.
				youkaiCardControllerList[i].SetFavoritYoukaiEffectObjectActive(isFavoriteYoukai);
			}
		}
	}

	/// <summary>
	/// 担当妖怪のエフェクトを設定する
	/// </summary>
	private void SetGuestFavoriteYoukaiEffect(int position, int guestArtistId)
	{
		MasterData.AudienceYoukai masterAudienceYoukai = Database<MasterData.AudienceYoukai>.Get(guestArtistId);
		
		// ユニットのIDの順番と、SelectListItemListの順番は同じで管理している
		int playerPosition = ScrollRectSnapController.currentBannerIndex;
		UserUnit userUnit = Singleton<UserDataManager>.Instance.GetUserUnit(playerPosition + 1);
		
		// Only the currently shown unit is checked, and the first member matching any of the three
		// favourites ends the search.
		bool isFavoriteYoukai = false;
		for(int i = 0 ; i < userUnit.user_youkai_ids.Length ; ++i)
		{
			//編成内の妖怪ユーザーデータ
			UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(userUnit.user_youkai_ids[i]);
		
			// 所持している場合は、エフェクトを付与する
			if (masterAudienceYoukai.FavoriteYoukai1() == userYoukai.youkai_id) {
				isFavoriteYoukai = true;
				break;
			}	
			if (masterAudienceYoukai.FavoriteYoukai2() == userYoukai.youkai_id) {
				isFavoriteYoukai = true;
				break;
			}	
			if (masterAudienceYoukai.FavoriteYoukai3() == userYoukai.youkai_id) {
				isFavoriteYoukai = true;
				break;
			}	
		}

		// Shown or hidden at center, left or right for positions 0, 1 and 2.
		GuestYoukaiFavoriteEffectList[position].SetActive(isFavoriteYoukai);
	}
}
