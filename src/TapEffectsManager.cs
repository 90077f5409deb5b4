/*
 * Hands out tap effect controllers round-robin from a fixed array, so the same set is reused. In
 * Start, each controller is marked so that it survives scene changes.
 */
using UnityEngine;

public class TapEffectsManager : MonoBehaviour {

	[SerializeField]
	private TapEffectController[] Controllers;


	private int NextCount = 0;

	// Use this for initialization
	void Start () {
		// シーンをまたいで使用するため、オブジェクト削除をもっていかないように
		// マネージャーオブジェクトは削除される設定なので、それに合わせて子オブジェクトにセットする
		for(int i = 0; i < Controllers.Length; ++i){
			Controllers[i].SetNotDestroy();
		}
	}
	
	public T GetTapEffectController<T>(){
		T component = default(T);
		// Returns the current slot and then wraps the counter. With three controllers, calls yield
		// slots 0, 1, 2, 0.
		component = Controllers[NextCount++].gameObject.GetComponent<T>();
		if(NextCount >= Controllers.Length){
			NextCount = 0;
		}
		return component;
	}
}
