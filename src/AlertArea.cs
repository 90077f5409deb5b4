/*
 * Positions the alert panel objects within one row. Each slot in the status array gets a fixed
 * local position, and each non-Safe status moves one panel object into that slot.
 */
using UnityEngine;

public class AlertArea : MonoBehaviour
{
    [SerializeField]
    private GameObject[] AlertPanelObjects;

    private readonly Vector3[] PanelPositions = {new Vector3(0.0f, 0.0f, 1.6f), new Vector3(0.0f, 0.0f, 0.5f),
                                                 new Vector3(0.0f, 0.0f, -0.6f)};
    
	internal void SetAlertPanel(AttackModeDefine.PanelStatus[] panelStatus)
    {
        for (int index = 0; index < panelStatus.Length; ++index)
        {
            if (panelStatus[index] == AttackModeDefine.PanelStatus.Safe)
            {
                continue;
            }
            
            // A status whose integer value is n moves panel object n-1. The slot index picks the
            // target from PanelPositions, so slot 1 moves that object to z 0.5.
            this.AlertPanelObjects[(int)panelStatus[index] - 1].transform.localPosition = this.PanelPositions[index];
        }
    }
}
