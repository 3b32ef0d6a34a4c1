/*
 * Runs the client side of a PVP flag-capture match for up to four players. Start registers the
 * flags with FightLevel, EmenyManager and the minimap, and fills each player's slot from PVPData's
 * match notify. It also builds portraits of the local player's units into four category grids and
 * starts a coroutine that adds build points over time. Clicking a portrait sends a create request
 * through BuildArmy; the server's answer arrives in NetBuildArmy, which spawns the unit at that
 * player's born point. The fields playerPoint, bornArmyIDList, selectType and isStart carry state
 * between these steps, and isStart stays false until the countdown in PlayPrepareAnimation (or
 * ReconnectGameStart) ends. Other public methods apply server updates for flags, scores, rounds
 * and loading progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CSProtoData;

/// <summary>
/// Player slots are positional: entry i of matchSuccessNotify.playerInfos owns the i-th set of
/// score, name, portrait and loading widgets and the i-th born point. Only indices 0 to 3 are
/// handled, so a fifth player would get no UI and would spawn at Vector3.zero.
/// </summary>
public class PVPBeachHead : MonoBehaviour 
{
    /// <summary>
    /// BuildArmy refuses a new unit once bornArmyIDList holds this many ids. With a value of 1, the
    /// local player has one unit on the field until RemoveBornArmyIDList takes its id out.
    /// </summary>
    const int MaxBornPointNumber = 1;
    /// <summary>
    /// DimendNumber and PointNumber are only used as the two format arguments of the purchase
    /// prompt in BuyPoint. The request sent by Buy carries no amounts.
    /// </summary>
    const int DimendNumber = 1;
    /// <summary>
    /// Starts at 1 and is raised only by NextRound. PlayPrepareAnimation plays the full countdown
    /// only while it is 1.
    /// </summary>
    private int currRoundTime = 1;
    const int PointNumber = 10;
    const string ArmyProtraitPath = "Art/UI/Army/ArmyInfo6";
    /// <summary>
    /// Cap applied only by AddPoint. Values written by NetBuildArmy or through PlayerPoint are not
    /// clamped.
    /// </summary>
    const int MaxPoint = 60;
    const int CP = 1;

    /// <summary>
    /// Set in Awake. GetInstance returns null before any instance has woken.
    /// </summary>
    static PVPBeachHead pvpBeachHead;

    public static PVPBeachHead GetInstance()
    {
        return pvpBeachHead;
    }

    public GameObject fightFall;
    public GameObject fightWin;
    public UISprite firstPlayerPritraitSprite;
    public UILabel firstPlayerNameLabel;
    public UILabel firstPlayerScoreLabel;
    public UISprite secondPlayerPritraitSprite;
    public UILabel secondPlayerNameLabel;
    public UILabel secondPlayerScoreLabel;
    public UISprite thirdPlayerPritraitSprite;
    public UILabel thirdPlayerNameLabel;
    public UILabel thirdPlayerScoreLabel;
    public UISprite fouthPlayerPritraitSprite;
    public UILabel fouthPlayerNameLabel;
    public UILabel fouthPlayerScoreLabel;
    public UILabel roundLabel;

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
    public GameObject resetDataPanelControl;

    public GameObject PVPBeachHeadUI;
    public GameObject loadingUI;
    public GameObject fightOverUI;

    /// <summary>
    /// Start reads element 0 of both flagsStrongPointList and flagList, so neither list may be
    /// empty.
    /// </summary>
    public List<StrongPoint> flagsStrongPointList;
    public List<Transform> flagList;

    public UILabel pingTimeLable;

    public UIProgressBar loadingFirstPlayerProgress;
    public UISprite loadingFirstPlayerProtraitSprite;
    public UILabel loadingFirstPlayerNameLabel;
    public UILabel loadingFirstPlayerPercentLabel;
    public UIProgressBar loadingSecondPlayerProgress;
    public UISprite loadingSecondPlayerProtraitSprite;
    public UILabel loadingSecondPlayerNameLabel;
    public UILabel loadingSecondPlayerPercentLabel;
    public UIProgressBar loadingThirdPlayerProgress;
    public UISprite loadingThirdPlayerProtraitSprite;
    public UILabel loadingThirdPlayerNameLabel;
    public UILabel loadingThirdPlayerPercentLabel;
    public UIProgressBar loadingFouthPlayerProgress;
    public UISprite loadingFouthPlayerProtraitSprite;
    public UILabel loadingFouthPlayerNameLabel;
    public UILabel loadingFouthPlayerPercentLabel;

    public UILabel fightNumber;

    /// <summary>
    /// Indexed by player slot in Start, so each list needs at least as many entries as there are
    /// players.
    /// </summary>
    public List<UISprite> playerLoadingList;
    public List<UISprite> playerIconList;
    /// <summary>
    /// One list per portrait category. CreateArmyProtrait fills them once, and SortArmy later
    /// reorders each list in place.
    /// </summary>
    private List<PVPBeachHeadArmyInfo> TLList;
    private List<PVPBeachHeadArmyInfo> TMList;
    private List<PVPBeachHeadArmyInfo> THList;
    private List<PVPBeachHeadArmyInfo> SList;

    private int playerPoint;
	private bool armyPanelOpened;

    /// <summary>
    /// Unit type ids (tid) of the local player's spawned units. It drives both the spawn limit and
    /// the greyed-out state in SortArmy.
    /// </summary>
    private List<int> bornArmyIDList;

    /// <summary>
    /// Set by UpdateArmy to the category last opened (1 TH, 2 TM, 3 TL, 4 S). BuildArmy uses it to
    /// pick the list to search, and 0 (nothing opened yet) falls through to SList.
    /// </summary>
    private int selectType;

    /// <summary>
    /// Value type: fields are filled before the struct is added to a list. protraitUI is a
    /// reference, so changing the portrait's transform through any copy affects the same object.
    /// </summary>
    struct PVPBeachHeadArmyInfo
    {
        public int id;
        public int iPoint;
        public byte[] buildPoint;
        public string serverID;
        public GameObject protraitUI;
    }

    /// <summary>
    /// Runs before any Start, so other components can use GetInstance and the category lists during
    /// their own Start.
    /// </summary>
    private void Awake()
    {
        pvpBeachHead = this;
        TLList = new List<PVPBeachHeadArmyInfo>();
        TMList = new List<PVPBeachHeadArmyInfo>();
        THList = new List<PVPBeachHeadArmyInfo>();
        SList = new List<PVPBeachHeadArmyInfo>();

        bornArmyIDList = new List<int>();
    }

    // Use this for initialization
    void Start() 
    {
        Common.AdjustScreenAspect(PVPBeachHeadUI.transform);
        Common.AdjustScreenAspect2(loadingUI.transform);
        Common.AdjustScreenAspect(fightOverUI.transform);

        // The born points are looked up by scene object name. If an object is missing, Find
        // returns null and reading .transform throws.
        bornPoint1 = GameObject.Find("BornPoint1").transform;
        bornPoint2 = GameObject.Find("BornPoint2").transform;
        bornPoint3 = GameObject.Find("BornPoint3").transform;
        bornPoint4 = GameObject.Find("BornPoint4").transform;

        SetRound(1);
        // Each flag is registered with FightLevel, but only the first flag's id and position are
        // passed to EmenyManager.
        for (int i = 0; i < flagsStrongPointList.Count; i++)
        {
            FightLevel.GetInstance().AddStrongPoint(flagsStrongPointList[i]);
        }
        EmenyManager.GetInstance().AddStrongPontPos(flagsStrongPointList[0].pvpStrongPointID.ToString(), flagList[0].position);
        for (int i = 0; i < PVPData.GetInstance().matchSuccessNotify.playerInfos.Count; i++)
        {
            switch (i)
            {
                case 0:
                    firstPlayerNameLabel.text = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].name;
                    firstPlayerPritraitSprite.spriteName = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].icon;

                    loadingFirstPlayerNameLabel.text = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].name;
                    loadingFirstPlayerProtraitSprite.spriteName = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].icon;
                    // For the local player's slot, the score label gets a distinct tint, and that
                    // slot's loading bar becomes the one the fight UI drives.
                    if (PVPData.GetInstance().matchSuccessNotify.playerInfos[i].pid == Game.GetInstance().Pid)
                    {
                        firstPlayerScoreLabel.color = new Color(0.62f, 1.0f, 0.32f);
                        MainUI.GetInstance().fightUI.loadingProgress = loadingFirstPlayerProgress;
                    }
                    break;
                case 1:
                    secondPlayerNameLabel.text = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].name;
                    secondPlayerPritraitSprite.spriteName = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].icon;

                    loadingSecondPlayerNameLabel.text = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].name;
                    loadingSecondPlayerProtraitSprite.spriteName = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].icon;

                    if (PVPData.GetInstance().matchSuccessNotify.playerInfos[i].pid == Game.GetInstance().Pid)
                    {
                        secondPlayerScoreLabel.color = new Color(0.62f, 1.0f, 0.32f);
                        MainUI.GetInstance().fightUI.loadingProgress = loadingSecondPlayerProgress;
                    }
                    break;
                case 2:
                    thirdPlayerNameLabel.text = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].name;
                    thirdPlayerPritraitSprite.spriteName = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].icon;

                    loadingThirdPlayerNameLabel.text = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].name;
                    loadingThirdPlayerProtraitSprite.spriteName = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].icon;

                    if (PVPData.GetInstance().matchSuccessNotify.playerInfos[i].pid == Game.GetInstance().Pid)
                    {
                        thirdPlayerScoreLabel.color = new Color(0.62f, 1.0f, 0.32f);
                        MainUI.GetInstance().fightUI.loadingProgress = loadingThirdPlayerProgress;
                    }
                    break;
                case 3:
                    fouthPlayerNameLabel.text = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].name;
                    fouthPlayerPritraitSprite.spriteName = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].icon;

                    loadingFouthPlayerNameLabel.text = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].name;
                    loadingFouthPlayerProtraitSprite.spriteName = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].icon;
                    if (PVPData.GetInstance().matchSuccessNotify.playerInfos[i].pid == Game.GetInstance().Pid)
                    {
                        fouthPlayerScoreLabel.color = new Color(0.62f, 1.0f, 0.32f);
                        MainUI.GetInstance().fightUI.loadingProgress = loadingFouthPlayerProgress;
                    }
                    break;
            }
            // Only slots that have a player are made visible; unused slots keep the alpha set in
            // the scene.
            playerLoadingList[i].alpha = 1.0f;
            playerIconList[i].alpha = 1.0f;
            
        }
        fightWin.GetComponent<BeachHeadWin>().SetPlayers(PVPData.GetInstance().matchSuccessNotify.playerInfos.Count);
        CreateArmyProtrait();

        // Starting points are 20. The label is written here and again by the PlayerPoint setter.
        CurrentPointLabel.text = "20";
        PlayerPoint = 20;

        MiniMap.GetInstance().DrawPVPGrabFlagsPosition(flagList, flagsStrongPointList);
        MiniMap.GetInstance().UpdatePVPGrabFlagSprite(flagsStrongPointList);
        MiniMap.GetInstance().CreateFriendPosSprite(3);

        // UpdateProtocol receives the load begin/end messages that show or hide
        // resetDataPanelControl.
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);

        // Endless loop. As a Unity coroutine it stops only when this object is disabled or
        // destroyed.
        StartCoroutine(AddPoint());
    }

	void Update()
	{
		// Refreshed every frame from the latest delay measured by GameServerNetProcess.
		SetPing(GameServerNetProcess.GetInstance().pvpDelayTime);
	}

    /// <summary>
    /// The setter keeps CurrentPointLabel in sync. Some methods write playerPoint directly and
    /// update the label themselves.
    /// </summary>
    public int PlayerPoint
    {
        get { return playerPoint; }
        set
        {
            playerPoint = value;
            CurrentPointLabel.text = playerPoint.ToString();
        }
    }

    /// <summary>
    /// Maps a pid to the born point of its slot; for example, a pid found at playerInfos[2] returns
    /// bornPoint3's position. An unknown pid, or a slot of 4 or more, yields Vector3.zero.
    /// </summary>
    Vector3 GetBornPoint(string pid)
    {
        for (int i = 0; i < PVPData.GetInstance().matchSuccessNotify.playerInfos.Count; i++)
        {
            if (PVPData.GetInstance().matchSuccessNotify.playerInfos[i].pid == pid)
            {
                switch (i)
                {
                    case 0:
                        return bornPoint1.position;
                    case 1:
                        return bornPoint2.position;
                    case 2:
                        return bornPoint3.position;
                    case 3:
                        return bornPoint4.position;
                }
            }
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Adds one point every 2 seconds once isStart is true. From the starting 20, points reach
    /// MaxPoint 60 after 40 ticks, about 80 seconds. At 60 the value briefly becomes 61 and is
    /// clamped back, so it holds at the cap.
    /// </summary>
    IEnumerator AddPoint()
    {
        while (true)
        {
            if (playerPoint <= MaxPoint && isStart)
            {
                playerPoint = playerPoint + 1;
                if (playerPoint > MaxPoint)
                {
                    playerPoint = MaxPoint;
                }
                CurrentPointLabel.text = playerPoint.ToString();
            }
            yield return new WaitForSeconds(2.0f);
        }
    }

    /// <summary>
    /// 购买点数
    /// </summary>
    public void BuyPoint()
    {
        // Shows a confirm/cancel prompt. Its text is language string "748" formatted with
        // DimendNumber and PointNumber.
        MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "Buy", GameObject.Find("UICamera"),
            string.Format(GameLangrage.GetCharactor("748"), DimendNumber, PointNumber));
    }

    public void Buy()
    {
        // Only sends the purchase request; playerPoint is not changed here.
        GameServerNetProcess.GetInstance().SendC2BMultiDefenceBuyCreatePointRequest();
    }

    /// <summary>
    /// Reads the result from PVPData's battle-over notify. On a win, the player list is passed to
    /// BeachHeadWin, the panel is activated before PositionScrollView runs, and fresh resource and
    /// PG info for the local pid are requested. A loss shows FightFall with an empty level name.
    /// </summary>
    public void ShowFightResult()
    {
        if (PVPData.GetInstance().multiDefenceBattleOverNotify.win)
        {
            fightWin.GetComponent<BeachHeadWin>().SetData(PVPData.GetInstance().multiDefenceBattleOverNotify.players);
            fightWin.SetActive(true);
            fightWin.GetComponent<BeachHeadWin>().PositionScrollView();
            GameServerNetProcess.GetInstance().SendResRequestMessage();
            GameServerNetProcess.GetInstance().SendPGInfoRequest(Game.GetInstance().Pid);
        }
        else
        {
            fightFall.GetComponent<FightFall>().SetLevelName(string.Empty);
            fightFall.SetActive(true);
        }
    }

    public void CloseUnitPanel()
    {
        // armyPanelOpened mirrors the panel's visibility so the Show* buttons can act as toggles.
        unitPanelObject.SetActive(false);
		armyPanelOpened = false;
    }

    private void OpenUnitPanel()
    {
        unitPanelObject.SetActive(true);
		armyPanelOpened = true;
    }

    public void RemoveBornArmyIDList(int id)
    {
        // The Contains check makes an unknown id a no-op. List.Remove drops only the first
        // matching entry.
        if(bornArmyIDList.Contains(id))
        {
            bornArmyIDList.Remove(id);
        }
    }

    /// <summary>
    /// 生成战斗单位头像
    /// </summary>
    private void CreateArmyProtrait()
    {
        // Only non-building units with fightCount of at least 9 get a portrait. type_detail picks
        // the grid: 1 or 11 go to TH, 2 or 12 to TM, 3 or 13 to TL, and every other value to S.
        List<Unit> list = CampData.GetInstance().GetPVPFightArmyList();
        for (int i = 0; i < list.Count; i++)
        {
            int unitTypeID = list[i].tid;
            UnitInfo info = CampBuildingData.GetInstance().GetUnitInfo(unitTypeID);
            if (!info.isBuilding && info.fightCount >= 9)
            {
                // The struct is fully filled before it is added, because the list stores a copy.
                // Reparenting protraitUI after the Add still works because it is a shared
                // reference.
                PVPBeachHeadArmyInfo armyInfo = new PVPBeachHeadArmyInfo();
                armyInfo.buildPoint = list[i].emergy;
                armyInfo.id = unitTypeID;
                armyInfo.protraitUI = ResourceLoadManage.GetInstance().CloneResource(ArmyProtraitPath, Vector3.zero, Quaternion.identity) as GameObject;
                armyInfo.iPoint = list[i].pvpFightPoint;
                armyInfo.serverID = list[i].id;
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
                // Reset after reparenting so the portrait keeps its prefab size under the grid.
                armyInfo.protraitUI.transform.localScale = Vector3.one;
                UnitRes unitRes = ResourceLoadManage.GetInstance().GetUnitRes(unitTypeID);
                armyInfo.protraitUI.GetComponent<UISprite>().spriteName = unitRes.IconID.ToString();
                // The portrait prefab must have children named "Point" and "Zhanli" that carry
                // UILabel components.
                UILabel point = Common.GetChild(armyInfo.protraitUI.transform, "Point").gameObject.GetComponent<UILabel>();
                point.text = armyInfo.iPoint.ToString();

                UILabel zhanli = Common.GetChild(armyInfo.protraitUI.transform, "Zhanli").gameObject.GetComponent<UILabel>();
                zhanli.text = GameLangrage.GetCharactor("98") + list[i].power.ToString();

                // The object name is set to the type id because BuildArmy parses it back with
                // int.Parse to know which unit was clicked.
                UIEventListener.Get(armyInfo.protraitUI).onClick = BuildArmy;
                armyInfo.protraitUI.name = unitTypeID.ToString();
                armyInfo.protraitUI.SetActive(true);
            }
        }
    }
    
    void LateUpdate()
    {
        // BuildArmy sets UIhoverObject during a click. Clearing it here means it stays set only
        // until the end of the frame in which the click happened.
        MainUI.GetInstance().fightUI.UIhoverObject = null;
    }

    /// <summary>
    /// Called for every player's spawn. For the local pid, the server's iPoint replaces the local
    /// point total, the tid is recorded for the spawn limit, and the panel closes. Other players'
    /// units are only spawned, with a different flag combination passed to CreatePVPPlayerActor.
    /// </summary>
    public void NetBuildArmy(int iPoint, CSProtoData.UnitInfo unitInfo, string pid)
    {
        if (pid == Game.GetInstance().Pid)
        {
            playerPoint = iPoint;
            CurrentPointLabel.text = playerPoint.ToString();
            List<CSProtoData.UnitInfo> unitInfolist = new List<CSProtoData.UnitInfo>();
            unitInfolist.Add(unitInfo);
            PVPSystem.GetInstance().CreatePVPPlayerActor(GetBornPoint(pid), unitInfolist, pid, true, false, false);
            bornArmyIDList.Add(unitInfo.tid);
            CloseUnitPanel();
        }
        else
        {
            List<CSProtoData.UnitInfo> unitInfolist = new List<CSProtoData.UnitInfo>();
            unitInfolist.Add(unitInfo);
            PVPSystem.GetInstance().CreatePVPPlayerActor(GetBornPoint(pid), unitInfolist, pid, false, true, false);
        }
    }

    /// <summary>
    /// 生成战斗单位
    /// </summary>
    private void BuildArmy(GameObject army)
    {
        // Relies on the name given in CreateArmyProtrait; a non-numeric name throws
        // FormatException.
        int unitID = int.Parse(army.name);
        MainUI.GetInstance().fightUI.UIhoverObject = army;
        // The limit is checked first. With MaxBornPointNumber 1, any unit already on the field
        // blocks the click, shows language string "392" with the limit, and closes the panel.
        if (bornArmyIDList.Count >= MaxBornPointNumber)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("392"), MaxBornPointNumber));
            CloseUnitPanel();
            return;
        }
        // A type that is already spawned is ignored silently, and the panel stays open.
        if (bornArmyIDList.Contains(unitID))
        {
            return;
        }
        if (selectType == 1)
        {
            for (int i = 0; i < THList.Count; i++)
            {
                if (THList[i].id.Equals(unitID))
                {
                    // Passes the current index and then increments it.
                    GameServerNetProcess.GetInstance().SendC2BCreateArmy(THList[i].serverID,index++);
                    break;
                }
            }
        }
        else if (selectType == 2)
        {
            for (int i = 0; i < TMList.Count; i++)
            {
                if (TMList[i].id.Equals(unitID))
                {
                    GameServerNetProcess.GetInstance().SendC2BCreateArmy(TMList[i].serverID,index++);
                    break;
                }
            }
        }
        else if (selectType == 3)
        {
            for (int i = 0; i < TLList.Count; i++)
            {
                if (TLList[i].id.Equals(unitID))
                {
                    GameServerNetProcess.GetInstance().SendC2BCreateArmy(TLList[i].serverID,index++);
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < SList.Count; i++)
            {
                if (SList[i].id.Equals(unitID))
                {
                    GameServerNetProcess.GetInstance().SendC2BCreateArmy(SList[i].serverID, index++);
                    break;
                }
            }
        }
        // Trace: index starts at 0, the request sends 0, and index becomes 1, which is reset here
        // to 0. Every request therefore sends 0. If no list entry matched, index stays 0.
        if (index >= 1)
        {
            index = 0;
        }
        CloseUnitPanel();
    }
    /// <summary>
    /// Counter passed with each create request; see the reset in BuildArmy.
    /// </summary>
    private int index = 0;//坦克编号
    /// <summary>
    /// 根据点数将可造头像放前面，不可造头像放后面
    /// </summary>
    private List<PVPBeachHeadArmyInfo> SortArmy(List<PVPBeachHeadArmyInfo> armyList)
    {
        List<PVPBeachHeadArmyInfo> listData = new List<PVPBeachHeadArmyInfo>();
        List<PVPBeachHeadArmyInfo> noDataList = new List<PVPBeachHeadArmyInfo>();

        // Local copy of playerPoint so every unit in this pass is judged against the same total.
        int playerPoint = this.playerPoint;
        for (int i = 0; i < armyList.Count; i++)
        {
            if (playerPoint >= armyList[i].iPoint)
            {
                if (!bornArmyIDList.Contains(armyList[i].id))
                {
                    listData.Add(armyList[i]);
                }
                else
                {
                    noDataList.Add(armyList[i]);
                }
            }
            else
            {
                noDataList.Add(armyList[i]);
            }
        }
        listData = SortCanBuildPoint(listData);
        noDataList = SortCantBuildPoint(noDataList);

        // The same list object is cleared and refilled, so the caller's reference stays valid and
        // is also returned.
        armyList.Clear();
        for (int i = 0; i < listData.Count; i++)
        {
            listData[i].protraitUI.transform.GetChild(0).gameObject.SetActive(false);
            listData[i].protraitUI.transform.parent = null;
            UIEventListener.Get(listData[i].protraitUI).onClick = BuildArmy;
            armyList.Add(listData[i]);
        }
        listData.Clear();

        for (int i = 0; i < noDataList.Count; i++)
        {
            noDataList[i].protraitUI.transform.GetChild(0).gameObject.SetActive(true);
            noDataList[i].protraitUI.transform.parent = null;
            armyList.Add(noDataList[i]);
            // Units that are already spawned get language string "385" in PointMsg, and
            // unaffordable ones get "384". A missing PointMsg child is skipped.
            if (bornArmyIDList.Contains(noDataList[i].id))
            {
                Transform pointMsg = Common.GetChild(noDataList[i].protraitUI.transform, "PointMsg");
                if (pointMsg != null)
                {
                    pointMsg.gameObject.GetComponent<UILabel>().text = GameLangrage.GetCharactor("385");
                }
            }
            else
            {
                Transform pointMsg = Common.GetChild(noDataList[i].protraitUI.transform, "PointMsg");
                if (pointMsg != null)
                {
                    pointMsg.gameObject.GetComponent<UILabel>().text = GameLangrage.GetCharactor("384");
                }
            }
            // Only onPress is cleared. onClick still points to BuildArmy, whose limit and
            // duplicate checks still apply.
            UIEventListener.Get(noDataList[i].protraitUI).onPress = null;
        }
        noDataList.Clear();

        return armyList;
    }

    /// <summary>
    /// 可造头像排序
    /// </summary>
    private List<PVPBeachHeadArmyInfo> SortCanBuildPoint(List<PVPBeachHeadArmyInfo> armyList)
    {
        // Orders by Unit.power, highest first, using CampData looked up by the type id as a
        // string. For example, powers 300 and 500 sort as 500, 300.
        armyList.Sort(delegate(PVPBeachHeadArmyInfo left, PVPBeachHeadArmyInfo right)
        {
            Unit unitLeft = CampData.GetInstance().GetUnitInfo(left.id.ToString());
            Unit unitRight = CampData.GetInstance().GetUnitInfo(right.id.ToString());
            return unitRight.power.CompareTo(unitLeft.power);
        });
        return armyList;
    }

    /// <summary>
    /// 不可造头像排序
    /// </summary>
    private List<PVPBeachHeadArmyInfo> SortCantBuildPoint(List<PVPBeachHeadArmyInfo> armyList)
    {
        // Orders by iPoint cost, lowest first. List.Sort is not stable, so units with equal cost
        // may swap places.
        armyList.Sort(delegate(PVPBeachHeadArmyInfo left, PVPBeachHeadArmyInfo right)
        {
            return (left.iPoint.CompareTo(right.iPoint));
        });
        return armyList;
    }

    /// <summary>
    /// After SortArmy, each portrait is reattached in list order, which appends it as the grid's
    /// last child, and Reposition then lays out the grid. The type numbers match selectType. Any
    /// other value changes nothing, not even selectType.
    /// </summary>
    private void UpdateArmy(int type)
    {
        switch (type)
        {
            case 1:
                THList = SortArmy(THList);
                for (int i = 0; i < THList.Count; i++)
                {
                    PVPBeachHeadArmyInfo info = THList[i];
                    info.protraitUI.transform.parent = THGrid.gameObject.transform;
                }
                THGrid.Reposition();
                selectType = 1;
                break;
            case 2:
                TMList = SortArmy(TMList);
                for (int i = 0; i < TMList.Count; i++)
                {
                    PVPBeachHeadArmyInfo info = TMList[i];
                    info.protraitUI.transform.parent = TMGrid.gameObject.transform;
                }
                TMGrid.Reposition();
                selectType = 2;
                break;
            case 3:
                TLList = SortArmy(TLList);
                for (int i = 0; i < TLList.Count; i++)
                {
                    PVPBeachHeadArmyInfo info = TLList[i];
                    info.protraitUI.transform.parent = TLGrid.gameObject.transform;
                }
                TLGrid.Reposition();
                selectType = 3;
                break;
            case 4:
                SList = SortArmy(SList);
                for (int i = 0; i < SList.Count; i++)
                {
                    SList[i].protraitUI.transform.parent = SGrid.gameObject.transform;
                }
                SGrid.Reposition();
                selectType = 4;
                break;
            default:
                break;
        }
    }

    public void ShowTankLow()
    {
        // While any category panel is open, every category button only closes it. When the panel
        // is closed, a button for an empty list does nothing.
        if (armyPanelOpened)
        {
            CloseUnitPanel();
        }
        else
        {
			if(TLList.Count>0)
			{
	            UpdateArmy(3);
	            OpenUnitPanel();
	            unitTMPanel.SetActive(false);
	            unitTHPanel.SetActive(false);
	            unitSPanel.SetActive(false);
	            unitTLPanel.SetActive(true);
				// Assumes the grid's parent carries a UIScrollView, and scrolls it back to the
				// start.
				TLGrid.gameObject.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
			}
        }
    }

    public void ShowTankMiddle()
    {
        if (armyPanelOpened)
        {
            CloseUnitPanel();
        }
        else
        {
			if(TMList.Count>0)
			{
	            UpdateArmy(2);
	            OpenUnitPanel();
	            unitTHPanel.SetActive(false);
	            unitSPanel.SetActive(false);
	            unitTLPanel.SetActive(false);
	            unitTMPanel.SetActive(true);
				TMGrid.gameObject.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
			}
        }
    }

    public void ShowTankHeavy()
    {
        if (armyPanelOpened)
        {
            CloseUnitPanel();
        }
        else
        {
			if(THList.Count>0)
			{
	            UpdateArmy(1);
	            OpenUnitPanel();
	            unitTMPanel.SetActive(false);
	            unitTLPanel.SetActive(false);
	            unitSPanel.SetActive(false);
	            unitTHPanel.SetActive(true);
				THGrid.gameObject.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
			}
        }
    }

    public void ShowSolider()
    {
        if (armyPanelOpened)
        {
            CloseUnitPanel();
        }
        else
        {
			if(SList.Count>0)
			{
	            UpdateArmy(4);
	            OpenUnitPanel();
	            unitTHPanel.SetActive(false);
	            unitTLPanel.SetActive(false);
	            unitTMPanel.SetActive(false);
	            unitSPanel.SetActive(true);
				SGrid.gameObject.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
			}
        }
    }

	public void SetPing(long time)
	{
		// The ping is split into three bands: up to 100 ms, 101 to 150 ms, and above 150 ms. Each
		// band gets its own NGUI colour tag in front of the text.
		if(time<=100)
		{
			pingTimeLable.text = "[18DB19]"+time.ToString()+"ms";
		}
		else if(time>100&&time<=150)
		{
			pingTimeLable.text = "[D9DB33]" + time.ToString() + "ms";
		}
		else
		{
			pingTimeLable.text = "[F33232]" + time.ToString() + "ms";
		}
	}

    /// <summary>
    /// Applies both capture progress and owning group to the matching flag. The minimap is
    /// refreshed even when no flag id matches.
    /// </summary>
    public void SetCaptureStrongPoint(int flagID, int group, int progress)
    {
        for (int i = 0; i < flagsStrongPointList.Count;i++ )
        {
            if(flagsStrongPointList[i].pvpStrongPointID == flagID)
            {
                flagsStrongPointList[i].ResetData(progress, group);
                break;
            }
        }
        MiniMap.GetInstance().UpdatePVPGrabFlagSprite(flagsStrongPointList);
    }

    /// <summary>
    /// Sets only the owning group. The minimap is refreshed only when a flag id matches.
    /// </summary>
    public void SetCaptureStrongPoint(B2CCaptureFlag b2CCaptureFlag)
    {
        for (int i = 0; i < flagsStrongPointList.Count; i++)
        {
            if (flagsStrongPointList[i].pvpStrongPointID == b2CCaptureFlag.flagId)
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
                // The coroutine runs on this component, so it stops if this object is disabled or
                // destroyed.
                StartCoroutine(flagsStrongPointList[i].UpdateStatus());
                break;
            }
        }
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        // Only the load begin and end messages are handled; any other command is ignored.
        switch (para.CMD)
        {
            case ProtoMessageDefinition.B2C_MultiDefenceBeginLoad:
                resetDataPanelControl.SetActive(true);
                break;
            case ProtoMessageDefinition.B2C_MultiDefenceEndLoad:
                resetDataPanelControl.SetActive(false);
                break;
        }
    }

    public void SetRound(int round)
    {
        // Formats language string "749" with the current round and a fixed total of 3.
        roundLabel.text = string.Format(GameLangrage.GetCharactor("749"), round, 3);
    }

    /// <summary>
    /// progress is read as a percentage: 75 sets the bar to 0.75 and the label to "75%". An unknown
    /// pid changes nothing.
    /// </summary>
    public void SetPlayerProgress(string pid, int progress)
    {
        for (int i = 0; i < PVPData.GetInstance().matchSuccessNotify.playerInfos.Count; i++)
        {
            if (PVPData.GetInstance().matchSuccessNotify.playerInfos[i].pid == pid)
            {
                switch (i)
                {
                    case 0:
                        loadingFirstPlayerProgress.value = progress / 100.0f;
                        loadingFirstPlayerPercentLabel.text = progress.ToString() + "%";
                        break;
                    case 1:
                        loadingSecondPlayerProgress.value = progress / 100.0f;
                        loadingSecondPlayerPercentLabel.text = progress.ToString() + "%";
                        break;
                    case 2:
                        loadingThirdPlayerProgress.value = progress / 100.0f;
                        loadingThirdPlayerPercentLabel.text = progress.ToString() + "%";
                        break;
                    case 3:
                        loadingFouthPlayerProgress.value = progress / 100.0f;
                        loadingFouthPlayerPercentLabel.text = progress.ToString() + "%";
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Keeps only the given pid's loading bar and label. Example: a pid in slot 2 hides slots 0, 1
    /// and 3.
    /// </summary>
    public void UnshowOtherPlayerLoadingProgress(string pid)
    {
        for (int i = 0; i < PVPData.GetInstance().matchSuccessNotify.playerInfos.Count; i++)
        {
            if (PVPData.GetInstance().matchSuccessNotify.playerInfos[i].pid == pid)
            {
                switch (i)
                {
                    case 0:
                        loadingSecondPlayerProgress.gameObject.SetActive(false);
                        loadingSecondPlayerPercentLabel.gameObject.SetActive(false);
                        loadingThirdPlayerProgress.gameObject.SetActive(false);
                        loadingThirdPlayerPercentLabel.gameObject.SetActive(false);
                        loadingFouthPlayerProgress.gameObject.SetActive(false);
                        loadingFouthPlayerPercentLabel.gameObject.SetActive(false);
                        break;
                    case 1:
                        loadingFirstPlayerProgress.gameObject.SetActive(false);
                        loadingFirstPlayerPercentLabel.gameObject.SetActive(false);
                        loadingThirdPlayerProgress.gameObject.SetActive(false);
                        loadingThirdPlayerPercentLabel.gameObject.SetActive(false);
                        loadingFouthPlayerProgress.gameObject.SetActive(false);
                        loadingFouthPlayerPercentLabel.gameObject.SetActive(false);
                        break;
                    case 2:
                        loadingFirstPlayerProgress.gameObject.SetActive(false);
                        loadingFirstPlayerPercentLabel.gameObject.SetActive(false);
                        loadingSecondPlayerProgress.gameObject.SetActive(false);
                        loadingSecondPlayerPercentLabel.gameObject.SetActive(false);
                        loadingFouthPlayerProgress.gameObject.SetActive(false);
                        loadingFouthPlayerPercentLabel.gameObject.SetActive(false);
                        break;
                    case 3:
                        loadingFirstPlayerProgress.gameObject.SetActive(false);
                        loadingFirstPlayerPercentLabel.gameObject.SetActive(false);
                        loadingSecondPlayerProgress.gameObject.SetActive(false);
                        loadingSecondPlayerPercentLabel.gameObject.SetActive(false);
                        loadingThirdPlayerProgress.gameObject.SetActive(false);
                        loadingThirdPlayerPercentLabel.gameObject.SetActive(false);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Writes the score into the label of the slot that owns pid; an unknown pid changes nothing.
    /// </summary>
    public void ChangeScore(string pid, int score)
    {
        for (int i = 0; i < PVPData.GetInstance().matchSuccessNotify.playerInfos.Count; i++)
        {
            if (PVPData.GetInstance().matchSuccessNotify.playerInfos[i].pid == pid)
            {
                switch (i)
                {
                    case 0:
                        firstPlayerScoreLabel.text = score.ToString();
                        break;
                    case 1:
                        secondPlayerScoreLabel.text = score.ToString();
                        break;
                    case 2:
                        thirdPlayerScoreLabel.text = score.ToString();
                        break;
                    case 3:
                        fouthPlayerScoreLabel.text = score.ToString();
                        break;
                }
            }
        }
    }

    public void StartGame()
    {
        // Starts the first-round countdown from 5.
        StartCoroutine(PlayPrepareAnimation(5));
    }

    public void NextRound(int round)
    {
        // Round 1 is ignored here because Start and StartGame already cover it. Later rounds
        // update currRoundTime and the label, then play only the round banner.
        if (round > 1)
        {
            currRoundTime = round;
            SetRound(round);
            StartCoroutine(PlayPrepareAnimation(0));
        }
    }

    public void ReconnectGameStart()
    {
        // Skips the countdown entirely, and starts point accrual at once.
        fightNumber.gameObject.SetActive(false);
        isStart = true;
    }

    /// <summary>
    /// Gates AddPoint. It becomes true at the end of the first-round animation or on reconnect, and
    /// this class never sets it back to false.
    /// </summary>
    bool isStart = false;
    /// <summary>
    /// Round 1 trace with second = 5: the control panel shows, then after 1 s "ROUND1" appears for
    /// 0.8 s, 5, 4, 3, 2, 1 follow at 1 s each, and after another 1 s, about 7.8 s in total,
    /// isStart turns on. For later rounds, second is ignored: the banner tweens once, is shown for
    /// 1 s, and then hides.
    /// </summary>
    private IEnumerator PlayPrepareAnimation(int second)
    {
        if (currRoundTime == 1)
        {
            MainUI.GetInstance().fightUI.ShowUIControlPanel(true);
            yield return new WaitForSeconds(1f);
        }
        if (currRoundTime > 1)
        {
            fightNumber.text = "ROUND" + currRoundTime.ToString();
            fightNumber.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            fightNumber.gameObject.GetComponent<TweenScale>().ResetToBeginning();
            fightNumber.gameObject.GetComponent<TweenAlpha>().enabled = true;
            fightNumber.gameObject.GetComponent<TweenScale>().enabled = true;
            fightNumber.gameObject.SetActive(true);
        }
        else
        {
            fightNumber.gameObject.SetActive(true);
            fightNumber.text = "ROUND" + currRoundTime.ToString();
            yield return new WaitForSeconds(0.8f);
            for (int i = second; i > 0; i--)
            {
                fightNumber.text = i.ToString();
                // Toggling the object off and on after ResetToBeginning replays the alpha and
                // scale tweens for each number.
                fightNumber.gameObject.SetActive(false);
                fightNumber.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
                fightNumber.gameObject.GetComponent<TweenScale>().ResetToBeginning();
                fightNumber.gameObject.GetComponent<TweenAlpha>().enabled = true;
                fightNumber.gameObject.GetComponent<TweenScale>().enabled = true;
                fightNumber.gameObject.SetActive(true);
                yield return new WaitForSeconds(1);
            }
        }
        yield return new WaitForSeconds(1);
        fightNumber.gameObject.SetActive(false);
        if (currRoundTime == 1)
        {
            isStart = true;
            // Only the host sends the ready request, and only at the end of the first round.
            if (PVPSystem.GetInstance().IsHost)
            {
                GameServerNetProcess.GetInstance().SendMultiDefenceReadyRequest();
            }
            MainUI.GetInstance().fightUI.ShowUIControlPanel(false);
        }
    }

    /// <summary>
    /// Assigned in Start from scene objects named BornPoint1 to BornPoint4, and read by
    /// GetBornPoint.
    /// </summary>
    Transform bornPoint1, bornPoint2, bornPoint3, bornPoint4;
}
