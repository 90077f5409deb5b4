/*
 * Runs a viewer scene that shows one character model with its instrument, attaches an
 * AttackModeController and lets dropdowns and buttons drive it. After login, Init builds one
 * ViewerCharaData per distinct character name from master data, fills the three dropdowns and
 * loads the first model. Selecting a character or rarity tears down the current objects and
 * reloads through CreateModel, which rebuilds the controller, effect and aura in its load
 * callback. IsCreateModel marks a pending load, and GetIsInitScene reports when setup has
 * finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;
using UnityEngine.Assertions;


public class SceneMusicImpactViewer : UseSceneBase
{
	/// <summary>
	/// Set only at the end of Init; GetIsInitScene reports it.
	/// </summary>
	private bool IsInit = false;

	#region メンバー

	/// <summary>
	/// Index into CharaDataList of the shown character, matching the character dropdown index
	/// because both are filled in the same order.
	/// </summary>
	private int                             CurrentArtistYoukaiNumber;
	/// <summary>
	/// Index into the current character's IDList and RarityList; reset to 0 on every character
	/// change.
	/// </summary>
	private int                             CurrentRarityNumber;
	private GameObject                      ArtistYoukai;                       // 描画するキャラモデル
	private GameObject                      Instrument;                         // 描画する楽器モデル
	private Animator                        ArtistYoukaiAnimator;               // キャラのAnimator
	private Animator                        InstrumentAnimator;                 // 楽器のAnimator
	private AttackModeController            AttackController;                   // AttackModeController
	/// <summary>
	/// True from the start of a model load until its callback ends; CreateModel waits on it and
	/// ChangeRarity starts no new load while it is set.
	/// </summary>
	private bool                            IsCreateModel = false;
	[SerializeField]                        
	private Animator                        AppealZoneAnimator;                 // 演舞ゲージステージのAnimator
	/// <summary>
	/// Inactive template; each loaded model gets its own active clone parented under it.
	/// </summary>
	private GameObject                      AppealZoneAura;                     // 選択キャラに対応したオーラ
	/// <summary>
	/// Rows added to or removed from the panel y on a swap; dropdown index and value coincide
	/// because verticalMoveValues is 0, 1, 2.
	/// </summary>
	private int                             VerticalMoveValue;
	private readonly int[]                  verticalMoveValues = { 0, 1, 2 };
	private AttackModeDefine.MusicImpactType MusicImpactType;                    // 音撃の種類
	private float                           MusicImpactAddPosY;                  // 音撃追加位置Y
	private float                           MusicImpactAddPosZ;                  // 音撃追加位置Z

	[SerializeField]
	private AudienceYoukaiOne[]             StageAudienceYoukais;               // ステージのお客さんモデル
	[SerializeField]
	private GameObject[]                    AudienceYoukais;                    // お客さんモデル
	/// <summary>
	/// Used both as the index into AttackModeArtistYoukaiInitPositions and as the row given to
	/// AttackController.Init and CheckPanelMove.
	/// </summary>
	private readonly int                    rowCenterIndex = 2;                 // キーボードモデルの列数のインデックス

	[SerializeField]
	private Dropdown CharaListDropdown;
	[SerializeField]
	private Dropdown RarityListDropdown;
	[SerializeField]
	private Dropdown VerticalMoveValueDropDown;

	/// <summary>
	/// One entry per character name, whose parallel lists hold each master record's id, rarity text
	/// and instrument model.
	/// </summary>
	internal List<ViewerCharaData> CharaDataList = new List<ViewerCharaData>();

	#endregion

	#region UseSceneBase override

	public override IEnumerator RestartScene()
	{
		Debug.Log ("TestResult.RestartScene!");
		IsReadyScene = true;

		yield break;
	}

	protected override IEnumerator OnStart ()
	{
		Debug.Log ("TestResult.OnStart!");
		IsReadyScene = true;
		yield break;
	}
	#endregion
	private void Awake()
	{
		// Init must wait for login, so setup runs in a coroutine rather than directly here.
		StartCoroutine (WaitInit ());
	}
	private IEnumerator WaitInit(){
		// Polls once per frame until GameManager reports the login as ended.
		while (!Singleton<GameManager>.Instance.IsLoginEnd)
		{
			yield return 0;
		}

		CreateSoundSource();
		Singleton<SoundManager>.Instance.DebugCreateAtomSource (null, null, true);


		StartCoroutine (Init());
		yield break;
	}
	/// <summary>
	/// 初期化
	/// </summary>
	private IEnumerator Init()
	{
		// Order matters: the dropdowns and ChangeArtistYoukai(0, true) read CharaDataList, and
		// CreateModel clones the aura template, so both must exist first; master data needs at
		// least one character.
		LoadList ();
		SetCharaDropDown ();
		SetRarityDropDown ();
		SetVerticalMoveValueDropDown ();

		AppealZoneAura = Instantiate(Resources.Load("3D/Effect/AttackMode/aura/aura")as GameObject);
		AppealZoneAura.SetActive(false);
		ChangeArtistYoukai (0, true);
		// お客さんのセットアップ
		for (var cnt = 0; cnt < StageAudienceYoukais.Length; cnt++) {
			// Audience slot cnt takes the model at the same index of AudienceYoukais, so that
			// array needs at least as many entries.
			StageAudienceYoukais [cnt].Init (null, null, null, AudienceYoukais [cnt], null, 0f, 15f);
		}

		IsInit = true;
		yield break;
	}

	private void LoadList(){
		// Records sharing a Name merge: the first supplies model path, attribute, size, scale and
		// effect data, and each record appends its id, rarity and instrument.
		List<MasterData.Youkai> Charas = new List<MasterData.Youkai> (MasterData.Youkai.GetAllList().Values);
		IDictionary<string, ViewerCharaData> CharaDataDic = new Dictionary<string, ViewerCharaData> ();
		for(var cnt = 0; cnt < Charas.Count; cnt++){
			MasterData.YoukaiModel YoukaiModel = MasterData.YoukaiModel.Get(Charas[cnt].YoukaiModelId());
			MasterData.InstrumentModel InstrumentModel = MasterData.InstrumentModel.Get(Charas[cnt].InstrumentModelId());
			string CharaName = Charas [cnt].Name ();
			if (!CharaDataDic.ContainsKey (CharaName)) {
				ViewerCharaData data = new ViewerCharaData ();
				data.IDList = new List<int> ();
				data.RarityList = new List<string> ();
				data.InstrumentNameList = new List<string> ();
				data.CharaName = CharaName;
				string AnimatorPath = YoukaiModel.Path ();
				// The model path must contain an underscore or Substring throws; e.g. "a/b_cd/ef"
				// becomes "_cd/ef", then "cd/ef", then "cdef".
				AnimatorPath = AnimatorPath.Substring (AnimatorPath.IndexOf ("_", System.StringComparison.Ordinal));
				AnimatorPath = AnimatorPath.Replace ("_", string.Empty);
				AnimatorPath = AnimatorPath.Replace ("/", string.Empty);
				data.PathName = AnimatorPath;
				// Master attribute and size are one-based; subtracting 1 makes them zero-based.
				data.Attribute = (MusicGameDefine.Attribute)Charas [cnt].YoukaiAttribute () - 1;
				data.InstrumentType = InstrumentModel.Category ();
				data.CharaSize = YoukaiModel.Size () - 1;
				data.AttackScale = YoukaiModel.AttackScale ();
				data.MusicImpact = (AttackModeDefine.MusicImpactType)YoukaiModel.MusicImpactType ();
				data.MusicImpactAddPosY = YoukaiModel.MusicImpactAddPosY ();
				data.MusicImpactAddPosZ = YoukaiModel.MusicImpactAddPosZ ();
				CharaDataDic.Add (CharaName, data);	
			}
			CharaDataDic [CharaName].IDList.Add (Charas [cnt].Id ());
			// Stored as the ArtistRare enum name of the record's rarity value.
			CharaDataDic [CharaName].RarityList.Add (((ArtistRare)Charas [cnt].Rarity ()).ToString ());
			CharaDataDic [CharaName].InstrumentNameList.Add (InstrumentModel.Model ());
		}

		// Dropdown indexes map back to positions in this list.
		foreach (ViewerCharaData seg in CharaDataDic.Values) {
			CharaDataList.Add (seg);
		}
	}

	private void SetCharaDropDown(){
		CharaListDropdown.options.Clear ();
		for(var cnt=0;cnt<CharaDataList.Count;cnt++){
			Dropdown.OptionData item  = new Dropdown.OptionData ();
			item.text = CharaDataList [cnt].CharaName;
			CharaListDropdown.options.Add (item);
		}
		CharaListDropdown.RefreshShownValue();
	}

	private void SetRarityDropDown(){
		RarityListDropdown.options.Clear ();
		// Lists only the current character's rarities, so it must be re-run on every character
		// change.
		for(var cnt = 0; cnt < CharaDataList[CurrentArtistYoukaiNumber].RarityList.Count; cnt++){
			Dropdown.OptionData item = new Dropdown.OptionData ();
			item.text = Path.GetFileNameWithoutExtension (CharaDataList[CurrentArtistYoukaiNumber].RarityList[cnt]);
			RarityListDropdown.options.Add (item);
		}
		RarityListDropdown.value = 0;
		RarityListDropdown.RefreshShownValue();
	}

	private void SetVerticalMoveValueDropDown(){
		VerticalMoveValueDropDown.options.Clear ();
		for (var cnt = 0; cnt < verticalMoveValues.Length; cnt++) {
			Dropdown.OptionData item = new Dropdown.OptionData ();
			item.text = Path.GetFileNameWithoutExtension (verticalMoveValues [cnt].ToString ());
			VerticalMoveValueDropDown.options.Add (item);
		}
		VerticalMoveValueDropDown.value = 0;
		VerticalMoveValueDropDown.RefreshShownValue();
	}

	/// <summary>
	/// キャラ変更
	/// </summary>
	private void ChangeArtistYoukai(int num, bool isInit = false)
	{
		// On the first call no AttackController exists yet, so isInit skips tearing down its
		// objects.
		CurrentArtistYoukaiNumber = num;
		CurrentRarityNumber = 0;
		if (!isInit)
		{
			AttackController.ActionController.DebugDestroyObj();
		}
		Destroy (ArtistYoukai);
		Destroy (Instrument);
		InstrumentAnimator = null;
		// Set before the load starts so a rarity change meanwhile cannot start a second load.
		IsCreateModel = true;
		SetRarityDropDown ();
		StartCoroutine (CreateModel ());
	}

	private void ChangeRarity(int num)
	{
		CurrentRarityNumber = num;
		// While a load is pending only the index is stored and no new model is requested.
		if(!IsCreateModel){
			AttackController.ActionController.DebugDestroyObj();
			Destroy(ArtistYoukai);
			Destroy(Instrument);
			InstrumentAnimator = null;
			IsCreateModel = true;
			StartCoroutine (CreateModel ());
		}
		
	}

	/// <summary>
	/// キャラ作成
	/// </summary>
	private IEnumerator CreateModel()
	{
		// The id is read now from the current selection; the callback may run later, so the loop
		// below waits until it clears IsCreateModel.
		CharacterCreateController.SetReqFromResourcesLoad(CharaDataList[CurrentArtistYoukaiNumber].IDList[CurrentRarityNumber],null, (GameObject model, GameObject instrument, Animator animator) =>
		{
			// Removes any model left from an earlier load before taking the new one.
			Destroy(ArtistYoukai);
			Destroy(Instrument);
			ArtistYoukai = model;
			// Turned 180 degrees and scaled uniformly by the character's AttackScale.
			ArtistYoukai.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
			ArtistYoukai.transform.localScale = Vector3.one * CharaDataList[CurrentArtistYoukaiNumber].AttackScale;
			ArtistYoukaiAnimator = ArtistYoukai.GetComponent<Animator>();

			Instrument = instrument;
			InstrumentAnimator = animator;

			// An animated instrument copies the character's scale, turn and later its position; an
			// unanimated one gets an identity local transform.
			if (animator != null)
			{
				Instrument.transform.localScale = ArtistYoukai.transform.localScale;
				Instrument.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
			}
			else if (instrument != null)
			{
				Instrument.transform.localPosition = Vector3.zero;
				Instrument.transform.localEulerAngles = Vector3.zero;
				Instrument.transform.localScale = Vector3.one;
			}

			// yIndex is 0, so z is unchanged and the model stands at the rowCenterIndex start;
			// yIndex 1 would add (MaxPositionZ - MinPositionZ) / MaxMoveCnt.
			int yIndex = 0;//選択列を真ん中に配置する為の計算
			Vector3 pos = AttackModeDefine.AttackModeArtistYoukaiInitPositions[rowCenterIndex];
			pos.z += ((AttackModeDefine.MaxPositionZ - AttackModeDefine.MinPositionZ) / AttackModeDefine.MaxMoveCnt) * yIndex;
			ArtistYoukai.transform.localPosition = pos;

			if (InstrumentAnimator != null)
			{
				Instrument.transform.localPosition = pos;
			}

			var obj = new GameObject();
			AttackController = obj.AddComponent<AttackModeController>();//AttackModeControllerコンポーネントをアタッチ
			Destroy(obj);
			// The action controller lives on the character object, so destroying the model removes
			// it too.
			AttackController.ActionController = ArtistYoukai.AddComponent<CharacterActionController>();//キャラのActionControllerを付与

			// Audience objects are passed in inspector order.
			var audience = new GameObject[StageAudienceYoukais.Length];
			for (var cnt = 0; cnt < StageAudienceYoukais.Length; cnt++)
			{
				audience[cnt] = StageAudienceYoukais[cnt].gameObject;
			}

			//AttackModeControllerの初期化
			AttackController.Init(rowCenterIndex, audience, CharaDataList[CurrentArtistYoukaiNumber].IDList[CurrentRarityNumber], false);
			if (InstrumentAnimator != null)
			{
				AttackController.ActionController.SetObject(ArtistYoukai, ArtistYoukaiAnimator, Instrument, InstrumentAnimator);//ActionControllerにArtistYoukaiと楽器をセット
			}
			else
			{
				AttackController.ActionController.SetObject(ArtistYoukai, ArtistYoukaiAnimator, null, null);
			}

			// Copied to fields because SetAttackEffect reads them from there; SwapModel writes the
			// same fields.
			MusicImpactType = CharaDataList[CurrentArtistYoukaiNumber].MusicImpact;
			MusicImpactAddPosY = CharaDataList [CurrentArtistYoukaiNumber].MusicImpactAddPosY;
			MusicImpactAddPosZ = CharaDataList [CurrentArtistYoukaiNumber].MusicImpactAddPosZ;
			SetAttackEffect();
			AttackController.SetAppealZoneAnimator(AppealZoneAnimator);
			// Each model gets its own aura clone at scale 0.1, whose child "aura_import" must
			// carry an Animator.
			var aura = Instantiate(AppealZoneAura);
			aura.transform.SetParent(ArtistYoukai.transform);
			aura.transform.localPosition = Vector3.zero;
			aura.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			aura.SetActive(true);
			AttackController.ActionController.SetAuraAnimator(aura.transform.Find("aura_import").GetComponent<Animator>());
			// Clearing the flag ends the wait below and lets ChangeRarity start loads again.
			IsCreateModel = false;
		}, true);
		// Waits one frame at a time; afterwards Reset then Play starts the idle motion, for the
		// instrument only when it has an Animator.
		while (IsCreateModel) {
			yield return 0;
		}

		//キャラモデルの待機モーション開始
		ArtistYoukaiAnimator.SetTrigger("Reset");
		if (InstrumentAnimator != null)
		{
			InstrumentAnimator.SetTrigger("Reset");
		}
		ArtistYoukaiAnimator.SetBool("Play", true);
		if (InstrumentAnimator != null)
		{
			InstrumentAnimator.SetBool("Play", true);
		}
		yield break;
	}

	#region 演武パネル用のメソッド

	/// <summary>
	/// 演武パネルの動作チェック
	/// </summary>
	private void CheckPanelMove(int index, AttackModeDefine.CharacterStatus status, AttackModeDefine.SwapDirection swapDirection = AttackModeDefine.SwapDirection.None)
	{
		AttackController.SetStatus(status, swapDirection);
	}

	#endregion

	#region 演武のエフェクトをセット

	/// <summary>
	/// 演武のエフェクトをセット
	/// </summary>
	private void SetAttackEffect()
	{
		// Reads the effect fields, so CreateModel or SwapModel must assign them first.
		AttackController.ActionController.LoadAttackEffect(MusicImpactType,MusicImpactAddPosY,MusicImpactAddPosZ);
	}

	#endregion

	#region ボタン関係

	/// <summary>
	/// DropDown
	/// </summary>
	public void OnArtistYoukaiSelect(Dropdown dropDown)
	{
		// The dropdown value is the CharaDataList index.
		ChangeArtistYoukai (dropDown.value);
	}

	public void OnArtistYoukaiRaritySelect(Dropdown dropDown){
		ChangeRarity (dropDown.value);
	}

	public void OnVerticalMoveValueSelect(Dropdown dropDown){
		// Only stored; DebugButtonSwap and DebugButtonSwapMove apply it to the next swap.
		VerticalMoveValue = dropDown.value;
	}

	/// <summary>
	/// 応援成功テストボタン
	/// </summary>
	public void DebugButtonSuccess()
	{
		// On the last row (y equal to MaxMoveCnt - 1) success enters the appeal zone; otherwise it
		// is a forward attack.
		if (AttackController.GetCurrentPanelPos().y == AttackModeDefine.MaxMoveCnt - 1f)
		{
			AttackController.SetStatus(AttackModeDefine.CharacterStatus.InAppealZone, AttackModeDefine.SwapDirection.Max);
		}
		else
		{
			AttackController.SetStatus(AttackModeDefine.CharacterStatus.ForwardAttack, AttackModeDefine.SwapDirection.Max);
		}
	}

	/// <summary>
	/// 応援失敗テストボタン
	/// </summary>
	public void DebugButtonFailed()
	{
		AttackController.SetStatus(AttackModeDefine.CharacterStatus.Back, AttackModeDefine.SwapDirection.Max);
	}

	/// <summary>
	/// 応援スワップテストボタン
	/// </summary>
	public void DebugButtonSwap(int direction)
	{
		// direction indexes the controller's enabled-direction array; 2 moves right and any other
		// enabled index moves left.
		if (AttackController.GetIsEnableMoveDirections()[direction])
		{
			var targetPos = AttackController.GetCurrentPanelPos();
			if(direction == 2){
				targetPos.x++;
				// The vertical shift applies only if y stays within 0 to MaxVerticalMoveCnt, else
				// y is kept; e.g. with a maximum of 2, y 1 plus shift 2 gives 3, so y stays 1.
				if ((int)targetPos.y + VerticalMoveValue <=AttackModeDefine.MaxVerticalMoveCnt){
					targetPos.y += VerticalMoveValue;
				} 
			}else{
				targetPos.x--;
				if((int)targetPos.y - VerticalMoveValue >= 0){
					targetPos.y -= VerticalMoveValue;
				}
			}
			AttackController.SetTargetPanelPosition(targetPos);
			var swapDirection = direction == 2 ? AttackModeDefine.SwapDirection.Right : AttackModeDefine.SwapDirection.Left;
			CheckPanelMove(rowCenterIndex, AttackModeDefine.CharacterStatus.SwapAttack, swapDirection);
		}
	}

	public void DebugButtonSwapMove(int direction)
	{
		if (AttackController.GetIsEnableMoveDirections()[direction])
		{
			var targetPos = AttackController.GetCurrentPanelPos();
			if(direction == 2){
				targetPos.x++;
				// Unlike DebugButtonSwap, an overrun clamps: y becomes 2 going right or 0 going
				// left; e.g. y 1 with shift 2 to the left gives -1, so y is 0.
				if ((int)targetPos.y + VerticalMoveValue <=AttackModeDefine.MaxVerticalMoveCnt){
					targetPos.y += VerticalMoveValue;
				} else {
					targetPos.y = 2;
				}
			}else{
				targetPos.x--;
				if((int)targetPos.y - VerticalMoveValue >= 0){
					targetPos.y -= VerticalMoveValue;
				}else{
					targetPos.y = 0;
				}
			}
			AttackController.SetTargetPanelPosition(targetPos);
			var swapDirection = direction == 2 ? AttackModeDefine.SwapDirection.Right : AttackModeDefine.SwapDirection.Left;
			CheckPanelMove(rowCenterIndex, AttackModeDefine.CharacterStatus.SwapMove, swapDirection);
		}
	}

	#endregion
	public void ExitHome(){
		Singleton<GameSceneManager>.Instance.ChangeScene (GameSceneName.Home, null, false, true, true);
	}
		
	/// <summary>
	/// Replaces the shown model with objects created elsewhere, without a reload: old action
	/// objects are cleared, the new model takes the old position, and the controller gets a fresh
	/// action controller on it.
	/// </summary>
	public void SwapModel(GameObject youkai, GameObject instrument, Animator youkaiAnim, Animator instrumentAnim, AttackModeDefine.MusicImpactType impactType){
		AttackController.ActionController.DebugDestroyObj ();

		youkai.transform.localPosition = ArtistYoukai.transform.localPosition;
		ArtistYoukaiAnimator = youkaiAnim;
		Destroy (ArtistYoukai);
		ArtistYoukai = youkai;

		// A null instrument keeps the current instrument and its Animator.
		if(instrument != null){
			if (instrumentAnim != null) {
				instrument.transform.localPosition = ArtistYoukai.transform.localPosition;
				InstrumentAnimator = instrumentAnim;
			} else {
				InstrumentAnimator = null;
			}
			Destroy (Instrument);
			Instrument = instrument;
		}
		// The audience and the id for Init come from the current selection, not from the
		// swapped-in model.
		var audience = new GameObject[StageAudienceYoukais.Length];
		for (var cnt = 0; cnt < StageAudienceYoukais.Length; cnt++)
		{
			audience[cnt] = StageAudienceYoukais[cnt].gameObject;
		}
		//AttackModeControllerの初期化
		AttackController.Init(rowCenterIndex, audience, CharaDataList[CurrentArtistYoukaiNumber].IDList[CurrentRarityNumber], false);
		AttackController.ActionController = ArtistYoukai.AddComponent<CharacterActionController>();//キャラのActionControllerを付与
		if (InstrumentAnimator != null)
		{
			AttackController.ActionController.SetObject(ArtistYoukai, ArtistYoukaiAnimator, Instrument, InstrumentAnimator);//ActionControllerにArtistYoukaiと楽器をセット
		}
		else
		{
			AttackController.ActionController.SetObject(ArtistYoukai, ArtistYoukaiAnimator, null, null);
		}

		MusicImpactType = impactType;
		MusicImpactAddPosY = 0.0f;//歌手or模型の大きさの問題のため差分を加えて調整したが、モデルのサイズが適切だった＋シーン毎のスケール調整でズレは補正できたので廃止
		MusicImpactAddPosZ = 0.0f;
		SetAttackEffect();
	}

	/// <summary>
	/// Returns the live list, so callers see and change the same entries.
	/// </summary>
	public List<ViewerCharaData> GetCharaDataList(){
		return CharaDataList;
	}

	public bool GetIsInitScene(){
		return IsInit;
	}

}
