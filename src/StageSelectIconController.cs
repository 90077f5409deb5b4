/*
 * Drives one stage icon on the stage-select screen. Init stores the owning PrefabBase, the icon's
 * index and the user stage, then picks an audience youkai for the medal. It maps the user stage
 * state to which panels show and whether the icon accepts taps. SetActivePanels also loads the
 * medal sprite by key. OnClick either forwards the selection to PrefabBase or opens a
 * StageSelectDialogController with secret-unlock or music-unlock content, keeping
 * PrefabBase.IsOpenStageSelectDialog true until that dialog closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StageSelectIconController : MonoBehaviour
{
	private StageSelectPrefabBase PrefabBase;

	[SerializeField]
	public Image Medal;

	[SerializeField]
	private GameObject MedalQuestion;

	[SerializeField]
	private GameObject MedalBaseOff;

	[SerializeField]
	private GameObject SelectFrontPanel;

	[SerializeField]
	private GameObject SelectBackPanel;

	[SerializeField]
	private GameObject ArchivePanel;

	[SerializeField]
	private GameObject ArchiveOn1;

	[SerializeField]
	private GameObject ArchiveOn2;

	[SerializeField]
	private GameObject ArchiveOn3;

	[SerializeField]
	private GameObject StageNumber;

	[SerializeField] private List<GameObject> MedalFrames = new List<GameObject>();

	private int CurrentIndex;
	private UserStage CurrentUserStage;

	/// <summary>
	/// Area id where the medal of index 13 or 23 may be replaced by a fixed audience youkai.
	/// </summary>
	private const int NEW_YOHMA_CITY_ID = 8;

	/// <summary>
	/// Prefix joined with the youkai's FileKeyword to form the medal image key.
	/// </summary>
	private readonly string StageMedalToken = "StageMedal_";
	/// <summary>
	/// SetArchiveScale maps 0 to 1 onto this range for ArchivePanel.
	/// </summary>
	private readonly float ArchiveScaleNormal = 0.9f;
	private readonly float ArchiveScaleMax = 1.18f;

	internal void Init(StageSelectPrefabBase stageSelectPrefabBase, int Index, UserStage userStage)
	{
		PrefabBase = stageSelectPrefabBase;
		CurrentIndex = Index;
		CurrentUserStage = userStage;

		// The first id in the user's audience list wins if present and nonzero; otherwise the
		// stage master's default is used.
		int audienceYoukaiID = 0;
		if (userStage != null && userStage.audience_youkai_ids != null && 0 < userStage.audience_youkai_ids.Length)
		{
			audienceYoukaiID = userStage.audience_youkai_ids[0];
		}
		if( audienceYoukaiID == 0 )
		{
			audienceYoukaiID = StageDatabase.GetDataFromID(userStage.stage_id).AudienceYoukaiId();
		}

		// Arguments are medal, question mark, medal-off base, tappable and stage number. States 0
		// and 1 are tappable with a number. State 2 shows question and off, tappable only for
		// category 3 stages. State 3 is not tappable. State 4 is tappable for category 4 stages.
		// States 5 and 6 are tappable without a number. Any other state leaves the prefab's
		// defaults.
		if (userStage.state == 0)
		{
			SetActivePanels(true, false, false, true, true, audienceYoukaiID);
		}
		else if (userStage.state == 1)
		{
			SetActivePanels(true, false, false, true, true, audienceYoukaiID);
		}
		else if (userStage.state == 2)
		{
			bool isSecretStage = (Database<MasterData.Stage>.Get(userStage.stage_id).Category() == 3);
			if (!isSecretStage)
			{
				SetActivePanels(true, true, true, false, false, audienceYoukaiID);
			}
			else
			{
				SetActivePanels(true, true, true, true, true, audienceYoukaiID);
			}
		}
		else if (userStage.state == 3)
		{
			SetActivePanels(true, true, true, false, false, audienceYoukaiID);
		}
		else if (userStage.state == 4)
		{
			bool isTutorialStage = (Database<MasterData.Stage>.Get(userStage.stage_id).Category() == 4);
			if (isTutorialStage)
			{
				SetActivePanels(true, true, true, true, false, audienceYoukaiID);
			}
			else
			{
				SetActivePanels(true, true, true, false, false, audienceYoukaiID);
			}
		}
		else if (userStage.state == 5)
		{
			SetActivePanels(true, true, true, true, false, audienceYoukaiID);
		}
		else if (userStage.state == 6)
		{
			SetActivePanels(true, true, true, true, false, audienceYoukaiID);
		}

		// Any nonzero flag lights its achievement mark.
		ArchiveOn1.SetActive(userStage.is_achieved_1 != 0);
		ArchiveOn2.SetActive(userStage.is_achieved_2 != 0);
		ArchiveOn3.SetActive(userStage.is_achieved_3 != 0);

		if (StageNumber != null)
		{
			StageNumber.GetComponent<StageSelectAchieveController>().InitStageSelect(CurrentUserStage);
		}
	}

	private void SetActivePanels(bool isMedal, bool isMedalQuestion, bool isMedalOff, bool isButton, bool isStageNumber, int audienceYoukaiID = 0)
	{
		// アイコンのON/OFF関係
		Button button = GetComponent<Button>();
		// The button, click motion and click sound are switched together, so a disabled icon
		// neither responds, animates nor plays a sound.
		if (button != null)
		{
			button.enabled = isButton;
		}
		UIButtonClickMotion motion = GetComponent<UIButtonClickMotion>();
		if (motion != null)
		{
			motion.enabled = isButton;
		}
		UIButtonClickSound sound = GetComponent<UIButtonClickSound>();
		if (sound != null)
		{
			sound.enabled = isButton;
		}

		Medal.gameObject.SetActive(isMedal);

		// メダルアイコンを差し替える処理
		if (0 < audienceYoukaiID)
		{
			MasterData.AudienceYoukai data = Database<MasterData.AudienceYoukai>.Get(audienceYoukaiID);
			MasterData.Stage stageData = Database<MasterData.Stage>.Get(CurrentUserStage.stage_id);
			if(stageData.AreaId() == NEW_YOHMA_CITY_ID)
			{
				// Index 13 with last-boss state 1 uses audience youkai 104; index 23 with hard
				// last-boss state 1 uses 113.
				if( ( Singleton<UserDataManager>.Instance.GetCurrentLastBossState() == 1 && CurrentIndex == 13 ))
				{
					data = Database<MasterData.AudienceYoukai>.Get(104);
				}
				else if( (Singleton<UserDataManager>.Instance.GetCurrentHardLastBossState() == 1 && CurrentIndex == 23))
				{
					data = Database<MasterData.AudienceYoukai>.Get(113);
				}
			}
			if (data != null)
			{
				// The medal stays hidden until the load callback delivers the sprite, then takes
				// the isMedal visibility.
				Medal.gameObject.SetActive(false);
				Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.StageMedal, StageMedalToken + data.FileKeyword(), delegate(Sprite sprite)
				{
					Medal.gameObject.SetActive(isMedal);
					Medal.sprite = sprite;
				});
				if (0 < MedalFrames.Count) {
					// Only frame kind - 1 is shown; with kind fixed at 1 and three frames, index 0
					// is on and 1 and 2 are off.
					int _kind = 1;
					for (int i = 0; i < MedalFrames.Count; i++) {
						bool isActive = (i == (_kind - 1));
						if (MedalFrames[i] != null) {
							MedalFrames[i].SetActive(isActive);
						}
					}
				}
			}
		}

		MedalQuestion.SetActive(isMedalQuestion);

		if (MedalBaseOff != null)
		{
			MedalBaseOff.SetActive(isMedalOff);
		}
		if (StageNumber != null)
		{
			StageNumber.SetActive(isStageNumber);
		}
	}

	/// <summary>
	/// No youkai id is passed, so the medal sprite and frames are left unchanged.
	/// </summary>
	public void SetActiveMedal(bool isMedalQuestion = false, bool isMedalOff = false, bool isStageNumber = true)
	{
		SetActivePanels(true, isMedalQuestion, isMedalOff, true, isStageNumber);
	}
	public void SetActiveSelect(bool isActive)
	{
		if (isActive == true)
		{
			// A selected icon's achievement panel jumps to full size, 1.18.
			SetArchiveScale(1.0f);
		}
		SelectFrontPanel.SetActive(isActive);
		SelectBackPanel.SetActive(isActive);

	}

	public void SetArchiveScale(float value)
	{
		// Linear interpolation clamped to the range: 0.5 gives 0.28 × 0.5 + 0.9 = 1.04; negative
		// values give 0.9; values above 1 give 1.18.
		float tmpScale = (ArchiveScaleMax - ArchiveScaleNormal) * value + ArchiveScaleNormal;
		if (tmpScale < ArchiveScaleNormal)
		{
			tmpScale = ArchiveScaleNormal;
		}
		else if (tmpScale > ArchiveScaleMax)
		{
			tmpScale = ArchiveScaleMax;
		}
		Vector3 scale = new Vector3(tmpScale, tmpScale, tmpScale);
		ArchivePanel.transform.localScale = scale;
	}

	internal UserStage GetUserStage()
	{
		return CurrentUserStage;
	}

	// イベント処理
	public void OnClick()
	{
		// すでにタップ受付不可の場合は処理しない
		if (PrefabBase.IsTapBan() == true)
		{
			return;
		}

		MasterData.Stage currentStageData = StageDatabase.GetDataFromID(CurrentUserStage.stage_id);
		// The current user stage is fetched fresh from UserDataManager; the cached copy is still
		// used for the index and stage id sent to PrefabBase.
		UserStage currentUserStage = Singleton<UserDataManager>.Instance.GetUserStageData(currentStageData.Id());

		bool isMusicUnlocked = false;
		// State 2 skips the ownership check, so such a stage always opens a dialog. Otherwise,
		// owning the stage's score forwards the tap to PrefabBase and opens no dialog.
		if (currentUserStage.state != 2)
		{
			foreach (UserMusicScore userMusicScore in Singleton<UserDataManager>.Instance.GetUserMusicScoreList())
			{
				if (userMusicScore.music_score_id == currentStageData.MusicScoreId())
				{
					PrefabBase.OnClick(CurrentIndex, CurrentUserStage.stage_id, false);
					isMusicUnlocked = true;
					break;
				}
			}
		}

		// A PrerequireUnlockId of 1 shows the secret-stage conditions; any other stage whose music
		// isn't owned shows the music unlock conditions for its score.
		if (currentStageData.PrerequireUnlockId() == 1 && !isMusicUnlocked)
		{
			StageSelectDialogController dialog = StageSelectDialogController.StartDialog();
			// The flag is raised while the dialog is open and cleared by the close callback once
			// the close animation ends.
			PrefabBase.IsOpenStageSelectDialog = true;
			dialog.CloseCallback = delegate ()
			{
				PrefabBase.IsOpenStageSelectDialog = false;
			};
			dialog.InitUnlockSecretDialog(currentStageData, currentUserStage);
		}
		else if(!isMusicUnlocked)
		{
			StageSelectDialogController dialog = StageSelectDialogController.StartDialog();
			PrefabBase.IsOpenStageSelectDialog = true;
			dialog.CloseCallback = delegate ()
			{
				PrefabBase.IsOpenStageSelectDialog = false;
			};
			dialog.InitUnlockMusicDialog(currentStageData.MusicScoreId());
		}
	}
}
