/*
 * Holds the enemy side of a battle as a Unity singleton: a main Army, a second "forevar" Army,
 * field groups in a Hashtable keyed by field ID, and a StrongPointManager. Awake sets the static
 * instance, builds both armies under the "EmenyGroup" scene object and registers the mute and
 * volume callbacks with AudioManager. Units come in through CreateEmney, which sends each one to a
 * new field, an existing field, the forevar army or the main army. Deaths go through EmenyDie,
 * which marks the unit dead, picks new leaders, checks Over to report to FightLevel and, in PVP
 * modes, removes groups. GetEnemyUnitsInfo and GetArmyUnitsInfo turn the main army's fighting
 * groups into CSProtoData messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EmenyManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so GetInstance returns null until an instance has woken; if two instances
    /// exist, the last one to run Awake is returned.
    /// </summary>
    private static EmenyManager emenyManager;

    /// <summary>
    /// Created in Awake; the strong point methods below only forward to it.
    /// </summary>
    public StrongPointManager strongPointManager;

    /// <summary>
    /// Main army tree; most commands (move, attack, mind change, sound, puppet, snapshots) reach
    /// only this tree.
    /// </summary>
    private Army army;
    /// <summary>
    /// Second tree built on the same scene object; IsDie and GetEmney search it only after the main
    /// army, and Clear, SetMute, SetVolume and SetPuppet do not touch it.
    /// </summary>
    private Army forevarArmy;

    private Transform caption;

    /// <summary>
    /// Field ID string to FieldEmeny. Reading a missing key from a Hashtable returns null, which
    /// CreateEmney and EmenyDie check; a null key throws ArgumentNullException. Enumeration follows
    /// hash order, not insertion order.
    /// </summary>
    private Hashtable fieldList = new Hashtable();

    public Transform Caption
    {
        get { return caption; }
        set { caption = value; }
    }

    public static EmenyManager GetInstance()
    {
        return emenyManager;
    }


    /// <summary>
    /// AudioManager.GetInstance() must already return an instance when this runs, or the
    /// registration calls throw. GameObject.Find returns null if no active object has that name,
    /// and that null is passed to both armies.
    /// </summary>
    private void Awake()
    {
        emenyManager = this;

        GameObject emenyGroup = GameObject.Find( "EmenyGroup" );
        // Both armies get the same emenyGroup object and differ only in the name string passed
        // first.
        army = new Army( "Emeny", null, emenyGroup, 0, true );
        forevarArmy = new Army( "ForevarEmeny", null, emenyGroup, 0, true );
        strongPointManager = new StrongPointManager();

        // Registers SetMute and SetVolume as AUDIOCLIP callbacks, so later sound setting changes
        // reach every field army and the main army.
        AudioManager.GetInstance().ResigerMuteFunc( SetMute, AudioManager.AudioType.AUDIOCLIP );
        AudioManager.GetInstance().RegisterVolumeFunc( SetVolume, AudioManager.AudioType.AUDIOCLIP );
    }

    /// <summary>
    /// 添加军营的位置
    /// </summary>
    /// <param name="sID"></param>
    /// <param name="pos"></param>
    public void AddStrongPontPos( string sID, Vector3 pos )
    {
        strongPointManager.AddStrongPoint( sID, pos );
    }

    /// <summary>
    /// 是否占领军营
    /// </summary>
    /// <param name="sID"></param>
    public void OccupyStrongPoint( string sID, bool bOccupy )
    {
        strongPointManager.Occupy( sID, bOccupy );
    }

    /// <summary>
    /// 得到最近的未被占领的军营的位置
    /// </summary>
    /// <returns></returns>
    public Vector3 GetStrongPointPoint()
    {
        // The choice of point comes entirely from StrongPointManager; this class adds no
        // filtering.
        return strongPointManager.GetNextStrongPointPos();
    }

    /// <summary>
    /// 是否有军营 是否还有被占领
    /// </summary>
    /// <returns></returns>
    public bool HasStrongPoint()
    {
        return strongPointManager.HasStrongPoint();
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    //  得到最近的field 或者army的emey
    public GameObject GetAutoFightEnemy()
    {
        // Fields come first: the first field in hash order whose over flag is false supplies the
        // target, even if that call returns null. The main army's fight list is used only when no
        // fields exist or all are over, and its first entry is returned, or null if it is empty.
        if ( fieldList.Count > 0 )
        {
            foreach ( DictionaryEntry de in fieldList )
            {
                FieldEmeny emeny = (FieldEmeny) de.Value;
                if ( !emeny.over )
                    return emeny.GetFightEnemy();
            }
        }

        List<GameObject> armys = army.GetFightArmyUnitList();
        if ( armys.Count > 0 )
            return armys[0];
        else
            return null;
    }

    /// <summary>
    /// Scans the main army's fight list in order and returns the first unit marked DEFENSE.
    /// armyType 1 is read through the Actor component and any other value through Tank, so each
    /// unit needs the component that matches its type.
    /// </summary>
    public GameObject GetDefenseEnemy()
    {
        List<GameObject> armys = army.GetFightArmyUnitList();
        for ( int i = 0; i < armys.Count; i++ )
        {
            GameObject actor = armys[i];
            ArmyData data = actor.GetComponent<ArmyData>();
            if ( data.armyType == 1 )
            {
                Actor a = actor.GetComponent<Actor>();
                if ( a.emenyType == Actor.EmenyType.DEFENSE )
                {
                    return actor;
                }
            }
            else
            {
                Tank tank = actor.GetComponent<Tank>();
                if ( tank.emenyType == Tank.EmenyType.DEFENSE )
                {
                    return actor;
                }
            }
        }
        return null;
    }


    public Field GetField( string fieldID )
    {
        // The null check comes first because Hashtable.ContainsKey throws on a null key; an
        // unknown ID also returns null.
        if ( fieldID != null && fieldList.ContainsKey( fieldID ) )
        {
            FieldEmeny field = (FieldEmeny) fieldList[fieldID];
            return field.GetField();
        }
        return null;
    }

    public int GetFieldCount()
    {
        return fieldList.Count;
    }


    /// <summary>
    /// 得到field的位置
    /// </summary>
    /// <returns></returns>
    public List<Vector3> GetFieldsPosition()
    {
        // Order follows Hashtable enumeration, not the order fields were created.
        List<Vector3> fieldsPos = new List<Vector3>();
        foreach ( DictionaryEntry de in fieldList )
        {
            fieldsPos.Add( ( (FieldEmeny) de.Value ).fieldObject.transform.position );
        }
        return fieldsPos;
    }

    /// <summary>
    /// 改变指挥的连队的决心 0 为 怯懦 1 为 顽固
    /// </summary>
    /// <param name="groupID"></param>
    public void ChangeMind( string groupID )
    {
        // Forwards the group ID to the main army only; fields and the forevar army are not
        // searched.
        army.ChangeMind( groupID );
    }

    /// <summary>
    /// 得到field的名字列表
    /// </summary>
    /// <returns></returns>
    public List<string> GetFieldNameList()
    {
        // Names come from each field's scene object, in Hashtable enumeration order.
        List<string> fieldNames = new List<string>();
        foreach ( DictionaryEntry de in fieldList )
        {
            fieldNames.Add( ( (FieldEmeny) de.Value ).fieldObject.name );
        }
        return fieldNames;
    }


    /// <summary>
    /// 软弱的 排 连 是否死亡
    /// </summary>
    /// <param name="ID">ID 排ID 连ID</param>
    public bool
        IsDie( string ID, string fieldID = null )
    {
        // With a field ID, only that field is searched; without one, the main army is searched and
        // then the forevar army. An unknown field or group returns false, so false means "not
        // known to be dead" rather than "alive".
        Army a = null;
        if ( fieldID != null )
        {
            if ( fieldList.ContainsKey( fieldID ) )
            {
                FieldEmeny field = (FieldEmeny) fieldList[fieldID];
                a = field.GetArmy( ID );
                if ( a == null )
                {
                    // Logs the field's army count to help trace a group ID that the field does not
                    // hold.
                    Debug.Log( ( (FieldEmeny) fieldList[fieldID] ).GetArmyCount() );
                    return false;
                }
                return a.IsDie( ID );
            }
        }
        else
        {
            a = army.GetArmy( ID );
            if ( a != null )
            {
                return a.IsDie( ID );
            }
            else
            {
                a = forevarArmy.GetArmy( ID );
                if ( a != null )
                {
                    return a.IsDie( ID );
                }
            }
        }
        return false;
    }

    #region 选取敌军指挥官

    /// <summary>
    /// 找队长
    /// </summary>
    /// <param name="type">0 表示不确定 1 表示移动后猜 2 表示一定是移动后猜</param>
    public void CheckLeader( int type = 1 )
    {
        // Every unfinished field picks its leader again, then the main army with the caller's
        // type; the forevar army always gets type 1 whatever type is passed.
        if ( fieldList.Count > 0 )
        {
            foreach ( DictionaryEntry de in fieldList )
            {
                if ( !( (FieldEmeny) de.Value ).IsOver() )
                    ( (FieldEmeny) de.Value ).CheckLeader();
            }
        }

        army.ChangeLeader( type );
        forevarArmy.ChangeLeader( 1 );
    }

    #endregion

    /// <summary>
    /// 设置排，连，营的行军
    /// </summary>
    /// <param name="needMove"></param>
    /// <param name="groupID"></param>
    public void SetNeedMove( bool needMove, string groupID = "", int type = 1 )
    {
        // Main army only; the empty default groupID is passed through unchanged for Army to
        // interpret.
        army.SetNeedMove( needMove, groupID, type );
    }

    /// <summary>
    /// 得到actor的位置
    /// </summary>
    /// <returns></returns>
    public Vector3[] GetEmenyGroupPosition()
    {
        return army.GetActorGroupPosition();
    }


    /// <summary>
    /// 令排，连，营 行军
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="moveToTarget"></param>
    public void MoveToTarget( Vector3 target, bool needNavigate, string groupID = "", int type = 1 )
    {
        // Overload for a world position; needNavigate is forwarded as is.
        army.MoveToTarget( target, needNavigate, groupID, type );
    }

    public void MoveToTarget( Transform target, bool moveToTarget, string groupID = "", int type = 1 )
    {
        // Overload for a Transform target; the flag is forwarded to Army.MoveToTarget as is.
        army.MoveToTarget( target, moveToTarget, groupID, type );
    }

    //  连或 排对对方连或 排的攻击命令
    public void SetAttackTarget( Transform target, string groupID = "", int type = 1 )
    {
        // Main army only; the empty default groupID is passed through unchanged.
        army.SetAttackTarget( target, groupID, type );
    }

    /// <summary>
    /// 设置 连或 排对对方连或 排的攻击命令
    /// </summary>
    /// <param name="target">目标</param>
    /// <param name="groupIDList">自己的组id</param>
    public void SetAttackTarget( Transform target, List<string> groupIDList, int type = 1 )
    {
        // Issues one single-group order per ID in list order, all with the same target and type; a
        // null list throws.
        for ( int i = 0; i < groupIDList.Count; i++ )
        {
            SetAttackTarget( target, groupIDList[i], type );
        }
    }

    /// <summary>
    /// 得到army
    /// </summary>
    /// <param name="groupID"></param>
    /// <returns></returns>
    public Army GetEmney( string groupID, string fieldID = null )
    {
        // The local variable hides the army field, which is why the main army is reached through
        // this.army below. A field lookup never falls back to the main or forevar army.
        Army army = null;
        if ( fieldID != null )
        {
            if ( fieldList.ContainsKey( fieldID ) )
            {
                FieldEmeny field = (FieldEmeny) fieldList[fieldID];
                army = field.GetArmy( groupID );
            }
        }
        else
        {
            army = this.army.GetArmy( groupID );
            if ( army == null )
                army = forevarArmy.GetArmy( groupID );
        }
        return army;
    }

    public Army GetForevarEmeny( string groupID )
    {
        // Searches only the forevar army, unlike GetEmney, which tries the main army first.
        Army army = forevarArmy.GetArmy( groupID );
        return army;
    }


    /// <summary>
    /// 添加一个敌人
    /// </summary>
    /// <param name="unit"></param>
    public void AddAttackTarget( GameObject unit )
    {
        // The unit is added to the main army's targets only; fields and the forevar army do not
        // receive it.
        army.AddEmeny( unit );
    }

    /// <summary>
    /// 生成敌人
    /// </summary>
    /// <param name="emeny"></param>
    /// <param name="isField"></param>
    /// <param name="pID">父类型 排或连</param>
    /// <param name="ID">类型 排或连</param>
    /// <param name="FieldID"></param>
    /// <param name="inField"></param>
    public void CreateEmney( GameObject emeny, bool isField, string pID, string ID, string FieldID, bool inField, int type, bool isForevar = false, bool isLeaf = false )
    {
        // Flags are checked in order: isField beats inField, which beats isForevar. A new field
        // replaces any existing entry with the same FieldID because the indexer overwrites. In the
        // first two branches FieldID must not be null, since Hashtable throws on a null key. An
        // inField unit whose field is unknown reads back null and is dropped without notice.
        if ( isField )
        {
            FieldEmeny fieldEmy = new FieldEmeny( emeny );
            fieldList[FieldID] = fieldEmy;
        }
        else if ( inField )
        {
            FieldEmeny fieldEmy = (FieldEmeny) fieldList[FieldID];
            if ( fieldEmy != null )
                fieldEmy.AddEmeny( emeny, pID, ID, type, isLeaf );
        }
        else if ( isForevar )
        {
            forevarArmy.Insert( ID, pID, emeny, type );
            // Leaf inserts rebuild the fight list, so targeting and snapshots see the new unit;
            // inserts that are not leaves leave the list as it was.
            if ( isLeaf )
                forevarArmy.ReGetFightArmyList();
        }
        else
        {
            army.Insert( ID, pID, emeny, type );
            if ( isLeaf )
                army.ReGetFightArmyList();
        }
    }


    /// <summary>
    /// 是否结束 先field 再army
    /// </summary>
    /// <returns></returns>
    public bool Over()
    {
        // Any unfinished field means the battle goes on. After that, a main army count of exactly
        // 1 counts as over; otherwise the main army's die flag decides. The forevar army is never
        // consulted.
        if ( fieldList.Count > 0 )
        {
            foreach ( DictionaryEntry de in fieldList )
            {
                if ( !( (FieldEmeny) de.Value ).IsOver() )
                    return false;
            }
        }

        if ( army.GetArmyCount() == 1 )
        {
            return true;
        }

        if ( !army.die )
            return false;

        return true;
    }

    /// <summary>
    /// Each field clears its own content before the table is emptied, then the main army is
    /// cleared. The forevar army and strong points are left as they are; ClearStrongPointManager
    /// clears the strong points separately.
    /// </summary>
    public void Clear()
    {
        if ( fieldList.Count > 0 )
        {
            foreach ( DictionaryEntry de in fieldList )
            {
                ( (FieldEmeny) de.Value ).Clear();
            }
        }
        fieldList.Clear();
        army.ClearArmy();
    }


    //  设置静音的敌军
    public void SetMute( bool bMute )
    {
        // Field armies are always muted with mode 1, while the main army uses the fight mode
        // MainUI currently shows.
        if ( fieldList.Count > 0 )
        {
            foreach ( DictionaryEntry de in fieldList )
            {
                ( (FieldEmeny) de.Value ).GetField().army.Mute( bMute, 1 );
            }
        }
        army.Mute( bMute, MainUI.GetInstance().fightUI.fightMode );
    }

    public void SetVolume( float volume )
    {
        // Same split as SetMute: fixed mode 1 for fields, the current UI fight mode for the main
        // army.
        if ( fieldList.Count > 0 )
        {
            foreach ( DictionaryEntry de in fieldList )
            {
                ( (FieldEmeny) de.Value ).GetField().army.SetVolume( volume, 1 );
            }
        }
        this.army.SetVolume( volume, MainUI.GetInstance().fightUI.fightMode );
    }

    public void SetPuppet( bool puppet )
    {
        // Sets the puppet state on each field's army, then on the main army.
        if ( fieldList.Count > 0 )
        {
            foreach ( DictionaryEntry de in fieldList )
            {
                ( (FieldEmeny) de.Value ).GetField().army.SetPuppet( puppet );
            }
        }
        this.army.SetPuppet( puppet );
    }


    public void RemoveGroup( string armyID )
    {
        // Looks only in the main army; an unknown ID does nothing. The group is taken out of
        // PVPSystem before it is cleared with its own ID.
        Army a = army.GetArmy( armyID );

        if ( a != null )
        {
            PVPSystem.GetInstance().RemovePvPArmy( a );
            a.ClearArmy( a.armyID ); //  销毁这个军营
        }
    }

    /// <summary>
    /// 移除一个军队组，获取对应的pvp分数
    /// </summary>
    /// <param name="armyID"></param>
    /// <param name="pvpPoint">对应的pvp分数</param>
    public void RemoveGroup( string armyID, out int pvpPoint )
    {
        // pvpPoint stays 0 unless the group exists and its parent army's die flag is set. In that
        // case the whole parent army is removed, not just the group, and the score is read from
        // the group's own ArmyData before the parent is cleared.
        pvpPoint = 0;
        Army a = army.GetArmy( armyID );
        if ( a != null && a.parentArmy.die )
        {
            // The parent is taken out of PVPSystem only in PVP levels; in other level types it is
            // only cleared.
            if ( FightLevel.GetInstance().levelType.Equals( FightLevel.LevelType.PVP ) )
            {
                PVPSystem.GetInstance().RemovePvPArmy( a.parentArmy );
            }

            pvpPoint = a.armyOBJ.GetComponent<ArmyData>().pvpDecScore;

            a.parentArmy.ClearArmy( a.parentArmy.armyID );
        }
    }

    /// <summary>
    /// 清除军营信息
    /// </summary>
    public void ClearStrongPointManager()
    {
        strongPointManager.Clear();
    }


    //  停止AI
    public void StopAI()
    {
        // Stops AI in every field, then turns off both armies; StartAI is the mirror.
        if ( fieldList.Count > 0 )
        {
            foreach ( DictionaryEntry de in fieldList )
            {
                ( (FieldEmeny) de.Value ).StopAI();
            }
        }
        army.SetActive( false );
        forevarArmy.SetActive( false );
    }

    /// <summary>
    /// 重新开启AI
    /// </summary>
    public void StartAI()
    {
        // The count check used elsewhere is not needed, because a foreach over an empty Hashtable
        // does nothing.
        foreach ( DictionaryEntry de in fieldList )
        {
            ( (FieldEmeny) de.Value ).StartAI();
        }
        army.SetActive( true );
        forevarArmy.SetActive( true );
    }

    /// <summary>
    /// Marks a unit dead, then always runs CheckLeader with the given type and the Over check;
    /// after that, PVP levels remove the dead unit's group.
    /// </summary>
    public void EmenyDie( string ID, string fieldID, int type = 1 )
    {
        if ( fieldID != null )
        {
            // An unknown fieldID reads back null, so the field branch is skipped.
            FieldEmeny fv = (FieldEmeny) fieldList[fieldID];
            if ( fv != null )
            {
                fv.Die( ID );
                // A finished field is torn down only in PVE levels. Its minimap marker is cleared
                // unless cantRemoveField is set, and Field.Die runs either way.
                if ( fv.IsOver() && FightLevel.GetInstance().levelType.Equals( FightLevel.LevelType.PVE ) )
                {
                    Field field = fv.GetField();
                    if ( field != null )
                    {
                        if ( !field.cantRemoveField )
                            MiniMap.GetInstance().ClearFieldPosition( fv.fieldObject.name );
                        field.Die();
                    }
                }
            }
        }
        else
        {
            // Without a field the same ID is sent to both armies, so whichever one holds it is
            // updated; each runs Die, CheckDie and a fight list rebuild in that order.
            army.Die( ID );
            army.CheckDie();
            army.ReGetFightArmyList();

            forevarArmy.Die( ID );
            forevarArmy.CheckDie();
            forevarArmy.ReGetFightArmyList();
        }

        CheckLeader( type );

        // After reporting to FightLevel, army.die is reset to false. Later Over calls then return
        // false from that flag, unless the army count is 1 or die is set again.
        if ( Over() )
        {
            FightLevel.GetInstance().EmenyOver();
            army.die = false;
        }

        if ( FightLevel.GetInstance().levelType.Equals( FightLevel.LevelType.PVEPATA ) )
        {
        }
        else if ( FightLevel.GetInstance().levelType.Equals( FightLevel.LevelType.PVP ) )
        {
            if ( PVPSystem.GetInstance().pvpType.Equals( PVPSystem.PVPType.PVPCHELLENGE ) )
            {
                // In challenge mode the group is removed and its score is passed to
                // PVPChallenge1v1 with an empty string; the score is 0 when the parent army is not
                // yet dead.
                int pvpPoint = 0;
                RemoveGroup( ID, out pvpPoint );
                PVPChallenge1v1.GetInstance().ChangeScore( pvpPoint, string.Empty );
            }
            else if ( PVPSystem.GetInstance().pvpType.Equals( PVPSystem.PVPType.PVPCOOPERATE ) )
            {
                // Cooperate mode removes the group as well, but the score is discarded.
                int pvpPoint = 0;
                RemoveGroup( ID, out pvpPoint );
            }
        }
    }
    /// <summary>
    /// 单位死亡时从各方的攻击目标中移除
    /// </summary>
    /// <param name="actor"></param>
    /// <param name="type">1 反转 0 移除</param>
    public void ActorDie( GameObject actor, int type = 1 )
    {
        // Every field drops the actor from its attack targets, then both armies delete it. type is
        // forwarded only to the armies; fields do not receive it.
        foreach ( DictionaryEntry de in fieldList )
        {
            FieldEmeny fv = (FieldEmeny) de.Value;
            fv.DeleteAttackTarget( actor );
        }
        army.DeleteEnemy( actor, type );
        forevarArmy.DeleteEnemy( actor, type );
    }

    public List<GameObject> GetActorList()
    {
        // The same list that GetAutoFightEnemy and GetDefenseEnemy read.
        return army.GetFightArmyUnitList();
    }

    //  得到战斗单位的ID列表
    public List<int> GetFightArmyUnitIDList()
    {
        // Returns null when Army has no fighting list. Each armyID goes through int.Parse, which
        // throws FormatException if an ID is not numeric.
        List<Army> enemys = army.GetFightArmys();
        if ( enemys != null )
        {
            List<int> fightInfos = new List<int>();
            for ( int i = 0; i < enemys.Count; i++ )
            {
                fightInfos.Add( int.Parse( enemys[i].armyID ) );
            }

            return fightInfos;
        }
        return null;
    }

    /// <summary>
    /// Builds one BattleMonsterInfo per fighting group in the main army, with one entry per member
    /// in the group's armyList. Dead members (hp 0 or less) carry only hp and name. Living members
    /// also carry movement, pose, target and buffs, read from PVPActor when armyType is 1 and from
    /// PVPAutoFightTank otherwise.
    /// </summary>
    public List<CSProtoData.BattleMonsterInfo> GetEnemyUnitsInfo()
    {
        List<Army> enemys = army.GetFightArmys();
        if ( enemys != null )
        {
            List<CSProtoData.BattleMonsterInfo> fightInfos = new List<CSProtoData.BattleMonsterInfo>();
            for ( int i = 0; i < enemys.Count; i++ )
            {
                CSProtoData.BattleMonsterInfo info = new CSProtoData.BattleMonsterInfo();

                Army unit = enemys[i];

                info.tid = int.Parse( unit.armyID );
                        info.gos = new List<CSProtoData.PVPBattleUnitGameObject>();
                        foreach ( DictionaryEntry de in unit.armyList )
                        {
                            ArmyData data = ( (Army) de.Value ).armyOBJ.GetComponent<ArmyData>();
                            CSProtoData.PVPBattleUnitGameObject go = new CSProtoData.PVPBattleUnitGameObject();

                            go.hp = data.hp;
                            go.name = data.name;

                            if ( go.hp > 0 )
                            {
                                if ( unit.armyType == 1 )
                                {
                                    PVPActor actor = ( (Army) de.Value ).armyOBJ.GetComponent<PVPActor>();
                                    // For infantry the name from ArmyData is replaced by the
                                    // PVPActor component's name.
                                    go.name = actor.name;
                                    go.cdTime = actor.CDTime;
                                    go.currAnimName = actor.currentAnimName;
                                    go.currFireTimes = actor.fireTimes;
                                    go.inFiring = actor.inFiring;
                                    go.needMove = actor.NeedMove;

                                    Vector3 nextMovePoint = actor.GetNextMovePoint();
                                    // A zero vector stands for "no next point" and leaves
                                    // nextMovePos null, so a real next point at the world origin
                                    // is not sent. The values are copied from the nextMovePoint
                                    // member.
                                    if ( !nextMovePoint.Equals( Vector3.zero ) )
                                    {
                                        go.nextMovePos = new CSProtoData.V3();
                                        go.nextMovePos.x = actor.nextMovePoint.x;
                                        go.nextMovePos.y = actor.nextMovePoint.y;
                                        go.nextMovePos.z = actor.nextMovePoint.z;
                                    }

                                    go.pos = new CSProtoData.V3();
                                    go.pos.x = ( (Army) de.Value ).armyOBJ.transform.position.x;
                                    go.pos.y = ( (Army) de.Value ).armyOBJ.transform.position.y;
                                    go.pos.z = ( (Army) de.Value ).armyOBJ.transform.position.z;

                                    // Rotation is copied as the raw quaternion components x, y, z
                                    // and w.
                                    go.quat = new CSProtoData.Quaternion();
                                    go.quat.x = ( (Army) de.Value ).armyOBJ.transform.rotation.x;
                                    go.quat.y = ( (Army) de.Value ).armyOBJ.transform.rotation.y;
                                    go.quat.z = ( (Army) de.Value ).armyOBJ.transform.rotation.z;
                                    go.quat.w = ( (Army) de.Value ).armyOBJ.transform.rotation.w;

                                    // The target is sent by object name; null when no target is
                                    // selected.
                                    if ( actor.GetSelectTarget() != null )
                                    {
                                        go.targetID = actor.GetSelectTarget().name;
                                    }
                                    else
                                    {
                                        go.targetID = null;
                                    }

                                    // movePath stays null when the actor has no waypoints; an
                                    // empty list is sent as an empty list.
                                    List<Vector3> movePath = actor.GetWayPoints();
                                    if ( movePath != null )
                                    {
                                        go.movePath = new List<CSProtoData.V3>();
                                        foreach ( Vector3 point in movePath )
                                        {
                                            CSProtoData.V3 v3 = new CSProtoData.V3();
                                            v3.x = point.x;
                                            v3.y = point.y;
                                            v3.z = point.z;
                                            go.movePath.Add( v3 );
                                        }
                                    }

                                    // Remaining buff time is sampled now through GetRestTime, so
                                    // the value is only accurate at the moment of the snapshot.
                                    if ( data.bufferList != null )
                                    {
                                        go.buffs = new List<CSProtoData.PVPBuff>();
                                        for ( int j = 0; j < data.bufferList.Count; j++ )
                                        {
                                            CSProtoData.PVPBuff buff = new CSProtoData.PVPBuff();
                                            buff.bufferID = data.bufferList[j].bufferID;
                                            buff.bufferPid = data.bufferList[j].bufferPID;
                                            buff.bufferRestTime = data.bufferList[j].GetRestTime();
                                            buff.bufferSkillID = data.bufferList[j].bufferSkillID;
                                            buff.needBind = data.bufferList[j].needBindEffect;
                                            go.buffs.Add( buff );
                                        }
                                    }
                                }
                                else
                                {
                                    PVPAutoFightTank tank = ( (Army) de.Value ).armyOBJ.GetComponent<PVPAutoFightTank>();

                                    go.cdTime = tank.CDTime;
                                    go.needMove = tank.NeedMove;

                                    Vector3 nextMovePoint = tank.GetNextMovePoint();
                                    if ( !nextMovePoint.Equals( Vector3.zero ) )
                                    {
                                        go.nextMovePos = new CSProtoData.V3();
                                        go.nextMovePos.x = tank.nextMovePoint.x;
                                        go.nextMovePos.y = tank.nextMovePoint.y;
                                        go.nextMovePos.z = tank.nextMovePoint.z;
                                    }

                                    go.pos = new CSProtoData.V3();
                                    go.pos.x = ( (Army) de.Value ).armyOBJ.transform.position.x;
                                    go.pos.y = ( (Army) de.Value ).armyOBJ.transform.position.y;
                                    go.pos.z = ( (Army) de.Value ).armyOBJ.transform.position.z;

                                    go.quat = new CSProtoData.Quaternion();
                                    go.quat.x = ( (Army) de.Value ).armyOBJ.transform.rotation.x;
                                    go.quat.y = ( (Army) de.Value ).armyOBJ.transform.rotation.y;
                                    go.quat.z = ( (Army) de.Value ).armyOBJ.transform.rotation.z;
                                    go.quat.w = ( (Army) de.Value ).armyOBJ.transform.rotation.w;

                                    // The turret rotation is sent only for subArmyType 1 to 3; for
                                    // other tank subtypes turrelQuat stays null.
                                    if ( data.subArmyType >= 1 && data.subArmyType <= 3 )
                                    {
                                        go.turrelQuat = new CSProtoData.Quaternion();
                                        Quaternion rot = tank.GetTunrtRotation();
                                        go.turrelQuat.x = rot.x;
                                        go.turrelQuat.y = rot.y;
                                        go.turrelQuat.z = rot.z;
                                        go.turrelQuat.w = rot.w;
                                    }

                                    if ( tank.GetSelectTarget() != null )
                                    {
                                        go.targetID = tank.GetSelectTarget().name;
                                    }
                                    else
                                    {
                                        go.targetID = null;
                                    }

                                    List<Vector3> movePath = tank.GetWayPoints();
                                    if ( movePath != null )
                                    {
                                        go.movePath = new List<CSProtoData.V3>();
                                        foreach ( Vector3 point in movePath )
                                        {
                                            CSProtoData.V3 v3 = new CSProtoData.V3();
                                            v3.x = point.x;
                                            v3.y = point.y;
                                            v3.z = point.z;
                                            go.movePath.Add( v3 );
                                        }
                                    }

                                    if ( data.bufferList != null )
                                    {
                                        go.buffs = new List<CSProtoData.PVPBuff>();
                                        for ( int j = 0; j < data.bufferList.Count; j++ )
                                        {
                                            CSProtoData.PVPBuff buff = new CSProtoData.PVPBuff();
                                            buff.bufferID = data.bufferList[j].bufferID;
                                            buff.bufferPid = data.bufferList[j].bufferPID;
                                            buff.bufferRestTime = data.bufferList[j].GetRestTime();
                                            buff.bufferSkillID = data.bufferList[j].bufferSkillID;
                                            buff.needBind = data.bufferList[j].needBindEffect;
                                            go.buffs.Add( buff );
                                        }
                                    }
                                }
                            }
                            info.gos.Add( go );
                        }
                        fightInfos.Add( info );
            }

            return fightInfos;
        }
        return null;
    }

    /// <summary>
    /// Mirrors GetEnemyUnitsInfo for the same main army, but builds PVPBattleUnitInfo, sets sid
    /// from each member's ArmyData.serverID (the last member's value is kept), and sends the turret
    /// rotation for every tank group whatever its subArmyType.
    /// </summary>
    public List<CSProtoData.PVPBattleUnitInfo> GetArmyUnitsInfo()
    {
        List<Army> friends = army.GetFightArmys();
        if ( friends != null )
        {
            List<CSProtoData.PVPBattleUnitInfo> fightInfos = new List<CSProtoData.PVPBattleUnitInfo>();
            for ( int i = 0; i < friends.Count; i++ )
            {
                CSProtoData.PVPBattleUnitInfo info = new CSProtoData.PVPBattleUnitInfo();

                Army unit = friends[i];

                info.tid = int.Parse( unit.armyID );

                info.gos = new List<CSProtoData.PVPBattleUnitGameObject>();
                foreach ( DictionaryEntry de in unit.armyList )
                {
                    ArmyData data = ( (Army) de.Value ).armyOBJ.GetComponent<ArmyData>();
                    if ( data != null )
                    {
                        info.sid = data.serverID;   //  固定值只用设置一次就可以了
                    }
                    CSProtoData.PVPBattleUnitGameObject go = new CSProtoData.PVPBattleUnitGameObject();

                    // Members at hp 0 or less keep only hp and name; the branch below fills the
                    // full state only for living members.
                    go.hp = data.hp;
                    go.name = data.name;

                    if ( go.hp > 0 )
                    {
                        if ( unit.armyType == 1 )
                        {
                            PVPActor actor = ( (Army) de.Value ).armyOBJ.GetComponent<PVPActor>();
                            go.name = actor.name;
                            go.cdTime = actor.CDTime;
                            go.currAnimName = actor.currentAnimName;
                            go.currFireTimes = actor.fireTimes;
                            go.inFiring = actor.inFiring;
                            go.needMove = actor.NeedMove;

                            // As in the enemy snapshot, a zero vector means "no next point" and
                            // nextMovePos is left null.
                            Vector3 nextMovePoint = actor.GetNextMovePoint();
                            if ( !nextMovePoint.Equals( Vector3.zero ) )
                            {
                                go.nextMovePos = new CSProtoData.V3();
                                go.nextMovePos.x = actor.nextMovePoint.x;
                                go.nextMovePos.y = actor.nextMovePoint.y;
                                go.nextMovePos.z = actor.nextMovePoint.z;
                            }

                            go.pos = new CSProtoData.V3();
                            go.pos.x = ( (Army) de.Value ).armyOBJ.transform.position.x;
                            go.pos.y = ( (Army) de.Value ).armyOBJ.transform.position.y;
                            go.pos.z = ( (Army) de.Value ).armyOBJ.transform.position.z;

                            go.quat = new CSProtoData.Quaternion();
                            go.quat.x = ( (Army) de.Value ).armyOBJ.transform.rotation.x;
                            go.quat.y = ( (Army) de.Value ).armyOBJ.transform.rotation.y;
                            go.quat.z = ( (Army) de.Value ).armyOBJ.transform.rotation.z;
                            go.quat.w = ( (Army) de.Value ).armyOBJ.transform.rotation.w;

                            if ( actor.GetSelectTarget() != null )
                            {
                                go.targetID = actor.GetSelectTarget().name;
                            }
                            else
                            {
                                go.targetID = null;
                            }

                            List<Vector3> movePath = actor.GetWayPoints();
                            if ( movePath != null )
                            {
                                go.movePath = new List<CSProtoData.V3>();
                                foreach ( Vector3 point in movePath )
                                {
                                    CSProtoData.V3 v3 = new CSProtoData.V3();
                                    v3.x = point.x;
                                    v3.y = point.y;
                                    v3.z = point.z;
                                    go.movePath.Add( v3 );
                                }
                            }

                            if ( data.bufferList != null )
                            {
                                go.buffs = new List<CSProtoData.PVPBuff>();
                                for ( int j = 0; j < data.bufferList.Count; j++ )
                                {
                                    CSProtoData.PVPBuff buff = new CSProtoData.PVPBuff();
                                    buff.bufferID = data.bufferList[j].bufferID;
                                    buff.bufferPid = data.bufferList[j].bufferPID;
                                    buff.bufferRestTime = data.bufferList[j].GetRestTime();
                                    buff.bufferSkillID = data.bufferList[j].bufferSkillID;
                                    buff.needBind = data.bufferList[j].needBindEffect;
                                    go.buffs.Add( buff );
                                }
                            }
                        }
                        else
                        {
                            PVPAutoFightTank tank = ( (Army) de.Value ).armyOBJ.GetComponent<PVPAutoFightTank>();

                            go.cdTime = tank.CDTime;
                            go.needMove = tank.NeedMove;

                            Vector3 nextMovePoint = tank.GetNextMovePoint();
                            if ( !nextMovePoint.Equals( Vector3.zero ) )
                            {
                                go.nextMovePos = new CSProtoData.V3();
                                go.nextMovePos.x = tank.nextMovePoint.x;
                                go.nextMovePos.y = tank.nextMovePoint.y;
                                go.nextMovePos.z = tank.nextMovePoint.z;
                            }

                            go.pos = new CSProtoData.V3();
                            go.pos.x = ( (Army) de.Value ).armyOBJ.transform.position.x;
                            go.pos.y = ( (Army) de.Value ).armyOBJ.transform.position.y;
                            go.pos.z = ( (Army) de.Value ).armyOBJ.transform.position.z;

                            go.quat = new CSProtoData.Quaternion();
                            go.quat.x = ( (Army) de.Value ).armyOBJ.transform.rotation.x;
                            go.quat.y = ( (Army) de.Value ).armyOBJ.transform.rotation.y;
                            go.quat.z = ( (Army) de.Value ).armyOBJ.transform.rotation.z;
                            go.quat.w = ( (Army) de.Value ).armyOBJ.transform.rotation.w;

                            // Unlike GetEnemyUnitsInfo, the turret rotation is always included
                            // here for groups other than infantry.
                            go.turrelQuat = new CSProtoData.Quaternion();
                            Quaternion rot = tank.GetTunrtRotation();
                            go.turrelQuat.x = rot.x;
                            go.turrelQuat.y = rot.y;
                            go.turrelQuat.z = rot.z;
                            go.turrelQuat.w = rot.w;

                            if ( tank.GetSelectTarget() != null )
                            {
                                go.targetID = tank.GetSelectTarget().name;
                            }
                            else
                            {
                                go.targetID = null;
                            }

                            List<Vector3> movePath = tank.GetWayPoints();
                            if ( movePath != null )
                            {
                                go.movePath = new List<CSProtoData.V3>();
                                foreach ( Vector3 point in movePath )
                                {
                                    CSProtoData.V3 v3 = new CSProtoData.V3();
                                    v3.x = point.x;
                                    v3.y = point.y;
                                    v3.z = point.z;
                                    go.movePath.Add( v3 );
                                }
                            }

                            // Buffs are copied one by one, with remaining time sampled at this
                            // moment.
                            if ( data.bufferList != null )
                            {
                                go.buffs = new List<CSProtoData.PVPBuff>();
                                for ( int j = 0; j < data.bufferList.Count; j++ )
                                {
                                    CSProtoData.PVPBuff buff = new CSProtoData.PVPBuff();
                                    buff.bufferID = data.bufferList[j].bufferID;
                                    buff.bufferPid = data.bufferList[j].bufferPID;
                                    buff.bufferRestTime = data.bufferList[j].GetRestTime();
                                    buff.bufferSkillID = data.bufferList[j].bufferSkillID;
                                    buff.needBind = data.bufferList[j].needBindEffect;
                                    go.buffs.Add( buff );
                                }
                            }
                        }
                    }
                    info.gos.Add( go );
                }
                fightInfos.Add( info );
            }

            return fightInfos;
        }
        return null;
    }
}
