/*
 * Builds a horizontally snapping list from twenty in-memory entries created in Start, with four
 * item prefabs on each page, and rebuilds it whenever Change is called. DoInit first builds the
 * list, then initializes the snap controller and registers two callbacks on it. While a page
 * transition runs, those callbacks make the buttons on the pages on either side of the current
 * page clickable, and they turn them off again when the transition ends. Each rebuild destroys
 * every earlier page and item, recreates them, and restarts the snap controller. A click on an
 * item stores its id in m_CurrentId.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SampleSnapListHorizontalController : MonoBehaviour
{
	// ボタン処理.
	public void Change()
	{
		// セーブデータ読み込みしてリストを再構築.
		LoadUserEntryList();
	}
	// スナップページ遷移開始時のコールバック.
	private void OnPageStartUpdate()
	{
		// Pages are only created together with items, so no items means no pages and nothing to
		// index.
		if (m_SnapItems.Count <= 0)
		{
			return;
		}

		// Example: with 5 pages and current index 2, pages 1 and 3 become clickable; at index 0
		// only page 1 does.
		int currentIndex = m_ScrollRectSnapController.currentBannerIndex;

		if (currentIndex > 0)
		{
			IconEnabled(currentIndex - 1, true);
		}

		if (currentIndex < m_SnapPages.Count - 1)
		{
			IconEnabled(currentIndex + 1, true);
		}
	}

	// スナップページ遷移終了時のコールバック.
	private void OnPageEndUpdate()
	{
		// This never touches the current page's own buttons, only its two neighbours.
		if (m_SnapItems.Count <= 0)
		{
			return;
		}

		int currentIndex = m_ScrollRectSnapController.currentBannerIndex;

		if (currentIndex > 0)
		{
			IconEnabled(currentIndex - 1, false);
		}

		if (currentIndex < m_SnapPages.Count - 1)
		{
			IconEnabled(currentIndex + 1, false);
		}
	}

	[SerializeField]
	private cScrollRectSnapController m_ScrollRectSnapController;

	[SerializeField]
	private RectTransform m_ScrollContent;

	/// <summary>
	/// Reset to 0 at the start of each rebuild and raised once per page created.
	/// </summary>
	private int m_PageMax;
	/// <summary>
	/// Pages are parented under m_ScrollContent in creation order, so list index matches snap page
	/// index; entries assigned in the inspector are destroyed by the first rebuild.
	/// </summary>
	[SerializeField]
	private List<GameObject> m_SnapPages = new List<GameObject>();
	private List<GameObject> m_SnapItems = new List<GameObject>();
	private List<ListData> m_ListDatas = new List<ListData>();
	/// <summary>
	/// Id of the last clicked item, written by OnClick.
	/// </summary>
	public int m_CurrentId;

	private void Start()
	{
		// Twenty entries give 20 items, which fill 5 pages of four.
		for (int i = 0; i < 20; i++)
		{
			ListData data = new ListData();
			m_ListDatas.Add(data);
		}

		DoInit();
	}

	private void DoInit()
	{
		// ユーザーセーブデータ.
		LoadUserEntryList();

		// スナップ移動コントローラー.
		m_ScrollRectSnapController.DoInit();
		// The callbacks are set after the snap controller's DoInit, and after LoadUserEntryList
		// has already called Restart.
		m_ScrollRectSnapController.pageUpdateStartCallBack = new cScrollRectSnapController.OnCallBackEvent(OnPageStartUpdate);
		m_ScrollRectSnapController.pageUpdateEndCallBack = new cScrollRectSnapController.OnCallBackEvent(OnPageEndUpdate);
	}

	// 前後のページのボタンにのみしか触れないようにしています.
	private void IconEnabled(int _index, bool _enable)
	{
		// Indexes past the end are clamped to the last page; callers only pass indexes of at least
		// 0.
		if (_index >= m_SnapPages.Count)
		{
			_index = m_SnapPages.Count - 1;
		}

		Button[] btns = m_SnapPages[_index].GetComponentsInChildren<Button>();

		foreach (Button btn in btns)
		{
			btn.interactable = _enable;
		}
	}

	private GameObject CreatePage()
	{
		// SetParent keeps the world transform by default, so the scale is reset to one and z to 0
		// to sit flat in the content.
		GameObject instance = Instantiate(Resources.Load("Prefabs/SampleSnap/SampleSnapListHorizontalPage")) as GameObject;
		instance.transform.SetParent(m_ScrollContent.transform);

		instance.transform.localScale = Vector3.one;
		Vector3 pos = instance.transform.localPosition;
		pos.z = 0;
		instance.transform.localPosition = pos;
		m_SnapPages.Add(instance);

		return instance;
	}

	private GameObject CreateItem(SampleSnapData _data, GameObject _parentPage)
	{
		GameObject instance = Instantiate(Resources.Load("Prefabs/SampleSnap/SampleSnapListHorizontalItem")) as GameObject;
		instance.transform.SetParent(_parentPage.transform);

		instance.transform.localScale = Vector3.one;
		Vector3 pos = instance.transform.localPosition;
		pos.z = 0;
		instance.transform.localPosition = pos;
		// Each item gets its data and OnClick as its click handler.
		instance.GetComponent<SampleSnapItemUIController>().DoInit(_data, OnClick);
		m_SnapItems.Add(instance);

		return instance;
	}

	// セーブデータを読み込みリストを再構築.
	public bool LoadUserEntryList()
	{
		// Items are destroyed before their parent pages; Destroy takes effect at the end of the
		// frame.
		foreach (var item in m_SnapItems)
		{
			Destroy(item);
		}

		m_SnapItems.Clear();

		foreach (var page in m_SnapPages)
		{
			Destroy(page);
		}

		m_SnapPages.Clear();

		GameObject instanceTmp = null;
		m_PageMax = 0;

		// セーブデータ読み込み.
		IList<ListData> getSaveData = m_ListDatas.AsReadOnly();

		// ユーザーセーブデータがないので終了.
		if (getSaveData.Count <= 0)
		{
			// Returns with all pages and items cleared and without restarting the snap controller.
			return false;
		}

		// スナップ追加作業.
		int iIndex = 0;

		// 今回はわかりやすくするために1ページに4項目を表示するようにしています.
		for (int i = 0; i < getSaveData.Count; i++)
		{
			// A new page starts at entries 0, 4, 8 and so on; 6 entries give two pages holding 4
			// and 2 items.
			if (iIndex%4 == 0)
			{
				instanceTmp = CreatePage();
				m_PageMax++;
			}

			SampleSnapData data = new SampleSnapData();
			// Each item is initialized from its position i, not from the content of the ListData
			// entry.
			data.DoInit(i);

			// セーブデータからアイテムを作成する場合は、各アイテムのプレハブとボタンをセットする必要があります.
			CreateItem(data, instanceTmp);

			iIndex++;
		}

		// 作成完了後、そのまま再利用する場合は、スナップ作業を開始しないとそのままとなるため、Restart()が必要です.
		// ページ情報の更新情報が欲しい場合は、コールバックで取得することができます.
		m_ScrollRectSnapController.Restart();

		return true;
	}

	// スナップアイテムをクリックしたときのアクション.
	private void OnClick(int _id)
	{
		Debug.Log("cUserEntrySelect.OnClick : id="+_id);
		m_CurrentId = _id;
	}
}
