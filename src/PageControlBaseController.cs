/*
 * Keeps a row of page-indicator objects in step with a snap-scrolling view. DoInit or
 * ResetPageControll destroys the existing indicators, instantiates one prefab per active item,
 * registers SetPageIcon as the scroller's page-change callback and marks the starting page.
 * SetPageIcon then clears the selection on every indicator, selects the one at the page index and
 * records that page in CurrentPage.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ページコントロールのベースです.
/// スクロールレクトスナップと組み合わせて使います.
/// </summary>
public class PageControlBaseController : MonoBehaviour {

    /// <summary>
    /// Must be assigned before DoInit or ResetPageControll, which call it first.
    /// </summary>
    [SerializeField]
    public cScrollRectSnapController ScrollRectSnapController;

    private static readonly string PageControlPrefabName = "Prefabs/CommonUI/PageControl";

    /// <summary>
    /// Indicator position in this list equals the page number it represents.
    /// </summary>
    private List<GameObject> PageControlList = new List<GameObject>();

    /// <summary>
    /// 現在ページ.
    /// </summary>
    public int CurrentPage;

    /// <summary>
    /// ページコントロールスクリプトを初期化する時に、一度呼び出してください.
    /// この処理で、ページコントロールの初期化、スクロールスナップの初期化も行います.
    /// </summary>
    /// <param name="itemList">表示中のアイテム</param>
    public void DoInit(List<GameObject> itemList)
    {
        // DoInit also initializes the scroller and jumps to page 0; ResetPageControll skips that
        // initialization and jumps to the requested page.
        ScrollRectSnapController.DoInit();
        ScrollRectSnapController.RequestBannerPage(0);

        foreach (GameObject pageControl in PageControlList)
        {
            // Destroy takes effect at the end of the frame, but the list is cleared at once, so
            // SetPageIcon never touches the old indicators.
            Destroy(pageControl);
        }
        PageControlList.Clear();

        foreach (GameObject item in itemList)
        {
            // Inactive items get no indicator, e.g. five items with two hidden give three
            // indicators for pages 0 to 2.
            if (item.activeSelf)
            {
                CreatePageControll();
            }
        }
        // Assignment replaces any earlier callback, so repeated init calls do not stack handlers.
        ScrollRectSnapController.pageUpdateCallBack = SetPageIcon;

        this.SetPageIcon(0);
    }

    /// <summary>
    /// ページコントロールをリセットするときに、一度呼び出してください。
    /// この処理で、ページコントロールの初期化、スクロールスナップの初期化も行います.
    /// </summary>
    /// <param name="itemList">表示中のアイテム</param>
    /// <param name="requestBannerPage">表示を要求するページ番号</param>
    public void ResetPageControll(List<GameObject> itemList, int requestBannerPage)
    {
        ScrollRectSnapController.RequestBannerPage(requestBannerPage);

        foreach (GameObject pageControl in PageControlList)
        {
            Destroy(pageControl);
        }
        PageControlList.Clear();

        foreach (GameObject item in itemList)
        {
            if (item.activeSelf)
            {
                CreatePageControll();
            }
        }
        ScrollRectSnapController.pageUpdateCallBack = SetPageIcon;

        this.SetPageIcon(requestBannerPage);
    }
    /// <summary>
    /// ページアイテムを生成
    /// </summary>
    /// <returns>生成したアイテムのインスタンスを返す</returns>
    public GameObject CreatePageControll()
    {
        GameObject pageControl = GameObject.Instantiate(Resources.Load(PageControlPrefabName)) as GameObject;
        pageControl.transform.SetParent(this.transform);
        pageControl.transform.localScale = Vector3.one;
        // The z of the local position is zeroed so the indicator sits on its parent's plane after
        // reparenting.
        Vector3 scale = pageControl.transform.localPosition;
        scale.z = 0;
        pageControl.transform.localPosition = scale;

        // ページ管理用配列に追加
        this.PageControlList.Add(pageControl);

        return pageControl;
    }

    /// <summary>
    /// ページ選択画像を変更する.
    /// </summary>
    /// <param name="page">ページ番号.</param>
    internal void SetPageIcon(int page)
    {
        foreach (GameObject pageControl in PageControlList)
        {
            // ページ選択が行われている場合はfalseを
            if (pageControl.GetComponent<PageConrolItemController>().GetActiveImage())
            {
                // Only indicators currently showing the selection are switched off.
                pageControl.GetComponent<PageConrolItemController>().SetActiveImage(false);
            }
        }

        // 指定ページを有効化
        if(PageControlList.Count > 0 && page>= 0)PageControlList[page].GetComponent<PageConrolItemController>().SetActiveImage(true);

        // Recorded even when no indicator was selected, e.g. when the list is empty or page is
        // negative.
        CurrentPage = page;
    }
}
