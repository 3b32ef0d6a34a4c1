/*
 * Sits between the battle network messages and the scene. Network handlers pass a command id and a
 * stream to the Deal and Set methods, which deserialise with protobuf-net and then forward to
 * PVPChallenge1v1 or PVPBeachHead according to pvpType, or act on units directly. Every created
 * unit is stored in armyList under its name, and all relayed orders, damage and snapshots find
 * their unit by that name. An offset between local real time and server time is set in Awake and
 * replaced when the battle starts or the state reply arrives; orders and pings are stamped with
 * the resulting time. Update reports loading until it is done and pings about once a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using CSProtoData;

/// <summary>
/// Real-time battle logic of the PVP scenes (1v1 challenge / ladder "duoqi01", beach head
/// "PVP_dazuozhan"). It reports loading, keeps the battle clock and the ping, sends the orders of
/// the local units on the battle socket and applies the messages of the battle server and of the
/// other players: units built, orders, damage, skills, flags, scores, waves, reconnect data and
/// the result. Units are known by their GameObject name, which is the same on every client.
/// Player sides by pid: 0 the local player, 1 an ally, 2 an opponent or the server's monsters.
/// </summary>
public class PVPSystem : MonoBehaviour
{
    /// <summary>
    /// Awake picks PVPCOOPERATE for the beach head and PVPCHELLENGE for every other PVP type.
    /// </summary>
    public enum PVPType
    {
        PVPCHELLENGE,
        PVPCOOPERATE
    }

    // Order kinds in ArmyOperate.operate.
    private const int OPERATE_MOVE = 1;
    private const int OPERATE_MOVEPATH = 2;
    private const int OPERATE_ATTACKTARGET = 3;
    private const int OPERATE_ATTACK = 4;
    private const int OPERATE_ANIMATION = 5;

    /// <summary>
    /// Seconds, compared with Time.realtimeSinceStartup.
    /// </summary>
    private const float PingTime = 1f;
    /// <summary>
    /// Loading percent. Once sentProgress reaches this value, ReportLoading stops sending.
    /// </summary>
    private const int LoadingDone = 100;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy only by the same instance, so an older object being
    /// destroyed never clears a newer one.
    /// </summary>
    private static PVPSystem pvpSystem;

    public PVPType pvpType;

    /// <summary>
    /// Unit name to object. Entries leave only through the Remove methods, and GetArmy filters out
    /// objects that were destroyed.
    /// </summary>
    private Dictionary<string, GameObject> armyList = new Dictionary<string, GameObject>();
    private PVPSystemReflective reflective = new PVPSystemReflective();
    /// <summary>
    /// Server milliseconds minus local milliseconds. With the server at 5,000,000 while local time
    /// is 12,000, the offset is 4,988,000, and at local 13,500 the server time becomes 5,001,500.
    /// </summary>
    private long serverTimeOffset;
    /// <summary>
    /// Time the last pong arrived, in real seconds.
    /// </summary>
    private float currSendMsgTime;
    /// <summary>
    /// Time the last ping was sent, in real seconds.
    /// </summary>
    private float pingTime;
    /// <summary>
    /// Starts at -1 so that even a first progress of 0 differs and is sent.
    /// </summary>
    private int sentProgress = -1;

    public bool IsHost { get; set; }

    /// <summary>
    /// Flag group of the local player: its place in the match list, counted from 1.
    /// </summary>
    public int SelfGroup { get; private set; }

    public static PVPSystem GetInstance()
    {
        return pvpSystem;
    }

    void Awake()
    {
        pvpSystem = this;
        // The host notice may come while the main city is still loaded.
        IsHost = GameServerNetProcess.GetInstance().IsHost;
        pvpType = PVPData.GetInstance().GetPVPType() == (int)PVPData.PVPTYPE.BEACHHEAD ? PVPType.PVPCOOPERATE : PVPType.PVPCHELLENGE;
        MatchSuccessNotify match = PVPData.GetInstance().matchSuccessNotify;
        // With no match data, or the own pid missing from it, SelfGroup stays 0.
        for (int i = 0; match != null && i < match.playerInfos.Count; i++)
        {
            if (match.playerInfos[i].pid == Game.GetInstance().Pid)
            {
                SelfGroup = i + 1;
            }
        }
        // A first estimate from the game server's time, replaced by the battle start or battle
        // state reply.
        serverTimeOffset = Game.GetInstance().serverTime - LocalTime();
    }

    void OnDestroy()
    {
        if (pvpSystem == this)
        {
            pvpSystem = null;
        }
    }

    void Start()
    {
        // The challenge places the own born point by group; the beach head hides the own entry
        // among the other players' loading bars.
        if (pvpType == PVPType.PVPCHELLENGE)
        {
            PVPChallenge1v1.GetInstance().SetSelfBornPoint(SelfGroup);
        }
        else
        {
            PVPBeachHead.GetInstance().UnshowOtherPlayerLoadingProgress(Game.GetInstance().Pid);
        }
        // The reply, SetBattleStateResponse, tells a fresh start from a reconnect.
        GameServerNetProcess.GetInstance().SendBattleStateRequest();
    }

    void Update()
    {
        ReportLoading();
        float now = Time.realtimeSinceStartup;
        // Both intervals must have passed. With a ping at 10.0 and a pong at 10.4, the next ping
        // goes at 11.4.
        if (now - pingTime >= PingTime && now - currSendMsgTime >= PingTime)
        {
            pingTime = now;
            GameServerNetProcess.GetInstance().SendC2BPing(GetCurrentPVPServerTime());
        }
    }

    #region time and players

    /// <summary>
    /// Battle server time in milliseconds.
    /// </summary>
    public long GetCurrentPVPServerTime()
    {
        // Uses unscaled real time, so pausing or slowing Time.timeScale does not shift the battle
        // clock.
        return LocalTime() + serverTimeOffset;
    }

    /// <summary>
    /// A pong arrived; the next ping waits a full interval from now.
    /// </summary>
    public void SetCurrSendMsgTime()
    {
        currSendMsgTime = Time.realtimeSinceStartup;
    }

    public int GetPidType(string pid)
    {
        if (pid == Game.GetInstance().Pid)
        {
            return 0;
        }
        // In the beach head every pid except the own and "npc" counts as an ally; in a challenge
        // every other pid counts as an opponent.
        if (pvpType == PVPType.PVPCOOPERATE && pid != "npc")
        {
            return 1;
        }
        return 2;
    }

    private static long LocalTime()
    {
        // Real seconds since start times 1000, truncated to whole milliseconds.
        return (long)(Time.realtimeSinceStartup * 1000);
    }

    /// <summary>
    /// Sends the scene loading progress (percent) whenever it changes.
    /// </summary>
    private void ReportLoading()
    {
        // Also waits until the fight UI exists, since the progress is read from its loading bar.
        if (sentProgress >= LoadingDone || MainUI.GetInstance().fightUI == null)
        {
            return;
        }
        // A bar value of 0.456 gives 45, which is sent only if it differs from the last value
        // sent.
        int progress = Mathf.FloorToInt(MainUI.GetInstance().fightUI.loadingProgress.value * LoadingDone);
        if (progress == sentProgress)
        {
            return;
        }
        sentProgress = progress;
        GameServerNetProcess.GetInstance().SendMatchBattleLoadingRequest(progress);
        if (pvpType == PVPType.PVPCHELLENGE)
        {
            PVPChallenge1v1.GetInstance().SetSelfPlayerLoadingPrgress(progress);
        }
        else
        {
            PVPBeachHead.GetInstance().SetPlayerProgress(Game.GetInstance().Pid, progress);
        }
    }

    public void DealLoadingMsg(int cmd, MemoryStream stream)
    {
        MatchBattleLoadingNotify notify = Serializer.Deserialize<MatchBattleLoadingNotify>(stream);
        // The server's echo of the own progress is ignored; ReportLoading has already shown it.
        if (notify.pid == Game.GetInstance().Pid)
        {
            return;
        }
        if (pvpType == PVPType.PVPCHELLENGE)
        {
            PVPChallenge1v1.GetInstance().SetOtherPlayerLoadingProgress(notify.progress);
        }
        else
        {
            PVPBeachHead.GetInstance().SetPlayerProgress(notify.pid, notify.progress);
        }
    }

    public void SetBattleStartNotify(int cmd, MemoryStream stream)
    {
        BattleStartNotify notify = Serializer.Deserialize<BattleStartNotify>(stream);
        // Resyncs the clock to the server's start time.
        serverTimeOffset = notify.serverTime - LocalTime();
        // Stops any further loading reports.
        sentProgress = LoadingDone;
        if (pvpType == PVPType.PVPCHELLENGE)
        {
            PVPChallenge1v1.GetInstance().StartGame();
        }
        else
        {
            PVPBeachHead.GetInstance().StartGame();
        }
    }

    /// <summary>
    /// State of the battle when the scene comes up: a battle already running means this client
    /// reconnected, so it asks for the field and waits for the units' data.
    /// </summary>
    public void SetBattleStateResponse(int cmd, MemoryStream stream)
    {
        BattleStateResponse response = Serializer.Deserialize<BattleStateResponse>(stream);
        // When no battle is running, nothing happens here and the normal start waits for
        // SetBattleStartNotify.
        if (!response.success || !response.fighting)
        {
            return;
        }
        serverTimeOffset = response.serverTime - LocalTime();
        sentProgress = LoadingDone;
        // The reset panel stays up until DealB2CPullAllBattleData applies the units' snapshot.
        Notice(Common.ShowPVPResetDataPanel);
        GameServerNetProcess.GetInstance().SendC2BBattleFieldData();
        if (pvpType == PVPType.PVPCHELLENGE)
        {
            PVPChallenge1v1.GetInstance().StartGame();
        }
        else
        {
            PVPBeachHead.GetInstance().ReconnectGameStart();
        }
    }

    public void DealB2CKick(int cmd, MemoryStream stream)
    {
        // The message body is read but not used; only its arrival matters.
        Serializer.Deserialize<B2CKick>(stream);
        Message.ShowMessage(GameLangrage.GetCharactor("484"));
        MainUI.GetInstance().fightUI.Close();
    }

    private void Notice(int cmd)
    {
        // One notice object is reused, and its CMD is overwritten on each call.
        reflective.CMD = cmd;
        ProtocolMessage.GetInstance().Notice(reflective);
    }

    #endregion

    #region units

    /// <summary>
    /// Builds units a player deployed (isSelf: the local player; isFriend: an ally of the beach
    /// head; isMonster: the server's monsters). Groups of the local player and of opponents are
    /// known by unit type, allies' by pid_type, as the managers' sync snapshots expect.
    /// </summary>
    public void CreatePVPPlayerActor(Vector3 position, List<CSProtoData.UnitInfo> unitList, string pid, bool isSelf, bool isFriend, bool isMonster)
    {
        // Side passed to CreateGroup: 1 for the local player, 3 for an ally, 2 for opponents and
        // monsters.
        int side = isSelf ? 1 : (isFriend ? 3 : 2);
        for (int i = 0; i < unitList.Count; i++)
        {
            CSProtoData.UnitInfo info = unitList[i];
            // Monsters belong to "npc", which GetPidType maps to side 2.
            string owner = isMonster ? "npc" : pid;
            // For an ally "p7" with tid 1001 the group is "p7_1001"; for everyone else it is just
            // "1001".
            string groupID = isFriend ? pid + "_" + info.tid : info.tid.ToString();
            List<string> names = new List<string>();
            // A count of 0 or less still builds one unit. Names are owner_tid_index, for example
            // "p7_1001_0", and are built the same way on every client so relayed orders find the
            // same unit.
            for (int j = 0; j < Mathf.Max(1, info.count); j++)
            {
                names.Add(owner + "_" + info.tid + "_" + j);
            }
            List<GameObject> units = MainUI.GetInstance().fightUI.CreateGroup(info.tid, names.Count, groupID, names,
                position, Quaternion.identity, side, delegate(ArmyData ad)
                {
                    // info is declared inside the loop, so each callback applies its own unit
                    // info.
                    ad.SetArmyData(info);
                    ad.pid = owner;
                });
            for (int j = 0; j < units.Count; j++)
            {
                // The indexer replaces an older entry of the same name instead of throwing.
                armyList[units[j].name] = units[j];
                if (isFriend)
                {
                    SetPuppet(units[j]);
                }
            }
            MainUI.GetInstance().fightUI.RegisterGroup(units);
        }
        // The leader check runs on the manager that matches the side just built.
        if (isSelf)
        {
            ActorManager.GetInstance().CheckLeader(2);
        }
        else if (isFriend)
        {
            FriendActorManager.GetInstance().CheckLeader(2);
        }
        else
        {
            EmenyManager.GetInstance().CheckLeader(2);
            // Another player's units act only on what its client sends through the battle server.
            EmenyManager.GetInstance().SetPuppet(true);
        }
    }

    /// <summary>
    /// A unit another client drives: it replays the orders and shots the battle server relays.
    /// </summary>
    private static void SetPuppet(GameObject army)
    {
        PVPActor actor = army.GetComponent<PVPActor>();
        if (actor != null)
        {
            actor.Puppet = true;
        }
        PVPTank tank = army.GetComponent<PVPTank>();
        if (tank != null)
        {
            tank.Puppet = true;
        }
    }

    public GameObject GetArmy(string name)
    {
        GameObject army;
        // A missing name, a null name and a destroyed object all give null.
        if (name != null && armyList.TryGetValue(name, out army) && army != null)
        {
            return army;
        }
        return null;
    }

    public void RemovePvPArmy(Army army)
    {
        if (army == null)
        {
            return;
        }
        // Child Army entries are removed first, then the army itself.
        foreach (DictionaryEntry row in army.armyList)
        {
            RemovePVPArmyLeaf((Army)row.Value);
        }
        RemovePVPArmyLeaf(army);
    }

    public void RemovePVPArmyLeaf(Army army)
    {
        if (army != null && army.armyOBJ != null)
        {
            armyList.Remove(army.armyOBJ.name);
        }
    }

    public void DealB2CCreateArmy(int cmd, MemoryStream stream)
    {
        B2CCreateArmy data = Serializer.Deserialize<B2CCreateArmy>(stream);
        if (pvpType == PVPType.PVPCHELLENGE)
        {
            PVPChallenge1v1.GetInstance().NetBuildArmy(data.createPoint, data.unitInfo, data.pid, data.bornPlace);
        }
        else
        {
            PVPBeachHead.GetInstance().NetBuildArmy(data.createPoint, data.unitInfo, data.pid);
        }
    }

    /// <summary>
    /// Monsters the server sends into the beach head; the host runs their fight.
    /// </summary>
    public void SetMultiDefenceEnemyCreatedNotify(int cmd, MemoryStream stream)
    {
        MultiDefenceEnemyCreatedNotify notify = Serializer.Deserialize<MultiDefenceEnemyCreatedNotify>(stream);
        // A notice without monsters also skips the leader and puppet updates below.
        if (notify.monsters == null)
        {
            return;
        }
        for (int i = 0; i < notify.monsters.Count; i++)
        {
            BattleMonsterInfo info = notify.monsters[i];
            List<string> names = new List<string>();
            // Names come from the server, so every client keys these monsters alike.
            for (int j = 0; j < info.gos.Count; j++)
            {
                names.Add(info.gos[j].name);
            }
            // The beach head's monsters are the local monster table's (no level sends their abilities).
            MonsterAbility ability = (MonsterAbility)Table.GetMonsterAbility()[info.tid];
            List<GameObject> units = MainUI.GetInstance().fightUI.CreateGroup(info.tid, names.Count, info.tid.ToString(), names,
                Vector3.zero, Quaternion.identity, 2, delegate(ArmyData ad)
                {
                    ad.SetMonsterAbility(ability);
                });
            for (int j = 0; j < units.Count; j++)
            {
                armyList[units[j].name] = units[j];
                // info.gos[j] pairs with units[j], which relies on CreateGroup returning the units
                // in the order of the names list.
                ResetUnit(units[j], info.gos[j]);
            }
            MainUI.GetInstance().fightUI.RegisterGroup(units);
        }
        EmenyManager.GetInstance().CheckLeader(2);
        // The host runs the monsters' AI; every other client only replays what is relayed.
        EmenyManager.GetInstance().SetPuppet(!IsHost);
    }

    public void SetMultiDefenceEnemyWaveNotify(int cmd, MemoryStream stream)
    {
        MultiDefenceEnemyWaveNotify notify = Serializer.Deserialize<MultiDefenceEnemyWaveNotify>(stream);
        PVPBeachHead.GetInstance().NextRound(notify.wave);
    }

    /// <summary>
    /// Moves a unit to the synchronised state of the battle data.
    /// </summary>
    private void ResetUnit(GameObject army, PVPBattleUnitGameObject data)
    {
        // A dead unit only gets zero HP; its position and orientation are not applied.
        if (data.hp <= 0)
        {
            army.GetComponent<ArmyData>().SetHP(0);
            return;
        }
        PVPActor actor = army.GetComponent<PVPActor>();
        if (actor != null)
        {
            actor.ResetPVPActorData(data);
        }
        PVPTank tank = army.GetComponent<PVPTank>();
        if (tank != null)
        {
            tank.ResetPVPActorData(data);
        }
    }

    #endregion

    #region orders

    public void SendMoveOperator(GameObject army, Vector3 movePos, bool needMove)
    {
        // CreateOperate stamps the kind, the battle time, the unit name, its server id, position
        // and rotation.
        ArmyOperate operate = CreateOperate(army, OPERATE_MOVE);
        operate.targetPos = ToV3(movePos);
        operate.needMove = needMove;
        GameServerNetProcess.GetInstance().SendBattleActionRequest(operate);
    }

    public void SendMoveOperatePath(GameObject army, List<Vector3> path, bool needMove)
    {
        ArmyOperate operate = CreateOperate(army, OPERATE_MOVEPATH);
        operate.path = new List<V3>();
        for (int i = 0; i < path.Count; i++)
        {
            operate.path.Add(ToV3(path[i]));
        }
        operate.needMove = needMove;
        GameServerNetProcess.GetInstance().SendBattleActionRequest(operate);
    }

    /// <summary>
    /// A target for one unit, or (army null) for the listed groups of the local player; "Null"
    /// drops the target.
    /// </summary>
    public void SendAttackTargetOperator(GameObject army, string targetID, string targetServerID, List<string> groupIDList = null)
    {
        // With army null the order carries an empty armyID and no position, and receivers route it
        // by groupIDList instead.
        ArmyOperate operate = CreateOperate(army, OPERATE_ATTACKTARGET);
        operate.targetID = targetID;
        operate.targetServerID = targetServerID;
        if (groupIDList != null)
        {
            operate.groupIDList = new List<string>(groupIDList);
        }
        GameServerNetProcess.GetInstance().SendBattleActionRequest(operate);
    }

    public void SendAttackOperate(GameObject army, string targetID, string targetServerID, Quaternion turrQuat)
    {
        ArmyOperate operate = CreateOperate(army, OPERATE_ATTACK);
        operate.targetID = targetID;
        operate.targetServerID = targetServerID;
        // The turret rotation is sent as Euler angles and rebuilt with Quaternion.Euler on
        // arrival.
        operate.turrRot = ToV3(turrQuat.eulerAngles);
        GameServerNetProcess.GetInstance().SendBattleActionRequest(operate);
    }

    public void SendAnimationOperator(GameObject army, string animName)
    {
        ArmyOperate operate = CreateOperate(army, OPERATE_ANIMATION);
        operate.animName = animName;
        GameServerNetProcess.GetInstance().SendBattleActionRequest(operate);
    }

    /// <summary>
    /// Damage is reported, not applied: every client applies it when the battle server relays it.
    /// </summary>
    public void SendHurtOperator(GameObject attObj, string targetID, string targetServerID, int hurtNumber, bool isBaoJi, int skillID, int hurtType, int fireTime)
    {
        // A null attacker is sent as an empty name, which GetArmy on the receiving side resolves
        // to no attacker.
        GameServerNetProcess.GetInstance().SendC2BDamage(skillID, attObj == null ? string.Empty : attObj.name, hurtType, targetID, hurtNumber, isBaoJi, fireTime);
    }

    /// <summary>
    /// Order of a unit, relayed by the battle server: the local player's own orders are sent, not
    /// applied (its units move, pick targets and fire when the order comes back), as the others'.
    /// </summary>
    public void SetBattleActionRequest(int cmd, MemoryStream stream)
    {
        BattleActionRequest request = Serializer.Deserialize<BattleActionRequest>(stream);
        ArmyOperate operate = request.armyOperate;
        if (operate == null)
        {
            return;
        }
        // Group orders are handled first and never touch a single unit.
        if (operate.groupIDList != null && operate.groupIDList.Count > 0)
        {
            SetGroupAttackTarget(request.pid, operate);
            return;
        }
        GameObject army = GetArmy(operate.armyID);
        if (army == null)
        {
            return;
        }
        Vector3 pos = ToVector3(operate.pos);
        // Rotation arrives as Euler angles; tanks use the rebuilt quaternion, actors use only the
        // position.
        Quaternion quat = Quaternion.Euler(ToVector3(operate.rot));
        PVPActor actor = army.GetComponent<PVPActor>();
        PVPTank tank = army.GetComponent<PVPTank>();
        // When a unit has both components, PVPActor takes precedence; unknown order kinds are
        // ignored.
        switch (operate.operate)
        {
            case OPERATE_MOVE:
                if (actor != null)
                {
                    actor.SetNetMovePosition(pos, ToVector3(operate.targetPos), operate.needMove, operate.time);
                }
                else if (tank != null)
                {
                    tank.SetNetMovePosition(pos, quat, ToVector3(operate.targetPos), operate.needMove);
                }
                break;
            case OPERATE_MOVEPATH:
                List<Vector3> path = new List<Vector3>();
                if (operate.path != null)
                {
                    for (int i = 0; i < operate.path.Count; i++)
                    {
                        path.Add(ToVector3(operate.path[i]));
                    }
                }
                if (actor != null)
                {
                    actor.SetNetMovePath(pos, path, operate.needMove, operate.time);
                }
                else if (tank != null)
                {
                    tank.SetNetMovePath(pos, quat, path, operate.needMove);
                }
                break;
            case OPERATE_ATTACKTARGET:
                if (actor != null)
                {
                    actor.SetNetAttackTarget(operate.targetID);
                }
                else if (tank != null)
                {
                    tank.SetNetAttackTarget(operate.targetID);
                }
                break;
            case OPERATE_ATTACK:
                // Shots for tanks go to PVPAutoFightTank, not PVPTank, so a tank without it
                // ignores the shot.
                PVPAutoFightTank fightTank = army.GetComponent<PVPAutoFightTank>();
                if (actor != null)
                {
                    actor.SetNetFire(pos, operate.targetID);
                }
                else if (fightTank != null)
                {
                    fightTank.SetNetFire(pos, operate.targetID, quat, Quaternion.Euler(ToVector3(operate.turrRot)));
                }
                break;
            case OPERATE_ANIMATION:
                // Only PVPActor units play relayed animations.
                if (actor != null)
                {
                    actor.SetNetAnimation(pos, operate.animName);
                }
                break;
        }
    }

    private void SetGroupAttackTarget(string pid, ArmyOperate operate)
    {
        GameObject target = GetArmy(operate.targetID);
        Transform targetTransform = target == null ? null : target.transform;
        for (int i = 0; i < operate.groupIDList.Count; i++)
        {
            // Group ids are unit-type ids. Own and opponent groups use them as is, while ally
            // groups get the pid prefix CreatePVPPlayerActor used.
            if (GetPidType(pid) == 0)
            {
                ActorManager.GetInstance().SetAttackTarget(targetTransform, operate.groupIDList[i], 2);
            }
            else if (GetPidType(pid) == 1)
            {
                FriendActorManager.GetInstance().SetAttackTarget(targetTransform, pid + "_" + operate.groupIDList[i], 2);
            }
            else
            {
                EmenyManager.GetInstance().SetAttackTarget(targetTransform, operate.groupIDList[i], 2);
            }
        }
    }

    private ArmyOperate CreateOperate(GameObject army, int kind)
    {
        ArmyOperate operate = new ArmyOperate();
        operate.operate = kind;
        // Stamped with the battle server clock rather than local time.
        operate.time = GetCurrentPVPServerTime();
        operate.armyID = army == null ? string.Empty : army.name;
        if (army != null)
        {
            operate.serverID = army.GetComponent<ArmyData>().serverID;
            operate.pos = ToV3(army.transform.position);
            operate.rot = ToV3(army.transform.eulerAngles);
        }
        return operate;
    }

    private static V3 ToV3(Vector3 v)
    {
        V3 v3 = new V3();
        v3.x = v.x;
        v3.y = v.y;
        v3.z = v.z;
        return v3;
    }

    private static Vector3 ToVector3(V3 v)
    {
        return v == null ? Vector3.zero : new Vector3(v.x, v.y, v.z);
    }

    #endregion

    #region battle server notices

    public void DealB2CDamage(int cmd, MemoryStream stream)
    {
        C2BDamage damage = Serializer.Deserialize<C2BDamage>(stream);
        GameObject army = GetArmy(damage.hurtGoId);
        if (army != null)
        {
            // Applied by HurtCalculate only when the hurt unit is known; an unknown attacker is
            // passed as null.
            HurtCalculate.GetInstance().SetPVPHp(army, damage.damage, damage.hurtType, damage.skillId, GetArmy(damage.attackGoId), damage.isBaoji);
        }
    }

    public void DealUseSkill(int cmd, MemoryStream stream)
    {
        B2CUseSkill data = Serializer.Deserialize<B2CUseSkill>(stream);
        // The local player's own skill notice is ignored.
        if (data.pid == Game.GetInstance().Pid)
        {
            return;
        }
        Vector3 pos = ToVector3(data.position);
        // When UseSkill returns false, the skill is created at level 1 for that player and used
        // again.
        if (!SkillSystem.GetInstence().UseSkill(data.skillId, pos, data.pid))
        {
            SkillSystem.GetInstence().CreateSkill(data.skillId, 1, data.pid);
            SkillSystem.GetInstence().UseSkill(data.skillId, pos, data.pid);
        }
    }

    public void DealB2CUpdateFlagStatus(int cmd, MemoryStream stream)
    {
        B2CUpdateFlagStatus data = Serializer.Deserialize<B2CUpdateFlagStatus>(stream);
        if (pvpType == PVPType.PVPCHELLENGE)
        {
            PVPChallenge1v1.GetInstance().SetB2CUpdateFlagStatus(data.flagId);
        }
        else
        {
            PVPBeachHead.GetInstance().SetB2CUpdateFlagStatus(data.flagId);
        }
    }

    public void DealB2CCaptureFlag(int cmd, MemoryStream stream)
    {
        B2CCaptureFlag data = Serializer.Deserialize<B2CCaptureFlag>(stream);
        if (pvpType == PVPType.PVPCHELLENGE)
        {
            PVPChallenge1v1.GetInstance().SetCaptureStrongPoint(data);
        }
        else
        {
            PVPBeachHead.GetInstance().SetCaptureStrongPoint(data);
        }
    }

    public void DealB2CSetSocre(int cmd, MemoryStream stream)
    {
        B2CSetScore data = Serializer.Deserialize<B2CSetScore>(stream);
        if (pvpType == PVPType.PVPCHELLENGE)
        {
            // The challenge keeps the score and the flags of each pid.
            PVPChallenge1v1.GetInstance().SetScore(data.score, data.pid);
            PVPChallenge1v1.GetInstance().SetFlags(data.flags, data.pid);
        }
        else
        {
            PVPBeachHead.GetInstance().ChangeScore(data.pid, data.score);
        }
    }

    public void SetMultiDefenceScoreChangeNotify(int cmd, MemoryStream stream)
    {
        MultiDefenceScoreChangeNotify notify = Serializer.Deserialize<MultiDefenceScoreChangeNotify>(stream);
        PVPBeachHead.GetInstance().ChangeScore(notify.pid, notify.score);
    }

    public void DealB2CBuyPoint(int cmd, MemoryStream stream)
    {
        MultiDefenceBuyCreatePointResponse response = Serializer.Deserialize<MultiDefenceBuyCreatePointResponse>(stream);
        // On success the new build point is stored and resources are requested again.
        if (response.success)
        {
            PVPBeachHead.GetInstance().PlayerPoint = response.createPoint;
            GameServerNetProcess.GetInstance().SendResRequestMessage();
        }
        else
        {
            // On failure the error code's text is shown in a close-only box.
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null,
                Table.GetErrorCodeTableData(response.info), null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Everything on the field but the units (asked for after a reconnect): scores, build points,
    /// flags.
    /// </summary>
    public void DealBattleFieldData(int cmd, MemoryStream stream)
    {
        B2CBattleFieldData data = Serializer.Deserialize<B2CBattleFieldData>(stream);
        if (data.players != null)
        {
            for (int i = 0; i < data.players.Count; i++)
            {
                B2CSetScore player = data.players[i];
                if (pvpType == PVPType.PVPCHELLENGE)
                {
                    PVPChallenge1v1.GetInstance().SetSceneInfo(player.score, player.createPoint, player.pid);
                    PVPChallenge1v1.GetInstance().SetFlags(player.flags, player.pid);
                }
                else
                {
                    PVPBeachHead.GetInstance().ChangeScore(player.pid, player.score);
                    // In the beach head only the local player's build point is stored.
                    if (player.pid == Game.GetInstance().Pid)
                    {
                        PVPBeachHead.GetInstance().PlayerPoint = player.createPoint;
                    }
                }
            }
        }
        if (data.flags != null)
        {
            if (pvpType == PVPType.PVPCHELLENGE)
            {
                // Old strong points are cleared first, so a flag missing from the list does not
                // keep its old owner.
                PVPChallenge1v1.GetInstance().ClearStrongPoint();
            }
            for (int i = 0; i < data.flags.Count; i++)
            {
                if (pvpType == PVPType.PVPCHELLENGE)
                {
                    PVPChallenge1v1.GetInstance().SetCaptureStrongPoint(data.flags[i].flagId, data.flags[i].group, data.flags[i].progress);
                }
                else
                {
                    PVPBeachHead.GetInstance().SetCaptureStrongPoint(data.flags[i].flagId, data.flags[i].group, data.flags[i].progress);
                }
            }
        }
    }

    /// <summary>
    /// Units' data for a player who reconnected. Without data it is the server asking this
    /// client for its own units (and, on the host, the monsters); with data it is the snapshot for
    /// this client, which moves the known units to it and closes the reset panel.
    /// </summary>
    public void DealB2CPullAllBattleData(int cmd, MemoryStream stream)
    {
        C2BPushAllBattleData data = Serializer.Deserialize<C2BPushAllBattleData>(stream);
        // An empty request is answered with the own units and, only on the host, the monsters,
        // echoing the server's key.
        if (data.playerInfos == null || data.playerInfos.Count == 0)
        {
            PVPPlayerInfo self = new PVPPlayerInfo();
            self.pid = Game.GetInstance().Pid;
            self.units = ActorManager.GetInstance().GetArmyUnitsInfo();
            List<PVPPlayerInfo> players = new List<PVPPlayerInfo>();
            players.Add(self);
            GameServerNetProcess.GetInstance().SendC2BPushAllBattleData(data.key, players, IsHost ? EmenyManager.GetInstance().GetEnemyUnitsInfo() : null);
            return;
        }
        // Each named unit in the snapshot is reset; names this client does not know are skipped.
        for (int i = 0; i < data.playerInfos.Count; i++)
        {
            if (data.playerInfos[i].units != null)
            {
                for (int j = 0; j < data.playerInfos[i].units.Count; j++)
                {
                    ResetUnits(data.playerInfos[i].units[j].gos);
                }
            }
        }
        if (data.monsters != null)
        {
            for (int i = 0; i < data.monsters.Count; i++)
            {
                ResetUnits(data.monsters[i].gos);
            }
        }
        // Closes the reset panel opened by SetBattleStateResponse.
        Notice(Common.UnShowPVPResetDataPanel);
    }

    private void ResetUnits(List<PVPBattleUnitGameObject> gos)
    {
        if (gos == null)
        {
            return;
        }
        for (int i = 0; i < gos.Count; i++)
        {
            GameObject army = GetArmy(gos[i].name);
            if (army != null)
            {
                ResetUnit(army, gos[i]);
            }
        }
    }

    #endregion

    #region result

    /// <summary>
    /// End of a 1v1 battle. Ladder battles wait for the ladder result instead.
    /// </summary>
    public void DealFightResult(bool win, CSProtoData.RewardInfo rewardInfo, int reason, List<string> deadUnits)
    {
        StopBattle();
        // Ladder battles skip this and show their result through DealTianTiFightResult.
        if (pvpType == PVPType.PVPCHELLENGE && PVPData.GetInstance().GetPVPType() != (int)PVPData.PVPTYPE.SINGLETIANTI)
        {
            PVPChallenge1v1.GetInstance().ShowFightResult(win, rewardInfo, reason, deadUnits);
        }
    }

    public void DealTianTiFightResult()
    {
        StopBattle();
        PVPChallenge1v1.GetInstance().ShowTianTiFightResult();
    }

    public void DealBeachHeadFightResult()
    {
        StopBattle();
        PVPBeachHead.GetInstance().ShowFightResult();
    }

    private void StopBattle()
    {
        // Both sides' AI stops and the fight controls are shown again before any result panel
        // opens.
        ActorManager.GetInstance().StopAI();
        EmenyManager.GetInstance().StopAI();
        MainUI.GetInstance().fightUI.ShowUIControlPanel(true);
    }

    #endregion
}
