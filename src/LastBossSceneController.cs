/*
 * Runs the final-boss scene. Awake calls Init, which clears the state flags and starts a coroutine
 * that waits for login, enables taps, starts the scene script check, waits one second, stores
 * GameClear.GodFatherClear, saves user data and marks the scene ready. The glass button toggles an
 * enemy information panel built from a prefab, and the shared IsCanTap flag blocks taps while a
 * button motion plays. Other helpers place model parents and info effects from fixed position
 * tables indexed by screen rate, and keep spawned effects in a list for later destruction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LastBossSceneController : UseSceneBase {

	[SerializeField] private UIButtonClickMotion DecisionButtonClickMotion;

	[SerializeField] private GameObject AudienceYoukaiCenterBoss;
	[SerializeField] private Image ImageAudienceYoukaiNameBoss;
	[SerializeField] private GameObject WaringIconBoss;
	[SerializeField] private TextNumberObject AudienceYoukaiLevelBoss;
	[SerializeField] private GameObject GlassButton;
	[SerializeField] private UIButtonClickMotion GlassButtonMotion;

	StageSelectEnemyInfoController EnemyInfoController;						// 敵の情報.
	[SerializeField] private Transform EnemyInfoPanelPos;					// 情報パネルをつける親.


	[SerializeField] private GameObject EffectAudienceYoukaiBoss;

	readonly float AudienceYoukaiOutline = 0.001f;
	GameObject BossModel	= null;

	/// <summary>
	/// Every effect made by SetInfoEffect is added here so DestroyEffect can remove them all.
	/// </summary>
	List<GameObject> EffectItems = new List<GameObject>();

	internal UserStage CurrentUserStage { get; private set; }


	private bool IsClose = false;

	bool IsDecision;
	bool IsBoss;

    public bool IsInit { get; private set; }

	bool IsCanTap	= true;			// タップできるかどうか.


	private readonly string EnemyInfoPrefabPath			= "Prefabs/StageSelect/EnemyInfo/EnemyInfo_Boss";						// 敵の情報プレハブのパス.
	/// <summary>
	/// Indexed by (int)GameManager.ScreenRate, so the four entries cover rate values 0 to 3; the
	/// effect position list below is indexed the same way.
	/// </summary>
	private readonly List<Vector3> DetailYoukaiBossPosList	= new List<Vector3>() {		// 詳細画面の妖怪の場所.
		new Vector3( 1.519f, -1.146f, 7.066f ),
		new Vector3( 1.445f, -1.145f, 7.156f ),
		new Vector3( 1.401f, -1.135f, 7.208f ),
		new Vector3( 1.299f, -1.129f, 7.332f ),
	};
	private readonly List<Vector3> EEffectYoukaiBossPosList	= new List<Vector3>() {		// 詳細画面のエフェクトの場所.
		new Vector3( -6f, -19f, 548f ),
		new Vector3( -6f, -19f, 692f ),
		new Vector3( -6f, -19f, 815f ),
		new Vector3( -6f, -19f, 1061f ),
	};

	private List<Vector3> InitCenterPosition = new List<Vector3>();
	
	
	/// <summary>
	/// Passed to the info panel as the character whose details it shows.
	/// </summary>
	private readonly int ModelCenterID = LastBossDefine.LastBossYoukaiId;


	private void Awake() {
		this.Init();
	}


	// ------------------------------------
	// オーバーライドされているメソッド(開始).
	// ------------------------------------
	public override IEnumerator RestartScene() {
		yield return null;
	}
	protected override IEnumerator OnStart() {
		yield break;
	}
	
	
	internal void Init() {

		// 初期化未完了に変更.
		this.IsReadyScene	= false;


		// ------------------
		// 各ステージの初期値設定.
		// ------------------
		this.IsInit			= false;
		this.IsClose		= false;
		this.IsDecision		= false;


		// Initialisation completes asynchronously; IsInit and IsReadyScene stay false until
		// WaitInit reaches them.
		StartCoroutine( this.WaitInit() );
	}

	private IEnumerator WaitInit() {

		// ログインが終わるまで待つ.
		while( !Singleton<GameManager>.Instance.IsLoginEnd ) { yield return 0; }

		this.IsCanTap	= true;


		this.IsInit	= true;
		// IsInit is set before the script check and the one-second wait, while IsReadyScene waits
		// until the clear state is saved.
		Singleton<ScriptManager>.Instance.CheckScriptStart( GameSceneName.LastBoss );

		yield return new WaitForSeconds(LastBossDefine.LastBossWaitScenarioTime);

        // Stores GodFatherClear (1) every time the scene initialises, then saves it at once.
        Singleton<UserDataManager>.Instance.SetGameClear( (int)LastBossDefine.GameClear.GodFatherClear );
        Singleton<UserDataManager>.Instance.Save();

		
		// 初期化完了に変更.
		this.IsReadyScene	= true;

		yield break;
	}

	void SetInfoEffect( GameObject parent,GameManager.ScreenRate screenRate,YoukaiSize size,bool isWaring) {
		
		GameObject effect	= null;
		
		// The red prefab is used when isWaring is true, the plain one otherwise.
		if( isWaring == false ) {
			effect	= Instantiate( Resources.Load<GameObject>( "3D/Effect/Prefabs/StageInfoEffect" ) );
		} else {
			effect	= Instantiate( Resources.Load<GameObject>( "3D/Effect/Prefabs/StageInfoEffect_red" ) );
		}
		
		effect.transform.localRotation = new Quaternion(3.0822f, -1.4865f, -1.4865f, 1f);
		
		parent.SetActive( true );
		
		// Both size branches read the same table, so only screenRate decides the parent position.
		if( size == YoukaiSize.TypeL ) {
			parent.transform.localPosition	= this.EEffectYoukaiBossPosList[( int )screenRate];
		} else {
			parent.transform.localPosition	= this.EEffectYoukaiBossPosList[( int )screenRate];
		}
		effect.transform.parent	= parent.transform;
		effect.transform.localScale	= Vector3.one;
		effect.transform.localPosition	= new Vector3( 2.15f, 23.6f, -1348f );
		
		EffectItems.Add( effect );
	}
	
	//コードからオブジェクトを指定
	GameObject GetYoukaiModelParent( MasterData.AudienceYoukaiModel model,List<GameObject> parentList, GameObject parentBoss = null) {
		GameObject parent	= parentList[0];
		// In boss mode with a boss parent, that parent is shown and every list entry is hidden;
		// without a boss parent, parentList[0] is returned and nothing changes.
		if( IsBoss == true ) {
			if( parentBoss != null ) {
				parent	= parentBoss;
				parentBoss.SetActive( true );
				for( int i = 0; i < parentList.Count; i++ ) {
					parentList[i].SetActive( false );
				}
			}
			
		} else {
			int size	= model.Size();
			// Sizes 1 to 4 pick parentList[size-1] and show only that entry: size 3 shows index 2
			// and hides 0, 1 and 3. Any other size returns parentList[0] with visibility
			// untouched, and the boss parent is hidden either way.
			if( 0 < size && size < 5 ) {
				parent	= parentList[size-1];
				for( int i = 0; i < parentList.Count; i++ ) {
					if( i == size -1 ) {
						parentList[i].SetActive( true );
						
					} else {
						parentList[i].SetActive( false );
					}
				}
			}
			if( parentBoss != null ) {
				parentBoss.SetActive( false );
			}
		}
		
		return parent;
	}
	
	
	GameObject SetYoukaiModelParent( GameObject parent,GameManager.ScreenRate screenRate,YoukaiSize size ) {
		parent.SetActive( true );
		parent.transform.localPosition = this.DetailYoukaiBossPosList[( int )screenRate];

		return parent;
	}
	
	
	void SetAudienceYoukaiAddPosY( GameObject model,float addPosY ) {
		Vector3 pos =model.transform.localPosition;
		pos.y += addPosY;
		model.transform.localPosition = pos;
	}
	
	
	void DestroyEffect() {
		foreach( var item in EffectItems ) {
			Destroy( item );
		}
		// Clearing after destroying leaves the list ready for new effects and makes a second call
		// do nothing.
		EffectItems.Clear();
	}
	
	// ---
	// ボタン用メソッド.
	// ---
	public void OnDecision() {
		
		// Multi-touch presses are ignored, and the flag lets only the first press count until Init
		// clears it.
		if( UnityEngine.Input.touchCount > 1 ) {
			return;
		}
		
		if( IsDecision ) {
			return;
		}
		
		IsDecision	= true;
	}

	IEnumerator RunYesButton() {

		yield return 0;

		// Waits for the decision button's click motion to finish, with one frame before and one
		// after.
		while( !DecisionButtonClickMotion.IsMotionEnd() ) { yield return 0; }


		yield return 0;

	}



	// ガラスやパネルを触っても大丈夫かどうか.
	private bool TapBan() {
		return( !this.IsCanTap );
	}
	public void OnClickInfo( int index ) {
		if( this.TapBan() ) return;
		
		// The panel reference doubles as the open state: with none, the panel opens; with one, it
		// closes.
		if( this.EnemyInfoController == null ) {
			StartCoroutine( this.OpenEnemyInfo() );
			
		} else {
			StartCoroutine( this.CloseEnemyInfo() );
		}
	}
	
	/// <summary>
	/// 情報パネルを開く.
	/// </summary>
	/// <returns></returns>
	private IEnumerator OpenEnemyInfo() {
		UIButtonClickMotion buttonMotion	= this.GlassButtonMotion;
		
		// IsCanTap drops only while the motion is still playing; if the motion has already ended,
		// taps are never blocked here.
		while( !buttonMotion.IsMotionEnd() ) {
			this.IsCanTap	= false;
			yield return 0;
		}
		
		this.GlassButton.SetActive( false );
		
		
		// 情報パネル生成.
		GameObject enemyInfo	= ( GameObject )Instantiate( Resources.Load<GameObject>( this.EnemyInfoPrefabPath ) );
		enemyInfo.transform.SetParent( this.EnemyInfoPanelPos.gameObject.transform );
		// After being parented under the anchor, the panel copies the anchor's local position,
		// scale and rotation.
		enemyInfo.transform.localPosition	= this.EnemyInfoPanelPos.localPosition;
		enemyInfo.transform.localScale		= this.EnemyInfoPanelPos.localScale;
		enemyInfo.transform.localRotation	= this.EnemyInfoPanelPos.localRotation;
		
		this.EnemyInfoController	= enemyInfo.GetComponent<StageSelectEnemyInfoController>();
		// OnClickInfo is handed to the panel, so the panel's own button runs the close path, since
		// EnemyInfoController is now set.
		this.EnemyInfoController.Init( this.ModelCenterID, this.OnClickInfo );
		
		this.IsCanTap	= true;

		yield break;
	}

	/// <summary>
	/// 情報パネルを閉じる.
	/// </summary>
	/// <returns></returns>
	private IEnumerator CloseEnemyInfo() {
		// Closing waits on the panel's own glass button motion rather than the scene's.
		UIButtonClickMotion buttonMotion	= this.EnemyInfoController.GlassButtonMotion;
		
		while( !buttonMotion.IsMotionEnd() ) {
			this.IsCanTap	= false;
			yield return 0;
		}
		
		Destroy( this.EnemyInfoController.gameObject );
		// Clearing the reference lets the next OnClickInfo open a fresh panel.
		this.EnemyInfoController	= null;
		this.GlassButton.SetActive( true );
		this.IsCanTap	= true;

		yield break;
	}


	/// <summary>
	/// 画像のサイズをデフォルトに.
	/// </summary>
	/// <param name="imageList"></param>
	private void SetNativeSizeImageList( List<UnityEngine.UI.Image> imageList ) {
		
		// リストの要素数分画像サイズをデフォに変える.
		foreach( UnityEngine.UI.Image item in imageList ) {
			// Sets each image's size to the native size of its current sprite.
			item.SetNativeSize();
		}
	}
}
