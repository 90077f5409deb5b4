/*
 * Turns emission on or off for a serialized list of particle systems, and destroys the
 * ParticleSystem components in a second list. An editor menu command fills the first list from
 * this object and its active descendants.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleController : MonoBehaviour
{
  [SerializeField]
  private List<ParticleSystem> ParticleSystemList = new List<ParticleSystem>();
  [SerializeField]
  private List<ParticleSystem> TargetParticleSystemList = new List<ParticleSystem>();

  internal void DestroyTargetParticle()
  {
    for (int num = 0; num < this.TargetParticleSystemList.Count; ++num)
      UnityEngine.Object.Destroy(this.TargetParticleSystemList[num]);
  }

  internal void SetEnableEmission(bool enable)
  {
    for (int index = 0; index < this.ParticleSystemList.Count; ++index)
    {
      // Skips null or already destroyed entries.
      if (this.ParticleSystemList[index])
      {
        ParticleSystem.EmissionModule emission = this.ParticleSystemList[index].emission;
        // The emission module is a struct handle whose setter writes through to the system, so it
        // needs no reassignment.
        emission.enabled = enable;
      }
    }
  }

  [ContextMenu("SetParticleList")]
  private void SetParticleList()
  {
    this.ParticleSystemList.Clear();
    foreach (Transform componentsInChild in this.gameObject.GetComponentsInChildren<Transform>())
    {
      ParticleSystem component = componentsInChild.GetComponent<ParticleSystem>();
      if (component)
        this.ParticleSystemList.Add(component);
    }
  }
}
