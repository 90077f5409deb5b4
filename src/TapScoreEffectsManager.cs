/*
 * Hands out tap score controllers round-robin from a fixed array. In Start, each controller is
 * marked so that it survives scene changes.
 */
using UnityEngine;

public class TapScoreEffectsManager : MonoBehaviour {

	[SerializeField]
	TapScoreController[] Controllers;
	int NextCount = 0;

	// Use this for initialization
	void Start () {
		// シーンをまたいで使用するため、オブジェクト削除をもっていかないように
		// マネージャーオブジェクトは削除される設定なので、それに合わせて子オブジェクトにセットする
		for(int i = 0; i < Controllers.Length; ++i){
			Controllers[i].SetNotDestroy();
		}
	}

	public T GetTapScoreController<T>(){
		T component = default(T);
		// Returns the component of the current slot. NextCount wraps to 0 after the last
		// controller.
		component = Controllers[NextCount++].gameObject.GetComponent<T>();
		if(NextCount >= Controllers.Length){
			NextCount = 0;
		}
		return component;
	}
}
