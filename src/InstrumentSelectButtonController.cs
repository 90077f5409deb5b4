/*
 * Sets the look of one instrument switch button by turning its child objects on and off.
 * InitSetting gives it the unselected look and shows the lock as flagged; SetButtonSelected then
 * swaps the off and on images and the effect, leaving the lock and the balloon as they are.
 */
using UnityEngine;

//--------------------------------------------------------------------
// 楽器切り替えボタン
//--------------------------------------------------------------------
public class InstrumentSelectButtonController : MonoBehaviour
{
    //-----------------------------------------------------------
    // ローカル変数
    //-----------------------------------------------------------
    [SerializeField]
    private GameObject ButtonOff;

    [SerializeField]
    private GameObject ButtonOn;

    [SerializeField]
    private GameObject Lock;

    [SerializeField]
    private GameObject Balloon;

    [SerializeField]
    private GameObject OnEffect;


    //-----------------------------------------------------------
    // ボタンの表示非表示を設定
    //-----------------------------------------------------------
    public void SetActive(bool isActive)
    {
        // Hides or shows the whole button with its children; the child states set by the other
        // methods are kept while it is hidden.
        this.gameObject.SetActive(isActive);
    }

    //----------------------------------
    // ボタン初期化
    //----------------------------------
    public void InitSetting(bool isLock)
    {
        ButtonOff.SetActive(true);
        ButtonOn.SetActive(false);
        OnEffect.SetActive(false);
        Lock.SetActive(isLock);
    }

    //----------------------------------
    // 選択中状態に設定
    //----------------------------------
    public void SetButtonSelected(bool isSelect)
    {
        ButtonOff.SetActive(!isSelect);
        ButtonOn.SetActive(isSelect);
        OnEffect.SetActive(isSelect);
    }

    public void SetActiveBalloon(bool isActive)
    {
        Balloon.SetActive(isActive);
    }
}
