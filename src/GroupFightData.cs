/*
 * Keeps the client-side state of the guild-versus-guild map in a singleton that is created on
 * first use. Point positions and lightmap data are read once from JSON text assets, while resource
 * points, guild bases, moving armies, own troops, messages and battle history are built from
 * server messages. The Set... handlers deserialize protobuf streams, update these collections,
 * then either post a notice through ProtocolMessage or call GroupFightScene directly. Armies sit
 * in a hashtable keyed by PID and are also linked into per-point fight graphs, but only for points
 * that an armies-by-point query has marked selected. Reconnecting runs as a chain: Clear, a login
 * request, a map request, then reselecting the own base.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reached only through GetInstance, because the constructor is private; every caller therefore
/// shares the same collections and selection state.
/// </summary>
public class GroupFightData
{
    /// <summary>
    /// Pairs an army PID with its might value so that PIDs can be ordered by might without looking
    /// up each FightUnit again while sorting.
    /// </summary>
    public struct SortFightUnit
    {
        public string id;
        public int might;
    }

    private const long FightPosTime = 2000;

    /// <summary>
    /// Caps both the guild message list and the stored battle history at 50 entries.
    /// </summary>
    private const int MaxMessageCount = 50;

    public long startTime;

    public long endTime;

    public long signStartTime;

    public long signEndTime;

    //资源点列表
    private List<ResPointInfo> resPointList;

    /// <summary>
    /// Maps PID strings to FightUnit objects. Creating a unit uses Hashtable.Add, so callers check
    /// ContainsKey first: a second Add with the same PID throws.
    /// </summary>
    private Hashtable fightUnitList;

    /// <summary>
    /// Guild bases from the map response. An entry with isSelect set has had its armies queried,
    /// and only such entries receive edges in their groupFightGraph.
    /// </summary>
    private List<GroupBaseInfo> groupBaseInfoList;

    /// <summary>
    /// Resource point map positions read from the ResPointInfo config, matched against server point
    /// IDs by name.
    /// </summary>
    private List<PointPos> resPointPosList;

    /// <summary>
    /// Guild city map positions read from the GroupCityPos config; CreateGroupBase looks up a
    /// base's position here by posID.
    /// </summary>
    private List<PointPos> cityPointPosList;

    /// <summary>
    /// Per-object lightmap index and scale/offset vector read from the BigmapLightMapInfo config,
    /// looked up by object name.
    /// </summary>
    private List<BigmapLightMapInfo> bigmapLightMapInfolist;

    //自己的军队数据
    private List<TroopArmyInfo> myTroopArmyList;

    /// <summary>
    /// Guild chat messages, at most MaxMessageCount long. The notify handler drops index 0 before
    /// appending once the cap is reached.
    /// </summary>
    private List<CSProtoData.GuildMessageInfo> messageList;

    private long groupFightEndingTime;

    private long openRankTime;

    private Vector3 mainBasePoint;

    private long remainTime;

    private bool isFighting;

    private bool isGarrsion;

    private long currServerMiliTime;

    /// <summary>
    /// ID of the base or resource point the player last chose to view. The armies-by-point response
    /// is applied to whatever point this names when it arrives, so it has to be set before the
    /// query is sent.
    /// </summary>
    private string currSelectID;

    private int metal;

    private int feat;

    private int glory;

    /// <summary>
    /// Set by DealWithReconnect and cleared at the end of SetGVGMapResponse. While set, the login
    /// and map handlers run the extra reconnect steps.
    /// </summary>
    private bool isReconnect;

    /// <summary>
    /// The base whose ID matches the player's own guild ID. CreateGroupBase sets it and Clear
    /// resets it to null, so code that reads it (camera focus, reconnect requests, glory updates)
    /// needs the map response to have contained that base.
    /// </summary>
    private GroupBaseInfo ownGroupBaseinfo;

    /// <summary>
    /// Building totals and per-building progress for the own guild. Created once in the constructor
    /// and updated in place by the building, garrison, donate and repair handlers.
    /// </summary>
    private GroupBuildingInfo groupBuildingInfo;

    /// <summary>
    /// Battle history shown to the player, at most MaxMessageCount entries, re-sorted with
    /// Sort.SortBattleTime after each change.
    /// </summary>
    private List<CSProtoData.GVGBattleInfo> battleInfoList;

    /// <summary>
    /// PIDs queued for removal through AddRemovePID; Update removes them after it has finished
    /// iterating fightUnitList.
    /// </summary>
    private List<string> removeFightUnitPIDList;

    /// <summary>
    /// Raw responses kept for UI code to read after the matching notice has been posted; each
    /// handler overwrites its field whenever a new response arrives.
    /// </summary>
    public CSProtoData.GetGuildDetailInfoResponse getMyGuildDetailInfoResponse;

    public CSProtoData.GVGGuildMembersResponse gvgGGuildMembersResponse;

    public CSProtoData.GVGBattleHistoyFullInfoResponse gvgBattleHistoyFullInfoResponse;

    public CSProtoData.GuildRankResponse guildRankResponse;

    public CSProtoData.ShowPlayerResponse showPlayerResponse;

    /// <summary>
    /// One notice object reused for handlers that need to say which record changed: each sets CMD
    /// and ID, then passes it to ProtocolMessage.Notice.
    /// </summary>
    private GroupFightDataReflctive groupFightDataReflctive;

    static GroupFightData groupFightData;

    /// <summary>
    /// Allocates every collection, then loads the three config files. A missing text asset leaves
    /// its list empty instead of throwing.
    /// </summary>
    private GroupFightData()
    {
        resPointPosList = new List<PointPos>();

        cityPointPosList = new List<PointPos>();

        resPointList = new List<ResPointInfo>();

        fightUnitList = new Hashtable();

        bigmapLightMapInfolist = new List<BigmapLightMapInfo>();

        myTroopArmyList = new List<TroopArmyInfo>();

        groupBaseInfoList = new List<GroupBaseInfo>();

        groupFightDataReflctive = new GroupFightDataReflctive();

        groupBuildingInfo = new GroupBuildingInfo();

        messageList = new List<CSProtoData.GuildMessageInfo>();

        battleInfoList = new List<CSProtoData.GVGBattleInfo>();

        removeFightUnitPIDList = new List<string>();

        currSelectID = string.Empty;

        // City positions are loaded before resource point positions and lightmap data; none of
        // these reads depends on another, so their order does not matter.
        ReadGroupCityPos();

        ReadResPointPos();

        ReadBigmapLightMapInfo();
    }

    /// <summary>
    /// Creates the instance on the first call, which also triggers the config reads, and returns
    /// that same instance afterwards.
    /// </summary>
    public static GroupFightData GetInstance()
    {
        if (groupFightData == null)
        {
            groupFightData = new GroupFightData();
        }
        return groupFightData;
    }

    #region 属性

    public int Glory
    {
        get
        {
            return glory;
        }
    }

    public bool IsFighting
    {
        get
        {
            return isFighting;
        }
    }

    public bool IsGarrsion 
    {
        get { return isGarrsion;}
    }

    public int Metal
    {
        get
        {
            return metal;
        }
        set
        {
            metal = value;
        }
    }

    public int Feat
    {
        get { return feat; }
        set { feat = value; }
    }

    public long CurrServerMiliTime
    {
        get
        {
            return currServerMiliTime;
        }
    }

    /// <summary>
    /// Plain accessor for currSelectID; Clear resets it to an empty string, which the
    /// armies-by-point handler treats as "nothing selected".
    /// </summary>
    public string CurrSelectID
    {
        get
        {
            return currSelectID;
        }
        set
        {
            currSelectID = value;
        }
    }

    public long RemainTime
    {
        get
        {
            return remainTime;
        }
        set
        {
            remainTime = value;
        }
    }

    public GroupBaseInfo OwnGroupBaseinfo
    {
        get
        {
            return ownGroupBaseinfo;
        }
    }
    #endregion

    #region 增加删除战斗单位
    /// <summary>
    /// Queues a PID rather than removing it at once, because Update enumerates fightUnitList and
    /// changing a Hashtable during enumeration throws; duplicate PIDs are tolerated since the
    /// removal pass checks ContainsKey.
    /// </summary>
    public void AddRemovePID(string pid)
    {
        removeFightUnitPIDList.Add(pid);
    }
    #endregion

    #region 查询
    /// <summary>
    /// Returns the first config position whose name equals the given point ID, or the default value
    /// of PointPos when there is none.
    /// </summary>
    public PointPos GetResPointPos(string name)
    {
        PointPos pos = resPointPosList.FirstOrDefault(a => a.name == name);
        return pos;
    }

    //点信息
    public List<PointPos> GetResPointPosList()
    {
        return resPointPosList;
    }

    public List<ResPointInfo> GetResPointInfoList()
    {
        return resPointList;
    }

    public List<GroupBaseInfo> GetGroupBaseInfoList()
    {
        return groupBaseInfoList;
    }

    public List<CSProtoData.GuildMessageInfo> GetMessageList()
    {
        return messageList;
    }

    public List<CSProtoData.GVGBattleInfo> GetBattleInfoList()
    {
        return battleInfoList;
    }

    public GroupBuildingInfo GetGroupBuildingInfo()
    {
        return groupBuildingInfo;
    }

    /// <summary>
    /// Linear search by ID; returns null when no base matches, which several callers dereference
    /// straight away.
    /// </summary>
    public GroupBaseInfo GetGroupBaseinfo(string ID)
    {
        return groupBaseInfoList.FirstOrDefault(a => a.ID == ID);
    }

    /// <summary>
    /// Linear search by ID. Because CreateResPoint stores each point with ID equal to posID, a map
    /// point ID works here as well.
    /// </summary>
    public ResPointInfo GetResPointInfo(string ID)
    {
        return resPointList.FirstOrDefault(a => a.ID == ID);
    }
    #endregion
    #region 基地
    public PointPos GetCityPoint(string name)
    {
        PointPos pos = cityPointPosList.FirstOrDefault(a => a.name == name);
        return pos;
    }
    #endregion

    /// <summary>
    /// Exact, case-sensitive name match through string.Equals; returns FirstOrDefault's default
    /// when the name is absent.
    /// </summary>
    public BigmapLightMapInfo GetLightMapInfo(string name)
    {
        BigmapLightMapInfo info = bigmapLightMapInfolist.FirstOrDefault(a => a.name.Equals(name));
        return info;
    }

    /// <summary>
    /// Returns the same list instance as GetResPointPosList, so changes made through either are
    /// shared.
    /// </summary>
    public List<PointPos> GetResPointList()
    {
        return resPointPosList;
    }

    public List<PointPos> GetCityPointList()
    {
        return cityPointPosList;
    }

    #region 战斗单位静态逻辑方法
    /// <summary>
    /// Distance divided by duration, in map units per second. Example: from (0,0) to (300,0) over 5
    /// seconds gives 60.
    /// </summary>
    public static float GetWalkSpeed(Vector2 currPos, Vector2 stopPos, float durationSeconds)
    {
        return Vector2.Distance(currPos, stopPos) / durationSeconds;
    }

    /// <summary>
    /// Vector2.Lerp clamps percent to 0..1. Example: start (0,0), stop (100,40) and percent 0.25
    /// give (25,10).
    /// </summary>
    public static Vector2 GetCurrPos(Vector2 startPos, Vector2 stopPos, float percent)
    {
        return Vector2.Lerp(startPos, stopPos, percent);
    }

    /// <summary>
    /// Unit vector from currPos toward endPos; Unity returns a zero vector when the two points
    /// coincide.
    /// </summary>
    public static Vector2 GetWalkDir(Vector2 currPos, Vector2 endPos)
    {
        return (endPos - currPos).normalized;
    }

    /// <summary>
    /// Picks a standing spot 40 units from endPos, on the side facing startPos, turned by a random
    /// angle so that several armies at one target do not stack on the same point.
    /// </summary>
    public static Vector2 GetFightPos(Vector2 startPos, Vector2 endPos)
    {
        // Offset that points from the target back toward the start, scaled to length 40. Example:
        // start (100,0) and end (0,0) give (40,0).
        Vector2 temp = (startPos - endPos).normalized * 40;
        float randomRad = UnityEngine.Random.Range(-45f, 45f);
        // Entries of a 2D rotation matrix built from the random angle, read below as [cos, sin;
        // -sin, cos].
        float[] elements = new float[] 
        { 
           Mathf.Cos(randomRad),Mathf.Sin(randomRad),
           -1 * Mathf.Sin(randomRad),Mathf.Cos(randomRad)
        };
        // Rotates the offset with the matrix and adds it to endPos. With a zero angle the offset
        // (40,0) stays put, so the result is endPos + (40,0).
        Vector2 completePos = new Vector2(temp.x * elements[0] + temp.y * elements[2], temp.x * elements[1] + temp.y * elements[3]) + endPos;
        return completePos;
    }

    /// <summary>
    /// WorldToViewportPoint maps the visible screen area to x and y in 0..1, and
    /// Rect.Contains(Vector3) compares only x and y against that unit square.
    /// </summary>
    public static bool IsPointInViewPort(Vector3 pos, Camera camera)
    {
        Vector3 viewPort = camera.WorldToViewportPoint(pos);
        Rect rect = new Rect(0, 0, 1, 1);
        if (rect.Contains(viewPort))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    #region 按战力排序
    /// <summary>
    /// Reorders the caller's list in place by ascending might and returns that same list. Each PID
    /// must exist in fightUnitList, because the might is read from GetFightUnit.
    /// </summary>
    public List<string> SortFightUnitMight(List<string> fightUnitPIDList)
    {
        List<SortFightUnit> list = new List<SortFightUnit>();
        foreach (string pid in fightUnitPIDList)
        {
            SortFightUnit sortFightUnit = new SortFightUnit();
            sortFightUnit.id = pid;
            sortFightUnit.might = GetFightUnit(sortFightUnit.id).might;
            list.Add(sortFightUnit);
        }
        list = SortMight(list);
        // Clearing and refilling keeps the caller's list reference, so other holders of that list
        // see the new order.
        fightUnitPIDList.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            fightUnitPIDList.Add(list[i].id);
        }
        return fightUnitPIDList;
    }

    /// <summary>
    /// Sorts ascending by might, so the weakest unit comes first; List.Sort is not stable, so units
    /// with equal might may change order.
    /// </summary>
    public List<SortFightUnit> SortMight(List<SortFightUnit> fightUnitList)
    {
        fightUnitList.Sort((SortFightUnit left, SortFightUnit right) =>
        {
            return left.might.CompareTo(right.might);
        });
        return fightUnitList;
    }
    #endregion


    #region 时间属性
    /// <summary>
    /// Server time at which the rank view was last opened, in the units GetCurrentServerTime
    /// returns.
    /// </summary>
    public long OpenRankTime
    {
        get
        {
            return openRankTime;
        }
        set
        {
            // The assigned value is not used: any assignment stores the current server time from
            // ClockTimerManager.
            openRankTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
        }
    }
    #endregion

    public Vector3 MainBasePoint
    {
        get
        {
            return mainBasePoint;
        }
        set
        {
            mainBasePoint = value;
        }
    }

    #region 战斗单位操作方法
    /// <summary>
    /// Returns the FightUnit stored under PID, or null when the PID is unknown; many handlers
    /// branch on that null.
    /// </summary>
    public FightUnit GetFightUnit(string PID)
    {
        if (fightUnitList.ContainsKey(PID))
        {
            return (FightUnit)fightUnitList[PID];
        }
        else
        {
            return null;
        }
    }
    #endregion

    #region 读取配置类方法
    /// <summary>
    /// Expects a root object whose "GameObjects" array holds entries with "name" and a
    /// "LightingMap" object whose Index, x, y, z and w are numeric strings.
    /// </summary>
    private void ReadBigmapLightMapInfo()
    {
        TextAsset textAsset = ResourceLoadManage.GetInstance().GetResource("SceneSetting/BigmapLightMapInfo") as TextAsset;
        // When the asset is missing the list stays empty, and later lookups by name find nothing.
        if (textAsset != null)
        {
            string jsonString = textAsset.text;
            LitJson.JsonData root = LitJson.JsonMapper.ToObject(jsonString);
            LitJson.JsonData objects = root["GameObjects"];
            for (int i = 0; i < objects.Count; i++)
            {
                BigmapLightMapInfo bigmapLightMapInfo = new BigmapLightMapInfo();
                string name = (string)objects[i]["name"];
                bigmapLightMapInfo.name = name;
                bigmapLightMapInfo.lightMapInfo = new Vector4();
                LitJson.JsonData lightMap = objects[i]["LightingMap"];
                // The index is stored as a string that may carry a fraction; it is floored after
                // parsing, so "2.0" becomes 2. Invariant culture makes "1.5" parse the same on
                // every device locale.
                bigmapLightMapInfo.index = Mathf.FloorToInt(float.Parse((string)lightMap["Index"], CultureInfo.InvariantCulture));
                bigmapLightMapInfo.lightMapInfo.x = float.Parse((string)lightMap["x"], CultureInfo.InvariantCulture);
                bigmapLightMapInfo.lightMapInfo.y = float.Parse((string)lightMap["y"], CultureInfo.InvariantCulture);
                bigmapLightMapInfo.lightMapInfo.z = float.Parse((string)lightMap["z"], CultureInfo.InvariantCulture);
                bigmapLightMapInfo.lightMapInfo.w = float.Parse((string)lightMap["w"], CultureInfo.InvariantCulture);
                bigmapLightMapInfolist.Add(bigmapLightMapInfo);
            }
        }
    }

    /// <summary>
    /// Reads entries with an "ID" and a "position" object holding x and y strings, and stores them
    /// as named Vector2 map positions for resource points.
    /// </summary>
    private void ReadResPointPos()
    {
        TextAsset textAsset = ResourceLoadManage.GetInstance().GetResource("SceneSetting/ResPointInfo") as TextAsset;
        if (textAsset != null)
        {
            string jsonString = textAsset.text;
            LitJson.JsonData root = LitJson.JsonMapper.ToObject(jsonString);
            LitJson.JsonData objects = root["GameObjects"];
            for (int i = 0; i < objects.Count; i++)
            {
                PointPos pointPos = new PointPos();
                string name = (string)objects[i]["ID"];
                pointPos.name = name;
                pointPos.pos = new Vector2();
                LitJson.JsonData pos = objects[i]["position"];
                pointPos.pos.x = float.Parse((string)pos["x"], CultureInfo.InvariantCulture);
                pointPos.pos.y = float.Parse((string)pos["y"], CultureInfo.InvariantCulture);
                resPointPosList.Add(pointPos);
            }
        }
    }

    /// <summary>
    /// Same JSON shape as the resource point file, but fills the city position list that
    /// CreateGroupBase reads.
    /// </summary>
    private void ReadGroupCityPos()
    {
        TextAsset textAsset = ResourceLoadManage.GetInstance().GetResource("SceneSetting/GroupCityPos") as TextAsset;
        if (textAsset != null)
        {
            string jsonString = textAsset.text;
            LitJson.JsonData root = LitJson.JsonMapper.ToObject(jsonString);
            LitJson.JsonData objects = root["GameObjects"];
            for (int i = 0; i < objects.Count; i++)
            {
                PointPos pointPos = new PointPos();
                string name = (string)objects[i]["ID"];
                pointPos.name = name;
                pointPos.pos = new Vector2();
                LitJson.JsonData pos = objects[i]["position"];
                pointPos.pos.x = float.Parse((string)pos["x"], CultureInfo.InvariantCulture);
                pointPos.pos.y = float.Parse((string)pos["y"], CultureInfo.InvariantCulture);
                cityPointPosList.Add(pointPos);
            }
        }
    }

    /// <summary>
    /// Returns only the Vector4 of the first entry with a matching name, via the same
    /// FirstOrDefault lookup as GetLightMapInfo.
    /// </summary>
    private Vector4 GetObjectLightmapInfo(string name)
    {
        return bigmapLightMapInfolist.FirstOrDefault(a => a.name.Equals(name)).lightMapInfo;
    }
    #endregion

    #region 更新方法
    /// <summary>
    /// Per-tick driver. The timestamp is refreshed first so that UpdateFightUnit and the bases and
    /// buildings work from the same server time.
    /// </summary>
    public void Update()
    {
        currServerMiliTime = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
        foreach (DictionaryEntry fightUnitEntry in fightUnitList)
        {
            ((FightUnit)fightUnitEntry.Value).Update();
        }

        // Bases and building info receive the server time explicitly, while fight units are ticked
        // without arguments.
        for (int i = 0; i < groupBaseInfoList.Count; i++)
        {
            groupBaseInfoList[i].Update(currServerMiliTime);
        }
        groupBuildingInfo.Update(currServerMiliTime);

        // Queued removals are applied only here, after enumeration has ended. Each still-present
        // PID is detached from every fight graph and from the scene, then dropped from the table.
        for (int i = 0; i < removeFightUnitPIDList.Count; i++)
        {
            if (fightUnitList.ContainsKey(removeFightUnitPIDList[i]))
            {
                RemoveFightUnit(removeFightUnitPIDList[i]);
                fightUnitList.Remove(removeFightUnitPIDList[i]);
            }
        }
        // Emptying the queue keeps PIDs from being processed again on the next tick.
        removeFightUnitPIDList.Clear();
    }
    #endregion

    #region 更新战斗单位
    /// <summary>
    /// Refreshes an existing unit from a server army record; an unknown PID is ignored. Statuses 1
    /// and 3 recompute the movement path, and any other status only places the unit at a fight
    /// position if it has none yet.
    /// </summary>
    public void UpdateFightUnit(string PID, int status, long startTime, long endTime, string startID, string targetID, float percent, bool isSpeeded)
    {
        FightUnit fightUnit = GetFightUnit(PID);
        if (fightUnit != null)
        {
            fightUnit.status = status;
            fightUnit.isSpeeded = isSpeeded;
            fightUnit.startTime = startTime;
            fightUnit.endTime = endTime;
            // Status 1 walks from startID to targetID and status 3 walks back. Both derive
            // position, speed and direction from the server's progress percent.
            if (fightUnit.status == 1 || fightUnit.status == 3)
            {
                if (fightUnit.status == 1)
                {
                    fightUnit.startPos = GetPos(startID);
                    fightUnit.targetPos = GetPos(targetID);
                }
                else if (fightUnit.status == 3)
                {
                    // For status 3 the endpoints are swapped, so the unit starts at the target and
                    // moves toward its origin.
                    fightUnit.startPos = GetPos(targetID);
                    fightUnit.targetPos = GetPos(startID);
                }
                // Example: startPos (0,0), targetPos (200,0) and percent 0.5 put the unit at
                // (100,0).
                fightUnit.currPos = GetCurrPos(fightUnit.startPos, fightUnit.targetPos, percent);
                // The remaining milliseconds are divided as longs, so the duration is in whole
                // seconds. Example: arriving 5000 ms from now over the 100 units left gives a
                // speed of 20.
                fightUnit.speed = GetWalkSpeed(fightUnit.currPos, fightUnit.targetPos, (fightUnit.endTime - currServerMiliTime) / 1000);
                fightUnit.walkDir = GetWalkDir(fightUnit.currPos, fightUnit.targetPos);
                // Stamps the time this path was computed; FightUnit's own update can measure
                // elapsed movement from it.
                fightUnit.preMoveTime = currServerMiliTime;
            }
            else if (fightUnit.fightPos == Vector2.zero)
            {
                // A fightPos of Vector2.zero means "not placed yet", so the random spot is chosen
                // once and kept across later notifications with the same non-moving status.
                fightUnit.fightPos = GetFightPos(fightUnit.startPos, fightUnit.targetPos);
                fightUnit.currPos = fightUnit.fightPos;
            }
        }
    }

    /// <summary>
    /// Maps a server position ID to map coordinates, checking resource points before guild bases.
    /// </summary>
    private Vector2 GetPos(string ID)
    {
        for (int i = 0; i < resPointList.Count; i++)
        {
            if (resPointList[i].posID == ID)
            {
                return resPointList[i].pos;
            }
        }

        for (int i = 0; i < groupBaseInfoList.Count; i++)
        {
            if (groupBaseInfoList[i].posID == ID)
            {
                return groupBaseInfoList[i].pos;
            }
        }

        // An unknown ID yields the origin, which then flows into the path and fight position maths
        // like any other point.
        return Vector2.zero;
    }
    #endregion
    #region 创建和移除战斗单位

    /// <summary>
    /// Links an army into the fight graphs of the selected points it touches. The IDs here are
    /// point IDs from GetFieldID, not raw server position IDs.
    /// </summary>
    private void AddToGraph(FightUnit fightUnit, string startID, string targetID)
    {
        // An army leaving a selected base is recorded as that base attacking either another base
        // or a resource point, depending on the target type.
        if (IsSelectGroupID(startID))
        {
            if (IsGroupID(targetID))
            {
                for (int i = 0; i < groupBaseInfoList.Count; i++)
                {
                    if (groupBaseInfoList[i].ID == startID)
                    {
                        groupBaseInfoList[i].groupFightGraph.InsertAttackOtherGroup(targetID, fightUnit.PID);
                        break;
                    }
                }
            }
            else if (IsResPointID(targetID))
            {
                for (int i = 0; i < groupBaseInfoList.Count; i++)
                {
                    if (groupBaseInfoList[i].ID == startID)
                    {
                        groupBaseInfoList[i].groupFightGraph.InsertAttackResPoint(targetID, fightUnit.PID);
                        break;
                    }
                }
            }
        }

        // An army heading to a selected base is recorded on that base as incoming, keyed by its
        // origin; an army between two selected bases lands in both graphs.
        if (IsSelectGroupID(targetID))
        {
            for (int i = 0; i < groupBaseInfoList.Count; i++)
            {
                if (groupBaseInfoList[i].ID == targetID)
                {
                    groupBaseInfoList[i].groupFightGraph.InsertDetackGroupInfo(startID, fightUnit.PID);
                    break;
                }
            }
        }

        // A selected resource point records each army aimed at it, keyed by the origin.
        if (IsSelectResPointID(targetID))
        {
            for (int i = 0; i < resPointList.Count; i++)
            {
                if (resPointList[i].ID == targetID)
                {
                    resPointList[i].resPointFightGraph.Insert(startID, fightUnit.PID);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// True only when a base with this ID exists and has been marked selected by an armies-by-point
    /// response.
    /// </summary>
    private bool IsSelectGroupID(string ID)
    {
        for (int i = 0; i < groupBaseInfoList.Count; i++)
        {
            if (groupBaseInfoList[i].ID == ID && groupBaseInfoList[i].isSelect)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsGroupID(string ID)
    {
        for (int i = 0; i < groupBaseInfoList.Count; i++)
        {
            if (groupBaseInfoList[i].ID == ID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Stops at the first resource point with this ID and returns its isSelect flag; an unknown ID
    /// gives false.
    /// </summary>
    private bool IsSelectResPointID(string ID)
    {
        for (int i = 0; i < resPointList.Count; i++)
        {
            if (resPointList[i].ID == ID)
            {
                if (resPointList[i].isSelect)
                {
                    return true;
                }
                return false;
            }
        }
        return false;
    }

    private bool IsResPointID(string ID)
    {
        for (int i = 0; i < resPointList.Count; i++)
        {
            if (resPointList[i].ID == ID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reverse of GetPos for IDs: turns a position ID into the owning point's ID, checking resource
    /// points first, or returns an empty string when nothing matches.
    /// </summary>
    private string GetFieldID(string ID)
    {
        for (int i = 0; i < resPointList.Count; i++)
        {
            if (resPointList[i].posID == ID)
            {
                return resPointList[i].ID;
            }
        }

        for (int i = 0; i < groupBaseInfoList.Count; i++)
        {
            if (groupBaseInfoList[i].posID == ID)
            {
                return groupBaseInfoList[i].ID;
            }
        }


        return string.Empty;
    }

    /// <summary>
    /// Builds a FightUnit from a server army record, stores it under PID and links it into the
    /// graphs of selected points. A unit whose status is neither 1 nor 3 is placed at a random
    /// fight position near its target.
    /// </summary>
    public void CreateFightUnit(string PID, string groupID, string contractionName, int mightValue, string name, int status, long startTime, long endTime,
                                  string startID, string targetID, float percent, bool isSpeeded)
    {
        Debug.Log(targetID);
        FightUnit fightUnit = new FightUnit();
        fightUnit.status = status;
        fightUnit.fightPos = Vector2.zero;
        fightUnit.isSpeeded = isSpeeded;
        fightUnit.startTime = startTime;
        fightUnit.endTime = endTime;
        fightUnit.groupID = groupID;
        fightUnit.groupName = contractionName;
        fightUnit.armyName = name;
        fightUnit.might = mightValue;
        fightUnit.PID = PID;
        Debug.Log(contractionName);
        // The clock is read here instead of using currServerMiliTime, because creation can happen
        // between ticks, and a handler may run before Update has set that field.
        long currTime = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
        // Same path set-up as UpdateFightUnit, including the swapped endpoints for status 3 and
        // whole-second durations.
        if (fightUnit.status == 1 || fightUnit.status == 3)
        {
            if (fightUnit.status == 1)
            {
                fightUnit.startPos = GetPos(startID);
                fightUnit.targetPos = GetPos(targetID);
            }
            else if (fightUnit.status == 3)
            {
                fightUnit.startPos = GetPos(targetID);
                fightUnit.targetPos = GetPos(startID);
            }
            fightUnit.currPos = GetCurrPos(fightUnit.startPos, fightUnit.targetPos, percent);
            fightUnit.speed = GetWalkSpeed(fightUnit.currPos, fightUnit.targetPos, (fightUnit.endTime - currTime) / 1000);
            fightUnit.walkDir = GetWalkDir(fightUnit.currPos, fightUnit.targetPos);
            fightUnit.preMoveTime = currTime;
        }
        else
        {
            // Non-moving units still get start and target points, so that GetFightPos can place
            // them on the side of the target that faces their origin.
            fightUnit.startPos = GetPos(startID);
            fightUnit.targetPos = GetPos(targetID);
            fightUnit.fightPos = GetFightPos(fightUnit.startPos, fightUnit.targetPos);
            fightUnit.currPos = fightUnit.fightPos;
        }

        // Callers check ContainsKey before calling, since Hashtable.Add throws ArgumentException
        // for an existing PID.
        fightUnitList.Add(PID, fightUnit);
        // The graph code works with point IDs, so both raw position IDs are converted first; a
        // position that matches nothing turns into an empty string and no edge is added.
        AddToGraph(fightUnit, GetFieldID(startID), GetFieldID(targetID));
    }

    /// <summary>
    /// Decides whether a newly reported army concerns any selected point: a selected origin base, a
    /// selected target base, or a selected target resource point. Armies elsewhere are not tracked
    /// until their point is queried.
    /// </summary>
    private bool NewFightUnit(string startID, string targetID)
    {
        if (IsGroupID(GetFieldID(startID)))
        {
            GroupBaseInfo groupBaseInfo = GetGroupBaseinfo(GetFieldID(startID));
            if (groupBaseInfo.isSelect)
            {
                return true;
            }
        }

        if (IsGroupID(GetFieldID(targetID)))
        {
            GroupBaseInfo groupBaseInfo = GetGroupBaseinfo(GetFieldID(targetID));
            if (groupBaseInfo.isSelect)
            {
                return true;
            }
        }
        else
        {
            ResPointInfo resPointInfo = GetResPointInfo(GetFieldID(targetID));
            if (resPointInfo.isSelect)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Draws the new unit only when the player is viewing its origin or its target point.
    /// </summary>
    private void DrawNewFightUnit(string startID, string targetID, string PID)
    {
        if (currSelectID == GetFieldID(startID) || currSelectID == GetFieldID(targetID))
        {
            GroupFightScene.GetInstance().DrawNewFightUnit(PID);
        }
    }

    /// <summary>
    /// Removes the unit from the table, from every resource point and base graph, and from the
    /// scene when one exists. An unknown PID does nothing.
    /// </summary>
    public void RemoveFightUnit(string PID)
    {
        FightUnit fightUnit = GetFightUnit(PID);
        if (fightUnit != null)
        {
            fightUnitList.Remove(PID);

            foreach (ResPointInfo resPointInfo in resPointList)
            {
                resPointInfo.resPointFightGraph.Remove(PID);
            }

            foreach (GroupBaseInfo groupBaseInfo in groupBaseInfoList)
            {
                groupBaseInfo.groupFightGraph.Remove(PID);
            }
            if (GroupFightScene.GetInstance() != null)
            {
                GroupFightScene.GetInstance().RemoveFightUnit(PID);
            }
        }

    }

    /// <summary>
    /// Empties only the unit table; fight graph entries stay until their points are cleared as
    /// well, as Clear does.
    /// </summary>
    public void ClearFightUnits()
    {
        fightUnitList.Clear();
    }
    #endregion
    #region 创建更新资源点
    /// <summary>
    /// Creates a resource point record or refreshes an existing one. ID is the key of the static
    /// table row, while posID is the map point and becomes the record's own ID.
    /// </summary>
    public void CreateResPoint(string ID, string posID, int hp, List<int> items, int resIDs, int resCounts, bool isfighting)
    {
        // Lookup is by posID because stored records carry ID equal to posID. A reused record keeps
        // its fight graph and map position, while its item list and model are reset.
        ResPointInfo resPointInfo = GetResPointInfo(posID);
        if (resPointInfo != null)
        {
            resPointInfo.obtainItems.Clear();
            resPointInfo.model = null;
        }
        else
        {
            // A new record takes its position from the config entry named posID and starts with an
            // empty item list and an empty fight graph.
            resPointInfo = new ResPointInfo();
            resPointInfo.pos = GetResPointPos(posID).pos;
            resPointInfo.obtainItems = new List<int>();
            resPointInfo.resPointFightGraph = new ResPointFightGraph();
            resPointList.Add(resPointInfo);
        }
        // Making ID equal to posID is what lets GetResPointInfo, GetPos and GetFieldID treat
        // resource point IDs and position IDs interchangeably.
        resPointInfo.ID = posID;
        resPointInfo.posID = posID;
        resPointInfo.hp = hp;
        // Static values such as full HP, name, icon, model, level, resource ID and full resource
        // count come from the table row keyed by ID; the server supplies the live hp, resource
        // count and fight flag.
        ResPointTableRecord resPointTableRecord = Table.GetResPointTableData(ID);
        resPointInfo.isFighted = isfighting;
        if (null != items)
        {
            resPointInfo.obtainItems.AddRange(items);
        }
        resPointInfo.resCount = resCounts;
        resPointInfo.hp = hp;
        resPointInfo.allHP = resPointTableRecord.allHp;
        resPointInfo.name = resPointTableRecord.name;
        resPointInfo.icon = resPointTableRecord.icon;
        resPointInfo.modelName = resPointTableRecord.modelName;
        resPointInfo.level = resPointTableRecord.level;
        resPointInfo.resID = resPointTableRecord.resID;
        resPointInfo.allResCount = resPointTableRecord.allResCount;
    }
    #endregion

    #region 创建和操作军团基地
    /// <summary>
    /// Appends a new base record on each call, so a list that is not cleared between map loads can
    /// hold duplicates; lookups return the first match.
    /// </summary>
    public void CreateGroupBase(string ID, string posID, int level, string groupName, string contractionName, string leaderName, int status, int hp, int allhp, long endingTime)
    {
        GroupBaseInfo groupBaseInfo = new GroupBaseInfo();
        groupBaseInfo.ID = ID;
        // The map position comes from the city config entry named posID.
        groupBaseInfo.pos = cityPointPosList.FirstOrDefault(a => a.name == posID).pos;
        groupBaseInfo.posID = posID;
        groupBaseInfo.level = level;
        groupBaseInfo.leaderName = leaderName;
        groupBaseInfo.contractionName = contractionName;
        groupBaseInfo.name = groupName;
        groupBaseInfo.durability = hp;
        groupBaseInfo.totalDurability = allhp;
        groupBaseInfo.status = status;
        groupBaseInfo.fightEndingTime = 0;
        groupBaseInfo.protectEndingTime = 0;
        groupBaseInfo.obtainItems = new List<int>();
        // Status 2 stores endingTime as the fight end and status 3 as the protection end; any
        // other status leaves both at zero.
        if (status == 2)
        {
            groupBaseInfo.fightEndingTime = endingTime;
        }
        else if (status == 3)
        {
            groupBaseInfo.protectEndingTime = endingTime;
        }

        // Compares with the player's own guild ID from ArmyGroupData so that the own base can be
        // found without searching.
        if (groupBaseInfo.ID == ArmyGroupData.GetInstance().partyDetailInfo.id)
        {
            ownGroupBaseinfo = groupBaseInfo;
        }

        groupBaseInfo.modelName = "bigmap_city";
        groupBaseInfo.groupFightGraph = new GroupFightGraph();
        groupBaseInfoList.Add(groupBaseInfo);
    }

    /// <summary>
    /// Makes the given base the current selection. If its armies were loaded before, the scene is
    /// redrawn from the cached graph; otherwise an armies query is sent and
    /// SetQueryArmiesByPointResponse finishes the drawing.
    /// </summary>
    public void ShowGroupBaseInfo(string ID)
    {
        for (int i = 0; i < groupBaseInfoList.Count; i++)
        {
            if (groupBaseInfoList[i].ID == ID)
            {
                // Set before the request goes out, because the response handler uses currSelectID
                // to know which point the armies belong to.
                currSelectID = ID;
                if (groupBaseInfoList[i].isSelect)
                {
                    if (GroupFightScene.GetInstance() != null)
                    {
                        GroupFightScene.GetInstance().ClearWorkFightUnitList();
                        GroupFightScene.GetInstance().DrawFightUnitArmy(groupBaseInfoList[i].groupFightGraph);
                        GroupFightScene.GetInstance().DrawLine(groupBaseInfoList[i], groupBaseInfoList[i].groupFightGraph);
                    }
                    return;
                }
                else
                {
                    // The query is keyed by the base's position ID, not its guild ID.
                    GameServerNetProcess.GetInstance().SendQueryArmiesByPointRequest(groupBaseInfoList[i].posID);
                }
            }
        }
    }

    /// <summary>
    /// Selects the player's own guild base, using the same path as a manual selection.
    /// </summary>
    public void ShowOwnGroupBase()
    {
        currSelectID = ArmyGroupData.GetInstance().partyDetailInfo.id;
        ShowGroupBaseInfo(currSelectID);
    }
    #endregion
    #region 显示资源点信息
    /// <summary>
    /// Same flow as ShowGroupBaseInfo for resource points: redraw from the cached graph when
    /// already selected, otherwise request the armies.
    /// </summary>
    public void ShowResPointInfo(string ID)
    {
        for (int i = 0; i < resPointList.Count; i++)
        {
            if (resPointList[i].ID == ID)
            {
                currSelectID = ID;
                if (resPointList[i].isSelect)
                {
                    if (GroupFightScene.GetInstance() != null)
                    {
                        GroupFightScene.GetInstance().ClearWorkFightUnitList();
                        GroupFightScene.GetInstance().DrawFightUnitArmy(resPointList[i].resPointFightGraph);
                        GroupFightScene.GetInstance().DrawLine(resPointList[i], resPointList[i].resPointFightGraph);
                    }
                    return;
                }
                else
                {
                    // Sends the point ID, which for resource points equals the position ID.
                    GameServerNetProcess.GetInstance().SendQueryArmiesByPointRequest(resPointList[i].ID);
                }
            }
        }
    }
    #endregion
    #region 创建、显示和设置编队
    /// <summary>
    /// Builds one own-troop record from server values plus the nature table row and the unit's camp
    /// info; heal costs depend on the unit level.
    /// </summary>
    public void CreateTrooper(string ID, int unitID, bool isDead, bool isHealing, bool online,
                                       long healStartTime, long healEndTime, int might)
    {
        TroopArmyInfo troopArmyInfo = new TroopArmyInfo();
        troopArmyInfo.ID = ID;
        troopArmyInfo.unitID = unitID;
        troopArmyInfo.isdead = isDead;
        troopArmyInfo.isHealing = isHealing;
        troopArmyInfo.healStartTime = healStartTime;
        troopArmyInfo.healEndTime = healEndTime;
        troopArmyInfo.might = might;
        troopArmyInfo.online = online;
        NatureItem natureItem = new NatureItem();
        Table.GetNatureTableInfo(unitID, out natureItem);
        Unit unit = CampData.GetInstance().GetUnitInfo(unitID.ToString());
        troopArmyInfo.seckillDiamond = natureItem.seckillPrice;
        troopArmyInfo.healResIDs = new List<int>();
        troopArmyInfo.healResIDs.AddRange(Common.GetListIntData(natureItem.buildRes));
        troopArmyInfo.healResCounts = new List<int>();
        troopArmyInfo.healResCounts.AddRange(Common.GetListIntData(natureItem.groupFightRestResCount));
        // Heal resource counts are multiplied by the unit level. Example: counts [10, 20] for a
        // level 3 unit become [30, 60].
        for (int i = 0; i < troopArmyInfo.healResCounts.Count; i++)
        {
            troopArmyInfo.healResCounts[i] *= unit.level;
        }

        myTroopArmyList.Add(troopArmyInfo);
    }

    public List<TroopArmyInfo> GetTroopArmyInfoList()
    {
        return myTroopArmyList;
    }
    #endregion

    #region 断线重连
    /// <summary>
    /// Resets the map state and starts the reconnect chain; the flag makes the login and map
    /// handlers request the map and reselect the own base.
    /// </summary>
    public void DealWithReconnect()
    {
        Clear();
        Debug.Log("DealWithReconnect");
        isReconnect = true;
        GameServerNetProcess.GetInstance().SendGVGLoginRequest();
    }

    /// <summary>
    /// Clears units, points, bases, own troops and messages, the selection and the own base
    /// reference. Config positions, lightmap data, battle history and building info are kept.
    /// </summary>
    public void Clear()
    {
        ClearFightUnits();
        resPointList.Clear();
        groupBaseInfoList.Clear();
        myTroopArmyList.Clear();
        messageList.Clear();
        CurrSelectID = string.Empty;
        ownGroupBaseinfo = null;
    }
    #endregion

    #region 通过地点id获取战斗单位， 军团基地地点和资源点地点相同
    /// <summary>
    /// Returns the position ID of a guild base when the ID names one, otherwise of the resource
    /// point with that ID; the resource lookup result is used without a null check.
    /// </summary>
    public string GetPosID(string ID)
    {
        if (IsGroupID(ID))
        {
            return GetGroupBaseinfo(ID).posID;
        }
        return GetResPointInfo(ID).posID;
    }
    #endregion

    #region 服务器回调
    /// <summary>
    /// On success copies the player's feat, metal, marching, garrison and glory values, then posts
    /// a notice tagged with cmd. Failures show the localized error text in a message box.
    /// </summary>
    public void SetGVGLoginResponse(int cmd, System.IO.MemoryStream stream)
    {
        CSProtoData.GVGLoginResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.GVGLoginResponse>(stream);
        Debug.Log("812");
        if (response.success)
        {
            feat = response.feat;
            metal = response.metal;
            isFighting = response.marching;
            isGarrsion = response.garrisoning;
            glory = response.guildGlory;
            // During a reconnect the map is requested next; outside a reconnect the caller drives
            // what follows.
            if (isReconnect)
            {
                GameServerNetProcess.GetInstance().SendGVGMapRequest();
            }
            // The shared game notice object carries the command code so that listeners can tell
            // which response arrived.
            Game.GetInstance().gameReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Clears the scene, then creates every resource point and guild base from the response and
    /// centres the camera on the own base, which must be present in the response.
    /// </summary>
    public void SetGVGMapResponse(int cmd, System.IO.MemoryStream stream)
    {
        CSProtoData.GVGMapResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.GVGMapResponse>(stream);
        if (response.success)
        {
            GroupFightScene.GetInstance().Clear();
            GroupFightScene.GetInstance().ClearWorkFightUnitList();
            for (int i = 0; i < response.resPoint.Count; i++)
            {
                CSProtoData.ResPointInfo resPoint = response.resPoint[i];
                // Passing null items leaves each point's item list empty; SetResPointResponse
                // fills it later.
                CreateResPoint(resPoint.monsterId.ToString(), resPoint.pointId, resPoint.hp, null, resPoint.resType, resPoint.resCnt, resPoint.battling);
            }

            for (int i = 0; i < response.cities.Count; i++)
            {
                CSProtoData.CityPointInfo city = response.cities[i];
                // HP, max HP and leader name start as placeholders and are filled in by
                // SetGuildDetailResponse.
                CreateGroupBase(city.gid, city.positionId, city.lv, city.name, city.shortName, string.Empty, city.state, 0, 0, city.endTime);
            }
            GroupFightScene.GetInstance().LookTargetPos(ownGroupBaseinfo.pos);

            // Reconnect tail: show the map, select the own base, and request messages, battle
            // history and the own base's armies, then clear the flag so that later map responses
            // skip these steps.
            if (isReconnect)
            {
                GroupFightScene.GetInstance().ShowMap();
                ShowOwnGroupBase();
                GameServerNetProcess.GetInstance().SendGuildMessageRequest(GroupFightData.GetInstance().OwnGroupBaseinfo.ID);
                GameServerNetProcess.GetInstance().SendGVGBattleHistoriesRequest(GroupFightData.GetInstance().OwnGroupBaseinfo.ID);
                GameServerNetProcess.GetInstance().SendQueryArmiesByPointRequest(GroupFightData.GetInstance().OwnGroupBaseinfo.posID);
                isReconnect = false;
            }
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Applies the armies of the queried point to the current selection. The point is marked
    /// selected, each army is created or relinked into the graphs, and the scene redraws its units
    /// and lines.
    /// </summary>
    public void SetQueryArmiesByPointResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.QueryArmiesByPointResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.QueryArmiesByPointResponse>(stream);
        Debug.Log(currSelectID);
        if (response.success)
        {

            // An empty selection, as after Clear, drops the armies without touching any point.
            if (currSelectID != string.Empty)
            {
                if (IsGroupID(currSelectID))
                {
                    GroupBaseInfo groupBaseInfo = GetGroupBaseinfo(currSelectID);
                    // Marking the point selected first matters: AddToGraph only links armies to
                    // selected points, so the loop below fills this point's graph.
                    groupBaseInfo.isSelect = true;
                    GroupFightScene.GetInstance().ClearWorkFightUnitList();
                    if (response.armies != null)
                    {
                        Debug.Log(response.armies.Count);
                        for (int i = 0; i < response.armies.Count; i++)
                        {
                            // Unknown PIDs become new units, which CreateFightUnit also links into
                            // the graphs; the army's guild must already exist among the bases.
                            if (!fightUnitList.ContainsKey(response.armies[i].pid))
                            {
                                CSProtoData.ArmyInfo armyInfo = response.armies[i];
                                GroupBaseInfo info = GetGroupBaseinfo(armyInfo.gid);
                                CreateFightUnit(armyInfo.pid, armyInfo.gid, info.contractionName, armyInfo.fightPoint, armyInfo.name, armyInfo.state,
                                armyInfo.startTime, armyInfo.arriveTime, armyInfo.origin, armyInfo.target, armyInfo.position, armyInfo.speedUp);
                            }
                            else
                            {
                                // Existing units are linked again so that a point selected after
                                // the unit was created still gets the edge.
                                FightUnit fightUnit = GetFightUnit(response.armies[i].pid);
                                AddToGraph(fightUnit, GetFieldID(response.armies[i].origin), GetFieldID(response.armies[i].target));
                            }
                        }
                        GroupFightScene.GetInstance().DrawFightUnitArmy(groupBaseInfo.groupFightGraph);
                    }
                    GroupFightScene.GetInstance().DrawLine(groupBaseInfo, groupBaseInfo.groupFightGraph);
                }
                else
                {
                    // Any selection that is not a guild ID is treated as a resource point and is
                    // expected to exist.
                    ResPointInfo resPointInfo = GetResPointInfo(currSelectID);
                    resPointInfo.isSelect = true;
                    GroupFightScene.GetInstance().ClearWorkFightUnitList();
                    if (response.armies != null)
                    {
                        for (int i = 0; i < response.armies.Count; i++)
                        {
                            if (!fightUnitList.ContainsKey(response.armies[i].pid))
                            {
                                CSProtoData.ArmyInfo armyInfo = response.armies[i];
                                GroupBaseInfo info = GetGroupBaseinfo(armyInfo.gid);
                                CreateFightUnit(armyInfo.pid, armyInfo.gid, info.contractionName, armyInfo.fightPoint, armyInfo.name, armyInfo.state,
                                                                armyInfo.startTime, armyInfo.arriveTime, armyInfo.origin, armyInfo.target, armyInfo.position, armyInfo.speedUp);
                            }
                            else
                            {
                                FightUnit fightUnit = GetFightUnit(response.armies[i].pid);
                                AddToGraph(fightUnit, GetFieldID(response.armies[i].origin), GetFieldID(response.armies[i].target));
                            }
                        }
                        GroupFightScene.GetInstance().DrawFightUnitArmy(resPointInfo.resPointFightGraph);
                    }
                    GroupFightScene.GetInstance().DrawLine(resPointInfo, resPointInfo.resPointFightGraph);
                }
            }
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Known armies are updated in place and redrawn. Unknown ones are created only when they start
    /// marching (state 1) and touch a selected point, and are drawn when they concern the current
    /// selection.
    /// </summary>
    public void SetGVGArmyChangeNotify(int cmd, System.IO.MemoryStream stream)
    {
        CSProtoData.GVGArmyChangeNotify notify = ProtoBuf.Serializer.Deserialize<CSProtoData.GVGArmyChangeNotify>(stream);
        if (notify.success)
        {
            FightUnit fightUnit = GetFightUnit(notify.armyInfo.pid);
            CSProtoData.ArmyInfo armyInfo = notify.armyInfo;
            // UpdateFightUnit works on the same object, so passing fightUnit to the scene
            // afterwards hands it the refreshed values.
            if (fightUnit != null)
            {
                UpdateFightUnit(armyInfo.pid, armyInfo.state, armyInfo.startTime, armyInfo.arriveTime, armyInfo.origin, armyInfo.target, armyInfo.position, armyInfo.speedUp);
                if (GroupFightScene.GetInstance() != null)
                {
                    GroupFightScene.GetInstance().UpdateFightUnit(fightUnit);
                }
            }
            else
            {
                Debug.Log(notify.armyInfo.state);
                // Other states for untracked armies are ignored, as are marching armies between
                // points that are not selected.
                if (notify.armyInfo.state == 1 && NewFightUnit(armyInfo.origin, armyInfo.target))
                {
                    GroupBaseInfo info = GetGroupBaseinfo(armyInfo.gid);
                    CreateFightUnit(armyInfo.pid, armyInfo.gid, info.contractionName, armyInfo.fightPoint, armyInfo.name, armyInfo.state,
                                                    armyInfo.startTime, armyInfo.arriveTime, armyInfo.origin, armyInfo.target, armyInfo.position, armyInfo.speedUp);
                    if (GroupFightScene.GetInstance() != null)
                    {
                        DrawNewFightUnit(armyInfo.origin, armyInfo.target, armyInfo.pid);
                    }
                }
            }
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(notify.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Updates a known base's status, level and glory and resets its timers for the new state;
    /// notifications for unknown bases are ignored.
    /// </summary>
    public void SetGVGGuildChangeNotify(int cmd, System.IO.MemoryStream stream)
    {
        CSProtoData.GVGGuildChangeNotify notify = ProtoBuf.Serializer.Deserialize<CSProtoData.GVGGuildChangeNotify>(stream);
        if (notify.success)
        {
            GroupBaseInfo groupBaseInfo = GetGroupBaseinfo(notify.guildInfo.gid);
            if (groupBaseInfo != null)
            {
                groupBaseInfo.status = notify.guildInfo.state;
                groupBaseInfo.level = notify.guildInfo.lv;
                groupBaseInfo.glory = notify.guildInfo.glory;
                // For the own guild, the top-level glory value is also updated and a notice is
                // posted.
                if (notify.guildInfo.gid == OwnGroupBaseinfo.ID)
                {
                    glory = notify.guildInfo.glory;
                    Game.GetInstance().gameReflective.CMD = cmd;
                    ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
                }

                // State 1 clears both timers, state 2 uses endTime as the fight end, and any other
                // state uses it as the protection end.
                if (notify.guildInfo.state == 1)
                {
                    groupBaseInfo.protectEndingTime = 0;
                    groupBaseInfo.fightEndingTime = 0;
                }
                else if (notify.guildInfo.state == 2)
                {
                    groupBaseInfo.protectEndingTime = 0;
                    groupBaseInfo.fightEndingTime = notify.guildInfo.endTime;
                }
                else
                {
                    groupBaseInfo.fightEndingTime = 0;
                    groupBaseInfo.protectEndingTime = notify.guildInfo.endTime;
                }
                if (GroupFightScene.GetInstance() != null)
                {
                    GroupFightScene.GetInstance().UpdateGroupBase(groupBaseInfo);
                }
            }
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(notify.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Updates a resource point from a server notice. State 3 rebuilds the point, state 2 updates
    /// hp and resource count, and any other state only refreshes its fight display.
    /// </summary>
    public void SetGVGMonsterPointNotify(int cmd, System.IO.MemoryStream stream)
    {
        CSProtoData.GVGResPointNotify notify = ProtoBuf.Serializer.Deserialize<CSProtoData.GVGResPointNotify>(stream);

        if (notify.success)
        {
            ResPointInfo resPointInfo = GetResPointInfo(notify.mpInfo.pointId);
            if (resPointInfo != null)
            {
                resPointInfo.isFighted = notify.mpInfo.battling;
            }
            // State 3 removes the old scene object, recreates or refreshes the record, then hands
            // the fresh record to the scene; without a scene only the data is refreshed.
            if (notify.state == 3)
            {
                if (GroupFightScene.GetInstance() != null)
                {
                    if (resPointInfo != null)
                    {
                        GroupFightScene.GetInstance().RemoveResPointOBJ(resPointInfo);
                    }
                    // CreateResPoint reuses the existing record when there is one, so its fight
                    // graph survives the rebuild.
                    CreateResPoint(notify.mpInfo.monsterId.ToString(), notify.mpInfo.pointId, notify.mpInfo.hp, null, notify.mpInfo.resType, notify.mpInfo.resCnt, notify.mpInfo.battling);
                    resPointInfo = GetResPointInfo(notify.mpInfo.pointId);
                    GroupFightScene.GetInstance().UpdateResPoint(ref resPointInfo);
                }
                else
                {
                    CreateResPoint(notify.mpInfo.monsterId.ToString(), notify.mpInfo.pointId, notify.mpInfo.hp, null, notify.mpInfo.resType, notify.mpInfo.resCnt, notify.mpInfo.battling);
                }
            }
            else if (notify.state == 2)
            {
                // hp is set before the scene refresh and the resource count after it.
                if (resPointInfo != null)
                {
                    resPointInfo.hp = notify.mpInfo.hp;
                    if (GroupFightScene.GetInstance() != null)
                    {
                        GroupFightScene.GetInstance().UpdateResPointFight(resPointInfo);
                    }
                    resPointInfo.resCount = notify.mpInfo.resCnt;
                }
            }
            else
            {
                if (GroupFightScene.GetInstance() != null)
                {
                    GroupFightScene.GetInstance().UpdateResPointFight(resPointInfo);
                }
            }
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(notify.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Applies the server's selected flag to the matching own troop as its online state, then
    /// notifies with that troop's ID; no notice is posted when no troop matches.
    /// </summary>
    public void SetGVGSetTeamResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.GVGSetTeamResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.GVGSetTeamResponse>(stream);
        if (response.success)
        {
            for (int i = 0; i < myTroopArmyList.Count; i++)
            {
                if (myTroopArmyList[i].ID == response.uid)
                {
                    myTroopArmyList[i].online = response.selected;
                    groupFightDataReflctive.CMD = cmd;
                    groupFightDataReflctive.ID = response.uid;
                    ProtocolMessage.GetInstance().Notice(groupFightDataReflctive);
                    return;
                }
            }
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// The localized confirmation text is shown before success is checked, so a failed send shows
    /// it together with the error box.
    /// </summary>
    public void SetSendGuildMessageResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.SendGuildMessageResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.SendGuildMessageResponse>(stream);
        Message.ShowMessage(GameLangrage.GetCharactor("1088"));
        if (!response.success)
        {
            string codeDes = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Appends a pushed guild message, first dropping the oldest entry at index 0 once 50 are
    /// stored. Example: with 50 stored, entry 0 goes and the new one becomes entry 49.
    /// </summary>
    public void SetGuildMessageNotify(int cmd, System.IO.MemoryStream stream)
    {
        CSProtoData.GuildMessageNotify notify = ProtoBuf.Serializer.Deserialize<CSProtoData.GuildMessageNotify>(stream);
        if (notify.success)
        {
            if (messageList.Count >= MaxMessageCount)
            {
                messageList.RemoveAt(0);
            }
            messageList.Add(notify.msg);
            Game.GetInstance().gameReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(notify.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Replaces the message list with the server copy, or empties it when no messages came; no
    /// notice is posted here.
    /// </summary>
    public void SetGuildMessageResponse(int cmd, System.IO.MemoryStream stream)
    {
        CSProtoData.GuildMessageResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.GuildMessageResponse>(stream);

        if (response.success)
        {
            messageList.Clear();
            if (response.msgs != null)
            {
                for (int i = 0; i < response.msgs.Count; i++)
                {
                    messageList.Add(response.msgs[i]);
                }
            }
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    public void SetGetMyGuildDetailInfoResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        getMyGuildDetailInfoResponse = ProtoBuf.Serializer.Deserialize<CSProtoData.GetGuildDetailInfoResponse>(stream);
        Game.GetInstance().gameReflective.CMD = cmd;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    public void SetGVGGuildMembersResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        gvgGGuildMembersResponse = ProtoBuf.Serializer.Deserialize<CSProtoData.GVGGuildMembersResponse>(stream);
        if (gvgGGuildMembersResponse.success)
        {
            Game.GetInstance().gameReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(gvgGGuildMembersResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Replaces the battle history, keeping at most the first 50 entries of the response, then
    /// orders them with SortBattleTime.
    /// </summary>
    public void SetGVGBattleHistoriesResponse(int cmd, System.IO.MemoryStream stream)
    {
        CSProtoData.GVGBattleHistoriesResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.GVGBattleHistoriesResponse>(stream);
        if (response.success)
        {
            battleInfoList.Clear();
            if (response.histories != null)
            {
                if (response.histories.Count < MaxMessageCount)
                {
                    battleInfoList.AddRange(response.histories);
                }
                else
                {
                    for (int i = 0; i < MaxMessageCount; i++)
                    {
                        battleInfoList.Add(response.histories[i]);
                    }
                }
                // Sort.SortBattleTime returns a list that replaces the field, so other code should
                // fetch it again through GetBattleInfoList rather than keep an old reference.
                battleInfoList = Sort.SortBattleTime(battleInfoList);
            }
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    public void SetGVGBattleHistoyFullInfoResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        gvgBattleHistoyFullInfoResponse = ProtoBuf.Serializer.Deserialize<CSProtoData.GVGBattleHistoyFullInfoResponse>(stream);
        Game.GetInstance().gameReflective.CMD = cmd;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }
    /// <summary>
    /// Fills the detail fields of the base named by gid, which must already be in the list, and
    /// notifies with that ID.
    /// </summary>
    public void SetGuildDetailResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.GuildDetailResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.GuildDetailResponse>(stream);
        if (response.success)
        {
            GroupBaseInfo groupBaseInfo = GetGroupBaseinfo(response.gid);
            groupBaseInfo.leaderName = response.leaderName;
            groupBaseInfo.level = response.cityLv;
            groupBaseInfo.atk = response.atk;
            groupBaseInfo.dfs = response.def;
            groupBaseInfo.critRate = response.crit;
            groupBaseInfo.durability = response.HP;
            groupBaseInfo.totalDurability = response.maxHP;
            groupBaseInfo.glory = response.glory;
            groupBaseInfo.status = response.state;
            groupBaseInfo.icon = response.leaderIcon;
            // The item list is reset and refilled, so bases whose response has no items end up
            // with an empty list.
            groupBaseInfo.obtainItems.Clear();
            if (response.items != null)
            {
                groupBaseInfo.obtainItems.AddRange(response.items);
            }

            groupFightDataReflctive.CMD = cmd;
            groupFightDataReflctive.ID = response.gid;
            ProtocolMessage.GetInstance().Notice(groupFightDataReflctive);
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Fills name, might, icon, guild short name and unit lists for a tracked army; responses for
    /// PIDs that are not tracked are ignored. The success flag is not read.
    /// </summary>
    public void SetArmyDetailResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.ArmyDetailResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.ArmyDetailResponse>(stream);
        FightUnit fightUnit = GetFightUnit(response.id);
        if (fightUnit != null)
        {
            fightUnit.armyName = response.name;
            fightUnit.might = response.totalPowerPoint;
            fightUnit.icon = response.icon;
            // Both lists are created on first use and cleared before refilling.
            if (fightUnit.armyList == null)
            {
                fightUnit.armyList = new List<int>();
            }

            if (fightUnit.armyDeedList == null)
            {
                fightUnit.armyDeedList = new List<bool>();
            }
            fightUnit.armyList.Clear();
            fightUnit.armyDeedList.Clear();
            // The two lists are filled in step, so index i in armyList and armyDeedList describe
            // the same unit and its dead flag.
            for (int i = 0; i < response.unitIds.Count; i++)
            {
                fightUnit.armyList.Add(response.unitIds[i].unitId);
                fightUnit.armyDeedList.Add(response.unitIds[i].dead);
            }
            fightUnit.groupName = response.guildShortName;
            groupFightDataReflctive.CMD = cmd;
            groupFightDataReflctive.ID = response.id;
            ProtocolMessage.GetInstance().Notice(groupFightDataReflctive);
        }
    }
    /// <summary>
    /// Rebuilds the own troop list from the response, sorts it, and updates the garrison, marching
    /// and metal values. The success flag is not read.
    /// </summary>
    public void SetPlayerDetailResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.PlayerDetailResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.PlayerDetailResponse>(stream);
        myTroopArmyList.Clear();
        for (int i = 0; i < response.units.Count; i++)
        {
            CreateTrooper(response.units[i].id, response.units[i].unitId, response.units[i].dead,
                                         response.units[i].resting, response.units[i].selected, response.units[i].restStartTime,
                                         response.units[i].restEndTime, response.units[i].power);
        }
        // Sort.SortTroopArmyInfo's result replaces the field, so references held from
        // GetTroopArmyInfoList before this call may point to the old list.
        myTroopArmyList = Sort.SortTroopArmyInfo(myTroopArmyList);
        isGarrsion = response.garrisoning;
        isFighting = response.marching;
        metal = response.metal;
        Game.GetInstance().gameReflective.CMD = cmd;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    /// <summary>
    /// Applies battle results: glory, metal and feat totals, one new history entry, then a resource
    /// refresh request and a notice.
    /// </summary>
    public void SetGVGBattleOverNotify(int cmd, System.IO.MemoryStream stream)
    {
        CSProtoData.GVGBattleOverNotify notify = ProtoBuf.Serializer.Deserialize<CSProtoData.GVGBattleOverNotify>(stream);
        if (notify.success)
        {
            glory = notify.guildGlory;
            metal = notify.metal;
            feat = notify.feat;
            // Below 50 entries the record is appended; at the cap the last entry is removed first,
            // and then the list is re-sorted.
            if (battleInfoList.Count < MaxMessageCount)
            {
                battleInfoList.Add(notify.battleInfo);
            }
            else
            {
                battleInfoList.RemoveAt(battleInfoList.Count - 1);
                battleInfoList.Add(notify.battleInfo);
            }
            battleInfoList = Sort.SortBattleTime(battleInfoList);


            GameServerNetProcess.GetInstance().SendResRequestMessage();
            Game.GetInstance().gameReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(notify.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Marks a tracked army as sped up and asks for refreshed resources; the unit's path is not
    /// recomputed here.
    /// </summary>
    public void SetGVGSpeedUpResponse(int cmd, System.IO.MemoryStream stream)
    {
        CSProtoData.GVGSpeedUpResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.GVGSpeedUpResponse>(stream);
        if (response.success)
        {
            FightUnit fightUnit = GetFightUnit(response.armyInfo.pid);
            if (fightUnit != null)
            {
                fightUnit.isSpeeded = true;
            }
            Message.ShowMessage(GameLangrage.GetCharactor("1049"));
            GameServerNetProcess.GetInstance().SendResRequestMessage();
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Marks a tracked army as returning (status 3) and clears its speed-up flag; its path is
    /// recomputed only when a later army change notice reaches UpdateFightUnit.
    /// </summary>
    public void SetArmyBackResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.ArmyBackResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.ArmyBackResponse>(stream);
        if (response.success)
        {
            FightUnit fightUnit = GetFightUnit(response.army.pid);
            GameServerNetProcess.GetInstance().SendResRequestMessage();
            if (fightUnit != null)
            {
                fightUnit.isSpeeded = false;
                fightUnit.status = 3;
            }
            Message.ShowMessage(GameLangrage.GetCharactor("1050"));
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Updates the resource count and item list of a known point and notifies with its ID. When no
    /// item IDs came, the old items are kept.
    /// </summary>
    public void SetResPointResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.ResPointResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.ResPointResponse>(stream);
        if (response.success)
        {
            ResPointInfo resPointInfo = GetResPointInfo(response.resPointInfo.pointId);
            if (resPointInfo != null)
            {
                resPointInfo.resCount = response.resPointInfo.resCnt;
                if (response.resPointInfo.itemIds != null)
                {
                    resPointInfo.obtainItems.Clear();
                    resPointInfo.obtainItems.AddRange(response.resPointInfo.itemIds);
                    // Zero entries are dropped from the item list. Example: [5, 0, 7] becomes [5,
                    // 7].
                    resPointInfo.obtainItems.RemoveAll(a => a == 0);
                }
                groupFightDataReflctive.CMD = cmd;
                groupFightDataReflctive.ID = response.resPointInfo.pointId;
                ProtocolMessage.GetInstance().Notice(groupFightDataReflctive);
            }
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Posts a notice on success; the fight itself is not applied to local state here.
    /// </summary>
    public void SetGVGFightResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.GVGFightResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.GVGFightResponse>(stream);
        if (response.success)
        {
            Game.GetInstance().gameReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Copies rest timing and the resting flag to the matching own troop, clears its dead flag,
    /// notifies with its ID, then requests refreshed resources even when no troop matched.
    /// </summary>
    public void SetGVGRestResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.GVGRestResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.GVGRestResponse>(stream);
        if (response.success)
        {
            for (int i = 0; i < myTroopArmyList.Count; i++)
            {
                if (myTroopArmyList[i].ID == response.unit.id)
                {
                    myTroopArmyList[i].healStartTime = response.unit.restStartTime;
                    myTroopArmyList[i].healEndTime = response.unit.restEndTime;
                    myTroopArmyList[i].isHealing = response.unit.resting;
                    myTroopArmyList[i].isdead = false;
                    groupFightDataReflctive.CMD = cmd;
                    groupFightDataReflctive.ID = myTroopArmyList[i].ID;
                    ProtocolMessage.GetInstance().Notice(groupFightDataReflctive);
                    break;
                }
            }
            GameServerNetProcess.GetInstance().SendResRequestMessage();
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Loads the own guild's building state. The success flag is not read, and a notice is posted
    /// afterwards.
    /// </summary>
    public void SetGuildBuildingInfoResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.GuildBuildingInfoResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.GuildBuildingInfoResponse>(stream);
        // Stored totals include the bonus, and the bonus is kept separately. Example: atk 100 with
        // atkAdd 20 stores atk 120 and addAtk 20.
        groupBuildingInfo.atk = response.atk + response.atkAdd;
        groupBuildingInfo.addAtk = response.atkAdd;
        groupBuildingInfo.dfs = response.def + response.defAdd;
        groupBuildingInfo.addDfs = response.defAdd;
        groupBuildingInfo.critialRate = response.crit + response.critAdd;
        groupBuildingInfo.addCritialRate = response.critAdd;
        groupBuildingInfo.garrisonNumber = response.curGarrison;
        groupBuildingInfo.maxGarrisonNumber = response.totalGarrison;
        groupBuildingInfo.Hp = response.HP;
        groupBuildingInfo.maxHp = response.maxHP;
        groupBuildingInfo.addHp = response.maxHPAdd;
        groupBuildingInfo.destroyReduceRate = response.robLimit;
        groupBuildingInfo.gassisonEndTime = response.cdTime;

        // Building type 1 carries city-level exp, level and repair prices; types 2 to 5 fill
        // buildingInfoList slots 0 to 3, so that list must hold at least four entries. Other types
        // are skipped.
        for (int i = 0; i < response.buildings.Count; i++)
        {
            switch (response.buildings[i].type)
            {
                case 1:
                    groupBuildingInfo.cityCurrExp = response.buildings[i].exp;
                    groupBuildingInfo.cityAllExp = response.buildings[i].maxExp;
                    groupBuildingInfo.cityLv = response.buildings[i].lv;
                    groupBuildingInfo.repireMetalPrice = response.buildings[i].fixSubMetal;
                    groupBuildingInfo.repireDiamondPrice = response.buildings[i].fixSubDiamond;
                    break;
                case 2:
                    // Each slot is read into a local, changed and written back to the same index.
                    // Keep the write-back: if BuildingInfo is a struct, changes made to the local
                    // alone would be lost.
                    GroupBuildingInfo.BuildingInfo sojurnBuildingInfo = groupBuildingInfo.buildingInfoList[0];
                    sojurnBuildingInfo.currExp = response.buildings[i].exp;
                    sojurnBuildingInfo.nextExp = response.buildings[i].maxExp;
                    sojurnBuildingInfo.level = response.buildings[i].lv;
                    sojurnBuildingInfo.repireMetalNumber = response.buildings[i].fixSubMetal;
                    sojurnBuildingInfo.repireDiamondNumber = response.buildings[i].fixSubDiamond;
                    sojurnBuildingInfo.contributeMetalNumber = response.buildings[i].donateSubMetal;
                    sojurnBuildingInfo.contributeDiamondNumber = response.buildings[i].donateSubDiamond;
                    sojurnBuildingInfo.currValue = response.buildings[i].prop;
                    sojurnBuildingInfo.nextValue = response.buildings[i].propNext;
                    sojurnBuildingInfo.normalAwardGGongNumber = response.buildings[i].metalModeAddFeat;
                    sojurnBuildingInfo.advanceAwardGGongNumber = response.buildings[i].diamondModeAddFeat;
                    groupBuildingInfo.buildingInfoList[0] = sojurnBuildingInfo;
                    break;
                case 3:
                    GroupBuildingInfo.BuildingInfo assignBuildingInfo = groupBuildingInfo.buildingInfoList[1];
                    assignBuildingInfo.currExp = response.buildings[i].exp;
                    assignBuildingInfo.nextExp = response.buildings[i].maxExp;
                    assignBuildingInfo.level = response.buildings[i].lv;
                    assignBuildingInfo.repireMetalNumber = response.buildings[i].fixSubMetal;
                    assignBuildingInfo.repireDiamondNumber = response.buildings[i].fixSubDiamond;
                    assignBuildingInfo.contributeMetalNumber = response.buildings[i].donateSubMetal;
                    assignBuildingInfo.contributeDiamondNumber = response.buildings[i].donateSubDiamond;
                    assignBuildingInfo.currValue = response.buildings[i].prop;
                    assignBuildingInfo.nextValue = response.buildings[i].propNext;
                    assignBuildingInfo.normalAwardGGongNumber = response.buildings[i].metalModeAddFeat;
                    assignBuildingInfo.advanceAwardGGongNumber = response.buildings[i].diamondModeAddFeat;
                    groupBuildingInfo.buildingInfoList[1] = assignBuildingInfo;
                    break;
                case 4:
                    GroupBuildingInfo.BuildingInfo networkBuildingInfo = groupBuildingInfo.buildingInfoList[2];
                    networkBuildingInfo.currExp = response.buildings[i].exp;
                    networkBuildingInfo.nextExp = response.buildings[i].maxExp;
                    networkBuildingInfo.level = response.buildings[i].lv;
                    networkBuildingInfo.repireMetalNumber = response.buildings[i].fixSubMetal;
                    networkBuildingInfo.repireDiamondNumber = response.buildings[i].fixSubDiamond;
                    networkBuildingInfo.contributeMetalNumber = response.buildings[i].donateSubMetal;
                    networkBuildingInfo.contributeDiamondNumber = response.buildings[i].donateSubDiamond;
                    networkBuildingInfo.currValue = response.buildings[i].prop;
                    networkBuildingInfo.nextValue = response.buildings[i].propNext;
                    networkBuildingInfo.normalAwardGGongNumber = response.buildings[i].metalModeAddFeat;
                    networkBuildingInfo.advanceAwardGGongNumber = response.buildings[i].diamondModeAddFeat;
                    groupBuildingInfo.buildingInfoList[2] = networkBuildingInfo;
                    break;
                case 5:
                    GroupBuildingInfo.BuildingInfo commandBuildingInfo = groupBuildingInfo.buildingInfoList[3];
                    commandBuildingInfo.currExp = response.buildings[i].exp;
                    commandBuildingInfo.nextExp = response.buildings[i].maxExp;
                    commandBuildingInfo.level = response.buildings[i].lv;
                    commandBuildingInfo.repireMetalNumber = response.buildings[i].fixSubMetal;
                    commandBuildingInfo.repireDiamondNumber = response.buildings[i].fixSubDiamond;
                    commandBuildingInfo.contributeMetalNumber = response.buildings[i].donateSubMetal;
                    commandBuildingInfo.contributeDiamondNumber = response.buildings[i].donateSubDiamond;
                    commandBuildingInfo.currValue = response.buildings[i].prop;
                    commandBuildingInfo.nextValue = response.buildings[i].propNext;
                    commandBuildingInfo.normalAwardGGongNumber = response.buildings[i].metalModeAddFeat;
                    commandBuildingInfo.advanceAwardGGongNumber = response.buildings[i].diamondModeAddFeat;
                    groupBuildingInfo.buildingInfoList[3] = commandBuildingInfo;
                    break;
            }
        }
        Game.GetInstance().gameReflective.CMD = cmd;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    /// <summary>
    /// Applies the garrison result: the player's garrison flag and the building totals, where each
    /// total again equals base plus bonus.
    /// </summary>
    public void SetGVGGarrisonResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.GVGGarrisonResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.GVGGarrisonResponse>(stream);
        if (response.success)
        {
            isGarrsion = response.garrison;
            groupBuildingInfo.addAtk = response.atkAdd;
            groupBuildingInfo.atk = response.atk + response.atkAdd;
            groupBuildingInfo.addDfs = response.defAdd;
            groupBuildingInfo.dfs = response.def + response.defAdd;
            groupBuildingInfo.addCritialRate = response.critAdd;
            groupBuildingInfo.critialRate = response.crit + response.critAdd;
            groupBuildingInfo.garrisonNumber = response.curGarrison;
            groupBuildingInfo.maxGarrisonNumber = response.totalGarrison;
            groupBuildingInfo.destroyReduceRate = response.robLimit;
            groupBuildingInfo.gassisonEndTime = response.cdTime;
            Game.GetInstance().gameReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Applies a donation. City exp and level, the spent currency, one building's progress and the
    /// matching stat total are updated, with messages for the exp gained and any level-up.
    /// </summary>
    public void SetGVGDonateResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.GVGDonateResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.GVGDonateResponse>(stream);
        if (response.success)
        {
            groupBuildingInfo.cityAllExp = response.cityTotalExp;
            // Only the currency actually spent is refreshed: diamonds in GameData or this object's
            // metal.
            if (response.isUseDiamond)
            {
                GameData.GetInstance().Diamond = response.diamond;
            }
            else
            {
                metal = response.metal;
            }
            // The old city level and exp are compared before they are overwritten below, so these
            // messages must stay ahead of the assignments.
            if (groupBuildingInfo.cityLv < response.cityLv)
            {
                Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1059"), response.cityLv));
            }
            else
            {
                // The exp gain is new minus old. Example: 300 before and 450 after reports 150.
                Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1061"), GameLangrage.GetCharactor("1037"), response.cityCurExp - groupBuildingInfo.cityCurrExp));
            }
            groupBuildingInfo.cityCurrExp = response.cityCurExp;
            groupBuildingInfo.cityLv = response.cityLv;
            switch (response.type)
            {
                // Types 2 to 5 map to slots 0 to 3 and to max HP, attack, defence and crit. The
                // first three stat totals are floored to ints as propTotal plus propAdd, while
                // crit keeps its fraction.
                case 2:
                    GroupBuildingInfo.BuildingInfo sojurnBuildingInfo = groupBuildingInfo.buildingInfoList[0];
                    sojurnBuildingInfo.currExp = response.curExp;
                    sojurnBuildingInfo.nextExp = response.totalExp;
                    sojurnBuildingInfo.currValue = response.prop;
                    sojurnBuildingInfo.nextValue = response.propNext;
                    // Example: propTotal 1000.6 and propAdd 50.4 give maxHp 1051 and addHp 50.
                    groupBuildingInfo.addHp = Mathf.FloorToInt(response.propAdd);
                    groupBuildingInfo.maxHp = Mathf.FloorToInt(response.propTotal + response.propAdd);
                    Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1061"), GameLangrage.GetCharactor("971"), response.addExp));
                    if (sojurnBuildingInfo.level < response.lv)
                    {
                        Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1060"), GameLangrage.GetCharactor("971"), response.lv));
                    }
                    sojurnBuildingInfo.level = response.lv;
                    groupBuildingInfo.buildingInfoList[0] = sojurnBuildingInfo;
                    break;
                case 3:
                    GroupBuildingInfo.BuildingInfo assignBuildingInfo = groupBuildingInfo.buildingInfoList[1];
                    assignBuildingInfo.currExp = response.curExp;
                    assignBuildingInfo.nextExp = response.totalExp;
                    Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1061"), GameLangrage.GetCharactor("972"), response.addExp));
                    if (assignBuildingInfo.level < response.lv)
                    {
                        Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1060"), GameLangrage.GetCharactor("972"), response.lv));
                    }
                    assignBuildingInfo.level = response.lv;
                    assignBuildingInfo.currValue = response.prop;
                    assignBuildingInfo.nextValue = response.propNext;
                    groupBuildingInfo.addAtk = Mathf.FloorToInt(response.propAdd);
                    groupBuildingInfo.atk = Mathf.FloorToInt(response.propTotal + response.propAdd);
                    groupBuildingInfo.buildingInfoList[1] = assignBuildingInfo;
                    break;
                case 4:
                    GroupBuildingInfo.BuildingInfo networkBuildingInfo = groupBuildingInfo.buildingInfoList[2];
                    networkBuildingInfo.currExp = response.curExp;
                    networkBuildingInfo.nextExp = response.totalExp;
                    Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1061"), GameLangrage.GetCharactor("973"), response.addExp));
                    if (networkBuildingInfo.level < response.lv)
                    {
                        Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1060"), GameLangrage.GetCharactor("973"), response.lv));
                    }
                    networkBuildingInfo.level = response.lv;
                    networkBuildingInfo.currValue = response.prop;
                    networkBuildingInfo.nextValue = response.propNext;
                    
                    groupBuildingInfo.addDfs = Mathf.FloorToInt(response.propAdd);
                    groupBuildingInfo.dfs = Mathf.FloorToInt(response.propTotal + response.propAdd);
                    groupBuildingInfo.buildingInfoList[2] = networkBuildingInfo;
                    break;
                case 5:
                    GroupBuildingInfo.BuildingInfo commandBuildingInfo = groupBuildingInfo.buildingInfoList[3];
                    commandBuildingInfo.currExp = response.curExp;
                    commandBuildingInfo.nextExp = response.totalExp;
                    Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1061"), GameLangrage.GetCharactor("974"), response.addExp));
                    if (commandBuildingInfo.level < response.lv)
                    {
                        Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1060"), GameLangrage.GetCharactor("974"), response.lv));
                    }
                    commandBuildingInfo.level = response.lv;
                    commandBuildingInfo.currValue = response.prop;
                    commandBuildingInfo.nextValue = response.propNext;
                    // Crit values are assigned without flooring, unlike the other three stats.
                    groupBuildingInfo.addCritialRate = response.propAdd;
                    groupBuildingInfo.critialRate = response.propTotal + response.propAdd;
                    groupBuildingInfo.buildingInfoList[3] = commandBuildingInfo;
                    break;
            }
            Game.GetInstance().gameReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Applies a repair: metal, feat and the building HP are always refreshed, and diamonds only
    /// when they were spent.
    /// </summary>
    public void SetGuildCityFixResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.GuildCityFixResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.GuildCityFixResponse>(stream);
        if (response.success)
        {
            metal = response.metal;
            // Feat is assigned through its property, which writes the same field the login and
            // battle handlers set directly.
            if (response.useDiamond)
            {
                GameData.GetInstance().Diamond = response.diamond;
            }
            Feat = response.feat;
            groupBuildingInfo.Hp = response.hp;
            Game.GetInstance().gameReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Stores the rank response as it arrived for the UI and posts a notice, without checking
    /// success.
    /// </summary>
    public void SetGuildRankResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        guildRankResponse = ProtoBuf.Serializer.Deserialize<CSProtoData.GuildRankResponse>(stream);
        Game.GetInstance().gameReflective.CMD = cmd;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    /// <summary>
    /// Ends a troop's rest: resources are requested first, then the matching troop's timing is
    /// copied, its healing flag is cleared and a notice is posted.
    /// </summary>
    public void SetGVGRestFinishResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.GVGRestFinishResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.GVGRestFinishResponse>(stream);
        if (response.success)
        {
            GameServerNetProcess.GetInstance().SendResRequestMessage();
            for (int i = 0; i < myTroopArmyList.Count; i++)
            {
                if (myTroopArmyList[i].ID == response.unit.id)
                {
                    myTroopArmyList[i].healStartTime = response.unit.restStartTime;
                    myTroopArmyList[i].healEndTime = response.unit.restEndTime;
                    myTroopArmyList[i].isHealing = false;
                    groupFightDataReflctive.CMD = cmd;
                    groupFightDataReflctive.ID = myTroopArmyList[i].ID;
                    ProtocolMessage.GetInstance().Notice(groupFightDataReflctive);
                    break;
                }
            }
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Stores the player display response for the UI, posting a notice on success and an error box
    /// otherwise.
    /// </summary>
    public void ShowPlayerInfoAnchor(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        showPlayerResponse = ProtoBuf.Serializer.Deserialize<CSProtoData.ShowPlayerResponse>(stream);
        if (showPlayerResponse.success)
        {
            Game.GetInstance().gameReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
        }
        else
        {
            string codeDes = Table.GetErrorCodeTableData(showPlayerResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, codeDes, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
    #endregion
}
