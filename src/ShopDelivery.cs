/*
 * Holds a shop kind and a music score ID as scene delivery data.
 */
using UnityEngine;

public class ShopDelivery : SceneDeliveryData
{
    public enum Type
    {
        GP,
        DLC,
    }

    public ShopDelivery.Type DeliveryType { set; get; }
    public int MusicScoreId { set; get; }
}
