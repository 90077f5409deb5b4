/*
 * Extends SceneDeliveryData with one settable MissionCategory property, passed along with the
 * other scene data.
 */
using UnityEngine;

public class MissionDelivery : SceneDeliveryData {
    public MissionCategory DeliveryMissionCategory { get; set; }
}
