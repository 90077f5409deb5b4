/*
 * Builds the guest name display for a boss and keeps it hidden. Create looks up the boss record
 * and loads its name sprite. End can squash the name frame horizontally from 1 to 0 over
 * ImageOutTime, then hides the frame and destroys the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BossNameController : ControllerBase
{
    [SerializeField]
    private Image BossNameFrame = null;

    [SerializeField]
    private Image BossName = null;

    // 消えるアニメーション時間
    private readonly float ImageOutTime = 0.2f;

    private readonly string GuestNamePath = "GuestName_";

    public void Create(int bossId)
    {
        this.InitializeObj(this.gameObject);
        
        this.SetActive(false);

        var bossData = Database<MasterData.AudienceYoukai>.Get(bossId);
        // The sprite name is "GuestName_" followed by the record's FileKeyword.
        this.SetSprite(this.GuestNamePath + bossData.FileKeyword());
    }

    public void SetActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }
    
	private void SetSprite(string name)
    {
        Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.GuestName, name, sprite => this.BossName.sprite = sprite); 
    }

    // 消える
    public void End(bool isScaleOut = true)
    {
        base.StartCoroutine(this.EndDisp(isScaleOut));
    }

    private IEnumerator EndDisp(bool isScaleOut)
    {
        if (isScaleOut)
        {
            // iTween calls onUpdate by method name, so renaming SetScaleXName would stop the
            // squash without a compile error.
            iTween.ValueTo(
                this.gameObject, 
                iTween.Hash(new object[]
                {
                    "from", 1.0f, 
                    "to", 0.0f, 
                    "time", ImageOutTime, 
                    "onUpdate", "SetScaleXName"
                }));
            // The wait matches the tween time, so the object is destroyed only after the squash
            // has run.
            yield return new WaitForSeconds(ImageOutTime);
        }

        this.BossNameFrame.gameObject.SetActive(false);
        Destroy(this.gameObject);

    }

    private void SetScaleXName(float scale)
    {
        base.SetImageScaleX(this.BossNameFrame, scale);
    }
}
