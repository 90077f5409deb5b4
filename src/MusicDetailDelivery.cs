/*
 * Scene delivery data carrying a music ID, a difficulty, and whether it came from the music
 * collection or a live result.
 */
using System;

public class MusicDetailDelivery : SceneDeliveryData
{
    public enum Type
    {
        MusicCollection,
        LiveResult
    }

    /// <summary>デリバリー情報</summary>
    public Type DeliveryType { get; set; }

    /// <summary>楽曲ID</summary>
    public int MusicId { get; set; }

    /// <summary>楽曲難易度</summary>
    public int Difficulty { get; set; }
}
