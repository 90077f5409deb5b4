/*
 * Plays a firework achievement particle effect under EffectPanel. Init destroys any earlier
 * effect, creates a new one in a stopped state and clears IsPlay; Play then starts it once until
 * the next Init.
 */
using UnityEngine;

public class StageDetailAchieveEffectView : MonoBehaviour {

	#region serialize
	[SerializeField] private GameObject EffectPanel;
	#endregion

    /// <summary>
    /// エフェクトの参照
    /// </summary>
    private ParticleSystem Effect = new ParticleSystem();

	private bool IsPlay;

	public void Init() {
		Destroy(Effect);
		var loadResource =
			Resources.Load<ParticleSystem>("3D/Effect/Prefabs/hanabi_achieve");
		var effect = Instantiate(loadResource);
		effect.transform.localRotation = Quaternion.identity;
		effect.transform.parent = EffectPanel.transform;
		effect.transform.localScale = Vector3.one;
		effect.transform.localPosition = Vector3.zero;
		Effect = effect;
		// Stopped at creation so nothing shows until Play.
		Effect.Stop();
		IsPlay = false;
	}

	public void Play() {
		if(!IsPlay && Effect != null) {
			Effect.Play();
			IsPlay = true;
		}
	}
}
