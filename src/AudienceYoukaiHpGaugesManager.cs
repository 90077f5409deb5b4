/*
 * Forwards per-index calls to the HP gauges and ignores indexes past the end of the array.
 * Activation and HP updates reach only gauges that InitSetting has marked as set up, so gauges
 * that were never set up stay untouched by SetActiveAll.
 */
using UnityEngine;

public class AudienceYoukaiHpGaugesManager : MonoBehaviour
{
    [SerializeField]
    private AudienceYoukaiHpGaugeOne[] AudienceYoukaiHpGauges = null;
    
	internal void InitSetting(int index, Vector3 pos, float scale, GameObject parent, GameObject body, bool isBoss)
    {
        if (index < this.AudienceYoukaiHpGauges.Length)
        {
            this.AudienceYoukaiHpGauges[index].InitSetting(pos, scale, parent, body, isBoss);
        }
    }
    
	internal void SetScale(int index, Vector3 scale)
    {
        if (index < this.AudienceYoukaiHpGauges.Length)
        {
            this.AudienceYoukaiHpGauges[index].SetScale(scale);
        }
    }
    
	internal void SetActive(int index, bool isActive)
    {
        if (index < this.AudienceYoukaiHpGauges.Length &&
            this.AudienceYoukaiHpGauges[index].GetIsSetting())
        {
            this.AudienceYoukaiHpGauges[index].SetActive(isActive);
            if (isActive)
            {
                // Calling Update right away puts the gauge at its parent's position in this frame,
                // instead of one frame late.
                this.AudienceYoukaiHpGauges[index].Update();
            }
        }
    }
    
	internal void SetActiveAll(bool isActive)
    {
        for (int i = 0; i < this.AudienceYoukaiHpGauges.Length; ++i)
        {
            this.SetActive(i, isActive);
        }
    }
    
	internal void SetHp(float[] hp)
    {
        // Values beyond the gauge count are skipped, and gauges with no matching value keep their
        // HP.
        for (int i = 0; i < hp.Length; ++i)
        {
            if (i < this.AudienceYoukaiHpGauges.Length &&
            this.AudienceYoukaiHpGauges[i].GetIsSetting())
            {
                this.AudienceYoukaiHpGauges[i].SetHp(hp[i]);
            }
        }
    }
}
