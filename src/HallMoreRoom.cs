/*
 * Shows the rooms of every mode by passing its own grid, scroll view and row cache to
 * HallMainRoom.FillRooms.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hall view 1 of the PVP centre: the rooms of every mode.
/// </summary>
public class HallMoreRoom : MonoBehaviour
{
    public UIGrid grid;
    public UIScrollView scrollView;

    private PVPCenterUI centerUI;
    /// <summary>
    /// Rows stay between calls, so FillRooms clones only when more rooms arrive and hides spare
    /// rows.
    /// </summary>
    private List<PVPRoomItem> itemList = new List<PVPRoomItem>();

    public void SetEvents(PVPCenterUI centerUI)
    {
        this.centerUI = centerUI;
    }

    public void ShowObject(bool show)
    {
        gameObject.SetActive(show);
    }

    public IEnumerator UpdateMoreRooms(List<RoomInfo> roomInfos)
    {
        return HallMainRoom.FillRooms(grid, scrollView, itemList, roomInfos, centerUI);
    }
}
