/// <summary>
/// Carries which stage-select screen to open, together with the chosen area and stage icon, between
/// scenes.
/// </summary>
public class StageSelectDelivery : SceneDeliveryData
{
	public enum Type
	{
		AreaSelect,
		MusicSelect
	};

	public Type DeliveryType { get; set; }
	public int SelectedAreaID { get; set; }
    public int SelectedStageIconIndex { get; set; }
    public StageSelectDelivery() 
	{}
	
}
