/*
 * Loads, creates and places the performing characters and their instruments, and sets up the
 * attack-mode stage with audience enemies or a boss. ReadModel waits for UserYoukaiIds and fills
 * chara_data. CoPlayRestartCharaAndAppeal reads appeal data from that list and, in attack mode,
 * prepares gauge costs and landing effects. CoGetLiveStageData and SetCameraData resolve stage,
 * audience and camera asset paths from master data. CoCreatePerformer requests one model per slot
 * through CreateYoukai, waits until every callback has fired, shifts the slots by character size
 * and then sets the flag that IsCreateCharasEnd reports. SetAttackModePosition and
 * SetAttackModeScale depend on YoukaiList and AttackModeControllerList having been filled by that
 * creation step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 音ゲー共通基底クラス.
/// </summary>
public abstract partial class MusicGameBase : UseSceneBase
{
	/**
	* 再開時のキャラクター配置と応援拍子待ち時間処理
	*/
	IEnumerator CoPlayRestartCharaAndAppeal()
	{
		// ReadModel skips ids with no UserYoukai, so chara_data can stay shorter than
		// selectCharaNumber; waiting for ReadModel itself ends once every entry is in.
		yield return StartCoroutine (ReadModel ());

		// 応援拍子取ってくる
		for (int i = 0; i < chara_data.Count; ++i)
		{
			// Each loaded character's appeal data is read with its youkai id, the instrument from
			// the delivered user youkai at the same index, and the attack-mode flag.
			AppealController.ReadData ( i, chara_data[i].YoukaiID, DeliveryUserYoukais[i].instrument, IsLiveAttackMode(), false, false );
		}

		// 攻撃モードのときだけの処理
		if (IsLiveAttackMode ())
		{
			// UltraAppealの必要なゲージ
			AppealWazaAttack.SetInitSetting();
			// Each of the five slots defaults to a cost of 3, so a slot with no delivered youkai
			// keeps that value.
			int[] needMp = new int[]{ 3, 3, 3, 3, 3 };
			for (int i = 0; i < DeliveryUserYoukais.Length; ++i)
			{
				MasterData.Youkai cYoukai = Database<MasterData.Youkai>.Get(DeliveryUserYoukais[i].youkai_id);
				MasterData.YoukaiAppealParameter youkaiAppealParam = YoukaiAppealParameterDatabase.GetYoukaiAppealIdAndLevel(cYoukai.YoukaiAppealId(), DeliveryUserYoukais[i].appeal_level);

				// The gauge cost comes from the appeal parameter matching the youkai's appeal id
				// and the user's appeal level.
				needMp[i] = youkaiAppealParam.AttackGaugeConsumption ();
				// Only costs from 1 to 4 are accepted. For example, 0 or 5 logs a warning and
				// becomes 3, while 4 is kept.
				if (1 > needMp[i] || 4 < needMp[i])
				{
					Debug.LogWarning("Invalid AttackGaugeConsumption = " + needMp[i]);
					needMp[i] = 3;
				}
			}
			// ウルトラ応援拍子の演出
			AppealWazaAttack.InitLandingEffects(new int[]{
				chara_data[0].YoukaiModelId,
				chara_data[1].YoukaiModelId,
				chara_data[2].YoukaiModelId,
				chara_data[3].YoukaiModelId,
				chara_data[4].YoukaiModelId
			}, needMp);

			// 妖怪のデモ終了時の演出セット
			CreateBossDeadEffect();
		}
		yield break;
	}

	/// <summary>
	/// Builds one GameCharaData per id that resolves to a UserYoukai and appends each one to
	/// chara_data. The list is added to, not cleared, so running this twice would add the entries
	/// again.
	/// </summary>
	IEnumerator ReadModel()
	{
		// Polls once per frame until UserYoukaiIds has been assigned elsewhere.
		while (true)
		{
			if (UserYoukaiIds != null)
			{
				break;
			}
			yield return null;
		}

		for (int i = 0; i < UserYoukaiIds.Length; ++i)
		{
			// A new object is made for each iteration so that entries never share instrument
			// lists.
			MusicGameDefine.GameCharaData data = new MusicGameDefine.GameCharaData();	//キャラクター情報初期化

			UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai (UserYoukaiIds [i]);
			if (null == userYoukai)
				continue;
			MasterData.Youkai youkai = Database<MasterData.Youkai>.Get(userYoukai.youkai_id);
			MasterData.YoukaiModel youkaiModel = Database<MasterData.YoukaiModel>.Get (youkai.YoukaiModelId());
			MasterData.InstrumentModel instrumentModel = Database<MasterData.InstrumentModel>.Get (youkai.InstrumentModelId());

			data.YoukaiID = youkai.Id ();									//妖怪id取得
			data.YoukaiName = youkai.Name ();
			data.YoukaiModelId = youkai.YoukaiModelId ();
			// Model path is the root path plus the model's folder plus its model name.
			string prefabPath = CharacterCreateController.ArtistYoukaiModelPath + youkaiModel.Path() + youkaiModel.Model();
			data.YoukaiModelPath = prefabPath;								//妖怪モデル取得
			// Stored size is the master size minus one. Master size 2 becomes 1 and size 3 becomes
			// 2, which are the only values CoCreatePerformer spreads the slots for.
			data.CharaSize = youkaiModel.Size() - 1;						//妖怪サイズを取得(配置されている長さが変わるので、-1して使う)

			MusicGameDefine.InstrumentData instrumentData = new MusicGameDefine.InstrumentData ();
			prefabPath = CharacterCreateController.InstrumentModelPath + instrumentModel.ModelPath () + instrumentModel.Model ();
			//楽器ないかも
			instrumentData.ModelPath = prefabPath;							//楽器のmodel
			// An empty animator path means the instrument has no animation of its own.
			if (instrumentModel.AnimatorPath() != string.Empty)
			{
				string animPath = CharacterCreateController.InstrumentAnimationPath + instrumentModel.AnimatorPath () + instrumentModel.Animator ();
				instrumentData.AnimatorControllerPath = animPath;			//楽器のanim
			}
			else
			{
				// "None" is the marker that CreateYoukai checks to decide whether the instrument
				// is attached to the body.
				instrumentData.AnimatorControllerPath = "None";
			}

			float attackModeScale = youkaiModel.AttackScale ();
			// One float becomes a uniform scale, which SetAttackModeScale applies later.
			data.AttackScale = Vector3.one * attackModeScale;				//生妖怪モードでの大きさ

			data.MusicImpact = (AttackModeDefine.MusicImpactType) youkaiModel.MusicImpactType ();		//ミュージックインパクトの形式
			data.MusicImpactAddPosY = youkaiModel.MusicImpactAddPosY();					//ミュージックインパクトの座標補正値
			data.MusicImpactAddPosZ = youkaiModel.MusicImpactAddPosZ();					//ミュージックインパクトの座標補正値

			// Each character gets exactly one instrument, and CreateYoukai reads only
			// InstrumentList[0].
			data.InstrumentList.Add (instrumentData);									//楽器情報をキャラクター情報に格納
			chara_data.Add (data);										//キャラクター情報を保存
		}
	}

	/// <summary>
	/// ライブステージデータ取得.
	/// </summary>
	private MasterData.LiveStage GetLiveStageDataBase( int stageID )
	{
		// プラスは通常ステージから取得
		MasterData.LiveStage liveStageData;
		// For a positive id, the LiveStage comes through the Stage record of CurrentStageID. The
		// callers in this file pass CurrentStageID, so the two ids agree.
		if (0 < stageID) {
			MasterData.Stage stageData = Database<MasterData.Stage>.Get (CurrentStageID);
			liveStageData = Database<MasterData.LiveStage>.Get (stageData.LiveStageId());
		} else {
			// For zero or negative ids, DebugStageIDAddValue is added and the LiveStage is looked
			// up directly. For example, id -3 looks up -3 + DebugStageIDAddValue.
			liveStageData = Database<MasterData.LiveStage>.Get(stageID + DebugStageIDAddValue);
		}
		return liveStageData;
	}

	/// <summary>
	/// ライブステージデータ取得.
	/// </summary>
	IEnumerator CoGetLiveStageData()
	{
		// Polls one frame at a time until a stage id has been set. Zero means not yet known.
		while (0 == CurrentStageID)
		{
			yield return null;
		}

		// ライブステージデータ取得
		MasterData.LiveStage liveStageData;
		// Attack mode takes the stage from the current stage id. Otherwise the rhythm stage of the
		// current music is used.
		if (IsLiveAttackMode ()) {
			liveStageData = GetLiveStageDataBase(CurrentStageID);
		} else {
			MasterData.Music currentMusicData = Database<MasterData.Music>.Get (CurrentBgmNumber);
			liveStageData = Database<MasterData.LiveStage>.Get(currentMusicData.RhythmStageId());
			// The tutorial overrides the music's stage with its fixed LiveStage.
			if (IsTutorial ()) {
				liveStageData = Database<MasterData.LiveStage>.Get (TutorialLiveStageID);
			}
		}

		LiveStageModelPath = liveStageData.Path() + liveStageData.Model();				//ステージモデルのパス取得
		AttackModeStageModelPath = liveStageData.AttackModePath () + liveStageData.AttackModeModel ();
		// The lighter stage model is swapped in only when the power-saving flag is on and the path
		// is exactly this one.
		if (Singleton<GameManager>.Instance.IsSavingLightStage && string.Equals( LiveStageModelPath, "YoukaiKouhaku/YoukaiKouhaku")) {
			LiveStageModelPath = "YoukaiKouhaku/Light_YoukaiKouhaku";									//省エネ光提灯設定
		}

		// 通常時は観客モデルから取得
		AudienceStageModelPath= liveStageData.AudiencePath() + liveStageData.AudienceModel();			//観客モデルのパス取得
		// An empty audience path marks the stage as outdoor. This method only ever sets the flag
		// to true.
		if( string.IsNullOrEmpty( AudienceStageModelPath ) )
		{
			IsOutdoorStage = true;
		}
		yield break;
	}

	/// <summary>
	/// カメラデータ取得
	/// </summary>
	private void SetCameraData() 
	{
		// Unlike CoGetLiveStageData, this always goes through the stage id, whatever the mode,
		// with only the tutorial overriding it.
		MasterData.LiveStage liveStageData = GetLiveStageDataBase (CurrentStageID);
		if (IsTutorial ()) {
			liveStageData = Database<MasterData.LiveStage>.Get (TutorialLiveStageID);
		}

		// All four camera paths share the stage's camera folder and differ only in file name.
		PlayCameraPath = liveStageData.CameraPath() + liveStageData.CameraCsv();						//リズムゲームカメラのパス取得
		AudienceCameraPath = liveStageData.CameraPath() + liveStageData.AudienceCameraCsv();			//観客モードカメラのパス取得
		CameraCoefficientPath = liveStageData.CameraPath() + CameraCoeffienceName;						//リズムゲーム補正のパス取得
		AudienceCoefficientPath = liveStageData.CameraPath() + AudienceCoeffienceName;					//観客モード補正のパス取得
	}

	/// <summary>
	/// プレイヤー妖怪作成
	/// </summary>
	IEnumerator CoCreatePerformer()
	{
		// UI等で作った攻撃フラグを受け取っておくインスタンス作成
		ArtistCollision = Instantiate( Resources.Load<GameObject>( "3D/Collision/AttackMode/ArtistYoukaiCollision" ).GetComponent<ArtistYoukaiCollision>() );
		// One collision receiver is created and hidden here, and CreateYoukai hands it to every
		// slot's controller.
		ArtistCollision.gameObject.SetActive( false );

		// ヒットエフェクト作成
		ArtistHitEffect = Instantiate( Resources.Load<GameObject>( HitEffectPathRoot + "MobAttackHit" ) ) as GameObject;

		// 回復エフェクト作成
		ArtistRecoveryEffect = Instantiate( Resources.Load<GameObject>( StatusEffectPathRoot + "common_hiteffect01/common_hiteffect01" ) ) as GameObject;
		// The recovery and status-up effects start hidden and are handed to each character through
		// CreateAdditionEffect.
		ArtistRecoveryEffect.SetActive( false );

		// ステータスアップエフェクト作成
		ArtistStatusUpEffect = Instantiate( Resources.Load<GameObject>( StatusEffectPathRoot + "common_hiteffect02/common_hiteffect02" ) ) as GameObject;
		ArtistStatusUpEffect.SetActive( false );

		//毎フレーム修正
		int endCount = 0;
		// Requests one model per selected slot, one per frame. Each completion callback increments
		// endCount.
		for (int i = 0; i < selectCharaNumber.Length; ++i)
		{
			CreateYoukai (i, ()=>{ endCount++; });
			yield return 0;
		}
		// Waits until every request has called back. A request that never calls back would keep
		// this loop waiting.
		while (endCount < selectCharaNumber.Length)
		{
			yield return 0;
		}

		// 座標を保存しておく
		for (int i = 0; i < CameraPosFix.Length; ++i)
		{
			// Base positions are recorded before the size offsets so that only the offsets remain
			// after the subtraction below.
			CameraPosFix [i] = YoukaiList[i].transform.localPosition;	//位置座標を保存
		}
		
		// 妖怪の大きさで座標を調整
		// ここで配置
		if (chara_data [selectCharaNumber [2]].CharaSize == 2) {
			YoukaiList [2].transform.localPosition += new Vector3 (0, 0, 0.4f);	
			YoukaiList [1].transform.localPosition += new Vector3 (-0.5f, 0, 0.0f);	
			YoukaiList [0].transform.localPosition += new Vector3 (-0.5f, 0, 0.0f);	
			YoukaiList [3].transform.localPosition += new Vector3 (0.5f, 0, 0.0f);	
			YoukaiList [4].transform.localPosition += new Vector3 (0.5f, 0, 0.0f);	
			//InstrumentListとInstrumentAnimListが同じindex番号を歩住イングしてる前提でコードが組まれてる
			//気をつけること
			if (InstrumentList [2] != null) {
				InstrumentList [2].transform.localPosition += new Vector3 (0, 0, 0.4f);	
			}
			if (InstrumentList [1] != null) {
				InstrumentList [1].transform.localPosition += new Vector3 (-0.5f, 0, 0.0f);	
			}
			if (InstrumentList [0] != null) {
				InstrumentList [0].transform.localPosition += new Vector3 (-0.5f, 0, 0.0f);	
			}
			if (InstrumentList [3] != null) {
				InstrumentList [3].transform.localPosition += new Vector3 (0.5f, 0, 0.0f);	
			}
			if (InstrumentList [4] != null) {
				InstrumentList [4].transform.localPosition += new Vector3 (0.5f, 0, 0.0f);	
			}
		}
		// Offsets add up. If the center and slot 1 are both size 2, slot 1 moves -1.0 x and +0.4
		// z, and slot 0 moves -1.0 x.
		if (chara_data [selectCharaNumber [1]].CharaSize == 2) {
			YoukaiList [1].transform.localPosition += new Vector3 (-0.5f, 0, 0.4f);	
			YoukaiList [0].transform.localPosition += new Vector3 (-0.5f, 0, 0.0f);	
			if (InstrumentList [1] != null) {
				InstrumentList [1].transform.localPosition += new Vector3 (-0.5f, 0, 0.4f);	
			}
			if (InstrumentList [0] != null) {
				InstrumentList [0].transform.localPosition += new Vector3 (-0.5f, 0, 0.0f);	
			}
		}
		// The outermost left slot only moves itself, since no slot lies further out on that side.
		if (chara_data [selectCharaNumber [0]].CharaSize == 2) {
			YoukaiList [0].transform.localPosition += new Vector3 (-0.5f, 0, 0.4f);	
			if (InstrumentList [0] != null) {
				InstrumentList [0].transform.localPosition += new Vector3 (-0.5f, 0, 0.4f);	
			}
		}
		// Mirrors the slot 1 case on the +x side, pushing slot 4 outward as well.
		if (chara_data [selectCharaNumber [3]].CharaSize == 2) {
			YoukaiList [3].transform.localPosition += new Vector3 (0.5f, 0, 0.4f);		
			YoukaiList [4].transform.localPosition += new Vector3 (0.5f, 0, 0.0f);		
			if (InstrumentList [3] != null) {
				InstrumentList [3].transform.localPosition += new Vector3 (0.5f, 0, 0.4f);	
			}
			if (InstrumentList [4] != null) {
				InstrumentList [4].transform.localPosition += new Vector3 (0.5f, 0, 0.0f);	
			}
		}
		if (chara_data [selectCharaNumber [4]].CharaSize == 2) {
			YoukaiList [4].transform.localPosition += new Vector3 (0.5f, 0, 0.4f);	
			if (InstrumentList [4] != null) {
				InstrumentList [4].transform.localPosition += new Vector3 (0.5f, 0, 0.4f);	
			}
		}
		// The size-1 blocks repeat the size-2 pattern with smaller steps of 0.3 on x and 0.2 on z.
		// A slot has one CharaSize, so only one of the two blocks can apply to it.
		if (chara_data [selectCharaNumber [2]].CharaSize == 1) {		
			YoukaiList [2].transform.localPosition += new Vector3 (0, 0, 0.2f);	
			YoukaiList [1].transform.localPosition += new Vector3 (-0.3f, 0, 0.0f);	
			YoukaiList [0].transform.localPosition += new Vector3 (-0.3f, 0, 0.0f);	
			YoukaiList [3].transform.localPosition += new Vector3 (0.3f, 0, 0.0f);	
			YoukaiList [4].transform.localPosition += new Vector3 (0.3f, 0, 0.0f);	
			//InstrumentListとInstrumentAnimListが同じindex番号を歩住イングしてる前提でコードが組まれてる
			//気をつけること
			if (InstrumentList [2] != null) {
				InstrumentList [2].transform.localPosition += new Vector3 (0, 0, 0.2f);	
			}
			if (InstrumentList [1] != null) {
				InstrumentList [1].transform.localPosition += new Vector3 (-0.3f, 0, 0.0f);	
			}
			if (InstrumentList [0] != null) {
				InstrumentList [0].transform.localPosition += new Vector3 (-0.3f, 0, 0.0f);	
			}
			if (InstrumentList [3] != null) {
				InstrumentList [3].transform.localPosition += new Vector3 (0.3f, 0, 0.0f);	
			}
			if (InstrumentList [4] != null) {
				InstrumentList [4].transform.localPosition += new Vector3 (0.3f, 0, 0.0f);	
			}
		}
		if (chara_data [selectCharaNumber [1]].CharaSize == 1) {
			YoukaiList [1].transform.localPosition += new Vector3 (-0.3f, 0, 0.2f);	
			YoukaiList [0].transform.localPosition += new Vector3 (-0.3f, 0, 0.0f);	
			if (InstrumentList [1] != null) {
				InstrumentList [1].transform.localPosition += new Vector3 (-0.3f, 0, 0.2f);	
			}
			if (InstrumentList [0] != null) {
				InstrumentList [0].transform.localPosition += new Vector3 (-0.3f, 0, 0.0f);	
			}
		}
		if (chara_data [selectCharaNumber [0]].CharaSize == 1) {
			YoukaiList [0].transform.localPosition += new Vector3 (-0.3f, 0, 0.2f);	
			if (InstrumentList [0] != null) {
				InstrumentList [0].transform.localPosition += new Vector3 (-0.3f, 0, 0.2f);	
			}
		}
		if (chara_data [selectCharaNumber [3]].CharaSize == 1) {
			YoukaiList [3].transform.localPosition += new Vector3 (0.3f, 0, 0.2f);		
			YoukaiList [4].transform.localPosition += new Vector3 (0.3f, 0, 0.0f);		
			if (InstrumentList [3] != null) {
				InstrumentList [3].transform.localPosition += new Vector3 (0.3f, 0, 0.2f);	
			}
			if (InstrumentList [4] != null) {
				InstrumentList [4].transform.localPosition += new Vector3 (0.3f, 0, 0.0f);	
			}
		}
		if (chara_data [selectCharaNumber [4]].CharaSize == 1) {
			YoukaiList [4].transform.localPosition += new Vector3 (0.3f, 0, 0.2f);	
			if (InstrumentList [4] != null) {
				InstrumentList [4].transform.localPosition += new Vector3 (0.3f, 0, 0.2f);	
			}
		}
		// CameraPosFix now holds only the size offset. In the example above, slot 1 stores (-1.0,
		// 0, 0.4).
		for (int i = 0; i < CameraPosFix.Length; ++i)
		{
			//位置座標を調整後の値から保存した値を引いて調整誤差を保存
			CameraPosFix [i] = YoukaiList[i].transform.localPosition - CameraPosFix [i];
		}

		// Read through IsCreateCharasEnd to learn that every model is created and placed.
		IsCreatePerfomer = true;
		yield break;
	}

	/// <summary>
	/// 妖怪作成
	/// </summary>
	private void CreateYoukai(int index, System.Action endCallback)
	{
		// 楽器変更IDの取得.
		int instrumentModelID = YoukaiDatabase.GetInstrumentModelIDFromYoukaiIDAndInstrument (DeliveryUserYoukais [index].youkai_id, DeliveryUserYoukais [index].instrument);

		// index is the slot, and the character data is looked up through selectCharaNumber[index].
		// The lambda runs once the model and instrument are ready, and instrumentModelID is passed
		// as the final argument.
		CharacterCreateController.SetReq (chara_data [selectCharaNumber [index]].YoukaiID, null,							//モデルとアニメーションの作成
			(GameObject model,GameObject instrument, Animator animator )=> 
			{
				// UnitAnime[index] is used as scratch: first the youkai's Animator, then the
				// instrument's, then the animator passed in.
				UnitAnime [index] = model.GetComponent <Animator> ();									//妖怪のAnimatorを保存
				YoukaiList [index] = model;																//妖怪の3Dモデルを保存
				YoukaiAnimList [index] = UnitAnime [index];												//妖怪のアニメーションを保存
				CharaSizeFix [index] = chara_data [selectCharaNumber [index]].CharaSize;				//妖怪のサイズを登録
				if (index == 2)
				{
					// Slot 2 is the player character, whose Animator is kept separately.
					player = YoukaiAnimList [index].GetComponent<Animator> ();										//プレイヤーのanimを保存
				}
				// This is the base position. CoCreatePerformer adds size offsets after every slot
				// has been created.
				YoukaiList[index].transform.localPosition = ArtistYoukaiPosition [index];							//妖怪の配置

				UnitAnime [index] = instrument.GetComponent <Animator> ();								//楽器のAnimatorを保存
				// With an animator path, the instrument stays a separate object that is positioned
				// and scaled like the youkai. Otherwise InstrumentList[index] stays unset, which
				// the null checks elsewhere rely on.
				if (chara_data [selectCharaNumber [index]].InstrumentList [0].AnimatorControllerPath != "None" &&
				    chara_data [selectCharaNumber [index]].InstrumentList [0].AnimatorControllerPath != null) {
					UnitAnime [index] = animator;														//アニメーション有りなら
					InstrumentList [index] = instrument;												//楽器の3Dモデルを保存
					InstrumentAnimList [index] = UnitAnime [index];										//楽器のアニメーションを保存
					if (index == 2)
					{
						player_gakki = InstrumentAnimList [index].GetComponent<Animator> ();			//プレイヤー楽器のanimを保存
					}
					instrument.transform.localScale = YoukaiList [index].transform.localScale;			//楽器のサイズを親に合わせる
					InstrumentList[index].transform.localPosition = ArtistYoukaiPosition [index];	//楽器の配置	
				}
				else if (UnitAnime [index] != null)
				{
					// ダミー妖怪に楽器を付ける
					GameObject c_c1 = FindDeep(YoukaiList [index], "Body_ATP", false);
					// An instrument without its own animation is parented to the Body_ATP bone and
					// its local transform reset, so it follows the body.
					instrument.transform.parent = c_c1.transform;
					instrument.transform.localPosition = Vector3.zero;
					instrument.transform.localEulerAngles = Vector3.zero;
					instrument.transform.localScale = Vector3.one;
				}

				// コントロールするスクリプトを追加する
				GameObject go = new GameObject();
				AttackModeControllerList[index] = go.AddComponent<AttackModeController>();
				Destroy(go);
				// The action controller lives on the youkai model itself.
				AttackModeControllerList [index].ActionController = YoukaiList[index].AddComponent<CharacterActionController>();
				// The instrument is passed only when an animated instrument was stored for this
				// slot.
				if (InstrumentAnimList [index] != null) {
					AttackModeControllerList [index].ActionController.SetObject (YoukaiList [index], YoukaiAnimList [index], InstrumentList [index], InstrumentAnimList [index]);
				} else {
					AttackModeControllerList [index].ActionController.SetObject ( YoukaiList [index], YoukaiAnimList [index], null, null );
				}
				// Loads the music impact effect using the type and Y/Z offsets read in ReadModel.
				AttackModeControllerList [index].ActionController.LoadAttackEffect (				//ミュージックインパクトをロード
					chara_data [selectCharaNumber [index]].MusicImpact,
					chara_data [selectCharaNumber [index]].MusicImpactAddPosY,
					chara_data [selectCharaNumber [index]].MusicImpactAddPosZ
				);
				// The same collision receiver and effect instances are shared by every slot.
				AttackModeControllerList [index].SetArtistCollision(ArtistCollision);						//当たり判定受け取りインスタンスを登録
				AttackModeControllerList [index].ActionController.SetArtistHitEffect (ArtistHitEffect);
				AttackModeControllerList [index].ActionController.CreateAdditionEffect (CharacterActionController.AdditionEffectType.Recovery, ArtistRecoveryEffect);
				AttackModeControllerList [index].ActionController.CreateAdditionEffect (CharacterActionController.AdditionEffectType.StatusUp, ArtistStatusUpEffect);

				// Waist is taken from the "c_c1" bone, falling back to "c_head", and is logged
				// when neither is found. It is later passed to the boss hit UI.
				chara_data [index].Waist = FindDeep (YoukaiList [index], "c_c1", false);						//妖怪の腰を保存
				if (chara_data [index].Waist == null) {
					chara_data [index].Waist = FindDeep (YoukaiList [index], "c_head", false);						//妖怪の腰を保存
					if (chara_data [index].Waist == null) {
						Debug.LogError ("Body_ATP is null. name = " + YoukaiList [index].name);
					}
				}

				// 攻撃モードのときだけの処理
				if (IsLiveAttackMode ()) {
					// Only attack mode switches the character to turning behaviour.
					AttackModeControllerList [index].ActionController.SetTurn (true);							//攻撃モード用の動作
				}

				// The name of slot 2 is the one shown in the debug text.
				DebugSelectCharaNames [index] = chara_data [selectCharaNumber [index]].YoukaiName;
				if (index == 2)
				{
					DebugMoveCharaNameText.text = DebugSelectCharaNames [index];
				}
				// The callback is called last, so CoCreatePerformer's counter reflects fully
				// set-up slots.
				if (null != endCallback)
				{
					endCallback();
				}
			// 楽器変更IDを渡して、妖怪の情報を作る.
			}, true, false, false, instrumentModelID);
	}

	/// <summary>
	/// 攻撃モードのステージ配置
	/// </summary>
	internal void SetAttackModePosition()
	{
		// Nothing is placed until the attack-mode stage object exists.
		if( null == AttackModeStageEtc )
		{
			return;
		}

		// addZfix stays 0 in this method, so the z step below adds nothing.
		int addZfix = 0;
		List<GameObject> audiencies = new List<GameObject> ();

		// Without a guest boss, each audience character gets an anchor child, taken in order
		// Center, Left, Right.
		if (IsGuestBoss == false) {
			string[] posName =  { "Center", "Left", "Right" };
			for (int i = 0; i < AudienceCharacters.Count; ++i) {
				audiencies.Add (AudiencePrefab.transform.Find (posName [i]).gameObject);
			}
		} else {
			// With a guest boss, one boss prefab is made from the first audience id's boss model
			// path and becomes the only anchor.
			MasterData.AudienceYoukai bossAudienceMasterData = Database<MasterData.AudienceYoukai>.Get (DeliveryAudienceYoukaiIds [0]);
			MasterData.AudienceYoukaiModel bossModelMasterData = Database<MasterData.AudienceYoukaiModel> .Get (bossAudienceMasterData.BossAttackModelId ());
			GameObject go = Instantiate (Resources.Load<GameObject> ("Prefabs/AttackMode/Boss/" + bossModelMasterData.Path () + "Boss"));
			go.transform.SetParent (AudiencePrefab.transform);
			audiencies.Add (go);
		}
		// Slots whose audience character is null are skipped here and handled in the placement
		// loop below.
		for (int i = 0; i < audiencies.Count; ++i) {
			if (null != AudienceCharacters [i]) {
				audiencies [i].SetActive (true);
				float scaleFix = DefaultAuddienceModelScale;			// 表示スケール補正　audienceYoukaiMasterDataに入れられるのか迷ったが
				float heightFix = DefaultAdjustEffectPosY;
				int sizeNum = 0;
				MasterData.AudienceYoukai audienceYoukaiData = Database<MasterData.AudienceYoukai> .Get (DeliveryAudienceYoukaiIds [i]);
				if (audienceYoukaiData != null) {
					MasterData.AudienceYoukaiModel audienceYoukaiModelData = null;
					// ボスかどうかで使う見た目を取得
					if (audienceYoukaiData.BossFlag () == 0) {
						audienceYoukaiModelData = Database<MasterData.AudienceYoukaiModel> .Get (audienceYoukaiData.AudienceYoukaiModelId ());
					} else {
						audienceYoukaiModelData = Database<MasterData.AudienceYoukaiModel> .Get (audienceYoukaiData.BossAttackModelId ());
					}
					if (audienceYoukaiModelData != null) {
						scaleFix = audienceYoukaiModelData.AttackScale ();
						sizeNum = audienceYoukaiModelData.Size ();
						heightFix = audienceYoukaiModelData.OverheadHeight ();
					} else {
						Debug.LogWarning ("Failure AudienceYoukaiModelDatabase Get = " + DeliveryAudienceYoukaiIds [i]);
					}
				} else {
					Debug.LogWarning ("Invalid audienceYoukaiId = " + DeliveryAudienceYoukaiIds [i]);
				}
				// A height that is not positive falls back to the default, so gauges and effects
				// never sit at or below the feet.
				if (heightFix <= 0f) {
					Debug.LogWarning ("Invalid heightAdjust Value = " + heightFix);
					heightFix = DefaultAdjustEffectPosY;
				}

				// The audience character is put under its anchor, with position, rotation and
				// uniform scale reset.
				AudienceCharacters [i].transform.SetParent (audiencies [i].transform);						//観客雑魚の子供にする
				AudienceCharacters [i].transform.localPosition = Vector3.zero;								//位置初期化
				AudienceCharacters [i].transform.localEulerAngles = Vector3.zero;							//回転初期化
				AudienceCharacters [i].transform.localScale = new Vector3 (scaleFix, scaleFix, scaleFix);	//表示倍率を調整
				// The "c_c1" bone is used for overhead effects. When it is missing, a warning is
				// logged and null is passed on.
				GameObject c_c1 = FindDeep (AudienceCharacters [i].gameObject, "c_c1", false);				//頭上エフェクト取得
				if (null == c_c1) {
					Debug.LogWarning ("NotFind AudienceCharacters[i].gameObject c_c1");
				}

				if (IsGuestBoss == false) {
					StageAudienceYoukais [i] = audiencies [i].gameObject.GetComponent<AudienceYoukaiOne> ();			//観客雑魚 
					StageAudienceYoukais [i].SetAttribute (AudienceAttribute [i]);										//属性設定
					// The HP gauge offset is 1.9 times the height, so a height of 1.0 puts the
					// gauge at y 1.9.
					StageAudienceYoukais [i].Init (AttackModeScoreOnce, GetHpDamageAttackMode, GetHpDamagePercent, AudienceCharacters [i], c_c1, heightFix, scaleFix);
					//観客雑魚hpゲージ調整
					AudienceYoukaiHpGaugesManager.InitSetting (i, new Vector3 (0f, 1.9f * heightFix, 0f), scaleFix, StageAudienceYoukais [i].gameObject, c_c1, IsGuestBoss);
				} else {
					// The boss gets the list of all character controllers along with the score and
					// damage delegates.
					BossController = audiencies [i].gameObject.GetComponent<AudienceBossBase> ();						//観客ボス
					BossController.SetAttribute (AudienceAttribute [i]);												//属性設定
					BossController.Init (AudienceCharacters [i], AttackModeScoreOnce, GetHpDamageAttackMode, GetHpDamagePercent, AttackModeControllerList, AlertArea, SetAtkObjPosInfo, IsiPhoneX);
					//観客ボスhpゲージ調整
					Vector3 pos = GetBossHpGaugesPos ();
					// The boss gauge uses a per-model position and a fixed enlarged scale.
					AudienceYoukaiHpGaugesManager.InitSetting (i, pos, scaleFix, BossController.gameObject, c_c1, IsGuestBoss);
					AudienceYoukaiHpGaugesManager.SetScale (i, new Vector3 (2f, 1.5f, 1f));

					// This one boss model starts hidden.
					if (GetBossModelId() == ModelIdKusoyumemigachino)
					{
						BossController.gameObject.SetActive(false);		//まだ呼び出さなくて良い
					}
				}
				//当たり判定調整
				if (IsGuestBoss == false) {
					// The collider radius and center come from tables indexed by model size, which
					// is 0 when the master data was missing.
					CapsuleCollider cl = audiencies [i].gameObject.GetComponent<CapsuleCollider> ();
					cl.height = AudienceColliderHeight;
					cl.center = new Vector3 (0, AudienceColliderCenterYTables [sizeNum], 0);
					cl.radius = AudienceRadiusTables [sizeNum];
				}
			}
		}
		//観客mob生存設定
		SetActiveAudiences( true );

		// キャラクターをステージに配置
		for (int i = 0; i < YoukaiList.Length; ++i) {							//妖怪の配置 foreachは遅くてダメ
			// Every slot is reset to its attack-mode start position, replacing the rhythm-game
			// offsets.
			Vector3 setPos = AttackModeDefine.AttackModeArtistYoukaiInitPositions [i];
			// The z step is the stage depth divided by the move count, times addZfix. For example,
			// a depth of 6 and 3 moves gives 2 per step, and 0 here.
			setPos.z += ((AttackModeDefine.MaxPositionZ - AttackModeDefine.MinPositionZ) / AttackModeDefine.MaxMoveCnt) * addZfix;
			YoukaiList [i].transform.localPosition = setPos;						
			// Only animated instruments exist as separate objects that need moving.
			if (InstrumentAnimList [i] != null) {						
				InstrumentList [i].transform.localPosition = setPos;
			}

			// Target list is rebuilt per character. In boss mode, each non-null entry adds the
			// same boss object.
			List<GameObject> targetAudiences = new List<GameObject> ();				//観客座標を登録
			for (int j = 0; j < AudienceCharacters.Count; ++j) {					//観客は重なっているから三回ループさせる
				if (null != AudienceCharacters [j]) {
					if (IsGuestBoss == false) {
						targetAudiences.Add (StageAudienceYoukais [j].gameObject);
					} else {
						targetAudiences.Add (BossController.gameObject);
					}
				} else {
					// A missing audience character hides its anchor and calls
					// SetAudienceCharaLargeValue for that slot.
					audiencies [j].gameObject.SetActive (false);
					SetAudienceCharaLargeValue (j);		// ヌルが混じってたら大型5体でヌルで開けた穴を塞ぐ
				}
			}
			// AttackModeControllerにアリーナ移動後の座標を登録
			AttackModeControllerList[i].Init(i, targetAudiences.ToArray(), UserYoukaiIds[i], IsGuestBoss);


			// Each character gets its own aura instance at one tenth scale, and its "aura_import"
			// Animator goes to the action controller.
			AttackModeControllerList[i].SetAppealZoneAnimator(this.AppealZoneAnimator);
			GameObject aura = Instantiate(this.AppealZoneAura) as GameObject;
			aura.transform.SetParent(YoukaiList[i].transform);
			aura.transform.localPosition = Vector3.zero;
			aura.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			aura.SetActive(true);
			// キャラクター制御クラスにAnimatorを登録
			AttackModeControllerList[i].ActionController.SetAuraAnimator(aura.transform.Find("aura_import").GetComponent<Animator>());
		
			// In boss mode, the hit UI is tied to the character's Waist bone found in
			// CreateYoukai.
			if (this.IsGuestBoss)
			{
				AttackModeControllerList[i].ActionController.SetBossAttackHitUIController(BossAttackHitUI, chara_data[i].Waist);
			}
		}

		// 評価判定変更
		AttackModeDefine.ScoreResultBadCallback = SetScoreBadAttackModeArtist;
	}
	/// <summary>
	/// Returns the boss HP gauge offset per boss model. Unlisted models get (2.5, 2.1, -1), the
	/// first three listed keep z at 0, and Mosomonmon uses -2.
	/// </summary>
	private UnityEngine.Vector3 GetBossHpGaugesPos()
	{
		Vector3 pos = Vector3.zero;

		// 個別調整
		int myModelId = this.GetBossModelId();
		if (myModelId == ModelIdMitsumatanozuchi)
		{
			pos.x = 3.5f;
			pos.y = 3.1f;
		}
		else if (myModelId == ModelIdDaikokaisencho)
		{
			pos.x = 2.5f;
			pos.y = 2.3f;
		}
		else if (myModelId == ModelIdYamelinjasensei)
		{
			pos.x = 2.5f;
			pos.y = 1.9f;
		}
		else if (myModelId == ModelIdMosomonmon)
		{
			pos.x = 3.5f;
			pos.y = 1.9f;
			// 後ろ向いているのでここだけｚを大きくずらす
			pos.z = -2f;
		}
		// 歌舞伎ROID
		else if (myModelId == ModelIdKabukiroid)
		{
			pos.x = 3.1f;
			pos.y = 1.9f;
			pos.z = -1f;
		}
		// ギャラクタリアン
		else if (myModelId == ModelIdGalactalian)
		{
			pos.x = 2.9f;
			pos.y = 2.9f;
			pos.z = -1f;
		}
		// プリズンブレイカー
		else if (myModelId == ModelIdPrisonbreaker)
		{
			pos.x = 2.5f;
			pos.y = 1.0f;
			pos.z = -1f;
		}
		// ゴゴゴッドファーザー
		else if (myModelId == ModelIdGogogogodfather)
		{
			pos.x = 2.5f;
			pos.y = 1.0f;
			pos.z = -1f;
		}
		// くそ夢見ガチっの
		else if (myModelId == ModelIdKusoyumemigachino)
		{
			pos.x = 2.5f;
			pos.y = 1.5f;
			pos.z = -1f;
		}
		else
		{
			pos.x = 2.5f;
			pos.y = 2.1f;
			pos.z = -1f;
		}

		return pos;
	}
	/// <summary>
	/// 攻撃モード中のサイズ設定
	/// </summary>
	internal void SetAttackModeScale()
	{
		// Applies the AttackScale from ReadModel by slot index, and to the instrument only when it
		// is animated.
		for (int i = 0; i < YoukaiList.Length; ++i) {					//妖怪の配置 foreachは遅くてダメ
			YoukaiList [i].transform.localScale = chara_data [i].AttackScale;

			if (InstrumentAnimList [i] != null) {						
				InstrumentList [i].transform.localScale = chara_data [i].AttackScale;
			}
		}
	}

	/// <summary>
	/// キャラクター生成に関するBool取得
	/// </summary>
	/// <returns> 結果 (bool型)</returns>
	protected bool IsCreateCharasEnd()
	{
		return IsCreatePerfomer;
	}
	//キャラ・楽器アクティブ切り替え
	protected void SetActiveCharasGakkis(bool isActive)
	{
		// Each youkai and instrument is null-checked, so slots without a separate instrument are
		// skipped.
		for (int i = 0; i < YoukaiList.Length; ++i)
		{
			if (YoukaiList[i] != null)
			{
				YoukaiList [i].SetActive( isActive );
			}
			if (InstrumentList[i] != null)
			{
				InstrumentList [i].SetActive( isActive );
			}
		}
	}

	/// <summary>
	/// キャラクター画面外配置.
	/// </summary>
	/// <param name="isOffScreen">画面外に位置するならtrue</param>
	protected void SetCharaOffScreenPos( bool isOffScreen )
	{
		// Returns when already in the requested state, or while SpeedingUp is set, so repeated
		// calls never add the offset twice.
		if ((isOffScreen && IsCharaOffScreenPos) || ((false == isOffScreen) && (false == IsCharaOffScreenPos)) || SpeedingUp) {
			return;
		}

		// State is set before moving so that the check above guards the next call.
		IsCharaOffScreenPos = isOffScreen;
		// Zがプラスへ移動するので足して移動量を決める
		Vector3 posFix = ResultCharaPosFix;
		// Coming back subtracts the same offset. With (0, 0, 5), going off screen adds 5 on z and
		// returning removes it.
		if (false == isOffScreen) {
			posFix.x = -posFix.x;
			posFix.y = -posFix.y;
			posFix.z = -posFix.z;
		}
		// Every character moves by the same offset, and the instrument follows when one was
		// stored.
		for (int i = 0; i < YoukaiList.Length; ++i) {
			YoukaiList [i].transform.localPosition += posFix;

			if (InstrumentList [i] != null) {	//楽器をだす
				InstrumentList [i].transform.localPosition += posFix;
			}
		}
	}
}
