/*
 * Counts down a short play time for the get effect and deactivates its object when it runs out;
 * the medal and youkai presentations call ResetTimer, then poll IsPlayEnd.
 */
using UnityEngine;

public class MissionYokaiGetEffectController : MonoBehaviour {
  [SerializeField]
  private float Timer;
  [SerializeField]
  private ParticleSystem[] SyurikenEffectObjects;

  private bool IsPlaying = true;

  private readonly float PlayTime = 0.8f;

  private void Update() {
    if(IsPlaying) {
      // Once Timer reaches zero the object turns itself off, which also stops Update.
      Timer -= Time.deltaTime;
      if (Timer <= 0f) {
        IsPlaying = false;
        gameObject.SetActive(false);
      }
    }
  }

  public void ResetTimer() {
    IsPlaying = true;
    Timer = PlayTime;
    gameObject.SetActive(true);
  }

  public bool IsPlayEnd() {
    return !IsPlaying;
  }

  public void SetSyurikenEffectObjectsOrderInLayer(int orderInLayerValue) {
    for (int i = 0; i < SyurikenEffectObjects.Length; i++) {
      var r = SyurikenEffectObjects[i].GetComponent<Renderer>();
      r.sortingOrder = orderInLayerValue;
    }
  }
}
