// Protobuf messages of the game protocol: battle-server messages (C2B*/B2C*) and the unit state they carry.
// Fields are declared in ordinal order of their names and numbered 1, 2, 3 ... in that order.
using System.Collections.Generic;
using ProtoBuf;

namespace CSProtoData
{
    /// <summary>
    /// players reuses B2CSetScore, so each entry has the same four fields and tags as a standalone
    /// score message.
    /// </summary>
    [ProtoContract]
    public class B2CBattleFieldData
    {
        [ProtoMember(1)] public List<B2CUpdateFlagStatus> flags = new List<B2CUpdateFlagStatus>();
        [ProtoMember(2)] public List<B2CSetScore> players = new List<B2CSetScore>();
    }

    [ProtoContract]
    public class B2CCaptureFlag
    {
        [ProtoMember(1)] public int flagId;
        [ProtoMember(2)] public int group;
    }

    [ProtoContract]
    public class B2CCreateArmy
    {
        /// <summary>
        /// bornPlace is tag 1 here and in C2BCreateArmy, but tag 2 is createPoint here and uid
        /// there, so the two layouts part after the first field.
        /// </summary>
        [ProtoMember(1)] public int bornPlace;
        [ProtoMember(2)] public int createPoint;
        [ProtoMember(3)] public string pid;
        [ProtoMember(4)] public UnitInfo unitInfo;
    }

    /// <summary>
    /// With no members this message encodes to zero bytes; its type alone is the content, as with
    /// C2BGetBattleFieldData and C2BGetSocre.
    /// </summary>
    [ProtoContract]
    public class B2CKick
    {
    }

    [ProtoContract]
    public class B2CPong
    {
        /// <summary>
        /// sendTime is a long at tag 1 in both B2CPong and C2BPing, so the same bytes decode as
        /// either.
        /// </summary>
        [ProtoMember(1)] public long sendTime;
    }

    [ProtoContract]
    public class B2CSetScore
    {
        [ProtoMember(1)] public int createPoint;
        [ProtoMember(2)] public int flags;
        [ProtoMember(3)] public string pid;
        [ProtoMember(4)] public int score;
    }

    [ProtoContract]
    public class B2CUpdateFlagStatus
    {
        [ProtoMember(1)] public int flagId;
        [ProtoMember(2)] public int group;
        [ProtoMember(3)] public int progress;
    }

    [ProtoContract]
    public class B2CUseSkill
    {
        /// <summary>
        /// B2CUseSkill adds pid at tag 1 to the position and skillId of C2BUseSkill, so their tags
        /// differ: position is 2 here and 1 there.
        /// </summary>
        [ProtoMember(1)] public string pid;
        [ProtoMember(2)] public V3 position;
        [ProtoMember(3)] public int skillId;
    }

    [ProtoContract]
    public class BattleActionRequest
    {
        [ProtoMember(1)] public ArmyOperate armyOperate;
        [ProtoMember(2)] public string pid;
    }

    [ProtoContract]
    public class BattleMonsterInfo
    {
        [ProtoMember(1)] public List<PVPBattleUnitGameObject> gos = new List<PVPBattleUnitGameObject>();
        /// <summary>
        /// BattleMonsterInfo has gos at 1 and tid at 2, while PVPBattleUnitInfo puts sid between
        /// them and moves tid to 3.
        /// </summary>
        [ProtoMember(2)] public int tid;
    }

    [ProtoContract]
    public class BattleStateRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class BattleStateResponse
    {
        [ProtoMember(1)] public bool fighting;
        /// <summary>
        /// fighting and success read as false when omitted, so a missing fighting looks the same as
        /// one sent as false.
        /// </summary>
        [ProtoMember(2)] public long serverTime;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class C2BCreateArmy
    {
        [ProtoMember(1)] public int bornPlace;
        [ProtoMember(2)] public string uid;
    }

    [ProtoContract]
    public class C2BDamage
    {
        [ProtoMember(1)] public string attackGoId;
        [ProtoMember(2)] public int damage;
        [ProtoMember(3)] public string hurtGoId;
        [ProtoMember(4)] public int hurtType;
        [ProtoMember(5)] public int index;
        /// <summary>
        /// isBaoji reads as false when omitted, and damage, hurtType, index and skillId read as 0.
        /// </summary>
        [ProtoMember(6)] public bool isBaoji;
        [ProtoMember(7)] public int skillId;
    }

