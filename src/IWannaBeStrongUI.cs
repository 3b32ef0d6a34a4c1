/*
 * Tabbed help panel whose pages list ways to progress, each entry with a button that jumps to
 * another screen. Awake collects the tab toggles and content pages in child order. Start reads
 * feature unlock levels from Table and calls Reset, which the OpenFuc override also calls. Reset
 * selects the first tab and, through OpenState, hides entries the player's level has not unlocked.
 * Selected swaps pages when a toggle changes and shows unlockObj when the chosen page has no
 * visible entry. Most Jump handlers open a scene or send a request, then hide this panel.
 */
using CSProtoData;
using System.Collections.Generic;
using UnityEngine;

public class IWannaBeStrongUI : vPanel
{
    /// <summary>
    /// Path from a content page to one entry in its grid, where {0} is the entry's child name; e.g.
    /// 1 gives "Scroll View/Container/Grid/1". Transform.Find returns null when the path is
    /// missing, so each page touched in OpenState needs these entries.
    /// </summary>
    private const string CHILDPATH = "Scroll View/Container/Grid/{0}";
    /// <summary>
    /// Path to the grid itself, used by Selected to check for visible entries.
    /// </summary>
    private const string CHILDPATH2 = "Scroll View/Container/Grid";

    public UITexture bkTexture;

    public UIScrollView scrollView;
    public Transform toggleParent;
    public Transform contentParent;
    public GameObject unlockObj;
    public List<UIToggle> toggleList;
    public List<GameObject> contentList;
    /// <summary>
    /// Position in contentList of the page currently shown; Reset and Selected hide this page
    /// before showing another.
    /// </summary>
    private int index = 0;

    /// <summary>
    /// Player levels at which features unlock, read once in Start. An entry is shown once
    /// GameData's Level reaches its value.
    /// </summary>
    private int openPata;
    private int openJingji;
    private int openYunshu;
    private int openXuedi;
    private int openTianti;
    private int openQiangtan;
    private int openJingying;

    /// <summary>
    /// The lists are rebuilt here, replacing any inspector values, so their order is the child
    /// order under toggleParent and contentParent. This has to happen before Start, because Reset
    /// indexes both lists.
    /// </summary>
    void Awake()
    {
        toggleList = new List<UIToggle>();
        contentList = new List<GameObject>();

        CreateItems();

        SystemName = gameObject.name;
        bkTexture.mainTexture = MainScene.RT;
        SetBKTextureAspect();
        Common.AdjustTextureColor(bkTexture, 0.7f);
    }

    /// <summary>
    /// Each field receives the level stored for one Table id. They must be filled before Reset,
    /// because OpenState compares against them.
    /// </summary>
    void Start()
    {
        openJingying = Table.GetFuncOpenTableData(2);
        openPata = Table.GetFuncOpenTableData(5); 
        openJingji = Table.GetFuncOpenTableData(6);
        openYunshu = Table.GetFuncOpenTableData(14);
        openXuedi = Table.GetFuncOpenTableData(19);
        openTianti = Table.GetFuncOpenTableData(17);
        openQiangtan = Table.GetFuncOpenTableData(22);

        Reset();

    }

    /// <summary>
    /// Height reduces to 720 divided by the screen aspect and width to 1280; e.g. aspect 1.5 gives
    /// a height of 480.
    /// </summary>
    private void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();

