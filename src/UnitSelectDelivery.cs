/*
 * Carries the parameters the unit selection scene receives when another scene opens it: which kind
 * of scene it serves, stage and music identifiers, difficulty, and which unit to select first.
 */
using System;
using UnityEngine;

public class UnitSelectDelivery : SceneDeliveryData
{
    public Type DeliveryType { get; set; }

    public int Code { get; set; }

    public int StageCode { get; set; }

    public int StageID { get; set; }

    public int Difficulty { get; set; }

    public int SortNumber { get; set; }

    internal int[] YoukaiAppealActivations { get; set; }

    public int DefaultSelectUnitNumber { get; set; }

    public int MusicID { get; set; }

    public int MusicScoreID { get; set; }

    public int SelectedStageIconIndex { get; set; }

    /// <summary>
    /// Tells which kind of scene the selection was opened for.
    /// </summary>
    public enum Type
    {
        UnspecifiedScene,
        LiveBattle,
        Rhythm,
    }
}
