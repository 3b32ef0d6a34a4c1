/*
 * Drives the ranking window. Each type handler either asks the server for a fresh list or draws
 * from the list RankData already holds; the reply comes back through UpdateProtocol, which draws
 * the same way. UpdateRankUI reuses the RankItem rows in rankItemList, creating rows only when a
 * list is longer than the row count and hiding surplus rows when it is shorter. UpdateUI selects a
 * type from outside by switching its toggle on and cancelling the others.
 */
using System;
using System.Collections.Generic;
using System.Security.Policy;
using UnityEngine;


public class RankUI : MonoBehaviour, ISystemInterfaceUI
{
    private const string RANKPATH = "Art/UI/Rank/RankItem";

    public UIToggle fightRankBtn;
    public UIToggle dikangqianxianRankBtn;
    public UIToggle duoqiRankBtn;
    public UIToggle zhouchangRankBtn;

    public UILabel myRankLabel;

    public UIPanel rankTypeSoltPanel;
    public UIGrid rankTypeSoltGrid;
    public Transform gridTrans;

    public UIPanel rankItemPanel;
    public UIScrollView rankItemSolt;
    public UIGrid rankUIGrid;

    private string systemName;
    /// <summary>
    /// This code only adds to the list and hides entries, so its count is the longest list shown so
    /// far, less any failed clones.
    /// </summary>
    public List<GameObject> rankItemList;

    void Start()
    {
	    Common.SetPanelFillRange(rankTypeSoltPanel, rankTypeSoltGrid, 1, 4, false);
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
        systemName = GameLangrage.GetCharactor("474");
    }

    public string SystemName
    {
        get { return systemName; }
        set { systemName = value; }
    }

    void Update()
    {

    }

    /// <summary>
    /// 创建Ranking条目
    /// </summary>
    /// <param name="rankData"></param>
    void CreateRankItem(Rank.RanksData rankData, RankType type)
    {
        GameObject rankItem = ResourceLoadManage.GetInstance().CloneResource(RANKPATH, Vector3.zero, Quaternion.identity) as GameObject;
        // A failed clone is skipped, so the row list can end up shorter than the data.
        if (rankItem != null)
        {
            rankItem.transform.parent = gridTrans;
            // Setting transform.parent keeps the world scale, so the local scale is reset to one
            // under the grid.
            rankItem.transform.localScale = Vector3.one;
            rankItem.GetComponent<RankItem>().SetData(rankData.pid, rankData.ranking,  rankData.name, rankData.groupName, rankData.content.ToString(), rankData.level, rankData.iconName, type);
            rankItem.name = rankData.ranking.ToString();
            rankItemList.Add(rankItem);
        }
    }

    /// <summary>
    /// With 10 rows and 15 entries, the 10 rows are refilled and 5 are created. With 15 rows and 10
    /// entries, 10 are refilled and 5 are hidden.
    /// </summary>
    void UpdateRankItem(List<Rank.RanksData> rankDataList, RankType type)
    {
        int i;
        if (rankDataList.Count >= rankItemList.Count)
        {
            for (i = 0; i < rankItemList.Count; i++)
            {
                rankItemList[i].GetComponent<RankItem>().SetData(rankDataList[i].pid, rankDataList[i].ranking,
                    rankDataList[i].name, rankDataList[i].groupName,
                    rankDataList[i].content.ToString(), rankDataList[i].level, rankDataList[i].iconName, type);
                rankItemList[i].SetActive(true);
            }

            // The first loop leaves i equal to the row count, so this loop creates rows for the
            // entries from index i to the end.
            for (int j = 0; j < rankDataList.Count - i; j++)
            {
                CreateRankItem(rankDataList[i+j], type);
            }
        }
        else
        {
            for (int i1 = 0; i1 < rankItemList.Count; i1++)
            {
                if (i1 < rankDataList.Count)
                {
                    rankItemList[i1].GetComponent<RankItem>().SetData(rankDataList[i1].pid, rankDataList[i1].ranking,
                        rankDataList[i1].name, rankDataList[i1].groupName,
                        rankDataList[i1].content.ToString(), rankDataList[i1].level, rankDataList[i1].iconName, type);
                    rankItemList[i1].SetActive(true);
                }
                else
                {
                    rankItemList[i1].SetActive(false);
                }
            }
        }
    }

    private void UpdateRankUI(Rank rank, RankType type)
    {
        List<Rank.RanksData> rankDataList = rank.GetRankDataList();
        UpdateRankItem(rankDataList, type);

        // A myRank of 0 or below shows text 483 instead of a number.
        if (rank.myRank <= 0)
        {
            myRankLabel.text = GameLangrage.GetCharactor("473") + ": " + GameLangrage.GetCharactor("483");
        }
        else
        {
            myRankLabel.text = GameLangrage.GetCharactor("473") + ": " + rank.myRank.ToString();
        }
        

        // The grid is laid out before the scroll view is reset, so the reset sees the new row
        // positions.
        rankUIGrid.Reposition();
        rankItemSolt.ResetPosition(true);

        // Only lists of five or fewer entries change the panel's fill range; longer lists keep the
        // range already set.
        if (rankDataList.Count <= 5)
        {
            Common.SetPanelFillRange(rankItemPanel, rankUIGrid, 1, rankDataList.Count, false);
        }
    }


