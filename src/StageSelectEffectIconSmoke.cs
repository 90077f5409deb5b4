/*
 * Shows stage-select smoke on this object, optionally with a radar animation, and sets IsInit once
 * it is ready. Init destroys earlier instances and builds either the radar smoke plus the radar
 * prefab or the newer smoke alone, all hidden under this transform at scale 1. Play shows them
 * once and keeps a callback, which Update calls a single time when the radar's last state reaches
 * the end time.
 */
using System;
using UnityEngine;
using MasterData;

public class StageSelectEffectIconSmoke : MonoBehaviour
{
    #region SerializeField
    [SerializeField]
    private GameObject EffectPanel; // 元の座標
	#endregion

	#region パーティクルパス
	private readonly string PrefabPath = "3D/Effect/Prefabs/";
	#endregion

	#region サイズ変更rate
	/// <summary>
	/// Readonly with no initializer, so it stays 0 and both objects sit at this transform's local
	/// origin.
	/// </summary>
	private readonly float EffectPosY;

    public bool IsInit { get; private set; }
    #endregion

    /// <summary>
    /// エフェクトの参照
    /// </summary>
    private ParticleSystem Effect = new ParticleSystem();

	private bool IsPlay = false;
	private bool IsRaderAnim = false;
	private System.Action RaderCallback;

	private GameObject RaderPrefab;
	private Animator RaderAnim = null;

	public void Init(bool isRader) {
		// Destroying before rebuilding keeps repeated Init calls from stacking effects and radar
		// prefabs.
		Destroy(Effect);
		Destroy(RaderPrefab);

		RaderAnim = null;
		RaderCallback = null;
		IsRaderAnim = false;

		string path = String.Empty;
		if(isRader) {
			path = PrefabPath + "kemuri_StageSelect";

			// 親ステージエフェクト読み込み
			RaderPrefab = Instantiate(Resources.Load<GameObject>("Prefabs/OldStageSelect/MapRaderAnimAll"));
			RaderPrefab.transform.SetParent(this.gameObject.transform);
			RaderPrefab.transform.localScale = Vector3.one;
			RaderPrefab.transform.localPosition = new Vector3(0f, EffectPosY, 0f);
			RaderAnim = RaderPrefab.GetComponentInChildren<Animator>();
			RaderPrefab.SetActive(false);
		}
		else {
			path = PrefabPath + "kemuri_StageSelect_new";
		}

		var loadResource = 
			Resources.Load<ParticleSystem>(path);
		var effect = Instantiate(loadResource);
		effect.transform.localRotation = Quaternion.identity;
		effect.transform.parent = this.gameObject.transform;
		effect.transform.localScale = new Vector3(1f, 1f, 1f);
		effect.transform.localPosition = new Vector3(0f, EffectPosY, 0f);
		Effect = effect;
		Effect.gameObject.SetActive(false);

		IsPlay = false;
        IsInit = true;
	}

	private void Update() {
		// レーダーアニメーション終了時にコールバックを呼ぶ
		if(!IsRaderAnim && RaderAnim != null && IsPlay) {
			AnimatorStateInfo currentState =
				RaderAnim.GetCurrentAnimatorStateInfo(0);

			if(currentState.nameHash ==
				Animator.StringToHash("Base Layer.map_rader04_scale") &&
				currentState.normalizedTime >= GameManager.AnimatorEndTime) {
				// Set before the callback so that Update calls it only once per Init.
				IsRaderAnim = true;

				if(RaderCallback != null) {
					RaderCallback();
				}
			}
		}
	}

	public bool Play(System.Action callback = null) {
		if(!IsPlay && Effect != null) {
			Effect.gameObject.SetActive(true);

			if(RaderPrefab != null) {
				RaderPrefab.SetActive(true);
			}

			RaderCallback = callback;

			IsPlay = true;
			return true;
		}
		return false;
	}

	public bool IsPlayEnd() {
		// True only after Play, once the effect object has been destroyed, because destroyed Unity
		// objects compare equal to null.
		if(IsPlay && Effect == null) {
			return true;
		}
		return false;
	}
}
