/*
 * Builds a vertical list of item prefabs from twenty in-memory entries created in Start, and
 * rebuilds it whenever Change is called. Unlike the horizontal version, it creates no pages and
 * uses no snap controller: every item is parented directly under m_ScrollContent. A click on an
 * item stores its id in m_CurrentId.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SampleSnapListVerticalController : MonoBehaviour
{
	// ボタン処理.
	public void Change()
	{
		// セーブデータ読み込みしてリストを再構築.
		LoadUserEntryList();
	}

	[SerializeField]
	private RectTransform m_ScrollContent;

	[SerializeField]
	private List<GameObject> m_SnapPages = new List<GameObject>();
	private List<GameObject> m_SnapItems = new List<GameObject>();
	private List<ListData> m_ListDatas = new List<ListData>();
	public int m_CurrentId;

	private void Start()
	{
		// Twenty entries give twenty items in a single column.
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
	}

	// 前後のページのボタンにのみしか触れないようにしています.
	private void IconEnabled(int _index, bool _enable)
	{
		// Indexes past the end are clamped to the last page.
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

	private GameObject CreateItem(SampleSnapData _data, GameObject _parentPage)
	{
		// Scale and z are reset after SetParent because parenting keeps the world transform by
		// default.
		GameObject instance = Instantiate(Resources.Load("Prefabs/SampleSnap/SampleSnapListVerticalItem")) as GameObject;
		instance.transform.SetParent(_parentPage.transform);

		instance.transform.localScale = Vector3.one;
		Vector3 pos = instance.transform.localPosition;
		pos.z = 0;
		instance.transform.localPosition = pos;
		instance.GetComponent<SampleSnapItemUIController>().DoInit(_data, OnClick);
		m_SnapItems.Add(instance);

		return instance;
	}

	// セーブデータを読み込みリストを再構築.
	public bool LoadUserEntryList()
	{
		// Destruction is deferred to the end of the frame, so the old items are still present
		// during this call.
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

		// セーブデータ読み込み.
		IList<ListData> getSaveData = m_ListDatas.AsReadOnly();

		// ユーザーセーブデータがないので終了.
		if (getSaveData.Count <= 0)
		{
			// Returns with the list already cleared.
			return false;
		}

		// スナップ追加作業.
		int iIndex = 0;

		for (int i = 0; i < getSaveData.Count; i++)
		{
			SampleSnapData data = new SampleSnapData();
			data.DoInit(i);

			// セーブデータからアイテムを作成する場合は、各アイテムのプレハブとボタンをセットする必要があります.
			CreateItem(data, m_ScrollContent.gameObject);

			iIndex++;
		}

		return true;
	}

	// スナップアイテムをクリックしたときのアクション.
	private void OnClick(int _id)
	{
		Debug.Log("cUserEntrySelect.OnClick : id="+_id);
		m_CurrentId = _id;
	}
}
