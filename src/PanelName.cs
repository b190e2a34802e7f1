/*
 * Five panel names in declaration order, CheckLinePanel 0 to MuitGamePass 4.
 */
using UnityEngine;

public enum PanelName
{
    CheckLinePanel,
    CheckNetPanelNoWeb,
    CheckNetPanelWeb,
    MuitGameName,
    MuitGamePass,
}
