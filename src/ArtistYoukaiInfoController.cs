/*
 * Fills the invite scene's info panel with a youkai name. Init keeps the given UserYoukai in a
 * static field shared by every instance and sets the label by looking up its youkai_id in
 * YoukaiDatabase.
 */
using UnityEngine;
using UnityEngine.UI;

//--------------------------------------------------------------------
// 妖怪招待シーン 画面情報
//--------------------------------------------------------------------
public class ArtistYoukaiInfoController : MonoBehaviour 
{
    [SerializeField]
    private Text YoukaiName;

    private static UserYoukai YoukaiData = null;

    //-----------------------------------------------------------
    // 外部データInit
    //-----------------------------------------------------------
    internal void Init(UserYoukai data)
    {
        ArtistYoukaiInfoController.YoukaiData = data;

        this.YoukaiName.text = YoukaiDatabase.GetListFromYoukaiID(ArtistYoukaiInfoController.YoukaiData.youkai_id);
    }
}
