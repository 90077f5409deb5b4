/*
 * Per-item controller for a sample snap list. DoInit stores the data and click callback, finds the
 * view component on the same object and has it draw from this controller's data. OnClick forwards
 * the item ID to the callback.
 */
using UnityEngine;

public class SampleSnapItemUIController : MonoBehaviour
{
	#region delegate
	public delegate void OnItemSelectedEvent(int _categoryID);
	#endregion

	#region private 変数
	private OnItemSelectedEvent CallBackFunction;
	private SampleSnapData m_Data;
	private SampleSnapItemUIView m_View;
	#endregion

	#region public メソッド

	//E:データを取得
	public SampleSnapData Data
	{
		get
		{
			return this.m_Data;
		}
	}

	//E:Item ID
	public int ID
	{
		get
		{
			return this.m_Data.ID;
		}
	}

	//E:Sprite name
	public string SpriteName
	{
		get
		{
			return this.m_Data.SpriteName;
		}
	}

	//E:UIプレハブ・フォルダ名
	public string FolderName
	{
		get
		{
			return this.m_Data.FolderName;
		}
	}
		
	//E:UIを取得
	public SampleSnapItemUIView ThisView
	{
		get
		{
			return this.m_View;
		}
	}

	//E:Init
	public void DoInit(SampleSnapData _data, OnItemSelectedEvent _callbackFunction)
	{
		this.m_Data = _data;
		this.CallBackFunction = _callbackFunction;

		// The view is looked up only on the first DoInit; later calls reuse it.
		if(this.m_View == null)
			this.m_View = this.gameObject.GetComponent<SampleSnapItemUIView>();

		this.m_View.DoInit(this);
	}

	//E:クリックイベント
	public void OnClick()
	{
		// Clicks before DoInit, or with no callback given, do nothing.
		if (this.CallBackFunction != null)
			this.CallBackFunction(this.ID);
	}

	#endregion
}
