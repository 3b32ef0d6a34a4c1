/*
 * Drives the battle screen of a one-on-one PVP flag match. It shows both players' loading progress
 * and names, the build-point counter, the two scores, the flag icons and the army portrait panels
 * for each unit category. Start builds the portraits, registers the flag strong points and starts
 * two once-per-second coroutines: one adds build points while isStart is set, and the other drains
 * each side's score by the flags the other side holds. Clicking a portrait only sends a create
 * request with a round-robin slot; the server's reply comes back through NetBuildArmy, which
 * spawns the unit at that slot of the side's born points and records it in bornArmyIDList. The
 * score labels hold the scores as text, and every score update parses and rewrites them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene singleton. SetSelfBornPoint must be called before any NetBuildArmy, because both born
/// point lists start null.
/// </summary>
public class PVPChallenge1v1 : MonoBehaviour
{
    /// <summary>
    /// Starting score for both sides. The progress bars divide by a literal 300f, so a score equal
    /// to this fills a bar.
    /// </summary>
    private const int InitScore = 300;

    /// <summary>
    /// Cap on how many of the player's armies can be on the field at once. BuildArmy checks it
    /// against bornArmyIDList and shows it in the refusal message.
    /// </summary>
    private const int MaxBornPointNumber = 5;

    /// <summary>
    /// Upper bound for build points. AddPoint and SetCreateUnitPoint clamp to it, while
    /// NetBuildArmy and SetSceneInfo store the server value as given.
    /// </summary>
    private const int MaxPoint = 99;

    private const int CP = 1;

    private const string ArmyProtraitPath = "Art/UI/Army/ArmyInfo6";

    /// <summary>
    /// FlagOne and FlagTwo serve both as flag counts in ChangeScore and as the heavy (1) and medium
    /// (2) category codes in UpdateArmy and BuildArmy.
    /// </summary>
    private const int FlagOne = 1;

    private const int FlagTwo = 2;

    private const int FlagThree = 4;

    /// <summary>
    /// Per-portrait record kept in the four category lists. Because it is a struct, it is copied
    /// into a list, so all its fields are filled before Add; later UI changes go through the shared
    /// protraitUI reference.
    /// </summary>
    private struct PVPChallengeArmyInfo
    {
        /// <summary>
        /// 军队单位id
        /// </summary>
        public int id;

        /// <summary>
        /// 读秒点数
        /// </summary>
        public int iPoint;

        /// <summary>
        /// 建造读秒点数
        /// </summary>
        public byte[] buildPoint;

        /// <summary>
        /// 服务器的军队标识id
        /// </summary>
        public string serverID;

        /// <summary>
        /// Cloned portrait object. Its name is set to the unit tid, which BuildArmy parses back,
        /// and its first child is the overlay that SortArmy toggles.
        /// </summary>
        public GameObject protraitUI;
    }

    /// <summary>
    /// Set in Awake; GetInstance returns null before then, and if several instances wake, the last
    /// one wins.
    /// </summary>
    private static PVPChallenge1v1 pvpChallenge1v1;

    public UIProgressBar otherPlayerProgress;

    public UILabel fightNumber;

    public UILabel firstPlayerPercentLabel;

    public UILabel secondPlayerPercentLabel;

    public UILabel firstPlayerNameLabel;

    public UILabel secondPlayerNameLabel;

    public UISprite firstPlayerProtraitSprite;

    public UISprite secondPlayerProtraitSprite;

    public UILabel playerNameLabel;

    public UILabel emenyNameLbale;

    public UILabel playerScoreLabel;

    public UILabel emenyScoreLabel;

    public UIProgressBar playerScroeProgress;

    public UIProgressBar emenyScoreProgress;

    /// <summary>
    /// Capture points of the map. Start registers each one with FightLevel, and flag messages find
    /// entries by pvpStrongPointID.
    /// </summary>
    public List<StrongPoint> flagsStrongPointList;

    /// <summary>
    /// Flag icons, lit from index 0 upward by SetFlags.
    /// </summary>
    public List<GameObject> actorFlagSprites;

    public List<GameObject> emenyFlagSprites;

    public GameObject unitPanelObject;

    public GameObject unitTLPanel;

    public GameObject unitTMPanel;

    public GameObject unitTHPanel;

    public GameObject unitSPanel;

    public UIPanel TLPanel;

    public UIGrid TLGrid;

    public UIPanel TMPanel;

    public UIGrid TMGrid;

    public UIPanel THPanel;

    public UIGrid THGrid;

    public UIPanel SPanel;

    public UIGrid SGrid;

    public UILabel CurrentPointLabel;

    /// <summary>
    /// Two sets of born points. SetSelfBornPoint gives one to each side, and server slot indices
    /// index into them.
    /// </summary>
    public List<Transform> subBornPoints1;

    public List<Transform> subBornPoints2;

    public UILabel pingTimeLable;

    public Transform fightWin;

    public Transform fightFall;

    public List<Transform> flagList;

    public GameObject resetDataPanelControl;

    public GameObject tiantiFightWinPanel;

    public GameObject rankLevelUpgradePanel;

    public GameObject PVPChallenge1v1UI;

    public GameObject loadingUI;

    public GameObject fightOverUI;

    /// <summary>
    /// Gates AddPoint: build points do not grow until StartGame or the countdown sets this.
    /// </summary>
    private bool isStart;

    private List<PVPChallengeArmyInfo> TLList;

    private List<PVPChallengeArmyInfo> TMList;

    private List<PVPChallengeArmyInfo> THList;

    private List<PVPChallengeArmyInfo> SList;

    /// <summary>
    /// Tids of the player's armies currently spawned. NetBuildArmy fills it and
    /// RemoveBornArmyIDList empties it; BuildArmy uses it to refuse duplicates and to cap at
    /// MaxBornPointNumber.
    /// </summary>
    private List<int> bornArmyIDList;

    private bool armyPanelOpened;

    /// <summary>
    /// Next born slot sent with a create request. BuildArmy advances it only when a matching army
    /// is found and wraps it to 0 at 5.
    /// </summary>
    private int index;

    /// <summary>
    /// Category last opened by UpdateArmy (1 heavy, 2 medium, 3 light, 4 infantry). BuildArmy
    /// searches the matching list, and any other value, including the initial 0, falls to SList.
    /// </summary>
    private int selectType;

    /// <summary>
    /// Current build points, copied into CurrentPointLabel after every change.
    /// </summary>
    private int point;

    /// <summary>
    /// Flags held by each side, as last reported to SetFlags. The ChangeScore loop drains the
    /// opposite side's score by them.
    /// </summary>
    private int selfFlags;

    private int emenyFlags;

    private List<Transform> selfBornPoints;

    private List<Transform> emenyBornPoints;

    /// <summary>
    /// Reused buffer of dead unit tids handed to the win panel.
    /// </summary>
    private List<int> deadIDList;

    public static PVPChallenge1v1 GetInstance()
    {
        return pvpChallenge1v1;
    }

    void Awake()
    {
        // Registers this component as the singleton and creates the lists before Start or any
        // message handler can touch them.
        pvpChallenge1v1 = this;
        TLList = new List<PVPChallengeArmyInfo>();
        TMList = new List<PVPChallengeArmyInfo>();
        THList = new List<PVPChallengeArmyInfo>();
        SList = new List<PVPChallengeArmyInfo>();
        bornArmyIDList = new List<int>();
        deadIDList = new List<int>();
    }

    /// <summary>
    /// 设置出兵点位
    /// </summary>
    public void SetSelfBornPoint(int index)
    {
        // Slot 1 gives subBornPoints1 to the player and subBornPoints2 to the opponent; any other
        // value swaps them.
        if (index == 1)
        {
            selfBornPoints = subBornPoints1;
            emenyBornPoints = subBornPoints2;
        }
        else
        {
            selfBornPoints = subBornPoints2;
            emenyBornPoints = subBornPoints1;
        }

    }
    /// <summary>
    /// 设置对方地图加载进度
    /// </summary>
    /// <param name="progress"></param>
    public void SetOtherPlayerLoadingProgress(int progress)
    {
        // Maps a percentage onto the bar's 0 to 1 range; for example, 45 gives 0.45.
        otherPlayerProgress.value = progress / 100f;
        secondPlayerPercentLabel.text = progress.ToString() + "%";
    }

    /// <summary>
    /// 设置自己的加载进度
    /// </summary>
    /// <param name="progress"></param>
    public void SetSelfPlayerLoadingPrgress(int progress)
    {
        firstPlayerPercentLabel.text = progress.ToString()+"%";
    }

    /// <summary>
    /// 战斗开始
    /// </summary>
    public void StartGame()
    {

        // Starts point growth at once, without the countdown in PlayPrepareAnimation.
        isStart=true;
    }

    /// <summary>
    /// Countdown before the fight. It shows the fight control panel, waits 0.8 seconds, shows each
    /// number from second down to 1 for one second each, waits one more second, then hides the
    /// number and sets isStart. With second = 3 this takes 4.8 seconds.
    /// </summary>
    IEnumerator PlayPrepareAnimation(int second, bool canBuildFriend=true)
    {
        MainUI.GetInstance().fightUI.ShowUIControlPanel(true);
        yield return new WaitForSeconds(0.8f);
        for (int i = second; i > 0; i--)
        {

            fightNumber.text = i.ToString();
            // The object is deactivated, both tweens are rewound and enabled, and the object is
            // reactivated, so the fade and scale replay for every number.
            fightNumber.gameObject.SetActive(false);
            fightNumber.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            fightNumber.gameObject.GetComponent<TweenScale>().ResetToBeginning();
            fightNumber.gameObject.GetComponent<TweenAlpha>().enabled = true;
            fightNumber.gameObject.GetComponent<TweenScale>().enabled = true;
            fightNumber.gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(1f);
        fightNumber.gameObject.SetActive(false);

        MainUI.GetInstance().fightUI.ShowUIControlPanel(false);
        isStart = true;
    }

    void Start()
    {
        firstPlayerProtraitSprite.spriteName = GameData.GetInstance().IconName;
        firstPlayerNameLabel.text = GameData.GetInstance().NickName;
        for (int i = 0; i < PVPData.GetInstance().matchSuccessNotify.playerInfos.Count; i++)
        {
            // The opponent is the match entry whose pid differs from ours; if there are several,
            // the last one's name and icon remain.
            if (PVPData.GetInstance().matchSuccessNotify.playerInfos[i].pid!=Game.GetInstance().Pid)
            {
                secondPlayerNameLabel.text = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].name;
                secondPlayerProtraitSprite.spriteName = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].icon;
                emenyNameLbale.text = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].name;
            }
        }
        Common.AdjustScreenAspect(PVPChallenge1v1UI.transform);
        Common.AdjustScreenAspect2(loadingUI.transform);
        Common.AdjustScreenAspect(fightOverUI.transform);
        playerNameLabel.text = GameData.GetInstance().NickName;
        CreateArmyProtrait();
        // Build points start at 20, in both the label and the counter.
        CurrentPointLabel.text = "20";
        point = 20;
        for (int i = 0; i < flagsStrongPointList.Count;i++ )
        {
            // Each flag strong point is registered with FightLevel before the minimap draws them.
            FightLevel.GetInstance().AddStrongPoint(flagsStrongPointList[i]);
        }

        //设置得分和战旗
        playerScoreLabel.text = InitScore.ToString();
        // Only the labels are set here; the progress bars keep their scene values until the first
        // SetScore or ChangeScore.
        emenyScoreLabel.text = InitScore.ToString();

        // Both loops run for the life of this component. AddPoint does nothing until isStart is
        // set, while ChangeScore acts as soon as either side holds flags.
        StartCoroutine(AddPoint());
        StartCoroutine(ChangeScore());
        MiniMap.GetInstance().DrawPVPGrabFlagsPosition(flagList, flagsStrongPointList);

        // Server broadcasts registered here are handled by UpdateProtocol.
        ProtocolMessage.GetInstance().Register(this.gameObject, new UpdateProtocol(UpdateProtocol));
    }

    /// <summary>
    /// 信章自增长
    /// </summary>
    /// <returns></returns>
    IEnumerator AddPoint()
    {
        while (true)
        {
            // While at or below the cap, adds one point per second. At 99 the increment to 100 is
            // clamped straight back, so the label stays at 99.
            if (point <= MaxPoint&&isStart)
            {

                point ++;
                if (point>MaxPoint)
                {
                    point = MaxPoint;
                }
                CurrentPointLabel.text = point.ToString();
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// 战旗持续增加得分
    /// </summary>
    /// <returns></returns>
    IEnumerator ChangeScore()
    {
        while (true)
        {
            // Holding flags costs the opponent score every second: one flag costs 1, two flags
            // cost 2, and any other positive count costs 4. For example, two flags and an enemy
            // label of 300 leave 298.
            if (selfFlags>0)
            {
                int EmenyScore = int.Parse(emenyScoreLabel.text);
                if (selfFlags == FlagOne)
                {
                    EmenyScore--;
                }
                else if (selfFlags==FlagTwo)
                {
                    EmenyScore -= 2;
                }
                else
                {
                    EmenyScore -= 4;
                }
                // The empty pid never equals our own, so SetScore writes this value to the enemy
                // side.
                SetScore(EmenyScore, "");
            }
            if (emenyFlags>0)
            {
                int selfScore = int.Parse(playerScoreLabel.text);
                if (emenyFlags == FlagOne)
                {
                    selfScore--;
                }
                else if (emenyFlags == FlagTwo)
                {
                    selfScore -= 2;
                }
                else
                {
                    selfScore -= 4;
                }
                // Passing our own pid makes SetScore write this value to the player's score.
                SetScore(selfScore,Game.GetInstance().Pid);
            }
            yield return new WaitForSeconds(1f);
        }
    }

    private void CreateArmyProtrait()
    {
        // Builds one portrait per camp unit and files it into a category list and grid by
        // type_detail.
        List<Unit> list = CampData.GetInstance().GetPVPFightArmyList();
        for (int i = 0; i < list.Count; i++)
        {
            int tid = list[i].tid;
            UnitInfo info = CampBuildingData.GetInstance().GetUnitInfo(tid);
            // For PVP type 0, buildings and units whose fightCount is below 9 get no portrait.
            if (PVPData.GetInstance().GetPVPType()==0)
            {
                if (info.isBuilding||info.fightCount<9)
                {
                    continue;
                }
            }
            PVPChallengeArmyInfo armyInfo = new PVPChallengeArmyInfo();
            armyInfo.buildPoint = list[i].emergy;
            armyInfo.id = tid;
            armyInfo.protraitUI=ResourceLoadManage.GetInstance().CloneResource(ArmyProtraitPath, Vector3.zero, Quaternion.identity) as GameObject;
            armyInfo.iPoint = list[i].pvpFightPoint;
            armyInfo.serverID = list[i].id;
            // type_detail 1 or 11 is heavy, 2 or 12 is medium, 3 or 13 is light, and every other
            // value is infantry.
            if (list[i].type_detail == 1 || list[i].type_detail == 11)
            {
                THList.Add(armyInfo);
                armyInfo.protraitUI.transform.parent = THGrid.gameObject.transform;
            }
            else if (list[i].type_detail == 2 || list[i].type_detail == 12)
            {
                TMList.Add(armyInfo);
                armyInfo.protraitUI.transform.parent = TMGrid.gameObject.transform;
            }
            else if (list[i].type_detail == 3 || list[i].type_detail == 13)
            {
                TLList.Add(armyInfo);
                armyInfo.protraitUI.transform.parent = TLGrid.gameObject.transform;
            }
            else
            {
                SList.Add(armyInfo);
                armyInfo.protraitUI.transform.parent = SGrid.gameObject.transform;
            }
            // Reparenting keeps the world scale, so the local scale is reset to one under the
            // grid.
            armyInfo.protraitUI.transform.localScale = Vector3.one;
            UnitRes ur = ResourceLoadManage.GetInstance().GetUnitRes(tid);
            armyInfo.protraitUI.GetComponent<UISprite>().spriteName = ur.IconID.ToString();
            UILabel pointLabel = Common.GetChild(armyInfo.protraitUI.transform, "Point", false).gameObject.GetComponent<UILabel>();
            pointLabel.text = armyInfo.iPoint.ToString();
            UILabel powerLabel = Common.GetChild(armyInfo.protraitUI.transform, "Zhanli", false).gameObject.GetComponent<UILabel>();
            // The power label is a localized prefix followed by the unit's power.
            powerLabel.text = GameLangrage.GetCharactor("98") + list[i].power.ToString();
            UIEventListener.Get(armyInfo.protraitUI).onClick = BuildArmy;
            // The tid stored as the object name is how BuildArmy identifies the clicked unit.
            armyInfo.protraitUI.name = tid.ToString();
            armyInfo.protraitUI.SetActive(true);
        }
    }

    void LateUpdate()
    {
        // BuildArmy marks the clicked portrait as the UI hover object; clearing it here at the end
        // of every frame limits that mark to the frame of the click.
        MainUI.GetInstance().fightUI.UIhoverObject = null;
    }

    /// <summary>
    /// 建造军队
    /// </summary>
    private void BuildArmy(GameObject army)
    {
        // Parses the tid back from the portrait name set in CreateArmyProtrait.
        int tid = int.Parse(army.name);
        MainUI.GetInstance().fightUI.UIhoverObject = army;
        // With five armies already spawned, the click is refused with a message and the panel
        // closes.
        if (bornArmyIDList.Count >= MaxBornPointNumber)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("392"), MaxBornPointNumber));
            CloseUnitPanel();
            return;
        }
        // A tid that is already on the field does nothing and leaves the panel open. Otherwise the
        // list of the category last opened is searched, and the first match's serverID is sent
        // with the current slot.
        if (!bornArmyIDList.Contains(tid))
        {
            if (selectType ==FlagOne)
            {
                for (int i = 0; i < THList.Count; i++)
                {
                    PVPChallengeArmyInfo record = THList[i];
                    if (record.id.Equals(tid))
                    {
                        // Only a request is sent here; points and bornArmyIDList change when the
                        // server answers through NetBuildArmy.
                        GameServerNetProcess.GetInstance().SendC2BCreateArmy(THList[i].serverID, index++);
                        break;
                    }
                }
            }
            else if (selectType ==FlagTwo)
            {
                for (int i = 0; i < TMList.Count; i++)
                {
                    PVPChallengeArmyInfo record = TMList[i];
                    if (record.id.Equals(tid))
                    {
                        GameServerNetProcess.GetInstance().SendC2BCreateArmy( TMList[i].serverID, index++);
                        break;
                    }
                }
            }else if (selectType ==3)
            {
                for (int i = 0; i < TLList.Count; i++)
                {
                    PVPChallengeArmyInfo record = TLList[i];
                    if (record.id.Equals(tid))
                    {
                        GameServerNetProcess.GetInstance().SendC2BCreateArmy( TLList[i].serverID, index++);
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < SList.Count; i++)
                {
                    PVPChallengeArmyInfo record = SList[i];
                    if (record.id.Equals(tid))
                    {
                        GameServerNetProcess.GetInstance().SendC2BCreateArmy( SList[i].serverID, index++);
                        break;
                    }
                }
            }
            // Keeps the slot in 0 to 4. After a send with slot 4, index is 5 and wraps to 0, so
            // five requests cycle through the five born points.
            if (index >= 5)
            {
                index = 0;
            }
            CloseUnitPanel();    
        }
    }

    /// <summary>
    ///     接收网络消息，创建出兵点
    /// </summary>
    /// <param name="unitInfo"></param>
    public void NetBuildArmy(int iPoint,CSProtoData.UnitInfo unitInfo,string pid,int iIndex)
    {
        // The pid decides the side. For us, the server's point total is stored, the army spawns at
        // our born point iIndex, its tid is recorded and the panel closes. An opponent's army
        // spawns at their born point with the same index. iIndex must fall inside the born point
        // list.
        if (pid==Game.GetInstance().Pid)
        {
            point = iPoint;
            CurrentPointLabel.text = point.ToString();
            List<CSProtoData.UnitInfo> list = new List<CSProtoData.UnitInfo>();
            list.Add(unitInfo);
            PVPSystem.GetInstance().CreatePVPPlayerActor(selfBornPoints[iIndex].position, list, pid, true, false, false);
            bornArmyIDList.Add(unitInfo.tid);
            CloseUnitPanel();   
        }
        else
        {
            List<CSProtoData.UnitInfo> list = new List<CSProtoData.UnitInfo>();
            list.Add(unitInfo);
            PVPSystem.GetInstance().CreatePVPPlayerActor(emenyBornPoints[iIndex].position, list, pid, false, false, false);
        }
    }

    /// <summary>
    /// 关闭军队协议框
    /// </summary>
    public void CloseUnitPanel()
    {
        unitPanelObject.SetActive(false);
        armyPanelOpened = false;
    }

    /// <summary>
    /// 打开军队面板
    /// </summary>
    private void OpenUnitPanel()
    {
        unitPanelObject.SetActive(true);
        armyPanelOpened = true;
    }

    public void RemoveBornArmyIDList(int id)
    {
        // Only one entry is removed per call, which frees one of the five slots that BuildArmy
        // checks.
        if (bornArmyIDList.Contains(id))
        {
            bornArmyIDList.Remove(id);
        }
    }

    /// <summary>
    /// 军队排序
    /// </summary>
    /// <param name="armyList"></param>
    /// <returns></returns>
    private List<PVPChallengeArmyInfo> SortArmy(List<PVPChallengeArmyInfo> armyList)
    {
        // Splits the list into portraits that can be built now (cost within the current points and
        // not already spawned) and the rest. It sorts each part and refills the same list,
        // buildable entries first.
        List<PVPChallengeArmyInfo> buildList = new List<PVPChallengeArmyInfo>();
        List<PVPChallengeArmyInfo> unBuildList = new List<PVPChallengeArmyInfo>();
        int p = point;
        for (int i = 0; i < armyList.Count; i++)
        {
            if (p >= armyList[i].iPoint)
            {
                if (!bornArmyIDList.Contains(armyList[i].id))
                {
                    buildList.Add(armyList[i]);
                    continue;
                }
            }
            unBuildList.Add(armyList[i]);
        }

        buildList = SortCanBuildPoint(buildList);
        unBuildList = SortCantBuildPoint(unBuildList);
        // The caller's list is cleared and rebuilt in place, so the returned list is the same
        // object that was passed in.
        armyList.Clear();
        for (int i = 0; i < buildList.Count; i++)
        {
            // For buildable entries, the first-child overlay is hidden, the click handler is
            // restored and the parent is cleared, so UpdateArmy can reattach them in order.
            buildList[i].protraitUI.transform.GetChild(0).gameObject.SetActive(false);
            // Unparenting here and reparenting in list order later puts each portrait last among
            // the grid's children, so sibling order follows the sorted list.
            buildList[i].protraitUI.transform.parent = null;
            UIEventListener.Get(buildList[i].protraitUI).onClick = BuildArmy;
            armyList.Add(buildList[i]);
        }
        buildList.Clear();
        for (int i = 0; i < unBuildList.Count; i++)
        {
            // Unbuildable entries show the overlay with one of two texts: one for armies already
            // spawned, the other for those that lack points.
            unBuildList[i].protraitUI.transform.GetChild(0).gameObject.SetActive(true);
            unBuildList[i].protraitUI.transform.parent = null;
            armyList.Add(unBuildList[i]);
            if (bornArmyIDList.Contains(unBuildList[i].id))
            {
                Transform msg = Common.GetChild(unBuildList[i].protraitUI.transform, "PointMsg", false);
                if (msg != null)
                {
                    msg.gameObject.GetComponent<UILabel>().text = GameLangrage.GetCharactor("385");
                }
            }
            else
            {
                Transform msg = Common.GetChild(unBuildList[i].protraitUI.transform, "PointMsg", false);
                if (msg != null)
                {
                    msg.gameObject.GetComponent<UILabel>().text = GameLangrage.GetCharactor("384");
                }
            }
            UIEventListener.Get(unBuildList[i].protraitUI).onPress = null;
        }
        unBuildList.Clear();
        return armyList;
    }

    /// <summary>
    /// 能造军队的按战力排序
    /// </summary>
    /// <param name="armyList"></param>
    /// <returns></returns>
    private List<PVPChallengeArmyInfo> SortCanBuildPoint(List<PVPChallengeArmyInfo> armyList)
    {
        // Orders by power, highest first, read from CampData by tid; for example, powers 50 and 80
        // end up as 80, 50.
        armyList.Sort(delegate(PVPChallengeArmyInfo left, PVPChallengeArmyInfo right)
        {
            Unit lUnitInfo = CampData.GetInstance().GetUnitInfo(left.id.ToString());
            Unit rUnitInfo = CampData.GetInstance().GetUnitInfo(right.id.ToString());
            return rUnitInfo.power.CompareTo(lUnitInfo.power);
        });
        return armyList;
    }

    /// <summary>
    /// 不能建造的军队按对战点排序
    /// </summary>
    /// <param name="armyList"></param>
    /// <returns></returns>
    private List<PVPChallengeArmyInfo> SortCantBuildPoint(List<PVPChallengeArmyInfo> armyList)
    {
        // Orders by cost, cheapest first; for example, costs 12, 5, 8 become 5, 8, 12.
        armyList.Sort(delegate(PVPChallengeArmyInfo left, PVPChallengeArmyInfo right)
        {
            return left.iPoint.CompareTo(right.iPoint);
        });
        return armyList;
    }

    /// <summary>
    /// 更新军队信息
    /// </summary>
    /// <param name="type">单位类型 (1:重型战车 2:中型战车 3:轻型战车 4:步兵)</param>
    private void UpdateArmy(int type)
    {
        // Each case sorts its list, reattaches the portraits to the grid in sorted order, lays out
        // the grid and records the category for BuildArmy.
        switch (type)
        {
            //重型战车
            case FlagOne:
                THList = SortArmy(THList);
                for (int i = 0; i < THList.Count; i++)
                {
                    THList[i].protraitUI.transform.parent = THGrid.gameObject.transform;
                }
                THGrid.Reposition();
                selectType =FlagOne;
                break;
            //中型战车
            case FlagTwo:
                TMList = SortArmy(TMList);
                for (int i = 0; i < TMList.Count; i++)
                {
                    TMList[i].protraitUI.transform.parent = TMGrid.gameObject.transform;
                }
                TMGrid.Reposition();
                selectType =FlagTwo;
                break;
            //轻型战车
            case 3:
                TLList = SortArmy(TLList);
                for (int i = 0; i < TLList.Count; i++)
                {
                    TLList[i].protraitUI.transform.parent = TLGrid.gameObject.transform;
                }
                TLGrid.Reposition();
                selectType =3;
                break;
            //步兵
            case 4:
                SList = SortArmy(SList);
                for (int i = 0; i < SList.Count; i++)
                {
                    SList[i].protraitUI.transform.parent = SGrid.gameObject.transform;
                }
                SGrid.Reposition();
                selectType = 4;
                break;
        }
    }
    /// <summary>
    /// 显示轻型战车
    /// </summary>
    public void ShowTankLow()
    {
        // Each Show method acts as a toggle: if any unit panel is open, it closes and returns,
        // even when a different category was open. An empty category never opens.
        if (armyPanelOpened)
        {
            CloseUnitPanel();
            return;
        }
        if (TLList.Count == 0)
        {
            return;
        }
        // Sorting runs before the panel opens, so affordability reflects the points at the moment
        // of the click.
        UpdateArmy(3);
        OpenUnitPanel();
        unitTMPanel.SetActive(false);
        unitTHPanel.SetActive(false);
        unitSPanel.SetActive(false);
        unitTLPanel.SetActive(true);
        // The grid's parent holds the scroll view, which is reset so the list starts at its
        // beginning.
        TLGrid.gameObject.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// 显示中型战车
    /// </summary>
    public void ShowTankMiddle()
    {
        if (armyPanelOpened)
        {
            CloseUnitPanel();
            return;
        }
        if (TMList.Count == 0)
        {
            return;
        }
        UpdateArmy(FlagTwo);
        OpenUnitPanel();
        unitTHPanel.SetActive(false);
        unitSPanel.SetActive(false);
        unitTLPanel.SetActive(false);
        unitTMPanel.SetActive(true);
        TMGrid.gameObject.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// 显示重型战车
    /// </summary>
    public void ShowTankHeavy()
    {
        if (armyPanelOpened)
        {
            CloseUnitPanel();
            return;
        }
        if (THList.Count == 0)
        {
            return;
        }
        UpdateArmy(FlagOne);
        OpenUnitPanel();
        unitTMPanel.SetActive(false);
        unitTLPanel.SetActive(false);
        unitSPanel.SetActive(false);
        unitTHPanel.SetActive(true);
        THGrid.gameObject.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// 显示步兵
    /// </summary>
    public void ShowSolider()
    {
        if (armyPanelOpened)
        {
            CloseUnitPanel();
            return;
        }
        if (SList.Count == 0)
        {
            return;
        }
        UpdateArmy(4);
        OpenUnitPanel();
        unitTHPanel.SetActive(false);
        unitTLPanel.SetActive(false);
        unitTMPanel.SetActive(false);
        unitSPanel.SetActive(true);
        SGrid.gameObject.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
    }

    public void UpdatePlayerLoadingPercentLabel()
    {
         // The fight UI bar's 0 to 1 value is shown as a percentage; for example, 0.5 shows 50%.
         firstPlayerPercentLabel.text = (MainUI.GetInstance().fightUI.loadingProgress.value * 100).ToString() + "%";
    }
    
    /// <summary>
    /// 服务器修改联盟作战值
    /// </summary>
    /// <param name="createUnitPoint"></param>
    public void SetCreateUnitPoint(int createUnitPoint,string pid)
    {
        // Only our own pid updates the counter. The value is clamped to 0 to 99, so 120 becomes 99
        // and -3 becomes 0.
        if (pid.Equals(Game.GetInstance().Pid))
        {
            if (createUnitPoint > MaxPoint)
            {
                createUnitPoint = MaxPoint;
            }
            else if (createUnitPoint<0)
            {
                createUnitPoint = 0;
            }
            point = createUnitPoint;
            CurrentPointLabel.text = point.ToString();
        }
    }

    /// <summary>
    /// 改变分数
    /// </summary>
    /// <param name="iScore">大于0代表减分，小于0增加</param>
    public void ChangeScore(int iScore,string pid)
    {
        // A positive iScore subtracts and a negative one adds. The result is floored at 0 but not
        // capped; for example, 10 taken from 300 gives 290, and the bar shows 290/300, about 0.97.
        if (pid.Equals(Game.GetInstance().Pid))
        {
            int orginScore = int.Parse(playerScoreLabel.text);
            orginScore -= iScore;
            if (orginScore<0)
            {
                orginScore = 0;
            }
            playerScoreLabel.text = orginScore.ToString();
            playerScroeProgress.value = orginScore / 300f;
        }
        else
        {
            int emememScore = int.Parse(emenyScoreLabel.text);
            emememScore -= iScore;
            if (emememScore<0)
            {
                emememScore = 0;
            }
            emenyScoreLabel.text = emememScore.ToString();
            emenyScoreProgress.value = emememScore/300f;
        }
    }

    /// <summary>
    ///设置总分 
    /// </summary>
    /// <param name="score"></param>
    /// <param name="pid">总分所属玩家id</param>
    public void SetScore(int score,string pid)
    {
        // Negative scores become 0. Any pid other than ours, including an empty one, writes the
        // enemy score.
        if (score < 0)
        {
            score = 0;
        }
        if (pid.Equals(Game.GetInstance().Pid))
        {
            playerScoreLabel.text = score.ToString();
            // The bar fills by score over 300; for example, 150 gives 0.5.
            playerScroeProgress.value = score / 300f;
        }
        else
        {
            emenyScoreLabel.text = score.ToString();
            emenyScoreProgress.value = score / 300f;
        }
    }

    /// <summary>
    /// 显示战旗点数
    /// </summary>
    /// <param name="flags"></param>
    /// <param name="pid"></param>
    public void SetFlags(int flags,string pid)
    {
        if (pid.Equals(Game.GetInstance().Pid))
        {
            // Lights the first flags icons and hides the rest; for example, flags = 2 with three
            // icons shows icons 0 and 1. The count is then kept for the ChangeScore loop.
            for (int i = 0; i < actorFlagSprites.Count; i++)
            {
                if (i+1<=flags)
                {
                    actorFlagSprites[i].SetActive(true);
                }
                else
                {
                    actorFlagSprites[i].SetActive(false);
                }
            }
            selfFlags = flags;
        }
        else
        {
            for (int i = 0; i < emenyFlagSprites.Count; i++)
            {
                if (i + 1 <= flags)
                {
                    emenyFlagSprites[i].SetActive(true);
                }
                else
                {
                    emenyFlagSprites[i].SetActive(false);
                }
            }
            emenyFlags = flags;
        }
    }

    public void ClearStrongPoint()
    {
        for (int i = 0; i < flagsStrongPointList.Count; i++)
        {
            // Group 0 marks every point as unowned before the minimap redraws them.
            flagsStrongPointList[i].SetOwnGroup(0);
        }

        MiniMap.GetInstance().UpdatePVPGrabFlagSprite(flagsStrongPointList);
    }

    /// <summary>
    /// 设置当前场景信息
    /// </summary>
    /// <param name="playerScore"></param>
    /// <param name="createArmyPoint"></param>
    public void SetSceneInfo(int playerScore,int createArmyPoint,string pid)
    {
        SetScore( playerScore, pid);
        if (pid.Equals(Game.GetInstance().Pid))
        {
            point = createArmyPoint;
            CurrentPointLabel.text = point.ToString();
        }
    }

    public void SetCaptureStrongPoint(int flagID,int group,int progress)
    {
        // Applies progress and owner to the point with this ID. The minimap redraws even if no
        // point matched.
        for (int i = 0; i < flagsStrongPointList.Count; i++)
        {
            if (flagsStrongPointList[i].pvpStrongPointID==flagID)
            {
                flagsStrongPointList[i].ResetData(progress,group);
                break;
            }
        }
        MiniMap.GetInstance().UpdatePVPGrabFlagSprite(flagsStrongPointList);

    }

    public void SetCaptureStrongPoint(CSProtoData.B2CCaptureFlag b2CCaptureFlag)
    {
        // Sets the owner of the matching point and redraws the minimap only when a match is found.
        for (int i = 0; i < flagsStrongPointList.Count; i++)
        {
            if (flagsStrongPointList[i].pvpStrongPointID==b2CCaptureFlag.flagId)
            {
                flagsStrongPointList[i].SetOwnGroup(b2CCaptureFlag.group);
                MiniMap.GetInstance().UpdatePVPGrabFlagSprite(flagsStrongPointList);
                break;
            }
        }
    }

    public void SetB2CUpdateFlagStatus(int flagID)
    {
        for (int i = 0; i < flagsStrongPointList.Count; i++)
        {
            if (flagsStrongPointList[i].pvpStrongPointID == flagID)
            {
                // The point's status coroutine runs on this component, so it stops if this object
                // is deactivated or destroyed.
                StartCoroutine(flagsStrongPointList[i].UpdateStatus());
                break;
            }
        }
    }

    public void SetPing(long time)
    {
        // Three color-tag prefixes mark a delay of up to 100 ms, 101 to 150 ms, and above 150 ms.
        if (time<=100)
        {
            pingTimeLable.text = "[18DB19]" + time.ToString() + "ms";
        }
        else if (time<=150)
        {
            pingTimeLable.text = "[D9DB33]" + time.ToString() + "ms";
        }
        else
        {
            pingTimeLable.text = "[F33232]" + time.ToString() + "ms";
        }
    }

    public void ShowTianTiFightResult()
    {
        // Looks for our own entry in the ladder result. A win that raises the military rank above
        // the stored one shows the rank upgrade panel; every other case opens the result panel.
        // Without our entry, nothing is shown.
        for (int i = 0; i < PVPData.GetInstance().ladderBattleOverNotify.players.Count; i++)
        {
            if (PVPData.GetInstance().ladderBattleOverNotify.players[i].pid==Game.GetInstance().Pid)
            {
                if (PVPData.GetInstance().ladderBattleOverNotify.players[i].win)
                {
                    if (PVPData.GetInstance().ladderBattleOverNotify.players[i].militaryRank> GameData.GetInstance().MilitaryRank)
                    {
                        rankLevelUpgradePanel.GetComponent<TianTiRankUpgrade>().SetData( PVPData.GetInstance().ladderBattleOverNotify.players[i].militaryRank);
                        rankLevelUpgradePanel.SetActive(true);
                    }
                    else
                    {
                        OpenTianTiResPanel();
                    }
                }
                else
                {
                    OpenTianTiResPanel();
                }
                break;
            }
        }
    }

    public void OpenTianTiResPanel()
    {
        // SetData comes before activation and OpenUI, so the panel opens already filled with the
        // ladder players and rewards; a resource refresh is then requested.
        tiantiFightWinPanel.GetComponent<TianTiFightWin>().SetData(PVPData.GetInstance().ladderBattleOverNotify.players, PVPData.GetInstance().ladderBattleOverNotify.rewardInfo);
        tiantiFightWinPanel.SetActive(true);
        tiantiFightWinPanel.GetComponent<TianTiFightWin>().OpenUI();
        GameServerNetProcess.GetInstance().SendResRequestMessage();
    }

    /// <summary>
    ///队形中的死亡军队减少9点战力
    /// </summary>
    /// <param name="deadUnitSIDList"></param>
    public void DecreaseFightCount(List<string> deadUnitSIDList)
    {
        // For each dead unit's server id found in the camp (id not "0"), the stored count becomes
        // its base fightCount minus 9; for example, 27 gives 18. The new value is written
        // encrypted into number and pushed to both data stores.
        if (deadUnitSIDList!=null)
        {
            for (int i = 0; i < deadUnitSIDList.Count; i++)
            {
                Unit u = CampData.GetInstance().GetUnitInfo2(deadUnitSIDList[i]);
                if (u.id!="0")
                {
                    int power = (CampBuildingData.GetInstance().GetUnitInfo(u.tid).fightCount) - 9;
                    
                    u.number = Common.Encrypt(power.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                    CampData.GetInstance().SetUnitInfo(u);
                    CampBuildingData.GetInstance().UpdateFightCount(u.id, power);
                }
            }
        }
    }

    /// <summary>
    /// 显示战斗结果
    /// </summary>
    /// <param name="win"></param>
    /// <param name="rewardInfo"></param>
    /// <param name="reason"></param>
    /// <param name="deadUnits"></param>
    public void ShowFightResult(bool win, CSProtoData.RewardInfo rewardInfo, int reason,List<string> deadUnits)
    {
        // Resources are re-requested and dead units' counts reduced before either result panel is
        // prepared.
        GameServerNetProcess.GetInstance().SendResRequestMessage();
        DecreaseFightCount(deadUnits);
        if (win)
        {
            // On a win, reason 0 zeroes the enemy score through the empty pid, and reason 1 shows
            // a message.
            if (reason == 0)
            {
                SetScore(0, "");
            }
            else if (reason == 1)
            {
                Message.ShowMessage(GameLangrage.GetCharactor("655"));
            }
            FightWin fightWinCS = fightWin.gameObject.GetComponent<FightWin>();
            FightResInfo fightResInfo = new FightResInfo();

            // Reward resources are matched by type to gold, iron, supply and xiangyan. Unmatched
            // types are ignored, and if a type repeats, the last count wins.
            if (rewardInfo != null)
            {
                fightResInfo.Exp = rewardInfo.exp;
                
                if (rewardInfo.res!=null)
                {
                    for (int i = 0; i < rewardInfo.res.Count; i++)
                    {
                        if (rewardInfo.res[i].type==Game.GOLD)
                        {
                            fightResInfo.gold = rewardInfo.res[i].count;
                        }
                        else if (rewardInfo.res[i].type==Game.IRON)
                        {
                            fightResInfo.iron = rewardInfo.res[i].count;
                        }else if (rewardInfo.res[i].type==Game.JUNXU)
                        {
                            fightResInfo.supply = rewardInfo.res[i].count;
                        }else if (rewardInfo.res[i].type==Game.XIANGYAN)
                        {
                            fightResInfo.xiangyan = rewardInfo.res[i].count;
                        }
                    }
                }
            }

            // The result shows three stars and an empty level name.
            fightResInfo.StarCount = 3;
            fightResInfo.lName = "";
            fightResInfo.itemList = new List<FightResInfo.ItemInfo>();
            if (rewardInfo!=null&&rewardInfo.items!=null)
            {
                for (int i = 0; i < rewardInfo.items.Count; i++)
                {
                    FightResInfo.ItemInfo item = new FightResInfo.ItemInfo();
                    item.iconName = rewardInfo.items[i].icon.ToString();
                    item.count = rewardInfo.items[i].count;
                    item.name = rewardInfo.items[i].name;
                    item.itemID = rewardInfo.items[i].id;
                    fightResInfo.itemList.Add(item);
                }
            }
            // deadIDList is replaced only when deadUnits is given; otherwise the win panel
            // receives whatever an earlier call left in it.
            if (deadUnits!=null)
            {
                deadIDList.Clear();
                deadIDList.AddRange(CampData.GetInstance().GetUnitsTIDList(deadUnits));
            }

            // The fight info is set, the panel activated, and then the dead units and SetInfo
            // applied, in that order.
            fightWinCS.SetFightInfo(fightResInfo);
            fightWin.gameObject.SetActive(true);
            fightWinCS.SetDeadUnit(deadIDList);
            fightWinCS.SetInfo();
        }
        else
        {
            fightFall.GetComponent<FightFall>().SetLevelName("");
            fightFall.gameObject.SetActive(true);
            // On a loss with reason 0, our own score is zeroed.
            if (reason==0)
            {
                SetScore(0, Game.GetInstance().Pid);
            }
        }
    }

    void Update()
    {
        // Refreshes the ping label every frame from the measured PVP delay.
        SetPing(GameServerNetProcess.GetInstance().pvpDelayTime);
    }

    /// <summary>
    /// 处理重置数据广播
    /// </summary>
    /// <param name="para"></param>
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        // Commands 10012 and 10013 show and hide the reset-data panel, and 10014 opens the ladder
        // result panel. Other commands are ignored.
        switch (para.CMD)
        {
            case 10012:
                resetDataPanelControl.SetActive(true);
                break;
            case 10013:
                resetDataPanelControl.SetActive(false);
                break;
            case 10014:
                OpenTianTiResPanel();
                break;
        }
    }
}
