/*
 * Drives the shared header bar across scenes. Start runs WaitInit, which waits for login and for
 * the TextNumber atlas before drawing the GeraPoint counter. ChangeSceneUI first hides the current
 * header parts, then picks a title, a sub-header or the stage header from the active scene name
 * and that scene's delivery data. SetActiveMenuUI shows the menu button and starts
 * SetActiveBadgeIcon, which checks user data and a mission list fetched from the server, and shows
 * the badge at the first pending entry. SetActiveSubHeader toggles SubHeaderController and
 * StageHeaderController as an opposite pair.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HeaderStatus : MonoBehaviour
{
	[SerializeField] GameObject TitleHeader;

	[SerializeField] GameObject[] TitleObjects;
	
	bool LoadFinish = false;
	bool IsStartLoad = false;

	[SerializeField] TextNumberObject GeraPointCounters;
	int GeraPoint = 0;

	[SerializeField] private SubHeaderStatus SubHeaderController;
	[SerializeField] private GameObject SubHeader;


    [SerializeField] private GameObject StageSelectHeader;
    [SerializeField] private StageSelectHeaderStatus StageHeaderController;

	[SerializeField] private MenuButtonController MenuButton;

	/// <summary> アイテム一覧画面のタイトルオブジェクト</summary>
	private const int ItemCatalogTitleObjNum = 2;

	/// <summary>リズムゲーム結果画面のタイトルオブジェクト</summary>
	[SerializeField] private GameObject LiveResultLiveRhythmTitleObj;

	/// <summary>LiveBattle結果画面のタイトルオブジェクト</summary>
	[SerializeField] private GameObject LiveResultLiveBattleTitleObj;

	/// <summary>
	/// Item ids strictly between these bounds, so 1000 to 9999, count as selected items in
	/// SetActiveBadgeIcon.
	/// </summary>
	readonly int ItemIdStartIndex = 999;
	readonly int ItemIdEndIndex = 10000;
	
	public enum SubTitle
	{
		MusicSelect,
		StageInfo,
		UnitSelect,
	}

	[SerializeField] private GameObject BadgeIcon;

	private enum CounterNumber 
	{
		Number0, // ０
		Number1, // １
		Number2, // ２
		Number3, // ３
		Number4, // ４
		Number5, // ５
		Number6, // ６
		Number7, // ７
		Number8, // ８
		Number9, // ９
		Plus,    // ＋
	}
	private enum RecoveryCounter 
	{
		OneSecondNumber, 
		TenSecondNumber, 
		OneMinuteNumber, 
		TenMinuteNumber, 
	}

	/// <summary>
	/// Holds the missions from the last successful RunGetUserMissions; a failed call leaves the
	/// previous list in place.
	/// </summary>
	private List<UserMission> UserMissions = new List<UserMission>();
	void Start () 
	{
		StartCoroutine(WaitInit());
	}

	/// <summary>
	/// Polls once per frame until login ends, then requests the TextNumber atlas and polls again
	/// until it reports ready, so Init and the GeraPoint counter run only after both steps.
	/// </summary>
	System.Collections.IEnumerator WaitInit()
	{
		while(!Singleton<GameManager>.Instance.IsLoginEnd)
		{
			yield return 0;
		}

		Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.TextNumber);
		
		while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.TextNumber))
		{
			yield return 0;
		}

		LoadFinish = true;
		IsStartLoad = true;
		
		Init();
		yield break;
	}
	
	void Init () 
	{
		UpdateGeraPoint();
	} 
	

	internal void ChangeSceneUI ()
	{
		ChangeTitle ();
	}
	/// <summary>
	/// Reads the current GeraPoint from UserDataManager and passes GeraPointCounters' digit objects
	/// to GameManager.SetNumber in the Rowdy style; Init is the only caller in this class, so a
	/// later change in the balance needs another call.
	/// </summary>
	public void UpdateGeraPoint () 
	{
		GeraPoint = Singleton<UserDataManager>.Instance.GetGeraPoint();
		Singleton<GameManager>.Instance.SetNumber(GeraPointCounters.GetNumbers(), GeraPoint, SpriteTextCategory.Rowdy, null);
	}
	/// <summary>
	/// ResetUI runs first so only the header chosen below is visible. Title objects are matched by
	/// GameObject name against the scene name, so each title object must be named exactly like its
	/// scene; a scene with no match shows TitleHeader with no title.
	/// </summary>
	private void ChangeTitle()
	{
		ResetUI();
		string GameSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		// MusicSelect shows the plain title only for a Rhythm delivery; any other type, or no
		// MusicSelectDelivery at all, gets the sub-header in MusicSelect mode.
		if (GameSceneName == global::GameSceneName.MusicSelect.ToString())
		{
			var MusicDataDeli = Singleton<GameSceneManager>.Instance.DeliveryData as MusicSelectDelivery;
			
			// ライブタイトルの場合
			if (MusicDataDeli != null && MusicDataDeli.DeliveryType == MusicSelectDelivery.Type.Rhythm)
			{
				TitleHeader.SetActive(true);
				for (int i=0; i<TitleObjects.Length;i++)
				{
					if(GameSceneName == TitleObjects[i].name)
					{
						TitleObjects[i].SetActive(true);
						break;
					}
				}
			}
			// ステージの場合
			else
			{
				SubHeaderController.ChangeUI(SubTitle.MusicSelect);

				SubHeader.SetActive(true);
			}
		}
		else if (GameSceneName == global::GameSceneName.UnitSelect.ToString())
		{
			// UnitSelect treats Rhythm and UnspecifiedScene deliveries alike and shows the title;
			// other types, or no UnitSelectDelivery, get the UnitSelect sub-header.
			var UnitDataDeli = Singleton<GameSceneManager>.Instance.DeliveryData as UnitSelectDelivery;
			
			// リズムゲームタイトルの場合
			if (UnitDataDeli != null && (UnitDataDeli.DeliveryType == UnitSelectDelivery.Type.Rhythm || UnitDataDeli.DeliveryType == UnitSelectDelivery.Type.UnspecifiedScene))
			{
				TitleHeader.SetActive(true);
				for (int i=0; i<TitleObjects.Length;i++)
				{
					if(GameSceneName == TitleObjects[i].name)
					{
						TitleObjects[i].SetActive(true);
						break;
					}
				}
			}
			// ステージタイトルの場合
			else
			{
				SubHeaderController.ChangeUI(SubTitle.UnitSelect);
				
				SubHeader.SetActive(true);
			}
		}
		else if (GameSceneName == global::GameSceneName.StageSelect.ToString())
		{
            StageHeaderController.ChangeUI();
            StageSelectHeader.SetActive(true);
		}
		else if (GameSceneName == global::GameSceneName.ArtistYoukaiCatalog.ToString())
		{
			var ArtistYoukaiCatalogData = Singleton<GameSceneManager>.Instance.DeliveryData as ArtistYoukaiCatalogDelivery;
			// For the item catalog only the title at ItemCatalogTitleObjNum is hidden; ResetUI
			// does not touch TitleHeader, so it keeps whatever state it had before.
			if (ArtistYoukaiCatalogData != null && ArtistYoukaiCatalogData.DeliverySceneType == ArtistYoukaiCatalogDelivery.SceneType.ItemCatalog)
			{
				// ゲラポによる表示に変更
				TitleObjects[ItemCatalogTitleObjNum].SetActive(false );
			}
		}
		else if (GameSceneName == global::GameSceneName.LiveResult.ToString())
		{
			TitleHeader.SetActive(true);
			for (int i=0; i<TitleObjects.Length;i++)
			{
				if(GameSceneName == TitleObjects[i].name)
				{
					TitleObjects[i].SetActive(true);
					break;
				}
			}

			// The shared LiveResult title is shown first, then exactly one of the rhythm or battle
			// titles is chosen from isLiveBattle; without a LiveResultDelivery both keep their
			// previous state.
			LiveResultDelivery data = Singleton<GameSceneManager>.Instance.DeliveryData as LiveResultDelivery;

			if(data != null)
			{
				//結果画面のタイトルオブジェクトを切り替え
				LiveResultLiveRhythmTitleObj.SetActive(!data.isLiveBattle);
				LiveResultLiveBattleTitleObj.SetActive(data.isLiveBattle);
			}
		}
		else if(GameSceneName == global::GameSceneName.Home.ToString())
		{
			// Home hides TitleHeader but still activates the title object named after the scene.
			TitleHeader.SetActive(false);
			for (int i=0; i<TitleObjects.Length;i++)
			{
				if(GameSceneName == TitleObjects[i].name)
				{
					TitleObjects[i].SetActive(true);
					break;
				}
			}
		}
		else
		{
			TitleHeader.SetActive(true);
			for (int i=0; i<TitleObjects.Length;i++)
			{
				if(GameSceneName == TitleObjects[i].name)
				{
					TitleObjects[i].SetActive(true);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Deactivates the first active title object and stops there, so one title is hidden per call,
	/// then resets and hides both the sub-header and the stage header.
	/// </summary>
	private void ResetUI()
	{
		for (int i=0; i<TitleObjects.Length;i++)
		{
			if (TitleObjects[i].activeSelf)
			{
				TitleObjects[i].SetActive(false);
				break;
			}
		}

		SubHeaderController.InitSubUI();
		SubHeader.SetActive(false);  
		StageHeaderController.SetActiveFalseUI();
        StageSelectHeader.SetActive(false); 
	}

	internal void ChangeSubHeaderUI(SubTitle subTitle)
	{
		SubHeaderController.ChangeUI(subTitle);
	}

	/// <summary>
	/// The two header controllers are kept opposite: showing one hides the other.
	/// </summary>
	internal void SetActiveSubHeader(bool isActive)
	{
		SubHeaderController.gameObject.SetActive(isActive);
		StageHeaderController.gameObject.SetActive(!isActive);
	}

    /// <summary>
    /// Indexes 0 to 2 pick the matching achievement text; any other index leaves message null. The
    /// lambda captures the local dialog variable, so it closes the dialog that StartDialog
    /// returned.
    /// </summary>
    public void OnAchievement(int index)
    {
        DialogController dialog = null;
        string message = null;

        switch (index)
        {
            case 0:
                message = TextDatabase.Get("STAGE_ACHIEVE_1");//noconvert
                break;
            case 1:
                message = TextDatabase.Get("STAGE_ACHIEVE_2");//noconvert
                break;
            case 2:
                message = TextDatabase.Get("STAGE_ACHIEVE_3");//noconvert
                break;
        }
        dialog = DialogController.StartDialog("条件確認", message, () =>
        {
            dialog.CloseDialog(null);
            return;
        });
    }

	/// <summary>
	/// メニューボタンの表示制御を行います
	/// </summary>
	/// <param name="isActive"></param>
	internal void SetActiveMenuUI(bool isActive)
	{
		MenuButton.gameObject.SetActive(isActive);

		if(isActive)
		{
			// The badge is checked again on every show; the check is a coroutine with a server
			// call, so the badge can appear some frames after the button.
			StartCoroutine(SetActiveBadgeIcon());
		}
	}

	/// <summary>
	/// バッチアイコンを表示します。
	/// </summary>
	internal IEnumerator SetActiveBadgeIcon()
	{
		// Starts hidden so a badge from an earlier check does not linger; each check below shows
		// it and ends the coroutine at its first hit, which skips all later checks, including the
		// mission fetch.
		BadgeIcon.SetActive(false);


		foreach (UserYoukai uy in Singleton<UserDataManager>.Instance.GetUserYoukaiList())
		{
			if (uy.possession_state == (int)PossessionState.New)
			{
				BadgeIcon.SetActive(true);
				yield break;
			}
		}

		// Waits for a fresh mission fetch; state 2 is the only mission state that shows the badge.
		yield return StartCoroutine(RunGetUserMissions());
		foreach (UserMission mission in UserMissions)
		{
			if (mission.state == 2)
			{
				BadgeIcon.SetActive(true);
				yield break;
			}
		}

		foreach (UserMusicScore userMusicScore in Singleton<UserDataManager>.Instance.GetUserMusicScoreList())
		{
			if (userMusicScore.possession_state == (int)PossessionState.New)
			{
				BadgeIcon.SetActive(true);
				yield break;
			}
		}

		// Counts selected ids in range and compares them with the owned item count; for example 5
		// owned items and 3 selected ids in range means new items exist and the badge is shown.
		int selectedItemCount = 0;
		foreach (int itemId in Singleton<UserDataManager>.Instance.GetUserSelectedItemList())
		{
			if (itemId > ItemIdStartIndex && itemId < ItemIdEndIndex)
			{
				selectedItemCount++;
			}
		}

		bool isContiansNewItem = Singleton<UserDataManager>.Instance.GetUserItemList().Count > selectedItemCount;

		if (isContiansNewItem)
		{
			BadgeIcon.SetActive(true);
			yield break;
		}
		
		foreach (UserMedalAlbumSection uy in Singleton<UserDataManager>.Instance.GetUserMedalAlbumSectionList())
		{
			if (uy.state == (int)GameManager.MedalAlbumSectionState.Notification)
			{
				BadgeIcon.SetActive(true);
				yield break;
			}
		}
		yield break;
	}

	/// <summary>
	/// GetUserMissionサーバ処理を呼び出す
	/// </summary>
	/// <returns>The get user missions.</returns>
	internal IEnumerator RunGetUserMissions()
	{
		// Waits, one frame at a time, until LocalServerManager is idle before sending, then sends
		// with retry on connection errors.
		while (true)
		{
			if (!LocalServerManager.IsProcess)
			{
				break;
			}
			yield return 0;
		}
		MessageMissionGetUserMissions msg = new MessageMissionGetUserMissions(null);
		msg.IsRetryWithConnectionError = true;

		yield return StartCoroutine(msg.Send());

		// A failure reports a fatal error and leaves UserMissions unchanged, so SetActiveBadgeIcon
		// then checks the previous list.
		if(!msg.IsSuccess)
		{
			FatalError.ReportBreak(GameErrorCode.GetUserMissionApiFailed, "ミッション情報取得API失敗");
		}
		else
		{
			var receiveData = msg.ReceiveData as MessageMissionGetUserMissions.MessageReceiveData;
			UserMissions = receiveData.user_missions;
		}
	}
	public SubHeaderStatus GetSubHeader () 
	{
		return SubHeaderController;
	}
}
