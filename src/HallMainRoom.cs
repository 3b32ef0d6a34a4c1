using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hall view 0 of the PVP centre: the open rooms of the chosen mode, plus the password box used
/// when creating a room.
/// </summary>
public class HallMainRoom : MonoBehaviour
{
    public UIInput hallCustomInput;
    public UIToggle pwdToggle;
    public UIGrid grid;
    public UIScrollView scrollView;

    private PVPCenterUI centerUI;
    private List<PVPRoomItem> itemList = new List<PVPRoomItem>();

    public bool pwdChecked
    {
        get { return pwdToggle.value; }
    }

    public void SetEvents(PVPCenterUI centerUI)
    {
        this.centerUI = centerUI;
    }

    public void ShowObject(bool show)
    {
        gameObject.SetActive(show);
    }

    public void SetCustomInput(string value, bool check)
    {
        hallCustomInput.value = value;
        pwdToggle.value = check;
    }

    public IEnumerator UpdateMainRooms(int mode, List<RoomInfo> roomInfos)
    {
        return FillRooms(grid, scrollView, itemList, roomInfos, centerUI);
    }

    /// <summary>
    /// Shows one PVPRoomItem per room, reusing rows. A row is named after its index, which is how
    /// PVPRoomItem picks its room from the list.
    /// </summary>
    public static IEnumerator FillRooms(UIGrid grid, UIScrollView scrollView, List<PVPRoomItem> itemList, List<RoomInfo> roomInfos, PVPCenterUI centerUI)
    {
        int count = roomInfos == null ? 0 : roomInfos.Count;
        while (itemList.Count < count)
        {
            PVPRoomItem item = PVPRoomItem.Clone(grid.transform);
            item.SetCenterUI(centerUI);
            itemList.Add(item);
        }
        for (int i = 0; i < itemList.Count; i++)
        {
            bool show = i < count;
            itemList[i].gameObject.SetActive(show);
            if (show)
            {
                itemList[i].SetRoomInfo(roomInfos);
                itemList[i].Init();
                itemList[i].gameObject.name = i.ToString();
            }
        }
        yield return null;
        grid.Reposition();
        scrollView.ResetPosition(true);
    }
}
