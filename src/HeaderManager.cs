/*
 * Shows or hides the header canvas according to the active scene, and passes header, sub-header,
 * menu and mask requests on to the serialized HeaderStatus, MenuButtonController, canvas and mask
 * object. Awake registers the component with GameManager and runs ChangeHeader once; ChangeHeader
 * can be called again after a scene change. Its methods use the serialized fields without null
 * checks, so they must be assigned in the Inspector.
 */
using UnityEngine;
using System.Collections.Generic;

internal class HeaderManager : Singleton<HeaderManager>
{
    [SerializeField] private HeaderStatus HeaderControlelr = null;
	[SerializeField] private MenuButtonController MenuControlelr = null;
	[SerializeField] private Canvas HeaderCanvas = null;
	[SerializeField] private GameObject MaskBgObj = null;

	private void Awake()
    {
        GameManager sGameManager = Singleton<GameManager>.Instance;
        sGameManager.SetThisTransform(this);

		// Runs after SetThisTransform so the header state matches the scene that is active when
		// this object wakes.
		ChangeHeader();
    }

	/// <summary>
	/// シーン見てヘッダーの切り替え
	/// </summary>
	internal void ChangeHeader()
	{
		GameSceneName sceneName = Singleton<GameSceneManager>.Instance.GetActiveScene();

		// 非表示になるシーン一覧
		HashSet<GameSceneName> skipSceneList = new HashSet<GameSceneName>();
		skipSceneList.Add(GameSceneName.Title);
		skipSceneList.Add(GameSceneName.LiveRhythm);
		skipSceneList.Add(GameSceneName.LiveBattle);
		skipSceneList.Add(GameSceneName.ModelViewerApk);
		skipSceneList.Add(GameSceneName.MusicImpactViewer);
		skipSceneList.Add(GameSceneName.Timing);
		skipSceneList.Add(GameSceneName.StageSelect);
		skipSceneList.Add(GameSceneName.LastBoss);

		// True means the header will be hidden; it stays false for any scene not in skipSceneList.
		bool IsActive = false;

		// チェンジ
		foreach(GameSceneName GameScene in skipSceneList)
		{
			// スキップ
			if(GameScene == sceneName)
			{
				// ステージ選択画面だけは実績でもう一度ヘッダーを消すように
				if( GameScene == GameSceneName.StageSelect )
				{
					HeaderControlelr.ChangeSceneUI();
					// StageSelect toggles instead of always hiding. An active canvas gives true
					// and is hidden, and an inactive one gives false and is shown, so calling
					// ChangeHeader twice in that scene flips the header back.
					IsActive = !HeaderCanvas.gameObject.activeSelf;
				}
				else
				{ 
					IsActive = true;
				}
				break;
			}
		}

		if (IsActive)
		{
			SetIsActiveHeader(false);
        }
		else
		{
			SetIsActiveHeader(true);

			// ヘッダーのカメラが設定されていない場合、
			// メインカメラを設定する
			if( HeaderCanvas.worldCamera == null )
			{
				// Only fills an unset camera; a camera already assigned, for example through
				// SetCanvasCamera, is kept.
				HeaderCanvas.worldCamera = Camera.main;
			}

			HeaderControlelr.ChangeSceneUI();
        }

		HeaderControlelr.SetActiveMenuUI(sceneName == GameSceneName.Home);

		SceneDeliveryData sceneData = Singleton<GameSceneManager>.Instance.DeliveryData;
		// The menu opens only on Home, with delivery data present, IsOpenMenu set and the MelmeZo
		// status code not above the user's current reward status.
		if( 
			sceneData != null && 
			sceneName == GameSceneName.Home &&
		    MelmeZo.GetMelmeZoStatusCode() <= Singleton<UserDataManager>.Instance.GetCurrentL5RewardStatus()
        )
		{
			if(sceneData.IsOpenMenu && MelmeZo.GetMelmeZoStatusCode() <= Singleton<UserDataManager>.Instance.GetCurrentL5RewardStatus())
			{
				MenuControlelr.Init(true);
			}
		}
	}

	/// <summary>
	/// スライドのキャンバスの表示設定
	/// </summary>
	internal void SetIsActiveHeader(bool isActive)
	{
		HeaderCanvas.gameObject.SetActive(isActive);
	}

	/// <summary>
	/// ステージ選択表示用UIに変更
	/// </summary>
	/// <param name="subTitle"></param>
	internal void ChangeStageUI(HeaderStatus.SubTitle subTitle)
	{
		HeaderControlelr.ChangeSubHeaderUI(subTitle);
	}

	internal void ChangeActiveSubHeader(bool isActive)
	{
		HeaderControlelr.SetActiveSubHeader(isActive);
    }

    internal bool IsShowAchieveDialog()
	{
		return HeaderControlelr.GetSubHeader().GetStageSelectAchieve().IsShowDialog();
	}

	internal void SetCanvasCamera(Camera camera = null)
	{
		if(camera == null)
		{
			HeaderCanvas.worldCamera = Camera.main;
		}
		else
		{
			HeaderCanvas.worldCamera = camera;
		}

	}
	internal void UpdateGeraPoint()
	{
		HeaderControlelr.UpdateGeraPoint();
	}
	internal void SetMenuButtonActive(bool isActive)
	{
		MenuControlelr.SetButtonActive(isActive);
	}
	internal void ResetMenu()
	{
		MenuControlelr.DelectMenu();
	}

	internal void SetMask(bool active)
	{
		MaskBgObj.SetActive(active);
	}

	internal bool IsAliveMenu()
	{
		return MenuControlelr.IsAliveMenu();
	}
}
