/*
 * Draws one sample snap item: DoInit keeps the controller and loads the Image sprite from
 * Resources at folder name + "/" + sprite name, which for data set by SampleSnapData.DoInit is
 * 2D/UI/SampleSnap/Image/SampleSnap_Icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class SampleSnapItemUIView : MonoBehaviour
{
	#region private 変数
	private SampleSnapItemUIController m_Controller;
	#endregion

	#region private SerializeField 変数
	[SerializeField]
	private Image m_Image; 
	#endregion

	#region public メソッド

	//E:Init
	public void DoInit(SampleSnapItemUIController _controller)
	{
		this.m_Controller = _controller;

		UpdateContent();
	}
	#endregion

	#region private メソッド
	private void UpdateContent()
	{
		this.m_Image.sprite = Resources.Load<Sprite>(this.m_Controller.FolderName + "/" + this.m_Controller.SpriteName);
	}
	#endregion
}
