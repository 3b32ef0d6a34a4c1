/*
 * Shows one army from the values given to SetData, then recomputes the countdown label every frame
 * by comparing the stored end time with GroupFightData's CurrServerMiliTime.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Guild-war panel about one marching army: owner, guild, might, destination, arrival countdown
/// and the icons of its units, lost units dimmed.
/// </summary>
public class ArmyInfoUI : MonoBehaviour
{
    public UISprite iconSprite;
    public UILabel nameLabel;
    public UILabel mightLabel;
    public UILabel groupLabel;
    public UILabel targetLabel;
    public UILabel timeLabel;
    public List<UISprite> armyIconList;

    private long endTime;

    public void SetData(string pid, string icon, string armyName, int might, string groupName, Vector2 targetPos,
        List<int> armyList, List<bool> armyDeedList, long endTime)
    {
        this.endTime = endTime;
        iconSprite.spriteName = icon;
        nameLabel.text = armyName;
        mightLabel.text = might.ToString("N0");
        groupLabel.text = groupName;
        targetLabel.text = string.Format("({0},{1})", Mathf.FloorToInt(targetPos.x), Mathf.FloorToInt(targetPos.y));
        for (int i = 0; i < armyIconList.Count; i++)
        {
            // Slots past the end of armyList, or every slot when it is null, are hidden;
            // armyDeedList is read at the same index i.
            bool show = armyList != null && i < armyList.Count;
            armyIconList[i].gameObject.SetActive(show);
            if (show)
            {
                armyIconList[i].spriteName = ResourceLoadManage.GetInstance().GetUnitRes(armyList[i]).IconID.ToString();
                bool dead = armyDeedList != null && i < armyDeedList.Count && armyDeedList[i];
                // A true flag gives 0.4 alpha; a null or shorter armyDeedList leaves the icon
                // opaque.
                armyIconList[i].alpha = dead ? 0.4f : 1f;
            }
        }
        UpdateTime();
    }

    void Update()
    {
        UpdateTime();
    }

    private void UpdateTime()
    {
        // The difference is divided by 1000 with truncation, e.g. 95500 gives 95, before
        // Common.GetTimeFormat; zero or less clears the label.
        long remain = (endTime - GroupFightData.GetInstance().CurrServerMiliTime) / 1000;
        timeLabel.text = remain > 0 ? Common.GetTimeFormat(remain) : string.Empty;
    }
}
