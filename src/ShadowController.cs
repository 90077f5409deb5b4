/*
 * Hides a shadow object either until told otherwise or for ShadowDisableTime seconds, after which
 * a coroutine shows it again.
 */
using System.Collections;
using UnityEngine;

public class ShadowController : MonoBehaviour
{
  [SerializeField]
  private float ShadowDisableTime;
  [SerializeField]
  private GameObject ShadowObj;

  public void SetDisableShadow(bool isDisableShadow)
  {
    if (isDisableShadow)
    {
      this.ShadowObj.SetActive(false);
      // Each call starts a separate timer, and any pending timer reactivates the shadow when it
      // expires, whatever was set since.
      this.StartCoroutine(this.DispWaitShadow());
    }
    else
      this.ShadowObj.SetActive(true);
  }

  private IEnumerator DispWaitShadow()
  {
    yield return new WaitForSeconds(this.ShadowDisableTime);
    this.ShadowObj.SetActive(true);
  }

  public void SetActiveShadow(bool isActive)
  {
    this.ShadowObj.SetActive(isActive);
  }
}
