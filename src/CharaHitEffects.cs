/*
 * Hides all hit-effect objects, and the appeal-waza hit effect if one is assigned, when the object
 * starts.
 */
using UnityEngine;

public class CharaHitEffects : MonoBehaviour {

    [SerializeField]
    internal GameObject[]                   HitEffects;

    [SerializeField]
    internal GameObject                     AppealWazaHitEffect;

    // Use this for initialization
    void Start () {

        for (int i = 0; i < this.HitEffects.Length; i++) {
            this.HitEffects[i].SetActive(false);
        }

		if (AppealWazaHitEffect != null) {
			AppealWazaHitEffect.SetActive (false);
		}
    }
}
