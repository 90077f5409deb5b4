/*
 * Delays each item display by WaitTimeStartDisp through a coroutine, then shows the sprite picked
 * by type on the item at index. Indexes past the item array are dropped before the coroutine
 * starts.
 */
using System.Collections;
using UnityEngine;

public class AudienceYoukaiItemsManager : MonoBehaviour
{
    [SerializeField]
    private AudienceYoukaiItemOne[] AudienceYoukaiItemOnes = null;
    
	[SerializeField]
    private Sprite[] ItemTypeSprites = null;

    private readonly float WaitTimeStartDisp = 1.0f;
    
	internal void StartItemDisp(int type, int index, Vector3 pos)
    {
        if (index < this.AudienceYoukaiItemOnes.Length)
        {
            StartCoroutine(this.CoStartItemDisp(type, index, pos));
        }
    }
    
	private IEnumerator CoStartItemDisp(int type, int index, Vector3 pos)
    {
        // Several calls for the same index run independently, and the last one to finish sets the
        // sprite.
        yield return new WaitForSeconds(this.WaitTimeStartDisp);

        this.AudienceYoukaiItemOnes[index].StartItemDisp(this.ItemTypeSprites[type], pos);
    }
}
