/*
 * Drives the hit volumes and landing effects of appeal-technique attacks on the stage.
 * StartHitCollision picks a hit object by attack type, fills in its attack info, places and sizes
 * it, activates it and resets the shared Timer. Update then grows or moves each active hit every
 * frame until Timer reaches one second, when the hit is hidden. Landing effects come from two
 * sources: scene-assigned LandingEffects, which InitLandingEffects caches, and per-artist effects,
 * which LoadLandingEffects loads asynchronously into slots number and number+5.
 * SetCharaLandingEffect shows these effects, and coroutines hide them after 3.5 seconds. The class
 * also shows, hides and reparents the fireable board and the per-slot ok marks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// アピールワザの攻撃 
/// </summary>
public class AppealWazaAttack : ControllerBase
{
	/// 当たり判定オブジェクト 
	[SerializeField]
	private GameObject[] Hits;			// 最初は消えた状態になっている

	/// 計測時間 
	private float			Timer;

	/// ステージの観客ようかいクラス 
	private AudienceYoukaiOne[]		StageAudienceYoukais;

	/// ステージ上部に出現する着弾地点のエフェクト
	[SerializeField]
	private GameObject[]	LandingEffects;
	/// 最初の方に走らせるエフェクトか
	[SerializeField]
	private bool[]			IsAsFirstLandingEffects;
	/// 着弾地点のエフェクトで鳴らすSE
	[SerializeField]
	private string[]		LandingEffectSeNames;

	/// アーティスト最大数
	private const int ArtistMax = 5;
	/// アーティストのエフェクトが着弾まで1回走らせる時に何回走らせるか
	private const int LandingEffectOnceMax = 2;
	/// 5アーティスト1回はエフェクトが走る為、アーティストが走らせる最大数は10
	private const int ArtistLandingEffectMax = ArtistMax * LandingEffectOnceMax;
	/// 観客最大数
	private const int AudienceMax = 3;
	/// アーティストのID
	private int[] ArtistIDs;

	/// アピールワザ発動可能状態の盤面
	[SerializeField]
	private GameObject AppealWazaFireableBoard;

	/// アピールワザ使用ok印の親オブジェクト
	[SerializeField]
	private GameObject[] AppealWazaOkMarkRoot;
	/// アピールワザ使用ok印
	[SerializeField]
	private GameObject[] AppealWazaOkMark;
	/// アピールワザ使用ok印のレンダラー
	[SerializeField]
	private SpriteRenderer[] AppealWazaOkMarkRenderers;
	/// アピールワザ使用ok印のスプライト達
	[SerializeField]
	private Sprite[] AppealWazaOkMarkSprites;

	/// 攻撃クラス
	private StageCollisionAttackInfo[] AttackInfo = new StageCollisionAttackInfo[(int)AppealWazaAttackType.Max];
	/// Setアクティブfalseをするのにかかる時間 
	private readonly float		SetActiveFalseTime = 1.0f;
	/// 観客に対して，位置にスケーリングの設定・許容量
	private float TargetScaleUpMax = 3f;

	/// 中心の観客に対して当たる位置
	private readonly Vector3	CenterTargetAudience = new Vector3(0f, 0f, -4.5f);
	/// 中心のアーティストに対して当たる位置
	private readonly Vector3	CenterTargetArtist = new Vector3(0f, 0f, 1.5f);

	/// 中心に対してスケーリングの設定・初期化
	private readonly float		ScaleInit = 0.5f;
	/// 中心に対してスケーリングの設定・最大
	private readonly float		ScaleMax = 7f;
	/// 中心に対してスケーリングの設定・1回に増やす量
	private readonly float		ScaleAddOnce = 0.5f;

	/// 順位つけ追加パフォーマンスが前後に動く 
	private readonly Vector3	FrontToBackMoveSpeed = new Vector3(0f, 0f, -0.31f);
	/// ツバサ連続が画面奥に動く 
	private readonly Vector3	ThroughMoveSpeed = new Vector3(0f, 0f, -1.0f);
	/// ツバサ連続が左から右に動く 
	private readonly Vector3	FromLeftToRightMoveSpeed = new Vector3(-1f, 0f, 0f);

	/// 共通スケーリングの設定・初期化
	private readonly float		ScaleInitCommon = 0.5f;
	/// 共通スケーリングの設定・最大
	private readonly float		ScaleMaxCommon = 2f;
	/// 共通スケーリングの設定・1回に増やす量
	private readonly float		ScaleAddOnceCommon = 0.2f;

	/// 心の声サイズ2の時のスケーリングを取得する。当たり判定設定の為必須
	private readonly float		HitColliSize2 = 2f;
	/// 心の声サイズ3の時のスケーリングを取得する。当たり判定設定の為必須
	private readonly float		HitColliSize3 = 2.5f;

	/// 初期エフェクトの位置一時保存用
	private List<Vector3>	LandingEffectsInitPos = new List<Vector3>();
	/// 動いているエフェクトを格納する
	private GameObject[]	ActiveLandingEffects = new GameObject[2];
	/// 着弾アーティストのエフェクトが入っているリスト
	private GameObject[]	ArtistLandingEffects = new GameObject[ArtistLandingEffectMax];
	/// 最初の位置情報
	private Vector3[]		ArtistLandingEffectsInitPos = new Vector3[ArtistLandingEffectMax];

	/// エフェクト配備場所
	protected readonly string	EffectPathRoot = "3D/Effect/Appeal_Effect_hit/";
	/// 汎用パーティクルのエフェクトのpath
	protected readonly string	PrefabName = "jibanyan_hit/sp10301003_01a0";

	/// 着弾地点に当たり判定つきのエフェクトを出す為のリスト
	private List<LandingHitAll> LandingHitAllList = new List<LandingHitAll>();

	/// 着弾アーティストのエフェクトが続けて呼ばれる時非表示にする時間の遅らせ
	private readonly float	LandingEffectActiveOffTime = 3.5f;

	/// 着弾までの盤面位置に当たり判定を出す時に
	private class LandingHitAll
	{
		/// <summary>
		/// CoSetArtistLandingEffectSecond finds an entry by comparing this to
		/// LandingEffectData.ArtistID, and the first matching entry wins.
		/// </summary>
		public int ArtistID;
		/// <summary>
		/// Holds one clone per audience slot (AudienceMax = 3), made in LoadLandingEffects from the
		/// artist's second effect; each index matches a position in StageAudienceYoukais.
		/// </summary>
		public GameObject[] ArtistLandingEffectHits = new GameObject[AudienceMax];
	}

	/// SpWazaの種類
	public enum AppealWazaAttackType
	{
		/// <summary>
		/// StartHitCollision ignores None completely.
		/// </summary>
		None = -1,			// なんもしない攻撃

		/// <summary>
		/// Values 0 to 10 are used directly as indices into Hits and AttackInfo, so the inspector
		/// order of Hits must follow this enum.
		/// </summary>
		CenterScaleUp = 0,		// 順位

		FrontToBackMove = 1,	// じばんあん・おばけ

		Jibanyan = 2,			// ジバニャン

		FubukihimeLeft = 3,		// 左から攻撃してくる雪コマさん
		Fubukihime = FubukihimeLeft,
		/// <summary>
		/// StartHitCollision starts FubukihimeRight automatically when FubukihimeLeft starts.
		/// </summary>
		FubukihimeRight = 4,	// 右から攻撃してくる雪コマさん

		Kyuubi = 5,				// 九尾の狐・シリアス心の声・サイズ小

		Through = 6,			// つばさ

		Cross1 = 7,				// セツナ

		Cross2 = 8,				// シンプルな攻撃

		/// <summary>
		/// Cross aliases Cross1; SetCharaLandingEffect compares against this name.
		/// </summary>
		Cross = Cross1,

		TargetScaleUp = 9,		// 注目・ぽーちゃん

		FromLeftToRight = 10,	// ヨモヤマ

		/// <summary>
		/// Max sizes AttackInfo at 11 entries; SetInitSetting fills only as many as Hits has.
		/// </summary>
		Max,
	}

	/// アピールワザのエフェクトの種類
	public enum AppealWazaEffectType
	{
		None = -1,			// なんもしない攻撃

		AttackAll = 0,		// 全体攻撃

		PowerUp = 1,		// パワーアップ

		HpUp = 2,			// ライフ回復
		/// <summary>
		/// In SetCharaLandingEffect, HpUpAll and StatusUpAll move the first landing effect to
		/// CenterTargetArtist.
		/// </summary>
		HpUpAll = 3,		// 全体ライフ回復

		StatusUpAll = 4,	// 全体ステータスUP

		EnemyParamDown= 5,		// 敵ステータスダウン

		Max,
	}

	/// 落下地点のエフェクトの種類
	public enum LandingEffectType
	{
		/// <summary>
		/// These values index LandingEffects, IsAsFirstLandingEffects, LandingEffectSeNames and
		/// LandingEffectsInitPos in parallel; SetLandingEffect checks each array's length before
		/// reading it.
		/// </summary>
		Jibanyan = 0,			// ジバニャン

		Fubukihime = 1,			// 左から攻撃してくる雪コマさん

		Kyuubi = 2,				// 九尾の狐・シリアス心の声・サイズ小

		Max,
	}

	/// 着弾地点のエフェクトに被って心の声やエフェクトがある時に高さを上げる用
	internal static readonly float		LandingEffectAddPosY = 2000f;

	//----------------------------------------------------------------------------
	/*!
		@brief		Start
					
		@li
					
		@return		None
	*/
	//----------------------------------------------------------------------------
	private void Start()
	{
		// Start runs the full initialisation; CheckAttackInfo also calls it when AttackInfo is
		// still empty.
		SetInitSetting();
	}



	//----------------------------------------------------------------------------
	/*!
		@brief		初期設定
					
		@li
					
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	public void SetInitSetting()
	{
		// Hits must have no more than 11 entries, because AttackInfo is sized by the enum; Hits[i]
		// is the hit for the attack type whose value is i.
		for (int i = 0; i < Hits.Length; i++)
		{
			AttackInfo[i] = Hits[i].GetComponent<StageCollisionAttackInfo>();
			// Hits start hidden, because Update and IsStartAttack treat an active hit as a running
			// attack.
			Hits[i].SetActive(false);
		}
		// Hides the scene landing effects and stores their local positions as the bases that later
		// offsets are added to.
		InitLandingEffects();
		// Uses the single-argument overload, so the board keeps its current parent and position.
		SetActiveAppealWazaFireableBoard(false);
		// オブジェクト自体を使う為ここでアクティブにしておく
		gameObject.SetActive(true);
	}

	//----------------------------------------------------------------------------
	/*!
		@brief		観客の登録
					
		@li
					
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	internal void SetStageAudienceYoukais(AudienceYoukaiOne[] stageAudienceYoukais)
	{
		// CoSetArtistLandingEffectSecond walks the stored array for CenterScaleUp effects and
		// stops at the first null slot.
		StageAudienceYoukais = stageAudienceYoukais;
	}


	//----------------------------------------------------------------------------
	/*!
		@brief		Updateの動き
					
		@li
					
		@return		None
	*/
	//----------------------------------------------------------------------------
	private void Update()
	{
		// isAdd makes the shared Timer advance only once per frame, however many hits are active,
		// because all hits share one clock.
		bool isAdd = false;
		for (int i = 0; i < Hits.Length; i++)
		{
			if (Hits[i].activeSelf)
			{
				if (!isAdd)
				{
					Timer += Time.deltaTime;
					isAdd = true;
				}
				// 一定時間経過でアクティブをFalse
				if (Timer >= SetActiveFalseTime)
				{
					// Once Timer reaches SetActiveFalseTime (1 s), each active hit is hidden;
					// StartHitCollision resets the shared Timer, so a new attack also extends hits
					// that are already running.
					Hits[i].SetActive(false);
					continue;
				}

				// The hit index is used as the attack type. Active types without a case here, such
				// as Kyuubi, stay as they were placed.
				switch (i)
				{
					// 順位
					case (int)AppealWazaAttackType.CenterScaleUp:
					{
						Vector3 scale = Hits[i].transform.localScale;
						if (scale.x < ScaleMax)
						{
							// Growth is per frame, not per second: starting from ScaleInit 0.5 and
							// adding 0.5 each step, x reaches ScaleMax 7 after 13 frames and then
							// stops.
							SetScale(Hits[i], scale.x + ScaleAddOnce);
						}
					}
					break;
					// 注目
					case (int)AppealWazaAttackType.TargetScaleUp:
					{
						Vector3 scale = Hits[i].transform.localScale;
						if (scale.x < TargetScaleUpMax)
						{
							// The limit is checked before adding, so the scale can pass it by one
							// step; with a max of 2.5, the scale goes 0.5, 0.85, 1.2, 1.55, 1.9,
							// 2.25, 2.6 and then stops.
							SetScale(Hits[i], scale.x + 0.35f);
						}
					}
					break;
					// じばんあんおばけ
					case (int)AppealWazaAttackType.FrontToBackMove:
					{
						// Moves by a fixed offset each frame, not scaled by deltaTime, so the
						// total distance depends on how many frames fit in the one-second
						// lifetime.
						AddPos(Hits[i], FrontToBackMoveSpeed);
					}
					break;
					case (int)AppealWazaAttackType.Through:
					{
						// Through starts 5 units along +z from its start position and moves back 1
						// unit toward -z each frame.
						AddPos(Hits[i], ThroughMoveSpeed);
					}
					break;
					case (int)AppealWazaAttackType.FromLeftToRight:
					{
						// FromLeftToRight starts 5 units along +x and moves 1 unit toward -x each
						// frame.
						AddPos(Hits[i], FromLeftToRightMoveSpeed);
					}
					break;
					// ジバニャン
					case (int)AppealWazaAttackType.Jibanyan:
					{
						Vector3 scale = Hits[i].transform.localScale;
						if (scale.y < ScaleMaxCommon)
						{
							// Only Y grows here, by 0.2 each frame from ScaleInitCommon 0.5; after
							// 8 frames it ends near 2.1, because the last step starts at 1.9,
							// which is still below 2.
							SetScaleY(Hits[i], scale.y + ScaleAddOnceCommon);
						}
					}
					break;
					// 雪姫左右
					case (int)AppealWazaAttackType.FubukihimeLeft:
					case (int)AppealWazaAttackType.FubukihimeRight:
					{
						// The Fubukihime pair uses the same Y growth; their X width was fixed at
						// start by SetCollisionStartSetting.
						Vector3 scale = Hits[i].transform.localScale;
						if (scale.y < ScaleMaxCommon)
						{
							SetScaleY(Hits[i], scale.y + ScaleAddOnceCommon);
						}
					}
					break;
					// セツナ
					case (int)AppealWazaAttackType.Cross1:
					case (int)AppealWazaAttackType.Cross2:
					{
						// The Cross pair uses the same Y growth and keeps the X width set at
						// start.
						Vector3 scale = Hits[i].transform.localScale;
						if (scale.y < ScaleMaxCommon)
						{
							SetScaleY(Hits[i], scale.y + ScaleAddOnceCommon);
						}
					}
					break;
				}
			}
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief		攻撃クラスのチェック（記入忘れがちな為）
					
		@li
					
		@return		None
	*/
	//----------------------------------------------------------------------------
	private void CheckAttackInfo()
	{
		// 記入忘れがちな為、
		if (AttackInfo[0] == null)
		{
			// Runs Start again when the first AttackInfo slot is empty, which happens when an
			// attack is requested before Start has run; this also hides every hit and the board
			// again.
			Start();
		}
	}


	//----------------------------------------------------------------------------
	/*!
		@brief		番号から当たり判定を開始する
					
		@li
					
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	internal void StartHitCollision(Vector3 startPos, int number, AttackModeDefine.MusicInpactPower power, int attackNumber, int charaNum)
	{
		// Gets the slot's data registered by InitListLandingEffectData and passes its attack type
		// and collider size to the typed overload.
		LandingEffectData landingEffectData = LiveDefineAppealWaza.GetLandingEffectData(number);
		AppealWazaAttackType type = landingEffectData.AttackType;
		StartHitCollision(startPos, type, power, attackNumber, landingEffectData.HitColliSize, charaNum);
	}

	//----------------------------------------------------------------------------
	/*!
		@brief		当たり判定を開始する
					
		@li
					
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	internal void StartHitCollision(Vector3 startPos, AppealWazaAttackType type, AttackModeDefine.MusicInpactPower power, 
	                                int attackNumber, int hitColliSize, int charaNum)
	{
		// With None, no attack info is set, nothing is activated and Timer is left unchanged.
		if (type != AppealWazaAttackType.None)
		{
			int index = (int)type;
			// Makes sure AttackInfo is filled before it is read.
			CheckAttackInfo();
			// The attack info is filled before the hit is activated, so collisions see the current
			// values.
			AttackInfo[index].SetAttackInfo(attackNumber, AttackModeDefine.MusicImpactType.None, power, charaNum);
			AttackInfo[index].SetAppealWaza();

			// 初期位置の設定
			Vector3 pos = Vector3.zero;
			pos = startPos;
			// Places the hit one unit above startPos on y; some cases below replace this position.
			pos.y++;
			Hits[index].transform.localPosition = pos;

			switch (index)
			{
				// 順位
				case (int)AppealWazaAttackType.CenterScaleUp:
				case (int)AppealWazaAttackType.Kyuubi:
					// CenterScaleUp and Kyuubi ignore startPos and sit at CenterTargetAudience (0,
					// 0, -4.5) with scale 0.5; only CenterScaleUp grows afterwards in Update.
					SetScale(Hits[index], ScaleInit);
					Hits[index].transform.localPosition = CenterTargetAudience;
					break;
				// 注目
				case (int)AppealWazaAttackType.TargetScaleUp:
					// The growth limit comes from hitColliSize: 2 becomes 2.5, and any other value
					// is used as it is, so 3 gives a limit of 3.
					SetScale(Hits[index], ScaleInit);

					float max = hitColliSize;
					// もし2（ビッグサイズ）だったら、2.5にする。
					if (hitColliSize == 2)
					{
						max = HitColliSize3;
					}
					TargetScaleUpMax = max;
					break;
				// じばんあんおばけ
				case (int)AppealWazaAttackType.FrontToBackMove:
					// FrontToBackMove keeps the raised startPos and its current scale, then moves
					// in Update.
					break;
				// ツバサ
				case (int)AppealWazaAttackType.Through:
					// Sets only the X width, keeping Y, then moves 5 units along +z so the
					// per-frame -z motion sweeps back across the stage.
					SetCollisionStartSetting(index, hitColliSize, false);
					AddPos(Hits[index], new Vector3(0f, 0f, 5f));
					break;
				// ヨモヤマ
				case (int)AppealWazaAttackType.FromLeftToRight:
					SetCollisionStartSetting(index, hitColliSize, false);
					// Sets only the X width, then moves 5 units along +x so the per-frame -x
					// motion sweeps across.
					AddPos(Hits[index], new Vector3(5f, 0f, 0f));
					break;
				// ジバニャン
				case (int)AppealWazaAttackType.Jibanyan:
					// Resets Y to 0.5, sets the X width, then centres the hit on x = 0.
					SetCollisionStartSetting(index, hitColliSize, true);
					SetPosX(Hits[index], 0f);
					break;
				// 左から攻撃してくる雪コマさん
				case (int)AppealWazaAttackType.FubukihimeLeft:
					// The 0.7 factor narrows the width: size 2 gives 1.4 and any other size gives
					// 1.75. The recursive call then activates FubukihimeRight, which resets Timer
					// before this hit is itself activated.
					SetCollisionStartSetting(index, hitColliSize, true, 0.7f);
					// もし左なら、右も発動してほしいので同時発動する
					StartHitCollision(startPos, AppealWazaAttackType.FubukihimeRight,
						power, attackNumber, hitColliSize, charaNum);
					break;
				// 右から攻撃してくる雪コマさん（左が発動すると勝手に発動されるので、使用されない）
				case (int)AppealWazaAttackType.FubukihimeRight:
					SetCollisionStartSetting(index, hitColliSize, true, 0.7f);
					break;
				// セツナ
				case (int)AppealWazaAttackType.Cross1:
					// Uses the same 0.7 width as the Fubukihime pair; the recursive call also
					// starts Cross2 with the same parameters.
					SetCollisionStartSetting(index, hitColliSize, true, 0.7f);
					// もし左なら、右も発動してほしいので同時発動する
					StartHitCollision(startPos, AppealWazaAttackType.Cross2,
					                  power, attackNumber, hitColliSize, charaNum);
					break;
				// シンプルな攻撃（左が発動すると勝手に発動されるので、使用されない）
				case (int)AppealWazaAttackType.Cross2:
					SetCollisionStartSetting(index, hitColliSize, true, 0.7f);
					break;
			}
			// アクティブON
			Hits[index].SetActive(true);
			// Timer is shared by all hits, so every hit still running gets a fresh one-second
			// lifetime.
			Timer = 0f;
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief		当たり判定の初期サイズ設定
					
		@li
					
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	private void SetCollisionStartSetting(int index, int hitColliSize, bool isSetScaleY, float scaleAdjust = 1f)
	{
		// Y is reset only for types that grow on Y in Update; Through and FromLeftToRight keep
		// their current Y.
		if (isSetScaleY)
		{
			SetScaleY(Hits[index], ScaleInitCommon);
		}
		// Size 2 gives 2 and any other size gives 2.5, which is then multiplied by scaleAdjust;
		// for example, size 3 with the default factor gives an X of 2.5.
		float max = hitColliSize == 2 ? HitColliSize2 : HitColliSize3;
		max *= scaleAdjust;
		SetScaleX(Hits[index], max);
	}

	/*!
	@brief		StartAttackの許可が出てるかどうか
				ゲーム終了での技使用防止用
	@li
					
	@param		[in]
	@param		[out]
	@return		
	*/
	internal bool IsStartAttack()
	{
		// 当たり判定が全部falseなら、攻撃を開始できる
		bool isSpWaza = true;
		// Returns true only when no hit is active, so a new attack waits until every hit has
		// passed its one second since the last start.
		for (int i = 0; i < Hits.Length; i++)
		{
			// アクティブのものがあるなら
			if (Hits[i].activeSelf)
			{
				isSpWaza = false;
				break;
			}
		}
		return isSpWaza;
	}


	/// 味方アーティストの着弾地点のエフェクトを読み込む
	public void InitLandingEffects(int[] artistIDs, int[] NeededSoulCounts)
	{
		// ArtistIDs is kept because CoSetArtistLandingEffectSecond reads it by slot. Loading runs
		// as a coroutine, so the effects are not ready as soon as this returns.
		ArtistIDs = artistIDs;
		StartCoroutine(LoadLandingEffects(artistIDs, NeededSoulCounts));
	}

	//----------------------------------------------------------------------------
	/*!
		@brief		着弾地点のエフェクトをキャッシュする
		@li			読み込んだエフェクトはアクティブfalse
		@param		None
		@return		None
	*/
	//----------------------------------------------------------------------------
	private IEnumerator LoadLandingEffects(int[] artistIDs, int[] NeededSoulCounts)
	{
		// 着弾地点のエフェクトの情報を入れる（ツバサなどの関係でそうしている）
		LiveDefineAppealWaza.InitListLandingEffectData(artistIDs, NeededSoulCounts);

		// 味方のアーティストの着弾地点のエフェクトはキャッシュ
		for (int i = 0; i < artistIDs.Length; i++)
		{
			// The creation callback sets isLoop to false; the loop below yields frames until then,
			// so only one load request is pending at a time.
			bool isLoop = true;
			// Slot i of the data list matches artistIDs[i]; the first effect goes into
			// ArtistLandingEffects[i], which is 0 to 4.
			LandingEffectData data = LiveDefineAppealWaza.GetLandingEffectData(i);
			AppealWazaCreateController.SetReq(AppealWazaCreateController.Category.Effect,
			                                  EffectPathRoot + data.FilePathFirst,
			                                  null, delegate(GameObject obj, RuntimeAnimatorController controller)
			{
				// Cached effects start inactive; their loaded local position becomes the base to
				// which SetCharaLandingEffect adds the start position.
				ArtistLandingEffects[i] = obj;
				ArtistLandingEffects[i].SetActive(false);	
				ArtistLandingEffectsInitPos[i] = ArtistLandingEffects[i].transform.localPosition;
				isLoop = false;
			});
			while (isLoop)
			{
				yield return null;
			}
			yield return null;

			// 着弾地点の2つめのエフェクトも走らせる時はこっち。
			if (!string.IsNullOrEmpty(data.FilePathSecond))
			{
				isLoop = true;
				// Second effects sit ArtistMax (5) slots later, so slot 2's second effect is at
				// index 7; this is why the arrays hold 10 entries.
				int index = i + ArtistMax;
				AppealWazaCreateController.SetReq(AppealWazaCreateController.Category.Effect,
				                                  EffectPathRoot + data.FilePathSecond,
				                                  null, delegate(GameObject obj, RuntimeAnimatorController controller)
				{
					// The second effect is stored and hidden in the same way as the first.
					ArtistLandingEffects[index] = obj;
					ArtistLandingEffects[index].SetActive(false);	
					ArtistLandingEffectsInitPos[index] = ArtistLandingEffects[i].transform.localPosition;
					isLoop = false;
				});
				while (isLoop)
				{
					yield return null;
				}
				yield return null;
				// もしAttackTypeがCenterScaleUpなら、リストに入れて観客分のエフェクトオブジェクトを生成
				if (data.AttackType == AppealWazaAttackType.CenterScaleUp)
				{
					// For a CenterScaleUp artist with a second effect, three clones of that effect
					// are added to LandingHitAllList under the artist's ID; artists without a
					// second effect get no entry.
					LandingHitAll add = new LandingHitAll();
					add.ArtistID = data.ArtistID;
					for (int a = 0; a < add.ArtistLandingEffectHits.Length; a++)
					{
						// 生成
						add.ArtistLandingEffectHits[a] = Instantiate(ArtistLandingEffects[index]) as GameObject;
					}
					LandingHitAllList.Add(add);
				}

			}
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief		着弾地点のエフェクトをキャッシュする
					
		@li
					
		@param		None
		@return		None
	*/
	//----------------------------------------------------------------------------
	private void InitLandingEffects()
	{
		// LandingEffects follows LandingEffectType order, and positions are added in the same
		// order, so LandingEffectsInitPos[(int)type] gives the base for that type.
		for (int i = 0; i < LandingEffects.Length; i++)
		{
			LandingEffects[i].SetActive(false);
			LandingEffectsInitPos.Add(LandingEffects[i].transform.localPosition);
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief		味方キャラクターの着弾地点のエフェクト
					
		@li
					
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	internal void SetCharaLandingEffect(AppealWazaAttackType type, Vector3 startPos)
	{
		// Maps attack types to the three scene landing effects. TargetScaleUp, Cross1, Cross2,
		// FromLeftToRight and None show nothing.
		switch (type)
		{
			case AppealWazaAttackType.CenterScaleUp:
			case AppealWazaAttackType.FrontToBackMove:
			case AppealWazaAttackType.FubukihimeRight:
			case AppealWazaAttackType.Through:
				// These four types share the Jibanyan effect and sound. Count 0 uses the first
				// ActiveLandingEffects slot and replaces whatever is there.
				SetLandingEffect(LandingEffectType.Jibanyan, startPos, SoundDefine.SeNameAppealWazaHitJibanyan, 0);
				break;
			// ジバニャン
			case AppealWazaAttackType.Jibanyan:
				SetLandingEffect(LandingEffectType.Jibanyan, startPos, SoundDefine.SeNameAppealWazaHitJibanyan, 0);
				break;
			// 雪姫左
			case AppealWazaAttackType.FubukihimeLeft:
				SetLandingEffect(LandingEffectType.Fubukihime, startPos, SoundDefine.SeNameAppealWazaHitFubukihime, 0);
				break;

			case AppealWazaAttackType.Kyuubi:
				// Kyuubi has its own effect but falls back to the Fubukihime sound name;
				// SetLandingEffect prefers the inspector sound for the type if one is set.
				SetLandingEffect(LandingEffectType.Kyuubi, startPos, SoundDefine.SeNameAppealWazaHitFubukihime, 0);

				break;
		}
	}


	//----------------------------------------------------------------------------
	/*!
		@brief		味方キャラクターの着弾地点のエフェクト
		
		@li
					
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	internal void SetCharaLandingEffect(int number, Vector3 startPos)
	{
		// エフェクトの位置情報のバックアップ
		Vector3 originPos = startPos;
		// 4番目（アーティストが5体の時の番号4までがアーティスト）
		if (ArtistMax > number)
		{
			// Only slots 0 to 4 are handled; higher numbers return without showing anything. The
			// slot's data decides how startPos is adjusted below.
			LandingEffectData landingEffectData = LiveDefineAppealWaza.GetLandingEffectData(number);

			// 順位:１番目の攻撃開始位置（中心）
			if (landingEffectData.AttackType == AppealWazaAttackType.CenterScaleUp)
			{
				// CenterScaleUp ignores the caller's position and uses the audience centre.
				startPos = CenterTargetAudience;
			}
			// つばさ:攻撃開始位置を変更（画面端）
			else if (landingEffectData.AttackType == AppealWazaAttackType.Through)
			{
				// Through keeps x but moves z to the audience row at -4.5. For four artist IDs, x
				// is widened by a factor: an x of 2 with factor 1.4 becomes 2.8.
				startPos.z = CenterTargetAudience.z;
				if (landingEffectData.ArtistID == 30)
				{
					startPos.x *= 3f;
				}
				else if (landingEffectData.ArtistID == 31)
				{
					startPos.x *= 1.4f;
				}
				else if (landingEffectData.ArtistID == 45)
				{
					startPos.x *= 1.6f;
				}
				else if (landingEffectData.ArtistID == 34)
				{
					startPos.x *= 1.4f;
				}
			}
			// 注目:攻撃開始位置を変更（キャラ）
			else if (landingEffectData.AttackType == AppealWazaAttackType.TargetScaleUp)
			{
				// ぽーちゃんならエフェクトが見えやすいように
				if (landingEffectData.ArtistID == 20)
				{
					// For TargetScaleUp, artist ID 20 has its x tripled, so an x of 1 becomes 3.
					startPos.x *= 3f;
				}
			}
			// セツナ:攻撃開始位置を変更（画面端）
			else if (landingEffectData.AttackType == AppealWazaAttackType.Cross)
			{
				// フユニャンはエフェクトが大きくないので、このままだと当たり判定が微妙に狭くなってしまう。
				// 当たり判定の広さを変更したいところだが他の当たり判定に影響を与えて不具合を起こしたくないので
				// フユニャンの方のエフェクト地点を視聴者にあてられるように補正。
				if (landingEffectData.ArtistID == 24)
				{
					// For Cross1, artist ID 24 has its x widened by 1.5, so an x of 2 becomes 3,
					// which moves the effect point toward the audience.
					startPos.x *= 1.5f;
				}
			}
			// 全体ライフ回復・全体ステータスUP:アーティストの中心
			else if (landingEffectData.EffectType == AppealWazaEffectType.HpUpAll ||
			         landingEffectData.EffectType == AppealWazaEffectType.StatusUpAll)
			{
				// Reached only when the attack type matched no earlier branch; it places the
				// effect at the artist centre (0, 0, 1.5).
				startPos = CenterTargetArtist;
			}
			// 種族人気up
			else if (landingEffectData.AttackType == AppealWazaAttackType.Jibanyan)
			{
				// Jibanyan-type attacks are centred only on x, keeping y and z.
				startPos.x = 0;
			}
			// The first effect always uses ActiveLandingEffects slot 0, and the second effect uses
			// slot 1.
			int count = 0;

			ActiveLandingEffects[count] = ArtistLandingEffects[number];
			Vector3 pos = ArtistLandingEffectsInitPos[number];
			// The final position is the loaded base position plus the adjusted start position.
			pos += startPos;
			// 高くするならここ
			if (landingEffectData.IsAsFirst)
			{
				// IsAsFirst raises the effect by 2000 on y, the same lift used for the scene
				// effects.
				pos.y += LandingEffectAddPosY;
			}
			ActiveLandingEffects[count].gameObject.transform.localPosition = pos;

			SetActiveLandingEffect(true, count);

			// 音データがあるなら、使っている人の事前に用意されている音を再生
			if (!string.IsNullOrEmpty(landingEffectData.SeName))
			{
				// Names containing this marker are played as sound effects as they are. Other
				// names are played as voice: for "abc_01", the call plays "abc_01_10" with the
				// header built from "abc", the text before the first underscore.
				if (landingEffectData.SeName.Contains("external_InGame_SE_MEM_"))
				{
					Singleton<SoundManager>.Instance.PlaySe(landingEffectData.SeName);
				}
				else
				{
					string[] seNameSplit = landingEffectData.SeName.Split('_');
					string seName = landingEffectData.SeName + "_10";
					string seHeader = "external_InGame_Voice_MEM_" + seNameSplit[0];
					Singleton<SoundManager>.Instance.PlayVoiceFromSeName(seName, seHeader);
				}
			}

			// After 3.5 s this hides whichever effect is in slot 0 at that time.
			StartCoroutine(CoActiveOffLandingEffect(count));

			// 着弾地点の2つ目のエフェクトが走る
			if (ArtistLandingEffects[number + ArtistMax] != null)
			{
				// 盤面をズームさせるアピールワザなら、位置移動しない
				if (landingEffectData.AttackType == AppealWazaAttackType.TargetScaleUp ||
				    landingEffectData.AttackType == AppealWazaAttackType.Through)
				{
					// For TargetScaleUp and Through, the second effect uses the caller's original
					// position, not the adjusted one.
					startPos = originPos;
				}
				// The second effect starts after its own delay, ActiveTime2, in the coroutine.
				StartCoroutine(CoSetArtistLandingEffectSecond(number, startPos));
				
			}
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief		エフェクトが2つ必要な時は2つ目の指定した時間後に1つ目のエフェクトとは別の設定をする
	*/
	//----------------------------------------------------------------------------
	private IEnumerator CoSetArtistLandingEffectSecond(int number, Vector3 startPos)
	{
		// Gets the slot's data again to find the delay and how to place the effect.
		LandingEffectData landingEffectData = LiveDefineAppealWaza.GetLandingEffectData(number);

		yield return new WaitForSeconds(landingEffectData.ActiveTime2);

		// This is the slot of the second effect, five places after the first.
		int index = number + ArtistMax;
		// For these three artist IDs, the second effect goes into slot 1 at base plus start
		// position, with no IsAsFirst lift and no audience spread.
		if (ArtistIDs[number] == 42 || // 番長
		    ArtistIDs[number] == 9 || // ぽーちゃんのは変えなくていいから
		    ArtistIDs[number] == 37)   // さんた
		{
			int count = 1;
			ActiveLandingEffects[count] = ArtistLandingEffects[index];
			Vector3 pos = ArtistLandingEffectsInitPos[index];
			pos += startPos;
			ActiveLandingEffects[count].gameObject.transform.localPosition = pos;

			SetActiveLandingEffect(true, count);
			StartCoroutine(CoActiveOffLandingEffect(count));
		}
		else
		{
			// 観客全体に出すもの以外
			if (landingEffectData.AttackType != AppealWazaAttackType.CenterScaleUp)
			{
				// Every other type except CenterScaleUp also uses slot 1, with the optional y
				// lift.
				int count = 1;
				ActiveLandingEffects[count] = ArtistLandingEffects[index];
				Vector3 pos = ArtistLandingEffectsInitPos[index];
				pos += startPos;
				// 高くするならここ
				if (landingEffectData.IsAsFirst)
				{
					pos.y += LandingEffectAddPosY;
				}
				ActiveLandingEffects[count].gameObject.transform.localPosition = pos;

				SetActiveLandingEffect(true, count);
				StartCoroutine(CoActiveOffLandingEffect(count));
			}
			// 観客のようかいに出す場合はそうする
			else
			{
				// For CenterScaleUp, the artist's list entry is found, and each clone is placed
				// over an audience youkai at base plus audience position plus 2000 on y; this
				// stops at the first empty audience slot.
				for (int i = 0; i < LandingHitAllList.Count; i++)
				{
					if (LandingHitAllList[i].ArtistID == landingEffectData.ArtistID)
					{
						// ようかいをずーっと回して出してく。（最大３行分）
						for (int a = 0; a < StageAudienceYoukais.Length; a++)
						{
							// 3列分走らせる
							if (StageAudienceYoukais[a] != null)
							{
								Vector3 pos = ArtistLandingEffectsInitPos[index];
								pos += StageAudienceYoukais[a].gameObject.transform.localPosition;
								pos.y += LandingEffectAddPosY;
								LandingHitAllList[i].ArtistLandingEffectHits[a].gameObject.transform.localPosition = pos;

								LandingHitAllList[i].ArtistLandingEffectHits[a].gameObject.SetActive(true);
							}
							// 4番目からはnullが入るはずだから
							else
							{
								break;
							}
						}
						// 遅れて非表示にする
						StartCoroutine(CoActiveOffLandingHits(i));
						// Only the first matching entry is used; its clones are hidden later by
						// CoActiveOffLandingHits.
						break;
					}
				}
			}
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief		リストに入っている着弾までの盤面位置に出した当たり判定を非表示にする
	*/
	//----------------------------------------------------------------------------
	private IEnumerator CoActiveOffLandingHits(int hitIndex)
	{
		// Waits the same 3.5 s, then hides all three clones of the entry, however many were shown.
		yield return new WaitForSeconds(LandingEffectActiveOffTime);
		for (int i = 0; i < LandingHitAllList[hitIndex].ArtistLandingEffectHits.Length; i++)
		{
			LandingHitAllList[hitIndex].ArtistLandingEffectHits[i].gameObject.SetActive(false);
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief		指定の方向に着弾地点エフェクトを出す
					
		@li
					
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	private void SetLandingEffect(LandingEffectType type, Vector3 startPos, string seName, int count)
	{
		// Does nothing unless the type is within the enum and the inspector array has an entry for
		// it.
		if ((int)LandingEffectType.Max > (int)type && LandingEffects.Length > (int)type)
		{
			// アクティブにするエフェクトを格納
			ActiveLandingEffects[count] = LandingEffects[(int)type];
			// The stored base position plus startPos gives the effect's position.
			Vector3 pos = LandingEffectsInitPos[(int)type];
			pos += startPos;
			// 高くするならここ
			if (IsAsFirstLandingEffects.Length > (int)type && IsAsFirstLandingEffects[(int)type])
			{
				// The y lift is applied only when the inspector flag array is long enough and its
				// flag for this type is set.
				pos.y += LandingEffectAddPosY;
			}
			ActiveLandingEffects[count].gameObject.transform.localPosition = pos;
			SetActiveLandingEffect(true, count);

			// 音データがあるなら鳴らす
			if (LandingEffectSeNames.Length > (int)type && !string.IsNullOrEmpty(LandingEffectSeNames[(int)type]))
			{
				// The inspector sound for the type takes priority over the seName argument; if
				// neither is set, no sound plays.
				Singleton<SoundManager>.Instance.PlaySe(LandingEffectSeNames[(int)type]);
			}
			else if (!string.IsNullOrEmpty(seName))
			{
				Singleton<SoundManager>.Instance.PlaySe(seName);
			}

			// Schedules the 3.5 s hide for the same slot.
			StartCoroutine(CoActiveOffLandingEffect(count));
		}
	}


	//----------------------------------------------------------------------------
	/*!
		@brief		着弾地点エフェクトのアクティブ設定
		
		@li
		
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	private void SetActiveLandingEffect(bool isActive, int count)
	{
		// An empty slot is ignored. Hiding also clears the slot, so IsActiveLandingEffect then
		// reports it free.
		if (ActiveLandingEffects[count] != null)
		{
			ActiveLandingEffects[count].SetActive(isActive);
			// falseなら切る
			if (!isActive)
			{
				ActiveLandingEffects[count] = null;
			}
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief		エフェクトを切る
					
		@li
					
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	private IEnumerator CoActiveOffLandingEffect(int count)
	{
		// Uses the shared 3.5 s delay.
		yield return new WaitForSeconds(LandingEffectActiveOffTime);
		SetActiveLandingEffect(false, count);
	}

	//----------------------------------------------------------------------------
	/*!
		@brief		着弾地点のエフェクトがアクティブか
					
		@li
					
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	internal bool IsActiveLandingEffect()
	{
		// True while either of the two slots holds an effect. Only CoActiveOffLandingEffect clears
		// the slots, so this stays true for about 3.5 s after an effect is shown; the audience
		// clones are not counted.
		bool isActiveLandingEffect = false;
		for (int i = 0; i < ActiveLandingEffects.Length; i++)
		{
			// アクティブのものがあるなら
			if (ActiveLandingEffects[i] != null)
			{
				isActiveLandingEffect = true;
				break;
			}
		}
		return isActiveLandingEffect;
	}


	//----------------------------------------------------------------------------
	/*!
		@brief		アピールワザ発動可能状態の盤面のアクティブ+位置情報まとめ用
					
		@li
					
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	internal void SetActiveAppealWazaFireableBoard(bool isActive, Vector3 pos, Transform parent)
	{
		// Reparents first, so pos is taken relative to the new parent.
		AppealWazaFireableBoard.transform.parent = parent;
		AppealWazaFireableBoard.transform.localPosition = pos;
		SetActiveAppealWazaFireableBoard(isActive);
	}

	//----------------------------------------------------------------------------
	/*!
		@brief		アピールワザ発動可能状態の盤面のアクティブ
					
		@li
					
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	internal void SetActiveAppealWazaFireableBoard(bool isActive)
	{
		if (AppealWazaFireableBoard != null)
		{
			AppealWazaFireableBoard.SetActive(isActive);
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief		アピールワザ使用ok印+位置情報まとめ用
					
		@li
					
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	internal void SetActiveAppealWazaOkMark(int index, bool isActive, Vector3 pos, Transform parent, int neededSoulCount = 0)
	{
		// If the mark root is null, nothing happens, including the reparenting.
		if (AppealWazaOkMarkRoot[index] != null)
		{
			AppealWazaOkMarkRoot[index].transform.parent = parent;
			AppealWazaOkMarkRoot[index].transform.localPosition = pos;
			SetActiveAppealWazaOkMark(index, isActive, neededSoulCount);
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief		アピールワザ使用okのアクティブ
					
		@li
					
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	internal void SetActiveAppealWazaOkMark(int index, bool isActive, int neededSoulCount = 0)
	{
		// Shows or hides the root; the sprite and scale change only when it is being shown.
		if (AppealWazaOkMarkRoot[index] != null)
		{
			AppealWazaOkMarkRoot[index].SetActive(isActive);
			if (isActive)
			{
				// 必要数に応じてスプライトとスケールを差し替える
				if (neededSoulCount > 0 &&
					neededSoulCount < AppealWazaOkMarkRenderers.Length)
				{
					// The same index chooses the sprite and the scale; for example, 3 gives sprite
					// 3 and scale 0.65 on x and y. The count must be at least 1 and below the
					// renderer count, so scale 0 is never used.
					AppealWazaOkMarkRenderers[index].sprite = AppealWazaOkMarkSprites[neededSoulCount];
					AppealWazaOkMark[index].transform.localScale = new Vector3(SoulCountScales[neededSoulCount], SoulCountScales[neededSoulCount], 1f);
				}
				else
				{
					// With the default count of 0, a warning is logged and the root is shown with
					// its previous sprite and scale.
					Debug.LogWarning("Invalid neededSoulCount = " + neededSoulCount);
				}
			}
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief		アピールワザ使用ok全て非表示
					
		@li
					
		@param		[in]
		@param		[out]
		@return		
	*/
	//----------------------------------------------------------------------------
	internal void SetActiveOffAppealWazaOkMarkAll()
	{
		// Hides every non-null mark root and leaves sprites and parents unchanged.
		for (int i = 0; i < AppealWazaOkMarkRoot.Length; i++)
		{
			if (AppealWazaOkMarkRoot[i] != null)
			{
				AppealWazaOkMarkRoot[i].SetActive(false);
			}
		}
	}
	/// <summary>
	/// Indexed by neededSoulCount in SetActiveAppealWazaOkMark; index 0 is never read there.
	/// </summary>
	private readonly float [] SoulCountScales=new float[]
	{
		1f,
		0.55f,
		0.6f,
		0.65f,
		0.7f,
	};
}
