/*
 * Builds character models from master data. SetReq looks up a Youkai or AudienceYoukai record and
 * its model record, picks a base path, and starts the Create coroutine on GameManager.Instance. It
 * returns null on every path, so callers get the model only through the callback. Create loads the
 * prefab from Resources, or from an asset bundle for IDs on the real-money list, with shaders
 * looked up again by name. It places the model under the parent and, for artists, attaches an
 * instrument. It then activates both, records CreatedGameObject and invokes the callback. The
 * real-money ID list is static and built on first use.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;

/// <summary>
/// アーティストモデル生成
/// </summary>
public class CharacterCreateController : MonoBehaviour
{
    /// <summary>
    /// instrument and animator are null when no instrument was created. animator is set only for
    /// the Ds, Key, DJ and Acc categories.
    /// </summary>
    public delegate void OnCallbackEvent(GameObject model, GameObject instrument, Animator animator);

    private OnCallbackEvent CallbackFunction;

	/// <summary>
	/// 生成したアーティストのGameObject
	/// </summary>
    public static GameObject CreatedGameObject
    {
        // Assigned only in Create, and only when a callback was given. It holds the most recently
        // finished model, which is null if loading failed.
        get;
        private set;
    }

    /// <summary>
    /// アーティストモデルパス
    /// </summary>
    public static readonly string ArtistYoukaiModelPath = "3D/Character/Youkai/";

    /// <summary>
    /// オーディエンスモデルパス
    /// </summary>
    public static readonly string AudienceYoukaiModelPath = "3D/Character/Audience/";

    /// <summary>
    /// ボスモデルパス
    /// </summary>
    public static readonly string BossYoukaiModelPath = "3D/Character/Boss/";

	/// <summary>
	/// 楽器モデルパス
	/// </summary>
	public static readonly string InstrumentModelPath = "3D/Instrument/";

	/// <summary>
	/// 楽器アニメーションパス
	/// </summary>
	public static readonly string InstrumentAnimationPath = "3D/Animation/Instrument/";

    public static readonly string ShadowTexturePath = "3D/Effect/shadow/Textures/character_shadow";

    /// <summary>
    /// Indexed by modelType in SetReqMedalModel; values outside 0 to 3 throw. Index 0 is empty, so
    /// Path.Combine returns the model path unchanged.
    /// </summary>
    private static readonly string[] ModelCommonPathes = new string[]
    {
        "",                                 // アーティスト
        "3D/Character/Audience/",           // オーディエンス
        "3D/Character/Reward/",             // ゲストアーティスト（報酬）
        "3D/Character/Boss/",               // ボス
    };

    /// <summary>
    /// Name of the child that FindDeep looks for when attaching the Gt, Sax and Ba instruments.
    /// </summary>
    private static readonly string YoukaiModelBody = "Body_ATP";
    private static readonly Vector3 YoukaiInitPos = new Vector3(0, 0, 0);
    private static readonly Quaternion YoukaiInitRot = new Quaternion(0, 180, 0, 1);
    private static readonly Quaternion InstrumentInitRot = new Quaternion(0, 0, 0, 1);

    #region 流通コンテンツ用

    /// <summary>
    /// Static and filled once. It stays empty if no shop row matches, and in that case it is
    /// rebuilt on each call.
    /// </summary>
    private static List<int> RealMoneyCharaIdList = new List<int>();

    /// <summary>
    /// 流通コンテンツ用のアーティストIDリストを作る（流通チェック用リスト）
    /// </summary>
    private static void CreateRealMoneyCharaIdList()
    {
        // Rows are kept only if they pass the platform filter and have the Youkai category. Their
        // ItemId1 values become the IDs that switch loading to asset bundles.
        if (RealMoneyCharaIdList.Count <= 0)
        {
            List<MasterData.RealMoneyShop> datalist = RealMoneyShopDatabase.GetAllRealMoneyShopDataList();
            for (int i = 0; i < datalist.Count; i++)
            {
                if (datalist[i].PlatformId() != 2)
                { continue; }   // Android限定のみリストを入れる

                if (datalist[i].Category() == (int)RealMoneyShopCategory.Youkai)
                {
                    RealMoneyCharaIdList.Add(datalist[i].ItemId1());
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// モデル作成リクエスト（リソースからのみロード）
    /// </summary>
    public static GameObject SetReqFromResourcesLoad(int youkaiID, GameObject parent, OnCallbackEvent eventCallback, bool isForceResouces)
    {
        // Sets isForceResouces to true, so the model always comes from Resources, and passes 0 as
        // the instrument so the youkai's own instrument is used.
        SetReq(youkaiID, parent, eventCallback, false, false, false, 0, isForceResouces);
        return null;
    }

    /// <summary>
    /// モデル作成リクエスト
    /// isForceResouces：強制的にローカルからのモデル読み込み（課金チャレ後にTitle,TopPageを通らずLiveの流れになるとき用、セールスがそもそも流通禁止になることを想定してない）
    /// </summary>
    public static GameObject SetReq(int youkaiID, GameObject parent, OnCallbackEvent eventCallback = null, bool isAsset = false, bool isAudience = false, bool isAttack = false, int instrumentModelId = 0, bool isForceResouces = false)
    {
        // Builds the real-money list on first use, before the asset-bundle check below reads it.
        CreateRealMoneyCharaIdList(); // IDリスト作成
        if (!isAudience)
        {
            MasterData.Youkai youkaiDB = Database<MasterData.Youkai>.Get( youkaiID );
            if (youkaiDB != null)
            {
                MasterData.YoukaiModel youkaiModelDB = Database<MasterData.YoukaiModel>.Get(youkaiDB.YoukaiModelId());
                if (youkaiModelDB != null)
                {
                    string path = youkaiModelDB.Path();
                    // A 0 argument falls back to the youkai's own instrument: with 0 and a record
                    // value of 5, instrument 5 is loaded, while an argument of 7 loads 7.
                    int instmodelId = instrumentModelId == 0 ? youkaiDB.InstrumentModelId() : instrumentModelId;
                    // 課金アイテムにあるIDかを調べる
                    bool isAssetYoukaiModel = false;
                    // Asset-bundle loading applies only when Resources loading is not forced and
                    // the youkai ID is on the real-money list.
                    if (!isAudience && !isForceResouces)
                    {
                        isAssetYoukaiModel = RealMoneyCharaIdList.Contains(youkaiID);
                    }
                    // The coroutine runs on GameManager.Instance, so the model appears on a later
                    // frame or in this one, and this method returns before the callback runs.
                    GameManager.Instance.StartCoroutine(Create(CombinePath(ArtistYoukaiModelPath, path), youkaiModelDB.Model(), youkaiModelDB.Scale(), instmodelId, parent, eventCallback, isAudience, isAssetYoukaiModel));
                }
                else
                {
                    Debug.LogError("Error:妖怪モデルデータが取得できませんでした. [youkai_model_id]=" + youkaiDB.YoukaiModelId());
                    return null;
                }
            }
            else
            {
                Debug.LogError("Error:妖怪データが取得できませんでした. [youkai_id]=" + youkaiID);
                return null;
            }
        }
        else
        {
            // Audience branch: reads the AudienceYoukai master record, and never uses the
            // asset-bundle path or an instrument.
            MasterData.AudienceYoukai audDB = Database<MasterData.AudienceYoukai>.Get( youkaiID );
            if (audDB != null)
            {
                MasterData.AudienceYoukaiModel audModelDB = null;
                if (!isAttack)
                {
                    audModelDB = Database<MasterData.AudienceYoukaiModel>.Get(audDB.AudienceYoukaiModelId());
                }
                else {
                    // In attack mode a boss (BossFlag not 0) uses its BossAttackModelId, while
                    // every other audience keeps its normal model.
                    audModelDB = (audDB.BossFlag() == 0)
                        ? Database<MasterData.AudienceYoukaiModel>.Get(audDB.AudienceYoukaiModelId())
                        : Database<MasterData.AudienceYoukaiModel>.Get(audDB.BossAttackModelId());
                }
                // Without a model record nothing is created, the callback never fires, and nothing
                // is logged.
                if (audModelDB != null)
                {
                    string path = audModelDB.Path();
                    // Bosses and regular audience members load from different base folders.
                    string commonpath = (audDB.BossFlag() == 0) ? AudienceYoukaiModelPath : BossYoukaiModelPath;
                    // Instrument ID −1 skips the instrument block in Create.
                    GameManager.Instance.StartCoroutine(Create(CombinePath(commonpath, path), audModelDB.Model(), audModelDB.Scale(), -1, parent, eventCallback, isAudience));
                }
            }
            return null;
        }
        return null;
    }

    /// <summary>
    /// モデル作成リクエスト
    /// </summary>
    public static void SetReqMedalModel(int modelType, string modelPath, string modelName, string animatorPath, float modelScale, GameObject parent, OnCallbackEvent eventCallback = null)
    {
        // Always loads from Resources with no instrument, because isAudience is true and the asset
        // flag keeps its default.
        GameManager.Instance.StartCoroutine(Create(CombinePath(ModelCommonPathes[modelType], modelPath), modelName, modelScale, -1, parent, eventCallback, true));
    }

    /// <summary>
    /// 二つのパスを結合する
    /// </summary>
    private static string CombinePath(string a, string b)
    {
        // Backslashes become "/" so a path joined with "\\" on Windows, such as "a\\b", is
        // returned as "a/b".
        string path = Path.Combine(a, b);
        return path.Replace("\\", "/");
    }

	/// <summary>
	/// モデル作成コルーチン
	/// </summary>
    private static IEnumerator Create(string modelPath, string modelName, float scale, int InstrumentModelId, GameObject parent, OnCallbackEvent eventCallback, bool isAudience, bool isAssetYoukaiModel = false)
    {
		// 生成オブジェクトクラス
        GameObject model = null;
        // Stays null unless an artist model with an instrument ID above 0 gets one.
        GameObject instrument = null;
        Animator animator = null;

		// モデルが存在する場合
        if (!string.IsNullOrEmpty(modelPath + modelName))
        {
            // リソースからロード
			if ( !isAssetYoukaiModel)
            {
                // Resources path is the joined folder plus the model name, for example
                // "3D/Character/Youkai/" + path + name.
                model = GameObject.Instantiate(Resources.Load<GameObject>(modelPath + modelName));
            }
            // アセットバンドルからロード
			else
            {
				// ロードが終わるまでTrue
				bool islisten = true;

				// アセットバンドルからモデルデータをロードする
				GameManager.Instance.StartCoroutine(AssetBundleManager.Instance.LoadAsset<GameObject>(modelPath + modelName, 

					// ロード完了時
					(asset) => 
					{ 
					
						{
							// Runs when the bundle load succeeds. islisten is cleared only at the
							// end of this block, after the shaders are reassigned.
							model = GameObject.Instantiate( asset );

							// データが来るのでShaderをセットする
							SkinnedMeshRenderer[] mesh_sr0 = model.GetComponentsInChildren<SkinnedMeshRenderer>();
							for( int i =0; i < mesh_sr0.Length; i++ )
							{
								for( int j=0; j < mesh_sr0[i].materials.Length; j++ )
								{
									// Each material's shader is replaced with the one Shader.Find
									// returns for the same name.
									mesh_sr0[i].materials[j].shader = Shader.Find(mesh_sr0[i].materials[j].shader.name);
								}
							}
							MeshRenderer[] mesh_sr1 = model.GetComponentsInChildren<MeshRenderer>();
							for( int i =0; i < mesh_sr1.Length; i++ )
							{
								for( int j=0; j < mesh_sr1[i].materials.Length; j++ )
								{
									mesh_sr1[i].materials[j].shader = Shader.Find(mesh_sr1[i].materials[j].shader.name);
								}
							}

							// The bundle model needs a direct child named "character_shadow" with
							// a MeshRenderer; Transform.Find with a plain name checks only direct
							// children.
							MeshRenderer mr = model.transform.Find("character_shadow").gameObject.GetComponent< MeshRenderer>();
							mr.material.shader = Shader.Find( mr.material.shader.name );

							//ロード完了
							islisten = false;
						}

					},

					// モデルのロードに失敗時
					() =>
					{

						// Clears islisten with model still null, so Create goes on to the warning
						// below and passes null to the callback.
						Debug.Log("Create model Failed. model == null");

						// ロード終了
						islisten = false;

					}
				));

				// ロード完了まで待機
				while( islisten )
				{
					// Waits one frame at a time until either load callback clears islisten.
					yield return null;
				}
            }

            if (model != null)
            {
                if (parent != null)
                {
                    // The local position, rotation and scale below are set after parenting, so
                    // they are relative to the parent, or to the world when parent is null.
                    model.transform.SetParent(parent.transform);
                }

                model.transform.localPosition = YoukaiInitPos;
                model.transform.localRotation = YoukaiInitRot;

                // Uniform scale taken from the model record.
                model.transform.localScale = new Vector3(scale, scale, scale);

                if (!isAudience)
                {
					//--------------------------//
					// ステータス画面用  _Start //
					//--------------------------//
					if (InstrumentModelId > 0)
					{
						// Audience and medal requests pass −1, and a 0 with no fallback also fails
						// the check above, so no instrument is created for them.
						MasterData.InstrumentModel instModelData = Database<MasterData.InstrumentModel>.Get(InstrumentModelId);
                        if (instModelData != null)
                        {
                            instrument = GameObject.Instantiate(Resources.Load<GameObject>(CombinePath(InstrumentModelPath, instModelData.ModelPath() + instModelData.Model())));
                            if (instrument != null)
                            {
                                // The record's integer category chooses where the instrument is
                                // attached.
                                InstrumentCategory type = (InstrumentCategory)instModelData.Category();
                                switch (type)
                                {
                                    // These categories stand beside the model under the same
                                    // parent, copy the model's local transform, and get their own
                                    // animator controller.
                                    case InstrumentCategory.Ds:
                                    case InstrumentCategory.Key:
                                    case InstrumentCategory.DJ:
                                    case InstrumentCategory.Acc:
                                        if (parent != null)
                                        {
                                            instrument.transform.SetParent(parent.transform);
                                        }
                                        instrument.transform.localPosition = model.transform.localPosition;
                                        instrument.transform.localRotation = model.transform.localRotation;
                                        instrument.transform.localScale = model.transform.localScale;
                                        // The instrument prefab must carry an Animator; this is
                                        // what the callback receives as animator.
                                        animator = instrument.GetComponent<Animator>();
                                        // The controller path is InstrumentAnimationPath plus the
                                        // record's AnimatorPath and Animator, and the loaded
                                        // controller is instantiated before it is assigned.
                                        string animatorPath = InstrumentAnimationPath + instModelData.AnimatorPath() + instModelData.Animator();
                                        animator.runtimeAnimatorController = (RuntimeAnimatorController)UnityEngine.Object.Instantiate(Resources.Load(animatorPath));
                                        break;
                                    // These categories are held by the body: they become children
                                    // of the Body_ATP bone, and animator stays null.
                                    case InstrumentCategory.Gt:
                                    case InstrumentCategory.Sax:
                                    case InstrumentCategory.Ba:
                                        GameObject body = FindDeep(model, YoukaiModelBody);
                                        if (body != null)
                                        {
                                            instrument.transform.SetParent(body.transform);
                                        }
                                        else
                                        {
                                            Debug.LogError("Error:" + YoukaiModelBody + "が見つかりませんした. [category]=" + type);
                                        }
                                        // If the bone was not found the instrument has no parent,
                                        // so these values place it at the world origin.
                                        instrument.transform.localPosition = Vector3.zero;
                                        instrument.transform.localRotation = InstrumentInitRot;
                                        instrument.transform.localScale = Vector3.one;
                                        break;
                                    default:
                                        Debug.LogError("Error:楽器カテゴリーが正しくありません. [category]=" + type);
                                        break;
                                }
                            }
                            else
                            {
                                Debug.LogError("Error:楽器モデルが作成できませんでした. [instrument_model_id]=" + InstrumentModelId);
                            }
                        }
                        else
                        {
                            Debug.LogError("Error:楽器モデルデータが取得できませんでした. [instrument_model_id]=" + InstrumentModelId);
                        }
                    }
					//--------------------------//
					// ステータス画面用  _End   //
					//--------------------------//
				}
            }
            else
            {
                Debug.LogWarning("Error:妖怪モデルが作成できませんでした. [modelPath]=" + modelPath+ modelName );
            }
        }

        if (model != null)
        {
            // Both objects are activated here, even when the prefab was saved inactive.
            model.SetActive(true);
        }

        if (instrument != null)
        {
            instrument.SetActive(true);
        }

        // オブジェクトセット
        if (eventCallback != null)
        {
            // Recorded only when a callback exists, so requests without a callback leave
            // CreatedGameObject unchanged.
            CreatedGameObject = model;

            // Called even when loading failed, with null for each object that was not created.
            eventCallback(model, instrument, animator);
        }
    }


    /// <summary>
    /// オブジェクト検索
    /// </summary>
    private static GameObject FindDeep(GameObject self, string name, bool includeInactive = false)
    {
        // The result includes self's own Transform, so self is returned if its name matches. The
        // first match wins, and inactive objects are skipped unless includeInactive is true.
        Transform[] all = self.GetComponentsInChildren<Transform>(includeInactive);
        foreach (Transform tf in all)
        {
            if (tf.name == name)
            {
                return tf.gameObject;
            }
        }

        return null;
    }
}
