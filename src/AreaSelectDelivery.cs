/*
 * Carries how the area selection scene was entered; that scene reads it to pick its back
 * destination.
 */
using UnityEngine;

public class AreaSelectDelivery : SceneDeliveryData {

    public enum Type
    {
    	UnspecifiedScene,							// 指定なし
    	Stage,										// ステージ

    }

    /// <summary>
    /// コンテンツ選択種別
    /// </summary>
    public Type DeliveryType
    {
        get;
        set;
    }
}