    [ProtoContract]
    public class C2BEnterFlagArea
    {
        [ProtoMember(1)] public int flagId;
        [ProtoMember(2)] public string goId;
    }

    [ProtoContract]
    public class C2BExitFlagArea
    {
        [ProtoMember(1)] public int flagId;
        [ProtoMember(2)] public string goId;
    }

    [ProtoContract]
    public class C2BGetBattleFieldData
    {
    }

    [ProtoContract]
    public class C2BGetSocre
    {
    }

    [ProtoContract]
    public class C2BPing
    {
        [ProtoMember(1)] public long sendTime;
    }

    [ProtoContract]
    public class C2BPushAllBattleData
    {
        /// <summary>
        /// key has no initializer and is null if omitted, while monsters and playerInfos start as
        /// empty lists.
        /// </summary>
        [ProtoMember(1)] public string key;
        [ProtoMember(2)] public List<BattleMonsterInfo> monsters = new List<BattleMonsterInfo>();
        [ProtoMember(3)] public List<PVPPlayerInfo> playerInfos = new List<PVPPlayerInfo>();
    }

    [ProtoContract]
    public class C2BUseSkill
    {
        [ProtoMember(1)] public V3 position;
        [ProtoMember(2)] public int skillId;
    }

    /// <summary>
    /// pos, nextMovePos, quat and turrelQuat are nested messages with no initializer and are null
    /// when omitted; movePath keeps its V3 entries in list order.
    /// </summary>
    [ProtoContract]
    public class PVPBattleUnitGameObject
    {
        [ProtoMember(1)] public List<PVPBuff> buffs = new List<PVPBuff>();
        [ProtoMember(2)] public float cdTime;
        [ProtoMember(3)] public string currAnimName;
        [ProtoMember(4)] public int currFireTimes;
        [ProtoMember(5)] public int hp;
        [ProtoMember(6)] public bool inFiring;
        [ProtoMember(7)] public List<V3> movePath = new List<V3>();
        [ProtoMember(8)] public string name;
        [ProtoMember(9)] public bool needMove;
        [ProtoMember(10)] public V3 nextMovePos;
        [ProtoMember(11)] public V3 pos;
        [ProtoMember(12)] public Quaternion quat;
        [ProtoMember(13)] public string targetID;
        [ProtoMember(14)] public Quaternion turrelQuat;
    }

    [ProtoContract]
    public class PVPBattleUnitInfo
    {
        [ProtoMember(1)] public List<PVPBattleUnitGameObject> gos = new List<PVPBattleUnitGameObject>();
        [ProtoMember(2)] public string sid;
        [ProtoMember(3)] public int tid;
    }

    [ProtoContract]
    public class PVPBuff
    {
        /// <summary>
        /// bufferRestTime is a float sent as fixed 32 bits; needBind reads as false when omitted.
        /// </summary>
        [ProtoMember(1)] public int bufferID;
        [ProtoMember(2)] public string bufferPid;
        [ProtoMember(3)] public float bufferRestTime;
        [ProtoMember(4)] public int bufferSkillID;
        [ProtoMember(5)] public bool needBind;
    }

    /// <summary>
    /// This is CSProtoData.Quaternion, not UnityEngine.Quaternion; by name order w is tag 1 and x,
    /// y, z follow, so converting to or from Unity's type must map components by name, not by
    /// position.
    /// </summary>
    [ProtoContract]
    public class Quaternion
    {
        [ProtoMember(1)] public float w;
        [ProtoMember(2)] public float x;
        [ProtoMember(3)] public float y;
        [ProtoMember(4)] public float z;
    }

    /// <summary>
    /// x, y and z are floats at tags 1 to 3, each written as a fixed 32-bit value.
    /// </summary>
    [ProtoContract]
    public class V3
    {
        [ProtoMember(1)] public float x;
        [ProtoMember(2)] public float y;
        [ProtoMember(3)] public float z;
    }
}