        bkTexture.height = Mathf.CeilToInt((720.0f / Screen.height) * Screen.height / aspect);
        bkTexture.width = Mathf.CeilToInt((1280.0f / Screen.width) * Screen.width);
    }

    protected override void OpenFuc()
    {
        Reset();
    }

    /// <summary>
    /// Hides the page at index, turns on the first toggle and its page, reapplies unlock visibility
    /// to every page and resets the scroll position. index itself is not changed here.
    /// </summary>
    void Reset()
    {
        contentList[index].SetActive(false);
        toggleList[0].value = true;
        contentList[0].SetActive(true);

        // Loops over the toggle count but indexes contentList, so there must be at least as many
        // pages as toggles.
        for (int i = 0; i < toggleParent.childCount; ++i)
        {
            OpenState(i);
        }

        scrollView.ResetPosition(true); 
    }

    void CreateItems()
    {
        for (int i = 0; i < toggleParent.childCount; i++)
        {
            UIToggle toggle = toggleParent.GetChild(i).GetComponent<UIToggle>();
            toggleList.Add(toggle);
        }

        for (int i = 0; i < contentParent.childCount; i++)
        {
            GameObject content = contentParent.GetChild(i).gameObject;
            contentList.Add(content);
        }
    }

    /// <summary>
    /// Toggle callback. The active tab's GameObject name is parsed as its page index, so toggle
    /// names must be integers matching contentList positions; int.Parse throws on anything else. If
    /// no toggle is on, the current page stays hidden and index keeps its old value.
    /// </summary>
    public void Selected()
    {
        contentList[index].SetActive(false);

        UIToggle toggle = toggleList.Find(a =>
        {
            bool b = true;
            return a.value == b;
        });

        if (toggle != null)
        {
            index = int.Parse(toggle.gameObject.name);

            int iActiveNum = 0;
            Transform GridObj = contentList[index].transform.Find(CHILDPATH2);

            // Stops at the first active entry, since only whether one exists matters. A page whose
            // entries were all hidden by OpenState shows unlockObj instead.
            for (int i = 0; i < GridObj.childCount; i++ )
            {
                if (GridObj.GetChild(i).gameObject.activeSelf)
                {
                    iActiveNum++;
                    break;
                }
            }

            if (iActiveNum > 0)
            {
                unlockObj.SetActive(false);
            }
            else
            {
                unlockObj.SetActive(true);
            }
            
            contentList[index].SetActive(true);
        }
    }

    /// <summary>
    /// Shows or hides the entries of page number by comparing the player level with an unlock
    /// level: below it hides, at or above it shows. E.g. with openYunshu at 20, level 19 hides
    /// entry 0 of page 1 and level 20 shows it. Pages 0, 2, 6 and 9 and any other number are left
    /// as they are.
    /// </summary>
    void OpenState(int number)
    {
        switch (number)
        {
            case 0:
                break;
            case 1:
                if (GameData.GetInstance().Level < openYunshu)
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 0)).gameObject.SetActive(false);
                }
                else
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 0)).gameObject.SetActive(true);
                }

                if (GameData.GetInstance().Level < openJingji)
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 1)).gameObject.SetActive(false);
                }
                else
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 1)).gameObject.SetActive(true);
                }
                break;
            case 2:               
                break;
            case 3:
                if (GameData.GetInstance().Level < openPata)
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 0)).gameObject.SetActive(false);
                }
                else
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 0)).gameObject.SetActive(true);
                }
                break;
            case 4:
                if (GameData.GetInstance().Level < openPata)
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 0)).gameObject.SetActive(false);
                }
                else
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 0)).gameObject.SetActive(true);
                }
                break;
            case 5:
                if (GameData.GetInstance().Level < openTianti)
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 0)).gameObject.SetActive(false);
                }
                else
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 0)).gameObject.SetActive(true);
                }

                if (GameData.GetInstance().Level < openQiangtan)
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 1)).gameObject.SetActive(false);
                }
                else
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 1)).gameObject.SetActive(true);
                }
                break;
            case 6:              
                break;
            case 7:
                // Page 7's entry also stays hidden while HardSelectChapterID is 0, even at a high
                // enough level.
                if (GameData.GetInstance().Level < openJingying || (LevelData.GetInstance().HardSelectChapterID == 0))
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 0)).gameObject.SetActive(false);
                }
                else
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 0)).gameObject.SetActive(true);
                }
                break;
            case 8:
                if (GameData.GetInstance().Level < openJingji)
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 0)).gameObject.SetActive(false);
                }
                else
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 0)).gameObject.SetActive(true);
                }

                if (GameData.GetInstance().Level < openYunshu)
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 1)).gameObject.SetActive(false);
                }
                else
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 1)).gameObject.SetActive(true);
                }

                if (GameData.GetInstance().Level < openXuedi)
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 2)).gameObject.SetActive(false);
                }
                else
                {
                    contentList[number].transform.Find(string.Format(CHILDPATH, 2)).gameObject.SetActive(true);
                }
                break;

            case 9:                                
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Opens the main scene's buy-oil anchor and then hides this panel; most Jump handlers follow
    /// this open-then-hide pattern.
    /// </summary>
    public void Jump1_1()
    {
        MainUI.GetInstance().mainScene.OpenBuyOilAnchor();
        gameObject.SetActive(false);
    }

    public void Jump1_2()
    {
        GotoTask();
    }

    public void Jump2_1()
    {
        MainUI.GetInstance().mainScene.OpenMorePlayModelAnchor();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the connect UI, sends SendGrabFlagAdversariesRequest and hides this panel without
    /// waiting for the reply.
    /// </summary>
    public void Jump2_2()
    {
        Common.ShowConnectUI(true);
        GameServerNetProcess.GetInstance().SendGrabFlagAdversariesRequest();
        gameObject.SetActive(false);
    }


    public void Jump2_3()
    {
        GotoTask();
    }

    public void Jump3_1()
    {
        MainUI.GetInstance().mainScene.ShowVipAnchor();
        gameObject.SetActive(false);
    }

    public void Jump3_2()
    {
        GotoTask();
    }

    public void Jump3_3()
    {
        MainUI.GetInstance().mainScene.ShowFight();
        gameObject.SetActive(false);
    }

    public void Jump4_1()
    { 
        Common.ShowConnectUI(true);
        GameServerNetProcess.GetInstance().SendResistInfoRequest();
        gameObject.SetActive(false);
    }

    public void Jump4_2()
    {
        MainUI.GetInstance().mainScene.ShowSceneBase();
        gameObject.SetActive(false);
    }

    public void Jump4_3()
    {
        GotoTask();
    }

    public void Jump5_1()
    {
        Common.ShowConnectUI(true);
        GameServerNetProcess.GetInstance().SendResistInfoRequest();
        gameObject.SetActive(false);
    }

    public void Jump5_2()
    {
        MainUI.GetInstance().mainScene.ShowSceneBase();
        gameObject.SetActive(false);
    }

    public void Jump5_3()
    {
        GotoTask();
    }

    public void Jump6_1()
    {
        MainUI.GetInstance().mainScene.OpenTianTiAnchor();
        gameObject.SetActive(false);
    }

    public void Jump6_2()
    {
        MainUI.GetInstance().mainScene.ShowBeachHeadAnchor();
        gameObject.SetActive(false);
    }

    public void Jump7_1()
    {
        MainUI.GetInstance().mainScene.ShowFight();
        gameObject.SetActive(false);
    }

    public void Jump7_2()
    {
        MainUI.GetInstance().mainScene.ShowShopAnchor(null);
        gameObject.SetActive(false);
    }

    public void Jump8_1()
    {
        // Opens the fight view at the highest section LevelData reports for EXPOPERATION.
        MainUI.GetInstance().mainScene.ShowFight(LevelData.GetInstance().GetMaxSection(FightViewType.EXPOPERATION), FightViewType.EXPOPERATION);
        gameObject.SetActive(false);
    }

    public void Jump8_2()
    {
        MainUI.GetInstance().mainScene.ShowShopAnchor(null);
        gameObject.SetActive(false);
    }

    public void Jump9_1()
    {
        Common.ShowConnectUI(true);
        GameServerNetProcess.GetInstance().SendGrabFlagAdversariesRequest();
        gameObject.SetActive(false);
    }

    public void Jump9_2()
    {
        MainUI.GetInstance().mainScene.OpenMorePlayModelAnchor();
        gameObject.SetActive(false);
    }

    public void Jump9_3()
    {
        MainUI.GetInstance().mainScene.OpenMorePlayModelAnchor();
        gameObject.SetActive(false);
    }

    public void Jump10_1()
    {
        MainUI.GetInstance().mainScene.ShowJunTuanAchor();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Requires partyDetailInfo.id to be non-null and otherwise shows text key 1035. Without a
    /// group fight connection, it only sends the GVG info request. With a connection, it compares
    /// the current server time in milliseconds with GroupFightData.endTime: once that time has
    /// passed it shows text key 1098, and otherwise it opens the JunTuan scene. Unlike most Jump
    /// handlers, it never hides this panel.
    /// </summary>
    public void Jump10_2()
    {
        if(ArmyGroupData.GetInstance().partyDetailInfo.id != null)
        {
            if (!GameServerNetProcess.GetInstance().IsGroupFightIsConnect())
            {
                GameServerNetProcess.GetInstance().SendGVGInfoRequest();
            }
            else
            {
                long ctimes = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
                if(ctimes > GroupFightData.GetInstance().endTime)
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("1098"));

                }
                else
                {
                    MainUI.GetInstance().mainScene.OpenJunTuanScene();
                }
            }
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1035"));
        }
        
    }

    /// <summary>
    /// Shared by the handlers that lead to the task screen: it opens the task anchor and hides this
    /// panel.
    /// </summary>
    private void GotoTask()
    {
        MainUI.GetInstance().mainScene.OpenTaskAnchor();
        gameObject.SetActive(false);
    }
}