    public void ShowFightRank()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // When an update is needed, drawing waits for the reply handled in UpdateProtocol. The
        // number sent here (1 for this type, up to 5 for ZHOUCHANG) must match the Type mapped
        // back in case 151.
        if (RankData.GetInstance().NeedUpdate(RankType.FIGHTVALUE))
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendGetRankingListRequest(1);
        }
        else
        {
            Rank rank = RankData.GetInstance().GetRank(RankType.FIGHTVALUE);
            UpdateRankUI(rank, RankType.FIGHTVALUE);
        }
        
    }

    public void ShowDikangQianXianRank()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        if (RankData.GetInstance().NeedUpdate(RankType.DIKANGQIANXIAN))
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendGetRankingListRequest(2);
        }
        else
        {
            Rank rank = RankData.GetInstance().GetRank(RankType.DIKANGQIANXIAN);
            UpdateRankUI(rank, RankType.DIKANGQIANXIAN);
        }
    }

    public void ShowDuoqiRank()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        if (RankData.GetInstance().NeedUpdate(RankType.DUOQI))
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendGetRankingListRequest(3);
        }
        else
        {
            Rank rank = RankData.GetInstance().GetRank(RankType.DUOQI);
            
            UpdateRankUI(rank, RankType.DUOQI);
        }

    }

    public void ShowUnlockScoreRank()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        if (RankData.GetInstance().NeedUpdate(RankType.UNLOCKSCORE))
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendGetRankingListRequest(4);
        }
        else
        {
            Rank rank = RankData.GetInstance().GetRank(RankType.UNLOCKSCORE);

            UpdateRankUI(rank, RankType.UNLOCKSCORE);
        }
    }

    public void ShowZhouChangRank()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        if (RankData.GetInstance().NeedUpdate(RankType.ZHOUCHANG))
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendGetRankingListRequest(5);
        }
        else
        {
            Rank rank = RankData.GetInstance().GetRank(RankType.ZHOUCHANG);

            UpdateRankUI(rank, RankType.ZHOUCHANG);
        }
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    /// <param name="para"></param>
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        switch (para.CMD)
        {
            case 151:
                // Type 1 to 5 maps to FIGHTVALUE, DIKANGQIANXIAN, DUOQI, UNLOCKSCORE and
                // ZHOUCHANG, the same numbers the Show handlers send. Any other Type draws
                // nothing.
                if (((RankDataReflctive)para).Type == 1)
                {
                    Rank rank = RankData.GetInstance().GetRank(RankType.FIGHTVALUE);
                    UpdateRankUI(rank, RankType.FIGHTVALUE);
                }
                else if (((RankDataReflctive)para).Type == 2)
                {
                    Rank rank = RankData.GetInstance().GetRank(RankType.DIKANGQIANXIAN);
                    UpdateRankUI(rank, RankType.DIKANGQIANXIAN);
                }
                else if (((RankDataReflctive)para).Type == 3)
                {
                    Rank rank = RankData.GetInstance().GetRank(RankType.DUOQI);
                    UpdateRankUI(rank, RankType.DUOQI);
                }
                else if (((RankDataReflctive)para).Type == 4)
                {
                    Rank rank = RankData.GetInstance().GetRank(RankType.UNLOCKSCORE);
                    UpdateRankUI(rank, RankType.UNLOCKSCORE);

                }
                else if (((RankDataReflctive) para).Type == 5)
                {
                    Rank rank = RankData.GetInstance().GetRank(RankType.ZHOUCHANG);
                    UpdateRankUI(rank, RankType.ZHOUCHANG);
                }
                break;
        }
    }

    public void UpdateUI(RankType type)
    {
        // Only four types have a branch, and UNLOCKSCORE or any other value changes nothing. Each
        // branch goes through the matching Show handler, so the confirm sound plays and a request
        // may be sent.
        if (type.Equals(RankType.FIGHTVALUE))
        {
            ShowFightRank();
            fightRankBtn.value = true;
            dikangqianxianRankBtn.CancelSelect();
            duoqiRankBtn.CancelSelect();
            zhouchangRankBtn.CancelSelect();
        }
        else if (type.Equals(RankType.DIKANGQIANXIAN))
        {
            ShowDikangQianXianRank();
            dikangqianxianRankBtn.value = true;
            fightRankBtn.CancelSelect();
            duoqiRankBtn.CancelSelect();
            zhouchangRankBtn.CancelSelect();
        }
        else if (type.Equals(RankType.DUOQI))
        {
            ShowDuoqiRank();
            duoqiRankBtn.value = true;
            fightRankBtn.CancelSelect();
            dikangqianxianRankBtn.CancelSelect();
            zhouchangRankBtn.CancelSelect();
        }
        else if (type.Equals(RankType.ZHOUCHANG))
        {
            ShowZhouChangRank();
            zhouchangRankBtn.value = true;
            duoqiRankBtn.CancelSelect();
            fightRankBtn.CancelSelect();
            dikangqianxianRankBtn.CancelSelect();
        }
    }

    public void OpenUI(RankType type)
    {
        // Lays out the existing rows again and resets the scroll view, without fetching or drawing
        // data for the given type.
        rankUIGrid.Reposition();
        rankItemSolt.ResetPosition(true);
    }

}
