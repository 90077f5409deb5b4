/// <summary>
/// Scene delivery data naming which catalog scene to open: the artist youkai catalog or the item
/// catalog.
/// </summary>
public class ArtistYoukaiCatalogDelivery : SceneDeliveryData
{
    public enum SceneType
    {
        ArtistYoukaiCatalog,
        ItemCatalog
    }
    
    public SceneType DeliverySceneType
    {
        get;
        set;
    }
}
