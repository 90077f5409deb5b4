/// <summary>
/// Title: サンプルスナップデータを持つクラス.
/// </summary>
public class SampleSnapData
{

	#region public method
	public int Size { get; set; }
	public int ID { get; set; }
	public string SpriteName { get; set; }
	public string FolderName { get; set; }

	#endregion

	#region contructor
	public SampleSnapData()
	{
	}
	#endregion

	#region public method
	//E:データを取得
	public void DoInit (int _id)
	{
		// Only the ID varies; every item gets the same fixed sprite name and folder, and Size is
		// left unchanged.
		this.ID = _id;
		this.SpriteName = "SampleSnap_Icon";
		this.FolderName = "2D/UI/SampleSnap/Image";
	}

	#endregion
}
