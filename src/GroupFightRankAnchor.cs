/*
 * Shows the guild ranking in a scrollable NGUI grid, with one row for each entry in the
 * GroupFightData singleton's rank list. Start fits the panel to the screen and then sizes and
 * darkens the background texture set through SetRenderTexture. SetData reuses pooled rows, clones
 * more when the list is longer and hides the rest, then resizes the panel range and resets
 * scrolling. Close plays the cancel sound and only deactivates the panel, so the pool is kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroupFightRankAnchor : MonoBehaviour
{

    const string GroupFightRankItemPath = "Art/UI/GroupFight/Item/GroupFightRankItem";
    public UIScrollView scrollView;
    public UIGrid grid;
    public UIPanel panel;
    public UITexture bkTexture;

    /// <summary>
    /// Pooled rows, created in Awake and only ever appended to, so the rows from one SetData call
    /// are reused by the next.
    /// </summary>
    List<GameObject> rankItemList;

    void Awake()
    {
        rankItemList = new List<GameObject>();
    }

    void Start() {

        Common.AdjustScreenAspect(transform);
        SetBKTextureAspect();
        Common.AdjustTextureColor (bkTexture);
    }

    public void SetRenderTexture(RenderTexture rt)
    {
        bkTexture.mainTexture = rt;
    }

    /// <summary>
    /// Multiplies RGB by value and forces alpha to 1; for example, a value of 0.5 turns (1, 0.8,
    /// 0.6) into (0.5, 0.4, 0.3, 1).
    /// </summary>
    public static void AdjustTextureColor(UITexture texture, float value = 0.7f)
    {
        texture.color = new Color(texture.color.r * value, texture.color.g * value, texture.color.b * value);
        texture.color = new Color(texture.color.r, texture.color.g, texture.color.b, 1.0f);
    }

    public void ShowExplain()
    {
        MainUI.GetInstance().groupFightSceneUI.ShowExplain(11);
    }

    void SetBKTextureAspect()
    {
        float screenAspect =  Common.GetScreenAspect();
        if (((float)Screen.width / (float)Screen.height) < 1.5f)
        {
            // Screen size cancels out here, so the height is 720 divided by screenAspect, rounded
            // up, and the width is 1280.
            bkTexture.height = Mathf.CeilToInt(720f / (float)Screen.height * (float)Screen.height / screenAspect);
            bkTexture.width = Mathf.CeilToInt(1280f / (float)Screen.width * (float)Screen.width);
        }
        else
        {
            bkTexture.height = Mathf.CeilToInt(720f / (float)Screen.height * (float)Screen.height / screenAspect);
            bkTexture.width = Mathf.CeilToInt(1280f / (float)Screen.width * (float)Screen.width);
        }
    }

    void Update()
    {	

    }

    public void SetData()
    {
        List<CSProtoData.GuildRankInfo> tmpList = GroupFightData.GetInstance().guildRankResponse.rankinglist;
        for (int i = 0; i < tmpList.Count; i++)
        {
            if (rankItemList.Count > i)
            {
                rankItemList[i].SetActive(true);
                rankItemList[i].GetComponent<GroupFightRankItem>().SetData(tmpList[i]);
            }
            else
            {
                GameObject temp = ResourceLoadManage.GetInstance().CloneResource(GroupFightRankItemPath, Vector3.zero, Quaternion.identity) as GameObject;
                if (temp != null)
                {
                    temp.transform.parent = grid.transform;
                    temp.transform.localScale = Vector3.one;
                    temp.GetComponent<GroupFightRankItem>().SetData(tmpList[i]);
                    rankItemList.Add(temp);
                }
            }


        }

        // Rows left over from a longer earlier list are hidden, not destroyed.
        for (int i = tmpList.Count; i < rankItemList.Count; i++)
        {
            rankItemList[i].SetActive(false);
        }
        Common.SetPanelFillRange(panel, grid, 1, Mathf.Min(tmpList.Count, rankItemList.Count), false);
        scrollView.ResetPosition();
        grid.Reposition();
    }

    public void Close()
    {
        MainUI.GetInstance().groupFightSceneUI.PlayCancelAudio();   
        gameObject.SetActive(false);

    }
}
