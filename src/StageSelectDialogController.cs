/*
 * Builds a modal dialog from a prefab and shows one of three panels: the conditions for unlocking
 * a locked music score, progress toward unlocking a secret stage, or an opened secret stage with a
 * stamp animation. StartDialog instantiates the prefab and starts its open animation; the caller
 * then calls one Init method, which records CurrentType and activates only the matching panel.
 * Update reads CurrentType to send the device back key to that panel's back button. OnCloseDialog
 * plays the close animation, invokes CloseCallback and then destroys the dialog object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class StageSelectDialogController : MonoBehaviour 
{
	/// <summary>
	/// Path inside a Resources folder, loaded by StartDialog.
	/// </summary>
	private static string PrefabPath = "Prefabs/StageSelect/Dialog/StageSelectDialog";

	/// <summary>
	/// Selects which panel is showing; a new instance keeps the default None until an Init method
	/// runs, so Update ignores the back key before then.
	/// </summary>
	private enum Type : int
	{
		None = 0,
		UnlockSecret = 1,
		UnlockMusic = 2,
		OpenScecret = 3
	}

	[SerializeField]
	public DialogBase Dialog;

	[SerializeField] private GameObject MusicUnlockDialog;
	[SerializeField] private GameObject SecretUnlockDialog;
	[SerializeField] private GameObject OpenScecretDialog;

	[SerializeField]
	public Text MusicText;

	[SerializeField]
	public Text GetMusicText;

	[SerializeField]
	public Text SecretStageText;

	[SerializeField]
	private List<GameObject> ClearStampList;

	[SerializeField]
	private List<Text> UnlockConditionTextList;

	[SerializeField]
	private List<Text> OpenConditionTextList;

	[SerializeField]
	public UIButtonClickMotion OmigotoStamp;

	[SerializeField]
	public List<Image> DifficultyImages;

	[SerializeField]
	public Image LiveRhythmImage;

	private Type CurrentType;

	[SerializeField]
	private Button UnlockSecretBackButton;

	[SerializeField]
	private Button UnlockMusicBackButton;

	[SerializeField]
	private Button OpenScecretBackButton;

	/// <summary>
	/// The open coroutine runs on the new instance and the method returns at once, so the caller's
	/// Init call fills in the panel while the open animation plays.
	/// </summary>
	public static StageSelectDialogController StartDialog()
	{
		GameObject prefab = (GameObject)Resources.Load(PrefabPath);
		GameObject go = (GameObject)Instantiate(prefab);
		StageSelectDialogController scriptClass = go.GetComponent<StageSelectDialogController>();
		scriptClass.StartCoroutine(scriptClass.Dialog.Open());
		return scriptClass;
	}

	// 楽曲を解放する画面の初期化
	// musicScoreIdには未解放の楽曲楽譜のIDが入る
	public void InitUnlockMusicDialog(int musicScoreId)
	{
		CurrentType = Type.UnlockMusic;
		MasterData.Music conditionMusicData = null;
		MusicUnlockDialog.SetActive(true);
		SecretUnlockDialog.SetActive(false);
		OpenScecretDialog.SetActive(false);
		// Lookup chain: the score gives the music to name, and the item tied to that score is
		// matched against achievements to find what unlocks it.
		MasterData.MusicScore openMusicScoreData = Database<MasterData.MusicScore>.Get(musicScoreId);

		//最初にUIに貼り付ける楽曲楽譜情報が「解放する楽曲」のデータ
		MasterData.Music openMusicData = Database<MasterData.Music>.Get(openMusicScoreData.MusicId());
		//解放条件で使われる楽曲楽譜選択中のitemID
		MasterData.Item item = ItemDatabase.GetDataFromMusicScoreID(openMusicScoreData.Id());
		//解放条件が解放する楽譜の曲にかかっていないかを探す
		MasterData.MusicAchieve musicAchieveData = MusicAchieveDatabase.GetDataFromItemID(item.Id());
		//解放条件に必要な内容、ランク
		AchieveContent unlockCondition = AchieveContent.None;
		AchieveRank unlockRank = AchieveRank.None;
		//GPSHOPで解放されるのかの判定
		bool isGpShop = false;
		//解放条件になっている楽曲楽譜情報
		MasterData.MusicScore conditionMusicScoreData = null;

		
		// An achievement that references the item supplies the condition; with no achievement, the
		// score is treated as sold in the GP shop, and the condition comes from the shop entry's
		// second item.
		if (musicAchieveData != null)
		{
			conditionMusicScoreData = MusicScoreDatabase.GetDataFromMusicAchieveId(musicAchieveData.Id());
			conditionMusicData = Database<MasterData.Music>.Get(conditionMusicScoreData.MusicId());
			{
				//楽曲アチーブ上で譜面番号数があっているか探す
				if (item.Id() == musicAchieveData.ItemIdS11() || item.Id() == musicAchieveData.ItemIdS12() || item.Id() == musicAchieveData.ItemIdS13() || item.Id() == musicAchieveData.ItemIdS14())
				{
					// Each rank has four item slots (11 to 14), and a match in any slot sets that
					// rank; for example, an item equal to ItemIdA12 gives Score with RankA, shown
					// as "スコアランク" and "A". The C31 to C34 slots mean a clear-count condition at
					// rank C.
					unlockCondition = AchieveContent.Score;
					unlockRank = AchieveRank.RankS;
				}
				else if (item.Id() == musicAchieveData.ItemIdA11() || item.Id() == musicAchieveData.ItemIdA12() || item.Id() == musicAchieveData.ItemIdA13() || item.Id() == musicAchieveData.ItemIdA14())
				{
					unlockCondition = AchieveContent.Score;
					unlockRank = AchieveRank.RankA;
				}
				else if (item.Id() == musicAchieveData.ItemIdB11() || item.Id() == musicAchieveData.ItemIdB12() || item.Id() == musicAchieveData.ItemIdB13() || item.Id() == musicAchieveData.ItemIdB14())
				{
					unlockCondition = AchieveContent.Score;
					unlockRank = AchieveRank.RankB;
				}
				else if (item.Id() == musicAchieveData.ItemIdC11() || item.Id() == musicAchieveData.ItemIdC12() || item.Id() == musicAchieveData.ItemIdC13() || item.Id() == musicAchieveData.ItemIdC14())
				{
					unlockCondition = AchieveContent.Score;
					unlockRank = AchieveRank.RankC;
				}
				else if (item.Id() == musicAchieveData.ItemIdC31() || item.Id() == musicAchieveData.ItemIdC32() || item.Id() == musicAchieveData.ItemIdC33() || item.Id() == musicAchieveData.ItemIdC34())
				{
					unlockCondition = AchieveContent.Clear;
					unlockRank = AchieveRank.RankC;
				}
				else
				{
					// No slot matched: leaves None/None, which the switches below display as score
					// rank C.
					Debug.LogError("musicAchieveID:" + musicAchieveData.Id() + "で譜面が取得できない");
					unlockCondition = AchieveContent.None;
					unlockRank = AchieveRank.None;
				}
			}
		}
		else
		{
			// GP shop path: the shop entry's ItemId2 names another item whose score is shown as
			// the condition music, with no rank or difficulty.
			MasterData.GpShop gpShopData = GpShopDatabase.GetDataFromItemId(item.Id());
			MasterData.Item subItemData = ItemDatabase.GetDataFromID(gpShopData.ItemId2());
			conditionMusicScoreData = Database<MasterData.MusicScore>.Get(subItemData.MusicScoreId());
			conditionMusicData = Database<MasterData.Music>.Get(conditionMusicScoreData.MusicId());
			isGpShop = true;
		}
		
		//楽曲説明文の貼り付け
		MusicText.text = TextDatabase.Get("STAGE_SELECT_UNLOCK_MUSIC_TEXT", openMusicData.Name());

		//解放条件の貼り付け
		//条件文の文字列作成
		string evaluationText = string.Empty;
		// None, and any other value, fall back to the score-rank wording.
		switch (unlockCondition)
		{
			case AchieveContent.Score:
				evaluationText = "スコアランク";
				break;
			case AchieveContent.Combo:
				evaluationText = "コンボ数";
				break;
			case AchieveContent.Clear:
				evaluationText = "クリア回数";
				break;
			default:
				evaluationText = "スコアランク";
				break;
		}

		string rankText = string.Empty;
		switch (unlockRank)
		{
			case AchieveRank.RankS:
				rankText = "S";
				break;
			case AchieveRank.RankA:
				rankText = "A";
				break;
			case AchieveRank.RankB:
				rankText = "B";
				break;
			case AchieveRank.RankC:
				rankText = "C";
				break;
			default:
				rankText = "C";
				break;
		}

		string statement = string.Empty;
		if (!isGpShop)
		{
			statement = TextDatabase.Get("STAGE_SELECT_UNLOCK_MUSIC_GET_CONDITION");
			// The music name, condition wording and rank fill format slots 0, 1 and 2, in that
			// order.
			statement = string.Format(statement, conditionMusicData.Name(), evaluationText, rankText);
			if (conditionMusicScoreData == null)
			{
				Debug.LogError("楽曲アチーブから楽譜の取得失敗");
				return;
			}
			// Difficulty is used directly as a list index, so it must lie between 0 and
			// DifficultyImages.Count - 1. Only the matching image is switched on; the others keep
			// their prefab state.
			int difficulty = conditionMusicScoreData.Difficulty();
			DifficultyImages[difficulty].gameObject.SetActive(true);
		}
		else
		{
			statement = TextDatabase.Get("STAGE_SELECT_UNLOCK_MUSIC_GET_CONDITION_FOR_GPSHOP");
			statement = string.Format(statement, conditionMusicData.Name());
			// For shop unlocks, the rhythm image is hidden and no difficulty image is turned on.
			LiveRhythmImage.gameObject.SetActive(false);
		}
		GetMusicText.text = statement;
	}
	/// <summary>
	/// Shows three secret-stage conditions: unlock the stage's music, a stage named by
	/// SecretParameter1, and an item named by SecretParameter2. Each description is a format string
	/// given that name. Both lists need at least three entries.
	/// </summary>
	public void InitUnlockSecretDialog(MasterData.Stage stageData, UserStage userStage)
	{
		CurrentType = Type.UnlockSecret;
		MusicUnlockDialog.SetActive(false);
		SecretUnlockDialog.SetActive(true);
		OpenScecretDialog.SetActive(false);
		SecretStageText.text = "「"+stageData.Name()+"」は\n以下の条件をすべてクリアすると解放されます。";

		MasterData.MusicScore musicScoreData = Database<MasterData.MusicScore>.Get(stageData.MusicScoreId());
		string musicName = MusicDatabase.GetDataFromID(musicScoreData.MusicId()).Name();
		UnlockConditionTextList[0].text = string.Format("楽曲「{0}」を解放する",  musicName);
		string stageName = StageDatabase.GetDataFromID(stageData.SecretParameter1()).Name();
		UnlockConditionTextList[1].text = string.Format(stageData.SecretDescription1(), stageName);
		string itemName = ItemDatabase.GetDataFromID(stageData.SecretParameter2()).Name();
		UnlockConditionTextList[2].text = string.Format(stageData.SecretDescription2(), itemName);

		// A stamp shows only when its flag is exactly 1; any other value hides it.
		ClearStampList[0].SetActive((userStage.is_secret_unlock_1 == 1));
		ClearStampList[1].SetActive((userStage.is_secret_unlock_2 == 1));
		ClearStampList[2].SetActive((userStage.is_secret_unlock_3 == 1));
	}

	/// <summary>
	/// Uses the same three condition texts as the secret-unlock panel but on the open panel, and
	/// plays the stamp animation instead of showing per-condition stamps.
	/// </summary>
	public void InitOpenSecretDialog(MasterData.Stage stageData)
	{
		CurrentType = Type.OpenScecret;
		MusicUnlockDialog.SetActive(false);
		SecretUnlockDialog.SetActive(false);
		OpenScecretDialog.SetActive(true);

		MasterData.MusicScore musicScoreData = Database<MasterData.MusicScore>.Get(stageData.MusicScoreId());
		string musicName = MusicDatabase.GetDataFromID(musicScoreData.MusicId()).Name();
		OpenConditionTextList[0].text = string.Format("楽曲「{0}」を解放する", musicName);
		string stageName = StageDatabase.GetDataFromID(stageData.SecretParameter1()).Name();
		OpenConditionTextList[1].text = string.Format(stageData.SecretDescription1(), stageName);
		string itemName = ItemDatabase.GetDataFromID(stageData.SecretParameter2()).Name();
		OpenConditionTextList[2].text = string.Format(stageData.SecretDescription2(), itemName);

		StartCoroutine(StampAnimation());
	}

	/// <summary>
	/// Keeps the stamp hidden for one second while its click motion is held in the pressed state
	/// with null event data. It then shows the stamp, releases the press, plays the win sound, and
	/// fades alpha in over 0.4 seconds.
	/// </summary>
	public IEnumerator StampAnimation()
	{
		OmigotoStamp.gameObject.SetActive(false);
		PointerEventData eventData = null;
		OmigotoStamp.OnPointerDown(eventData);

		yield return new WaitForSeconds(1.0f);

		OmigotoStamp.gameObject.SetActive(true);
		float startTime = Time.timeSinceLevelLoad;
		float time = 0.4f;
		OmigotoStamp.OnPointerUp(eventData);
		Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.ResultWin);
		while (true)
		{
			float diff = Time.timeSinceLevelLoad - startTime;
			// Alpha is elapsed/0.4; e.g. 0.2 s gives 0.5. The colour is set before the exit check,
			// so the final frame's alpha can be slightly above 1.
			float rate = diff / time;
			
			OmigotoStamp.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, rate);
			if (diff > time)
			{
				break;
			}
			yield return null;
		}
		yield break;
	}

	public void OnCloseDialog()
	{
		// The callback runs after the close animation finishes and before the object is destroyed,
		// so owners can clear their state while the dialog still exists.
		StartCoroutine(Dialog.Close(() =>
		{
			if (CloseCallback != null)
			{
				CloseCallback();
			}

			Destroy(gameObject);
		}));
	}

	/// <summary>
	/// Two or more touches block the back key.
	/// </summary>
	private bool IsTapBan()
	{
		if (Input.touchCount > 1)
		{
			return true;
		}
		return false;
	}

	public System.Action CloseCallback;
	void Update()
	{
		// The back key counts only while the dialog blocks raycasts, no scene change is running, a
		// single touch is active, scripts are finished and no achievement dialog is up. It
		// emulates a tap on the current panel's back button, so the button's own handler does the
		// closing.
		if (cTouchUtil.IsBackKeyDown() && Dialog.IsBlocksRaycasts() && !Singleton<GameSceneManager>.Instance.IsChangingScene && !IsTapBan() && Singleton<ScriptManager>.Instance.IsFinished() && !Singleton<HeaderManager>.Instance.IsShowAchieveDialog())
		{
			if (CurrentType == Type.UnlockSecret)
			{
				cTouchUtil.EmulateTapButton(UnlockSecretBackButton);
			}
			else if (CurrentType == Type.UnlockMusic)
			{
				cTouchUtil.EmulateTapButton(UnlockMusicBackButton);
			}
			else if (CurrentType == Type.OpenScecret)
			{
				cTouchUtil.EmulateTapButton(OpenScecretBackButton);
			}
		}
	}

}
