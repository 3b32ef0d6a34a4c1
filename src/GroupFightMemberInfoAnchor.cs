/*
 * Shows the members of a group fight guild in a scrollable NGUI grid, with one row for each member
 * in the GroupFightData singleton's members response. Start fits the panel to the screen and then
 * sizes and darkens the background texture, whose image comes from SetRenderTexture. SetData keeps
 * a pool of rows across calls: it reuses the rows it has, clones more when needed and hides any
 * surplus. Close only deactivates the panel, so the pool survives until the next SetData.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroupFightMemberInfoAnchor : MonoBehaviour
{ 
    const string MemberInfoItem = "Art/UI/GroupFight/Item/MemberInfoItem";
    public UIScrollView scrollView;
    public UIGrid grid;
    public UIPanel panel;
    public UITexture bkTexture;

    /// <summary>
    /// Row pool, created in Awake so it exists before any SetData call; rows are only ever added,
    /// hidden or reshown, never destroyed.
    /// </summary>
    List<GameObject> memberList;

    void Awake()
    {
        memberList = new List<GameObject>();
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
    /// Scales RGB by value and keeps alpha at 1, so with the default 0.7 a white texture becomes
    /// (0.7, 0.7, 0.7, 1).
    /// </summary>
    public static void AdjustTextureColor(UITexture texture, float value = 0.7f)
    {
        texture.color = new Color(texture.color.r * value, texture.color.g * value, texture.color.b * value);
        texture.color = new Color(texture.color.r, texture.color.g, texture.color.b, 1.0f);
    }

    void SetBKTextureAspect()
    {
        float screenAspect =  Common.GetScreenAspect();
        if (((float)Screen.width / (float)Screen.height) < 1.5f)
        {
            // The Screen terms cancel out, so the height is 720 divided by the screen aspect,
            // rounded up, and the width is 1280.
            bkTexture.height = Mathf.CeilToInt(720f / (float)Screen.height * (float)Screen.height / screenAspect);
            bkTexture.width = Mathf.CeilToInt(1280f / (float)Screen.width * (float)Screen.width);
        }
        else
        {
            bkTexture.height = Mathf.CeilToInt(720f / (float)Screen.height * (float)Screen.height / screenAspect);
            bkTexture.width = Mathf.CeilToInt(1280f / (float)Screen.width * (float)Screen.width);
        }
    }

    public void SetData()
    {
        for (int i = 0; i < GroupFightData.GetInstance().gvgGGuildMembersResponse.members.Count; i++)
        {
            if (memberList.Count > i)
            {
                memberList[i].SetActive(true);
                memberList[i].GetComponent<MemberInfoItem>().SetData(GroupFightData.GetInstance().gvgGGuildMembersResponse.members[i]);
            }
            else
            {
                // If a clone fails, the pool does not grow, and the next member tries a fresh
                // clone at the same pool slot.
                GameObject temp = ResourceLoadManage.GetInstance().CloneResource(MemberInfoItem, Vector3.zero, Quaternion.identity) as GameObject;
                if (temp != null)
                {
                    temp.transform.parent = grid.gameObject.transform;
                    temp.transform.localScale = Vector3.one;
                    temp.transform.localPosition = Vector3.zero;
                    memberList.Add(temp);
                    temp.GetComponent<MemberInfoItem>().SetData(GroupFightData.GetInstance().gvgGGuildMembersResponse.members[i]);
                }
            }
        }

        int memberCount = GroupFightData.GetInstance().gvgGGuildMembersResponse.members.Count;
        // Example: with 2 members and 5 pooled rows, rows 0 and 1 are refilled and rows 2 to 4 are
        // hidden.
        for (int i = memberCount; i < memberList.Count; i++)
        {
            memberList[i].SetActive(false);
        }
        // Min covers failed clones, which leave fewer rows than members.
        Common.SetPanelFillRange(panel, grid, 1, Mathf.Min(memberCount, memberList.Count),false);
        scrollView.ResetPosition();
        grid.Reposition();
    }
    void Update()
    {	

    }

    public void Close()
    {
        MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();
        gameObject.SetActive(false);

    }
}
