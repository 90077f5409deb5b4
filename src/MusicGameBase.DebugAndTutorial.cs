/*
 * Shifts HUD elements inward and rescales the note root when IsiPhoneX is set, with different
 * element sets for rhythm and attack modes. Touch positions are collected from Input, scaled by
 * MuleWidth/MuleHeight, converted to a centre-origin UI space, and then compared with image
 * positions for hit tests. Angle helpers turn two points into a heading and wrap angles. Button
 * handlers drive debug tools such as the FPS and memory window, duplicated verify models, SE
 * bursts, forced results and camera nudging. Tutorials follow CoLoadTutorial, then IsLoadTutorial,
 * then CoStartTutorial, while the static CurrentTutorialLiveBattleID decides which panel
 * directions are hidden and where panels are forced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Live;

// リズム＆アタック ゲームベース
public abstract partial class MusicGameBase : UseSceneBase
{
	// iPhoneX対応表示設定（リズムアタック共通）※LiveRhythmBaseから呼び出される
	private void SetiPhoneXSetting()
	{
		// iPhoneXでないなら何もしない
		if (!IsiPhoneX)
		{
			return;
		}

		/// 共通項目

		// 黒塗り画像（余白消し）
		MaskiPhoneX.SetActive(true);

		// やめるボタン
		AddPositionGo(ExitButton, new Vector3(-70.0f, 0.0f, 0.0f));

		// ポーズボタン
		AddPositionGo(PauseButton.gameObject, new Vector3(-100.0f, 0.0f, 0.0f));

		// リズムゲーム
		if (!IsLiveAttackMode())
		{
			// スコアプレート
			AddPositionGo(GoScore, new Vector3(100.0f, 0.0f, 0.0f));

			// ライフゲージ、クリアゲージ
			AddPositionGo(HitPointGaugeRoot, new Vector3(100.0f, 0.0f, 0.0f));
			AddPositionGo(ClearGaugeRoot, new Vector3(100.0f, 0.0f, 0.0f));

			// オーラ
			AddPositionGo(MedalEffectInfoController.gameObject, new Vector3(100.0f, 0.0f, 0.0f));

			// スキルゲージ（スキル）
			AddPositionGo(SkillRoot, new Vector3(-90.0f, 0.0f, 0.0f));

			// プレビュー時はプレビュー用UIも
			if (IsPreviewMode)
			{
				// Left preview UIs move right and right preview UIs move left, so both sides are
				// pulled toward the centre by 100 units.
				for (int i = 0; i < PreviewLeftUIs.Length; ++i)
				{
					AddPositionGo(PreviewLeftUIs[i], new Vector3(100.0f, 0.0f, 0.0f));	// 左側ボタン
				}
				for (int i = 0; i < PreviewRightUIs.Length; ++i)
				{
					AddPositionGo(PreviewRightUIs[i], new Vector3(-100.0f, 0.0f, 0.0f));	// 右側ボタン
				}
			}

			// 小節線、ロングノーツ、単ノーツ、ロング矢印、単矢印、フリック矢印、成功・失敗エフェクト、狙いめ矢印
			// Canvas配下（※Scaleは固定値のことがあるので％１ではなくいったんCanvasのScaleと紐づける）
			Vector3 scale = NoteUIRootObj.transform.localScale;
			// The existing scale is multiplied rather than replaced, so a root at (1,1,1) with
			// LiveiPhoneScale 0.9 becomes (0.9,0.9,0.9), and each further call compounds it.
			scale *= LiveiPhoneScale;
			NoteUIRootObj.transform.localScale = scale;
		}
		else	// リズムアタック
		{
			/// リズムアタックモードのみ

			// 観客ゲージ、特技ゲージ
			AddPositionGo(AttackModeGauges, new Vector3(100.0f, 0.0f, 0.0f));

			// コンボ数表示（リズムゲームと兼用のもの）
			AddPositionGo(ComboControllerAttackMode.gameObject, new Vector3(100.0f, 0.0f, 0.0f));

			// 加算スコア表示
			AddPositionGo(ComboScorePlus.gameObject, new Vector3(100.0f, 0.0f, 0.0f));

			// 好感度
			AddPositionGo(AudienceGaugeController.gameObject, new Vector3(-100.0f, 0.0f, 0.0f));
			// Called only after the gauge has been shifted, so it starts from the moved position.
			AudienceGaugeController.SetWindowPos();

			// ファンクラブ会員数
			AddPositionGo(FavoriteBalloonRoot, new Vector3(-70.0f, 0.0f, 0.0f));

			// しずめの歌
			AddPositionGo(AudienceYoukaiMessageController.gameObject, new Vector3(0.0f, 90.0f, 0.0f));

			// ボーナス表示ゲージ
			Vector3 ngs;
			// Only x is forced to 0.55 and y copies it; z keeps whatever it was before.
			ngs = SkipButtonBaseRoot.transform.localScale;
			ngs.x = 0.55f;
			ngs.y = ngs.x;
			SkipButtonBaseRoot.transform.localScale = ngs;
		}
	}

	// 渡されたゲームオブジェクトに、渡されたベクトル値で加算した位置をセットする
	protected void AddPositionGo(GameObject go, Vector3 addPos)
	{
		// The offset is added to localPosition, not assigned, so each call is cumulative: applying
		// (100,0,0) twice moves the object 200 units.
		Vector3 pos = go.transform.localPosition;
		pos += addPos;
		go.transform.localPosition = pos;
	}

	// [Mule対応・共通] タッチした座標リストを現在のMuleサイズに合わせて返す
	// 引数「isBegan」...そのフレームでタッチが始まったのみ対象ならtrue
	protected List<Vector3> GetTouchScreenPosBaseList(bool isBegan)
	{
		// A new list is built on every call, so callers can keep or change it freely; Clear on it
		// has no effect.
		List<Vector3> vecList = new List<Vector3>();
		vecList.Clear();

		// タッチしている所のリストを型変換して作る
		if (Input.touchCount > 0)
		{
			// With isBegan false every current touch is collected; with true only touches whose
			// phase is Began in this frame.
			foreach (Touch t in Input.touches)
			{
				// 始まっていない必要がある・そのフレームでタッチが始まったか
				if (!isBegan || (t.phase == TouchPhase.Began))
				{
					vecList.Add(new Vector3(t.position.x, t.position.y, 0));
				}
			}
		}
		// Muleサイズに合わせて返す
		for (int i = 0; i < vecList.Count; ++i)
		{
			Vector3 vec = vecList[i];
			// Pixel positions are scaled into Mule size; for example, a touch at (400,300) with
			// factors 0.5 and 0.5 becomes (200,150). With no touches the list stays empty.
			vec.x *= MuleWidth;
			vec.y *= MuleHeight;
			vecList[i] = vec;
		}
		return vecList;
	}

	// [Mule対応] 渡されたイメージに一番近いタッチ座標を返す（正確には最初に指定された配置に近い指を判断するのでドラッグしていた場合はごまかし判定になる）
	protected Vector3 GetTouchPosNearImage(Image image)
	{
		// All current touches are considered, not only new ones.
		List<Vector3> vecList = GetTouchScreenPosBaseList(false);

		Vector3 imageBasePos = image.gameObject.transform.localPosition;
		Vector3 getVec = Vector3.zero;
		// SureFirstDistanceNear is the starting limit, so farther touches are ignored. If none is
		// within it, Vector3.zero is returned, the same value a touch converted exactly onto the
		// base origin would give.
		float refrDistance = SureFirstDistanceNear;
		foreach (Vector3 vec in vecList)
		{
			// Each touch is converted into the same centre-origin space before it is compared with
			// the image's localPosition.
			Vector3 baseVec = ConvScreenPosBase(vec);
			float distance = Vector3.Distance(imageBasePos, baseVec);
			// Because of <=, the later touch wins a tie in distance.
			if (distance <= refrDistance)
			{
				getVec = baseVec;
				refrDistance = distance;
			}
		}
		return getVec;
	}

	// タッチしている座標リストの中に、渡されたイメージに近い座標が入っていればtrueを返す
	private bool IsTouchOnImage(Image image, float distance)
	{
		bool isRet = false;
		List<Vector3> vecList = GetTouchScreenPosBaseList(false);
		if (vecList.Count > 0)
		{
			Vector3 imageBasePos = image.gameObject.transform.localPosition;
			foreach (Vector3 vec in vecList)
			{
				Vector3 baseVec = ConvScreenPosBase(vec);
				float refrDistance = Vector3.Distance(imageBasePos, baseVec);
				// The check is inclusive and stops at the first touch within range; with no
				// touches the result is false.
				if (refrDistance <= distance)
				{
					isRet = true;
					break;
				}
			}
		}
		return isRet;
	}

	// 渡されたスクリーン座標を基準となる座標に変換して返す
	private Vector3 ConvScreenPosBase(Vector3 pos)
	{
		Vector3 retPos = Vector3.zero;
		// Subtracting the half sizes moves the origin to the screen centre. Scaling then maps half
		// a base screen onto UiWidthBase; for example, with ScreenWidthBaseHalf 480 and
		// UiWidthBase 640, x 720 becomes (720-480)*640/480 = 320.
		retPos.x = pos.x - ScreenWidthBaseHalf;
		retPos.y = pos.y - ScreenHeightBaseHalf;

		retPos.x *= UiWidthBase / ScreenWidthBaseHalf;
		retPos.y *= UiHeightBase / ScreenHeightBaseHalf * ScreenPosYAdjust;		// 調整値を掛けておかないとバー上半分くらいしかタッチしていることにならない
		return retPos;
	}

	// 渡されたベクトル座標から見た対象のベクトル座標の向いている方向を返す
	protected float GetAim(Vector3 p1, Vector3 p2)
	{
		float x = p2.x - p1.x;
		float y = p2.y - p1.y;
		// Atan2 gives the direction from p1 to p2, counter-clockwise from +x, in the range -180 to
		// 180 after conversion. For example, (0,0) to (0,1) gives 90, (0,0) to (-1,0) gives 180,
		// and equal points give 0.
		float rad = Mathf.Atan2(y, x);
		return rad * Mathf.Rad2Deg;
	}

	// 渡された角度を0～360の間に修正する
	protected float GetDegree360(float degree)
	{
		// Negative angles are raised by whole turns until non-negative, then % folds large ones:
		// -30 gives 330, 725 gives 5, 360 gives 0.
		while (degree < 0)
		{
			degree += 360;
		}
		return degree % 360;
	}

	// 渡された現在角度",対象角度"を比べて、近い角度になるように１つめを360を足し引きした角度に変更する
	protected static void SetNearAngle(ref float degreeSelf, float degreeTarget)
	{
		// Each pass moves degreeSelf by one full turn until it lies within 180 of the target,
		// bounds included. For example, self 350 with target 10 becomes -10 after one pass; self
		// exactly target+180 is left as is.
		while (true)
		{
			bool isChange = false;
			if (degreeSelf > degreeTarget + 180.0f)
			{
				degreeSelf = degreeSelf - 360.0f;
				isChange = true;
			}
			else if (degreeSelf < degreeTarget - 180.0f)
			{
				degreeSelf = degreeSelf + 360.0f;
				isChange = true;
			}
			if (!isChange)
			{
				break;
			}
		}
	}

	/* デバッグメニュー */
	// デバッグウィンドウ
	private void RestartDebugWindow()
	{
		// デバッグ用ウィンドウの表示設定
		DebugWindowBase.SetActive(GameManager.Instance.IngameDebugWindow);

		// 各ボタンの表示設定
		SetActiveDebugForceWinButton();
		SetActiveDebugForceLoseButton();
	}

	// デバッグウィンドウの更新処理
	private void UpdateDebugWindow()
	{
		// デバッグ用ウィンドウが表示されているならば
		if (DebugWindowBase.activeSelf)
		{
			// FrameCount counts frames since PrevTime. Once at least half a second has passed, fps
			// = frames / elapsed; for example, 31 frames over 0.51 s gives about 60.78.
			FrameCount++;
			float passTime = Time.realtimeSinceStartup - PrevTime;
			if (passTime >= 0.5f)
			{
				float fps = FrameCount / passTime;
				DebugWindowTexts[0].text = fps.ToString("0.00") + " / " + Application.targetFrameRate + " FPS";
				Color color = Color.blue;
				// The text turns red only when the measured rate exceeds targetFrameRate by more
				// than 0.2; otherwise it is blue.
				if (fps > Application.targetFrameRate + 0.2f)
				{
					color = Color.red;
				}
				DebugWindowTexts[0].color = color;
				// Both counters are reset together to start a new measuring window.
				FrameCount = 0;
				PrevTime = Time.realtimeSinceStartup;
			}
			// メモリ
			DebugWindowTexts[1].text = DebugMenuManager.GetUsedMemorySize();
			// ユーザーID
			DebugWindowTexts[2].text = "UserID=" + UserDataManager.Instance.GetUserID().ToString();
		}
	}

	// モデル描画専用
	public void ButtonVerifyModeAction()
	{
		// 表示の切り替え
		if (VerifyTexts[0] != null)
		{
			// Only the first text's state decides the new state, and all texts plus VerifyDispBase
			// follow it, so they end up in step even if they differed. Only the first element is
			// null-checked.
			bool isActive = VerifyTexts[0].IsActive() ? false : true;
			foreach (Text text in VerifyTexts)
			{
				text.gameObject.SetActive(isActive);
			}
			VerifyDispBase.SetActive(isActive);
		}
	}

	public void ButtonAddModelAction()
	{
		// 複製するベースとなるモデルがないならサーチする
		if (VerifyModelBases == null)
		{
			// The name lookup runs only while no base is cached; RestartVerifyModel clears the
			// cache, so the next add searches again.
			VerifyModelBases = GameObject.Find("y152000_N01_01c");
		}

		if (VerifyModelBases != null)
		{
			Vector3 pos;
			pos = new Vector3();
			// Copies fill a grid of ten per row: copy number 23 gets column 3 and row 2, so x =
			// VerifyModelAddPosTable.x + 3*VerifyModelAdjustPosMule.x, and y and z each advance by
			// 2 row steps.
			int num = VerifyModelList.Count;
			pos.x = VerifyModelAddPosTable.x + ((num % 10) * VerifyModelAdjustPosMule.x);
			pos.y = VerifyModelAddPosTable.y + ((num / 10) * VerifyModelAdjustPosMule.y);
			pos.z = VerifyModelAddPosTable.z + ((num / 10) * VerifyModelAdjustPosMule.z);

			// Instantiate without a parent creates a root object, so the localPosition set below
			// is also its world position.
			GameObject copyObj = GameObject.Instantiate(VerifyModelBases);
			if (copyObj != null)
			{
				copyObj.transform.localPosition = pos;
				VerifyModelList.Add(copyObj);
			}
		}
	}

	public void ButtonSubModelAction()
	{
		if (VerifyModelList.Count > 0)
		{
			// 削除
			GameObject obj = VerifyModelList[(VerifyModelList.Count - 1)];
			UnityEngine.Object.Destroy(obj);
			VerifyModelList.RemoveAt((VerifyModelList.Count - 1));
		}
	}

	private void RestartVerifyModel()
	{
		VerifyModelBases = null;
		// Copies that are already destroyed compare equal to null in Unity and are skipped; the
		// list and cached base are then cleared so the next add starts fresh.
		foreach (GameObject t in VerifyModelList)
		{
			if (t != null)
			{
				// モデルinstance分もすべて削除
				UnityEngine.Object.Destroy(t);
			}
		}
		VerifyModelList.Clear();
	}

	private void UpdateVerifyModel()
	{
		// FPSとメモリ
		if (VerifyTexts[0].IsActive())
		{
			// Refreshed only while the first verify text is active, that is after
			// ButtonVerifyModeAction has turned it on.
			VerifyTexts[0].text = DebugMenuManager.GetFPS();
			VerifyTexts[1].text = DebugMenuManager.GetUsedMemorySize();
		}
	}

	// SE検証用
	public void ButtonReqSeAction()
	{
		if (SoundManager.Instance.IsSeEnable())
		{
			string[] seTable = {
				"external_inGame_SE_MEM_01",
				"external_inGame_SE_MEM_02",
				"external_inGame_SE_MEM_03",
				"external_inGame_SE_MEM_04",
			};
			// ModelIdKabukiroid is used as the count. Every request is issued in the same frame,
			// cycling the four cue names with i % 4 (i = 5 plays the second). The coroutine below
			// then plays the same count again.
			for (int i = 0; i < ModelIdKabukiroid; i++)
			{
				PlayTapSe(seTable[(i % seTable.Length)]);
			}
			StartCoroutine(VerifyRequestSe());
		}
	}
	private IEnumerator VerifyRequestSe()
	{
		string[] seTable = {
			"external_inGame_SE_MEM_01",
			"external_inGame_SE_MEM_02",
			"external_inGame_SE_MEM_03",
			"external_inGame_SE_MEM_04",
		};
		for (int i = 0; i < ModelIdKabukiroid; i++)
		{
			PlayTapSe(seTable[(i % seTable.Length)]);
			// Yielding null spreads these requests over frames, one per frame, unlike the burst
			// above.
			yield return null;
		}
	}

	// FirstAngleと角度や距離の表示設定
	private void UpdateDebugDisp(float firstAngle, float angle, float dis, float total, float move)
	{
		// 未使用
	}

	// DebugActionの読み込み
	public void ButtonTestAction(int arg)
	{
		// Fixed score and combo values are written for a display check; arg is ignored.
		ScorePoint = 123456;
		SetComboCount(789);
	}
	public void ButtonTestRestartAction(int arg)
	{
	}

	// SEBgmの現在再生終了状況をテキストに出力する
	protected void UpdateDebugDispBgmTime()
	{
		// 未使用
	}

	// DebugMenuBgmTimeの表示設定
	private void SetActiveTextBgm()
	{
		// 親を通す必要がある
		DebugTextBgm.transform.parent.gameObject.SetActive(GameManager.Instance.IsDebugModeHome);

		// 表示がonならば、特効時間よりも下に表示するようにする
		if (DebugTextBgm.transform.parent.gameObject.activeSelf && IsLiveAttackMode())
		{
			// In attack mode the shown panel moves down 250 local units; each further call moves
			// it another 250.
			Vector3 pos = DebugTextBgm.transform.parent.gameObject.transform.localPosition;
			pos.y += -250.0f;
			DebugTextBgm.transform.parent.gameObject.transform.localPosition = pos;
		}
	}

	private void SetActiveDebugForceResultButton()
	{
		// 未使用
	}
	private void SetActiveDebugForceWinButton()
	{
		// 未使用
	}
	private void SetActiveDebugForceLoseButton()
	{
		// 未使用
	}

	// デバッグ：各ボタン
	public void ButtonBgmTimeAction(int arg)
	{
		// 曲再生前やFadeOut,再生初めには処理を行わない
		if (DebugText == null || !DebugText.IsActive()) return;
		// Each press appends a comma and the current BGM time, so repeated presses build a
		// comma-separated list such as ",1234,2345".
		if (IsBgmEnable())
		{
			string textStr = "," + GetBgmTime();
			DebugText.text += textStr;
			PlaySe(SoundDefine.TapSeExceptButton);
		}
	}

	public void DebugButtonBgmTimeSetAction(int arg)
	{
		if (IsStartBgm())
		{
			// The sound manager and the restarted cue get the same setTime, so both start from the
			// same point; the int cast keeps that value unchanged.
			long setTime = 58000;
			SoundManager.Instance.SetBgmTime(setTime);
			StartBgm(MusicDatabase.GetBgmCueNameFromID(CurrentBgmNumber), (int)setTime);
		}
	}


	public void DebugButtonEndBgmAction()
	{
		// BGMが流れていればすぐに終わらせる
		if (IsStartBgm())
		{
			StopBgm();
			// This runs only once BGM has started; an early press only logs and leaves the game
			// state untouched.
			SoundManager.Instance.SetBgmTime(1000000L);
			IsModeChangeSoon = true;
			SetGameClearForce(0);
		}
		else
		{
			Debug.Log("Please Wait BgmStart");
		}
	}
	public void DebugChangeSelectCharaNumber()
	{
		// Cycles 0,1,2,3,4 and back to 0, so DebugSelectCharaNames needs at least five entries.
		DebugMoveCharaNumber = DebugMoveCharaNumber >= 4 ? 0 : DebugMoveCharaNumber + 1;
		DebugMoveCharaNameText.text = DebugSelectCharaNames[DebugMoveCharaNumber];
	}


	public void DebugSetActiveArrowButton()
	{
		if (IsLiveAttackMode())
		{
			// Each button is flipped on its own, so buttons that start in different states stay
			// opposite.
			DebugMoveButton.SetActive(!DebugMoveButton.activeSelf);
			DebugChangeCharaButton.SetActive(!DebugChangeCharaButton.activeSelf);
		}
	}

	public void DebugButtonSuccess()
	{
		// SwapDirection.Max is passed as the direction for statuses that are not swaps.
		AttackModeControllerList[DebugMoveCharaNumber].SetStatus(AttackModeDefine.CharacterStatus.ForwardAttack, AttackModeDefine.SwapDirection.Max);
	}

	public void DebugButtonFailed()
	{
		AttackModeControllerList[DebugMoveCharaNumber].SetStatus(AttackModeDefine.CharacterStatus.Back, AttackModeDefine.SwapDirection.Max);
	}

	public void DebugButtonSwap(int direction)
	{
		// The int is cast to the enum without a range check and passed on as it is.
		CheckPanelMove(DebugMoveCharaNumber, AttackModeDefine.CharacterStatus.SwapAttack, (AttackModeDefine.SwapDirection)direction);
	}

	public void DebugGoAppealZone()
	{
		// Only the first character found in the appeal zone is sent back. If that is the selected
		// character, it receives Back and then InAppealZone.
		for (int i = 0; i < AttackModeControllerList.Length; i++)
		{
			if (GetIsAppealZone(i))
			{
				AttackModeControllerList[i].SetStatus(AttackModeDefine.CharacterStatus.Back, AttackModeDefine.SwapDirection.Max);
				break;
			}
		}
		AttackModeControllerList[DebugMoveCharaNumber].SetStatus(AttackModeDefine.CharacterStatus.InAppealZone, AttackModeDefine.SwapDirection.Max);
	}

	public void DebugChangeAnim()
	{
		// IsChangeAnim is static and read through GetDebugIsChangeAnim, so the toggle is shared
		// across instances; the label reads ジャンプ when false and 歩行 when true.
		IsChangeAnim = !IsChangeAnim;
		if (!IsChangeAnim)
		{
			DebugChangeAnimButtonText.text = "ジャンプ";
		}
		else
		{
			DebugChangeAnimButtonText.text = "歩行";
		}
	}

	public static bool GetDebugIsChangeAnim() { return IsChangeAnim; }

	public void DebugSetCameraButton()
	{
		if (IsLiveAttackMode())
		{
			// The panel is toggled, but the value texts are refreshed on every press whether it
			// ends up shown or hidden.
			DebugCameraObj.SetActive(!DebugCameraObj.activeSelf);
			if (DebugCurrentCameraStatus == DebugCameraStatus.Pos)
			{
				// Math.Floor on value*100 truncates toward negative infinity at two decimals:
				// 1.238 shows 1.23, and -1.231 shows -1.24.
				DebugCameraValueTexts[0].text = "PosX:" + Math.Floor((MainCamera.transform.localPosition.x * 100)) / 100;
				DebugCameraValueTexts[1].text = "PosY:" + Math.Floor((MainCamera.transform.localPosition.y * 100)) / 100;
				DebugCameraValueTexts[2].text = "PosZ:" + Math.Floor((MainCamera.transform.localPosition.z * 100)) / 100;
			}
			else
			{
				DebugCameraValueTexts[0].text = "RotX" + Math.Floor(MainCamera.transform.localEulerAngles.x * 100) / 100;
				DebugCameraValueTexts[1].text = "RotY" + Math.Floor(MainCamera.transform.localEulerAngles.y * 100) / 100;
				DebugCameraValueTexts[2].text = "RotZ" + Math.Floor(MainCamera.transform.localEulerAngles.z * 100) / 100;
			}
		}
	}

	public void DebugChangeCameraMoveMode()
	{
		// The label is set from the old mode, so it names the mode being switched to: from Pos it
		// shows 角度 and the state becomes Rot.
		DebugCurrentStatusText.text = DebugCurrentCameraStatus == DebugCameraStatus.Pos ? "角度" : "座標";
		DebugCurrentCameraStatus = DebugCurrentCameraStatus == DebugCameraStatus.Pos ? DebugCameraStatus.Rot : DebugCameraStatus.Pos;

		// The texts are refreshed after the switch, so they show the values of the new mode.
		if (DebugCurrentCameraStatus == DebugCameraStatus.Pos)
		{
			DebugCameraValueTexts[0].text = "PosX:" + Math.Floor((MainCamera.transform.localPosition.x * 100)) / 100;
			DebugCameraValueTexts[1].text = "PosY:" + Math.Floor((MainCamera.transform.localPosition.y * 100)) / 100;
			DebugCameraValueTexts[2].text = "PosZ:" + Math.Floor((MainCamera.transform.localPosition.z * 100)) / 100;
		}
		else
		{
			DebugCameraValueTexts[0].text = "RotX" + Math.Floor((MainCamera.transform.localEulerAngles.x * 100)) / 100;
			DebugCameraValueTexts[1].text = "RotY" + Math.Floor((MainCamera.transform.localEulerAngles.y *100)) / 100;
			DebugCameraValueTexts[2].text = "RotZ" + Math.Floor((MainCamera.transform.localEulerAngles.z * 100)) / 100;
		}
	}

	public void DebugForcedWin()
	{
		SetGameClearForce(0);
	}

	public void DebugForcedLose()
	{
		SetGameLoseForce();
	}

	public void DebugSetActiveDebugCameraUI()
	{
		DebugCameraUI.SetActive(!DebugCameraUI.activeSelf);
	}

	public void DebugCameraChangeValue()
	{
		// Cycles 0,1,2, so DebugCameraMoveValues needs at least three entries.
		DebugCameraCurrentMoveValue = DebugCameraCurrentMoveValue >= 2 ? 0 : DebugCameraCurrentMoveValue + 1;
		DebugMoveValueText.text = DebugCameraMoveValues[DebugCameraCurrentMoveValue].ToString();
	}

	public void DebugCameraMoveXButton(int direction)
	{
		Vector3 temp;
		if (DebugCurrentCameraStatus == DebugCameraStatus.Pos)
		{
			temp = MainCamera.transform.localPosition;
			// direction scales the chosen step; for example, step 0.1 with direction -1 moves x by
			// -0.1.
			temp.x = temp.x + (DebugCameraMoveValues[DebugCameraCurrentMoveValue] * direction);
			MainCamera.transform.localPosition = temp;
			DebugCameraValueTexts[0].text = "PosX:" + (Math.Floor(temp.x * 100)) / 100;
		}
		else
		{
			// The text is built from temp, but Unity reports localEulerAngles in 0 to 360. A step
			// from 359 by 5 first shows 364, and the next read of the camera gives 4.
			temp = MainCamera.transform.localEulerAngles;
			temp.x = temp.x + (DebugCameraMoveValues[DebugCameraCurrentMoveValue] * direction);
			MainCamera.transform.localEulerAngles = temp;
			DebugCameraValueTexts[0].text = "RotX" + (Math.Floor(temp.x * 100)) / 100;
		}

	}
	public void DebugCameraMoveYButton(int direction)
	{
		Vector3 temp;
		if (DebugCurrentCameraStatus == DebugCameraStatus.Pos)
		{
			temp = MainCamera.transform.localPosition;
			temp.y = temp.y + (DebugCameraMoveValues[DebugCameraCurrentMoveValue] * direction);
			MainCamera.transform.localPosition = temp;
			DebugCameraValueTexts[1].text = "PosY:" + (Math.Floor(temp.y * 100)) / 100;
		}
		else
		{
			temp = MainCamera.transform.localEulerAngles;
			temp.y = temp.y + (DebugCameraMoveValues[DebugCameraCurrentMoveValue] * direction);
			MainCamera.transform.localEulerAngles = temp;
			DebugCameraValueTexts[1].text = "RotY:" + (Math.Floor(temp.y * 100)) / 100;
		}
	}
	public void DebugCameraMoveZButton(int direction)
	{
		Vector3 temp;
		if (DebugCurrentCameraStatus == DebugCameraStatus.Pos)
		{
			temp = MainCamera.transform.localPosition;
			temp.z = temp.z + (DebugCameraMoveValues[DebugCameraCurrentMoveValue] * direction);
			MainCamera.transform.localPosition = temp;
			DebugCameraValueTexts[2].text = "PosZ:" + (Math.Floor(temp.z * 100)) / 100;
		}
		else
		{
			temp = MainCamera.transform.localEulerAngles;
			temp.z = temp.z + (DebugCameraMoveValues[DebugCameraCurrentMoveValue] * direction);
			MainCamera.transform.localEulerAngles = temp;
			DebugCameraValueTexts[2].text = "RotZ:" + (Math.Floor(temp.z * 100)) / 100;
		}
	}

	// LiveCommonチュートリアル用プレハブ読み込み
	private IEnumerator CoLoadTutorial()
	{
		// Stays null when the matching tutorial is already executed; then no canvas is loaded and
		// IsLiveTutorial is left unchanged.
		GameObject TutorialResource = null;
		// チュートリアルごとのプレハブ読み込み
		if (!IsLiveAttackMode())
		{
			// リズム
			if (!IsGetUserTutorial(TutorialID.LiveRhythm))
			{
				TutorialResource = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>(LiveTutorialPrefabsPath + LiveTutorialRhythm));
			}
		}
		else if (!IsGuestBoss)
		{
			// リズムアタック
			if (!IsGetUserTutorial(TutorialID.LiveBattle))
			{
				TutorialResource = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>(LiveTutorialPrefabsPath + LiveTutorialBattle));
			}
		}
		else
		{
			// リズムアタックボス
			if (!IsGetUserTutorial(BossIDToTutorialID()))
			{
				// Concatenating the TutorialID enum appends its name, so each boss gets its own
				// prefab path.
				TutorialResource = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>(LiveTutorialPrefabsPath + LiveTutorialBoss + BossIDToTutorialID()));
			}
		}
		// チュートリアル対象のプレハブを読み込んだのならチュートリアルのプレハブも読み込む
		if (TutorialResource != null)
		{
			GameObject LiveTutorialCanvasTemp = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>(LiveTutorialPrefabsPath + LiveTutorialCanvas));
			// SetParent here keeps world position and ties the canvas to this object.
			LiveTutorialCanvasTemp.transform.SetParent(gameObject.transform);
			LiveTutorialManager = LiveTutorialCanvasTemp.GetComponent<LiveTutorialManager>();
			LiveTutorialResources = TutorialResource.GetComponent<LiveTutorialResources>();
			// When IsiPhoneX is set, the manager's DefaultPanelScale is used; otherwise
			// TutorialPanelAdjustScale is converted to float.
			float scale = IsiPhoneX ? LiveTutorialManager.DefaultPanelScale : (float)TutorialPanelAdjustScale;
			LiveTutorialManager.Init(LiveTutorialResources, scale);
			IsLiveTutorial = true;
		}
		// The whole load happens in one frame; yield break exists only to make this an iterator.
		yield break;
	}

	// チュートリアル読み込みを行ったか
	protected bool IsLoadTutorial()
	{
		// True only after CoLoadTutorial has created a manager.
		return LiveTutorialManager != null;
	}

	// ユーザーデータなどからチュートリアルIDを取得する
	private bool IsGetUserTutorial(TutorialID tutorialID)
	{
		return UserDataManager.Instance.GetUserTutorial().GetIsExecuted(tutorialID);
	}

	// チュートリアル開始コルーチン
	protected IEnumerator CoStartTutorial(TutorialID tutorialID)
	{
		// LiveTutorialManager must already be loaded. TapCatch stays off for the whole tutorial,
		// and in a tutorial step the loop below never ends, so TapCatch is never re-enabled and
		// the tutorial is never marked executed while this coroutine lives.
		TapCatch.SetActive(false);
		// チュートリアルステップの場合は待ち続ける
		if (IsTutorial())
		{
			while (true)
			{
				// 次のシーンに移行しないようにする
				yield return null;
			}
		}
		// チュートリアル終了まで待つ
		yield return StartCoroutine(LiveTutorialManager.CoStartTutorial());
		// チュートリアル終了
		LiveTutorialManager.EndTutorial();
		IsLiveTutorial = false;
		// ユーザーデータにチュートリアルが済んだことを通知
		UserDataManager.Instance.GetUserTutorial().SetIsExecuted(tutorialID, true);
		TapCatch.SetActive(true);
	}

	// チュートリアルステップか？
	protected bool IsTutorial()
	{
		if(ReceiveDeliveryData != null)
		{
			// Without delivery data this is never treated as a tutorial step.
			return ReceiveDeliveryData.IsTutorial;
		}
		return false;
	}
	private bool IsFirstTutorial()
	{
		UserTutorial tutorial = UserDataManager.Instance.GetUserTutorial();
		// True while entry 7 of IsExecuteds is not yet executed.
		return !tutorial.IsExecuteds[7];
	}

	// BossIDからTutorialIDに変換
	internal TutorialID BossIDToTutorialID()
	{	//	ボスIDからTutorialIDへの変換
		// Unlisted IDs fall back to Mitsumatanozuchi, the same as ID 6. Only the first
		// DeliveryAudienceYoukaiIds entry is read, so that array must not be empty.
		TutorialID tutorialID = TutorialID.Mitsumatanozuchi;
		switch (DeliveryAudienceYoukaiIds[0])
		{
			case  6: tutorialID = TutorialID.Mitsumatanozuchi;		break;
			case 14: tutorialID = TutorialID.Daikokaisencho;		break;
			case 98: tutorialID = TutorialID.Yamelinjasensei;		break;
			case 99: tutorialID = TutorialID.Mosomonmon;			break;
			case 100: tutorialID = TutorialID.Kabukiroid;			break;
			case 101: tutorialID = TutorialID.Galactalian;			break;
			case 102: tutorialID = TutorialID.Prisonbreaker;		break;
			case 103: tutorialID = TutorialID.Gogogogodfather;		break;
			case 104: tutorialID = TutorialID.Kusoyumemigachino;	break;
		}
		return tutorialID;
	}

	// チュートリアルの見るポイント指定用ID設定
	internal static void SetTutorialLiveBattleID(TutorialLiveBattleID ID)
	{
		// The field is static, so the ID is shared by every instance and can be set without one.
		CurrentTutorialLiveBattleID = (TutorialLiveBattleID)ID;
	}

	// TutorialLiveBattleIDに関する変数の初期化
	private void InitTutorialLiveBattleID()
	{
		CurrentTutorialLiveBattleID = TutorialLiveBattleID.None;
		// Setting IsTutorialLiveBattleFirst back to true makes the next positioning run turn the
		// characters once more.
		IsTutorialLiveBattleFirst = true;
	}

	// チュートリアルの見るポイント指定用IDが追加されているか？
	private bool IsSetTutorialLiveBattleID()
	{
		return CurrentTutorialLiveBattleID != TutorialLiveBattleID.None;
	}

	// リズムアタックチュートリアル用キャラ演出最初のキャラ番号設定処理
	private void SetTutorialCharaNum(int charaNum)
	{
		TutorialCharaNum = charaNum;
	}

	// リズムアタックチュートリアル用キャラ演出順番取得処理
	private int GetTutorialLiveBattleCharaNum()
	{
		// Counts down with wraparound: after SetTutorialCharaNum(0), calls return 4,3,2,1,0,4;
		// after SetTutorialCharaNum(3), they return 2,1,0,4.
		TutorialCharaNum--;
		if (TutorialCharaNum < 0)
		{
			TutorialCharaNum = 4;
		}
		return TutorialCharaNum;
	}

	// チュートリアルの見るポイント指定用IDによって、攻撃スタイルボタンの表示方向を決める
	private void SetTutorialLiveBattleAtkButtonDirections(ref bool[] isPanelDirections)
	{
		// With None the array is left untouched. Tap clears every entry, Flick clears 1 and 3, and
		// Replace and Apeal clear 0, 2 and 3, leaving only 1; any other ID only logs a warning.
		if (IsSetTutorialLiveBattleID())
		{
			if (CurrentTutorialLiveBattleID == TutorialLiveBattleID.Tap)
			{
				for (int i = 0; i < isPanelDirections.Length; i++)
				{
					isPanelDirections[i] = false;
				}
			}
			else if (CurrentTutorialLiveBattleID == TutorialLiveBattleID.Flick)
			{
				isPanelDirections[3] = false;
				isPanelDirections[1] = false;
			}
			else if (CurrentTutorialLiveBattleID == TutorialLiveBattleID.Replace)
			{
				isPanelDirections[3] = false;
				isPanelDirections[2] = false;
				isPanelDirections[0] = false;
			}
			else if (CurrentTutorialLiveBattleID == TutorialLiveBattleID.Apeal)
			{
				isPanelDirections[3] = false;
				isPanelDirections[2] = false;
				isPanelDirections[0] = false;
			}
			else
			{
				Debug.LogWarning("InvalidScore CurrentTutorialLiveBattleID = " + CurrentTutorialLiveBattleID);
			}
		}
	}

	// チュートリアルでのリズムアタック時に座標を指定するメソッド（チュートリアル説明順守）
	protected void SetTutorialLiveBattleArtistYoukaiPanelPosForce()
	{
		if (IsSetTutorialLiveBattleID() &&
			IsLiveAttackMode())
		{
			StartCoroutine(CoSetTutorialLiveBattleArtistYoukaiPanelPosForce());
		}
	}

	// チュートリアルでのリズムアタック時に座標を指定するメソッド（見るポイント毎に分岐）
	private IEnumerator CoSetTutorialLiveBattleArtistYoukaiPanelPosForce()
	{
		// Every run sets all audience points to 100 and restarts the character order at 0 before
		// positioning.
		SetAudiencePointAll(100f);

		// 演出最初の仲間キャラ番号セット
		SetTutorialCharaNum(0);

		// 最初にキャラクターの向きを制御する
		if (IsTutorialLiveBattleFirst)
		{
			IsTutorialLiveBattleFirst = false;

			for (int i = 0; i < AttackModeControllerList.Length; i++)
			{
				// Only the first run after InitTutorialLiveBattleID turns the characters and waits
				// 0.5 s.
				AttackModeControllerList[i].ActionController.SetTurn(false);
			}
			// キャラクターを左右反転が終了するまで間を置く
			yield return new WaitForSeconds(0.5f);
		}

		// Panels are laid out along x from -2, one step per controller, so five controllers get x
		// = -2 to 2. Tap, Flick and Replace put every panel at y 1.
		float panelPosX = -2;
		float panelPosY = 1;
		float[] panelPosYs;
		bool isCenterAll = false;
		if (CurrentTutorialLiveBattleID == TutorialLiveBattleID.Tap)
		{
			isCenterAll = true;
			// 加算スコアをスキップできないように処理
			StartScoreAppearance();
			// スキル演出
			StartTutorialGauge();
			// 特技演出
			IsBanTutorialAppealWaza = true;
		}
		else if (CurrentTutorialLiveBattleID == TutorialLiveBattleID.Flick)
		{
			isCenterAll = true;
		}
		else if (CurrentTutorialLiveBattleID == TutorialLiveBattleID.Replace)
		{
			isCenterAll = true;
		}
		else if (CurrentTutorialLiveBattleID == TutorialLiveBattleID.Apeal)
		{
			// Apeal raises only the middle panel to y 2. With five entries, the controller list
			// must not be longer than five.
			panelPosYs = new float[] { 1, 1, 2, 1, 1 };
			for (int i = 0; i < AttackModeControllerList.Length; i++)
			{
				AttackModeControllerList[i].SetTutorialLiveBattlePanelPos(panelPosX, panelPosYs[i]);
				panelPosX++;
			}
			// Starting at 3 makes the first GetTutorialLiveBattleCharaNum call return 2.
			SetTutorialCharaNum(3);
			SetYoukiGaugePointForce(YoukiGaugeMax);
		}
		// None or an unlisted ID leaves isCenterAll false, so nothing is placed.
		if (isCenterAll)
		{
			for (int i = 0; i < AttackModeControllerList.Length; i++)
			{
				AttackModeControllerList[i].SetTutorialLiveBattlePanelPos(panelPosX, panelPosY);
				panelPosX++;
			}
		}
	}

	// プレビュー用に不要なUIを隠す
	private void ChangePreviewUILayout()
	{
		GoBgGauge.SetActive(false);
		GoScore.SetActive(false);
	}

	// 画像確認用にノーツ表示変更UIを表示する
	protected void SetActiveNoteDispChangeUI()
	{
		PreviewNoteDispChangeUI.SetActive(true);
	}

	// 画面タッチを画像確認用に変更
	public void OnPreviewTap()
	{
		if (IsPreviewMode)
		{
			// The Down trigger fires only in preview mode; otherwise the call does nothing.
			PreviewNoteDispChangeUI.GetComponent<Animator>().SetTrigger("Down");
			return;
		}
	}

	// 画像確認用のボタンにノーツ表示の切り替えを入れる
	public void OnPreviewIsDispNote(bool isDisp)
	{
		for (int i = 0; i < PreviewNoteDispOnUIs.Length; i++)
		{
			// Each on/off pair is flipped whatever isDisp is, so PreviewNoteDispOffUIs must be at
			// least as long as PreviewNoteDispOnUIs.
			PreviewNoteDispOnUIs[i].SetActive(!PreviewNoteDispOnUIs[i].activeSelf);
			PreviewNoteDispOffUIs[i].SetActive(!PreviewNoteDispOffUIs[i].activeSelf);
		}
		// false pushes the note root far below the screen; true puts it back at the origin.
		NoteUIRootObj.transform.localPosition = isDisp ? new Vector3(0, 0, 0) : new Vector3(0, -10000, 0);
		// Fires the Down trigger after the switch, just as a preview tap would.
		OnPreviewTap();
	}

	// 画像確認用のシーンを終了する
	public void OnEndPreview()
	{
		// This guard stops a second request while a scene change is already running. BGM is
		// stopped and AutoPerfect cleared only after the change is requested.
		if (!GameSceneManager.Instance.IsChangingScene)
		{
			SceneDeliveryData deliveryData = new SceneDeliveryData();
			deliveryData.PrevSceneName = GameSceneName.LiveRhythm;
			GameSceneManager.Instance.ChangeScene(GameSceneName.MusicCollection, deliveryData, false, true, true, false, false);
			StopBgm();
			LiveState = SceneState.SceneChange;
			GameManager.Instance.AutoPerfect = false;
		}
	}

	// テーブルコールタップ開始
	private void SetTapStart()
	{
		// These calls only act while GameManager's DebugIsCheckTapSeReq flag is on.
		if (GameManager.Instance.DebugIsCheckTapSeReq)
		{
			CheckTapSeReq.SetActiveTapStart();
		}
	}
	// テーブルコールSEリクエスト終了
	private void SetSeReqEnd()
	{
		if (GameManager.Instance.DebugIsCheckTapSeReq)
		{
			CheckTapSeReq.SetActiveSeStart();
		}
	}

	// デバッグ機能共通の動作コール
	public void OnDebugCommon()
	{
		// The current value is passed before it is flipped, so the first call uses the initial
		// value and later calls alternate.
		OnApplicationPause(DebugPauseStatus);
		DebugPauseStatus = !DebugPauseStatus;
	}
}
