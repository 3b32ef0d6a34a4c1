/*
 * Static helpers shared across a Unity game. They parse and format vectors, colours, times and
 * numbers, scale NGUI grids and panels to the screen aspect, cast rays at terrain and the navmesh,
 * check unit stats and red-dot conditions, and encode bytes with TripleDES or XOR. The largest
 * paths read JSON text from ResourceLoadManage under SceneSetting/. LoadSceneModel instantiates
 * and batches scene props over several frames, InitFightLevel builds tasks and their children
 * through MainUI's fightUI, and InitNPC and GetMoveCameraPath add NPCs and camera path points.
 * Shared mutable state is small: a pending-destination dictionary drained by FindPathing, the
 * connecting overlay with its shown flag, and a lazily created heat-distortion material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System;
using System.Text;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using LitJson;

/// <summary>
/// Derives from MonoBehaviour but keeps no per-instance state: every field is static or const. All
/// callers therefore share the same pending-destination dictionary, connecting overlay and cached
/// material, and APointInLine is the only public method that needs an instance.
/// </summary>
public class Common : MonoBehaviour
{
    //移动替换动作，渐变时间
    public const float moveTransTime = 0.2f;
    /// <summary>
    /// Read by ShowConnectUI. When it is true, the next call tears down the current overlay even if
    /// show is true. ShowConnectUI itself only ever sets it back to false.
    /// </summary>
    public static bool connectAnchorIsShow = false;

    /// <summary>
    /// Destinations waiting to be sent to each object's NavMeshAgent, keyed by the object, so one
    /// object holds at most one pending destination. AddFindPathingObject fills it and FindPathing
    /// removes one entry per call.
    /// </summary>
    public static Dictionary<GameObject, Vector3> needFindPathingObjectList = new Dictionary<GameObject, Vector3>();

    /// <summary>
    /// The overlay instance cloned by ShowConnectUI. It is kept so the next call can destroy it
    /// before cloning another, so at most one overlay made by this class is alive at a time.
    /// </summary>
    private static GameObject connectUI;

    /// <summary>
    /// Every member has an explicit value from 1 to 9, so a stored or sent number keeps its meaning
    /// if members are reordered. No member has the value 0.
    /// </summary>
    public enum PropName
    {
        /// <summary>
        /// 攻击
        /// </summary>
        ATK = 1,
        /// <summary>
        /// 防御
        /// </summary>
        DFS = 2,
        /// <summary>
        /// 生命值
        /// </summary>
        HP = 3,
        /// <summary>
        /// 暴击几率
        /// </summary>
        CRITRATE = 4,
        /// <summary>
        /// 伤害加成百分比
        /// </summary>
        HURTADDIN = 5,
        /// <summary>
        /// 伤害减免百分比
        /// </summary>
        HURTSUB = 6,
        /// <summary>
        /// 暴击加成
        /// </summary>
        CRITHURT = 7,
        /// <summary>
        /// CD时间减少
        /// </summary>
        CD = 8,
        /// <summary>
        /// 移动速度
        /// </summary>
        MOVESPEED = 9
    }

    //请求活动首充红点消息ID
    public const int TaskShowRedPointMsgID = 10000;
    /// <summary>
    /// Message identifiers in the 10000 range. Each constant holds a distinct value, and 10017 is
    /// unassigned between BaseUpdateRes and ShowFirstPayInRedID.
    /// </summary>
    public const int OpenBuyGoldUIMsgID = 10001;
    public const int OpenBuyOilUIMsgID = 10002;
    public const int OpenShopUIMsgID = 10003;
    public const int OpenChongZhiUIMsgID = 10004;
    public const int ShowArmyInfoAnchorMsgID = 10005;
    public const int UpdateMailItemMsgID = 10006;
    public const int CaptureStrongPointMsgID = 10007;
    public const int MailShowRedPointMsgID = 10008;
    public const int FriendShowRedPointMsgID = 10009;
    public const int PaTaNextRoundMsgID = 10010;
    //服务器检测有敏感字符搜索
    public const int SensitivityMsgID = 10011;
    public const int ShowPVPResetDataPanel = 10012;
    public const int UnShowPVPResetDataPanel = 10013;
    public const int ShowTianTiResPanel = 10014;
    //选中战友
    public const int SelectFieldFriend = 10015;
    public const int BaseUpdateRes = 10016;
    //首充红点
    public const int ShowFirstPayInRedID = 10018;
    //限时活动红点
    public const int ShowActivityRedID = 10019;
    //增加资源
    public const int ChongZhiResID = 10020;
    //vip
    public const int OpenVIPUIMsgID = 10021;
    //科技红点
    public const int ScienceRedPoint = 10022;
    public const int CampUpdateResID = 10023;
    //后勤是否有收益
    public const int LogistaticBaseRedPoint = 10024;
    public const int OpenUseItemSupplyUIMsgID = 10025;
    public const int OpenUseItemIronUIMsgID = 10026;
    //增加军营建筑物
    public const int CampBuildingInRedID = 10027;
    public const int UpdateChatBarMsgID = 10028;
    //一键领取邮件
    public const int CancleMaillAll = 10029;
    //回军营界面
    public const int GoJuntunScene = 10030;
    //显示首次活动奖励，每日登录奖励
    public const int ShowFirstACti = 10031;
    public const int ShowOnlineAwardUI = 10032;
    /// <summary>
    /// 关闭config弹窗
    /// </summary>
    public const int CloseConfigUI = 10033;
    /// <summary>
    /// closeLanguageUI
    /// </summary>
    public const int CloseLanguageUI = 10034;
    public const int CloseCharactorUI = 10035;
    public const int CloseJinJieUI = 10036;
    public const int SHowShopKingItem = 10037;
    public const int CheckRepireFactoryRedPoint = 10038;
    public const int CloseDiaoLuo = 10039;
    public const int OpenBuySupplyUIMsgID = 10040;
    public const int OpenBuyIronUIMsgID = 10041;
    public const int ShowChongZhiHongDianID = 10042;
    public const int ShowHourAwardID =10043;


    /// <summary>
    /// A second identifier range starting at 20000. 20002 and 20006 are unassigned, so the values
    /// are not contiguous.
    /// </summary>
    public const int OpenGroupFightMyTrooperAnchor = 20000;
    public const int CloseRepireAnchor = 20001;
    public const int CloseCommandCenter = 20003;
    public const int OpenRepireAnchor = 20004;
    public const int OpenCommandCenter = 20005;
    public const int OpenContributeBuildingAnchor = 20007;
    public const int CloseFightRecordAnchor = 20008;
    public const int CloseDetailFightRecordAnchor = 20009;
    public const int OpenGarrisonAnchor = 20010;
    public const int CloseGarrisonAnchor = 20011;
    public const int CloseContributeBuildingAnchor = 20012;

    /// <summary>
    /// Fight-count thresholds forming the chain 9 &lt; 27 &lt; 54 &lt; 99. The
    /// GetArmyFightNumberInfo methods and GetUnitFightNumbetEffectStatus use them to sort a unit's
    /// count into bands.
    /// </summary>
    public const int MAX_FIGHTCOUNT = 99;
    public const int MIDDLE_FIGHTCOUNT = 54;
    public const int LOW_FIGHTCOUNT = 27;
    /// <summary>
    /// A count below this makes both GetArmyFightNumberInfo methods set oneNoNumber. From here up
    /// to MIDDLE_FIGHTCOUNT they set oneAttReduce instead.
    /// </summary>
    public const int NEEDFIGHTCOUNT = 9;
    public const float OPEN_RANK_INTERVAL_TIME = 5f;
    //默认最大等级
    public const int MAX_LEVEL = 100;
    public const int EQUIPT_MAX_LEVEL = 100;//配件最大等级
    public const int ARMYTYPE_GROUND = 1;
    //默认最大品阶
    public const int MAX_CLAZ = 9;
    //在军营的层数
    public const int MAX_FLOOR = 60;
	void Start ()
	{

	}
	

	void Update ()
	{

	
	}

    /// <summary>
    /// Stores or replaces the pending destination for an object. Two calls before FindPathing runs
    /// keep only the second position. Nothing reaches the agent until FindPathing is called.
    /// </summary>
    public static void AddFindPathingObject(GameObject findPathingObject,Vector3 pos)
    {
        if (needFindPathingObjectList.ContainsKey(findPathingObject))
        {
            needFindPathingObjectList[findPathingObject]=pos;
        }else
        {
            needFindPathingObjectList.Add(findPathingObject, pos);
        }
    }


    /// <summary>
    /// 默认折射UV的Material，如果设备不支持图像特效，将会被设置为null
    /// </summary>
    /// <returns></returns>
    public static Material defaultHeatwaveMaterial;
    /// <summary>
    /// Creates the material on first use and returns the same instance afterwards. The image-effect
    /// check runs first, so on a device without image-effect support the result is null on every
    /// call, even if the field was set elsewhere.
    /// </summary>
    public static Material DefaultHeatwaveMaterial()
    {
        if (!SystemInfo.supportsImageEffects)
        {
            return null;
        }
        if (defaultHeatwaveMaterial != null)
        {
            return defaultHeatwaveMaterial;
        }
        // Shader.Find looks the shader up by name at run time, so a shader named HeatDistort must
        // be present in the built player.
        defaultHeatwaveMaterial = new Material(Shader.Find("HeatDistort"));
        defaultHeatwaveMaterial.name = "Heatwave-Default";
        return defaultHeatwaveMaterial;
    }

    /// <summary>
    /// 启动寻路
    /// </summary>
    public static void FindPathing()
    {
        // Sends one destination per call: the first entry the enumerator yields goes to the
        // object's agent and is then removed, so N pending objects need N calls. Dictionary does
        // not define which entry comes first. The break runs before the enumerator advances again,
        // so removing the entry inside the foreach raises no collection-modified exception.
        if (needFindPathingObjectList.Count > 0)
        {
            foreach (KeyValuePair<GameObject,Vector3> m in needFindPathingObjectList)
            {
                GameObject findPathingObject=m.Key;
                // The stored object must still exist and carry a NavMeshAgent. The entry is
                // removed only after SetDestination returns, so an exception here leaves it
                // pending for the next call.
                findPathingObject.GetComponent<NavMeshAgent>().SetDestination(m.Value);
                needFindPathingObjectList.Remove(findPathingObject);
                break;
            }
        }  
    }

    /// <summary>
    /// Moves the specified moveobject.移动物体是否成功
    /// </summary>
    /// <returns><c>true</c>, if move was moveed, <c>false</c> otherwise.</returns>
    /// <param name="moveobject">Moveobject.</param>
    /// <param name="targetpos">Targetpos.</param>
    public static bool Move(GameObject moveobject,Vector3 targetpos,bool needcollision=false)
    {
        // Starts as success, so without needcollision the object is always teleported to targetpos
        // with no navmesh check.
        bool result = true;
        if (needcollision)
        {
            NavMeshHit hit;
            // Casts along the navmesh from targetpos to the point 10 units straight below it,
            // restricted to area mask 1. Only the resulting hit position is inspected below; the
            // bool the call returns is not.
            NavMesh.Raycast(targetpos, new Vector3(targetpos.x, targetpos.y - 10, targetpos.z), out hit, 1);
            // A hit position whose components are all infinity counts as no navmesh at that spot.
            // The move then fails and the object stays where it was.
            if (hit.position.Equals(new Vector3(Mathf.Infinity, Mathf.Infinity, Mathf.Infinity)))
            {
                result = false;
            }
        }
        if (result)
        {
            moveobject.transform.position = targetpos;
        }
        return result;
    }

    /// <summary>
    /// Cans the move.
    /// </summary>
    /// <returns><c>true</c>, if move was caned, <c>false</c> otherwise.</returns>
    /// <param name="targetpos">Targetpos.</param>
    /// <param name="maskLayer">Mask layer.</param>
    public static bool CanMove(Vector3 targetpos,int maskLayer)
    {
        NavMeshHit hit;
        // Searches up to 1000 units around targetpos for the nearest navmesh point in area mask 1.
        // The sampled point is thrown away, so callers only learn whether one exists.
        bool hasHit=NavMesh.SamplePosition(targetpos,out hit,1000f,1);
        Debug.Log(hasHit);
        return (hasHit);
    }


    /// <summary>
    /// Gets the child.
    /// </summary>
    /// <returns>The child.</returns>
    /// <param name="findobject">Findobject.</param>
    /// <param name="childname">Childname.</param>
    public static Transform GetChild(Transform findobject,string childname,bool ignoreMain=false)
    {
        // Depth-first, pre-order search. The node itself is tested first (unless ignoreMain is
        // set), then each child subtree in index order. The first match wins, so with duplicate
        // names the one earliest in that order is returned.
        if (!ignoreMain)
        {
            if (childname.Equals(findobject.name))
            {
                return findobject;
            }
        }
        for (int i = 0; i < findobject.transform.childCount; i++)
        {
            // The recursive call uses the default ignoreMain of false, so only the starting node
            // can be skipped; every descendant is matched on its own name.
            Transform temp=GetChild(findobject.transform.GetChild(i),childname);
            if (temp != null)
            {
                return temp;
            }
        }
        // Null when no node in the subtree has the name. Callers that read .gameObject straight
        // off the result need that name to exist.
        return null;
    }



    public static float GetEffectDestoryTime(string effectname)
    {
        return 3f;
    }

    /// <summary>
    /// Gets the vector angle.获取两向量的角度
    /// </summary>
    /// <returns>The vector angle.</returns>
    /// <param name="from">From.</param>
    /// <param name="to">To.</param>
    public static float GetVectorAngle(Vector3 from,Vector3 to)
    {
        // Vector3.Angle is unsigned (0 to 180), so the sign comes from the Y of the cross product.
        // In Unity's left-handed axes, Cross(forward, right) points up, so a target clockwise from
        // from, seen from above, gives a positive angle. Example: from (0,0,1) to (1,0,0) returns
        // 90, and to (-1,0,0) returns -90. Parallel or opposite vectors have a zero cross product
        // and take the negative branch, so opposite vectors give -180.
        if (Vector3.Cross(from, to).y > 0)
        {
            return Vector3.Angle(from, to);
        }else
        {
            return -Vector3.Angle(from, to);
        }
    }

    /// <summary>
    /// Destorys the object.删除物体
    /// </summary>
    /// <param name="destroyobject">Destroyobject.</param>
    public static void DestoryObject(GameObject destroyobject)
    {
        // Object.Destroy removes the object at the end of the current frame, so it can still be
        // read until then.
        UnityEngine.Object.Destroy(destroyobject);
    }

    /// <summary>
    /// Gets the ray cast hit.射线碰撞
    /// </summary>
    /// <returns>The ray cast hit.</returns>
    /// <param name="startpos">Startpos.</param>
    /// <param name="endpos">Endpos.</param>
    /// <param name="layername">Layername.</param>
    public static RaycastHit[] GetRayCastHit(Vector3 startpos,Vector3 endpos,string layername)
    {
        // Both the direction and the maximum distance come from endpos - startpos, so the ray
        // covers exactly the segment between the two points. The mask holds the one named layer.
        // RaycastAll returns its hits in no guaranteed order.
        RaycastHit[] hit = Physics.RaycastAll(startpos, (endpos - startpos).normalized,(endpos-startpos).magnitude, 1<<LayerMask.NameToLayer(layername));
        return hit;
    }

    /// <summary>
    /// Cycles the fly position.循环路径
    /// </summary>
    /// <returns>The fly position.</returns>
    /// <param name="startpos">Startpos.</param>
    /// <param name="targetpos">Targetpos.</param>
    /// <param name="rotateangle">Rotateangle.</param>
    /// <param name="t">T.</param>
    public static Vector3 CycleFlyPos(Vector3 startpos,Vector3 targetpos,int rotateangle,float t)
    {
        // Builds a cubic Bezier from startpos to targetpos whose two inner control points bulge
        // away from the straight line, and returns the curve point at t. t = 0 gives startpos and
        // t = 1 gives targetpos.
        int index = 0;
        int ctrcount = 4;
        float offset = 0;
        Vector3[] ctrpoint=new Vector3[ctrcount];
        float d = (targetpos - startpos).magnitude;
        // The bulge grows with distance. For example, d = 8 falls in [6, 10) and gives offset 3.
        // Distances above 20 or below 3 fall through to an offset of 1.
        if (d >= 15 && d <= 20)
        {
            offset = 9;
        }else if (d >= 12 && d < 15)
        {
            offset = 6;
        }else if (d >= 10 && d < 12)
        {
            offset = 5;
        }else if (d >= 6 && d < 10)
        {
            offset = 3;
        }else if (d >= 4 && d < 6)
        {
            offset = 2;
        } else if (d >= 3 && d < 4)
        {
            offset = 1.5f;
        }else
        {
            offset = 1f;
        }
        // Both vectors are the same horizontal axis perpendicular to the travel: the forward
        // direction turned +90 degrees about world up equals the reverse direction turned -90
        // degrees. With travel along +Z both come out as +X.
        Vector3 up=Quaternion.AngleAxis(90,Vector3.up)*(targetpos-startpos).normalized;
        Vector3 down=Quaternion.AngleAxis(-90,Vector3.up)*(startpos-targetpos).normalized;
        // A 324-degree turn equals -36 degrees, so q1 tilts the forward direction and q2 tilts the
        // reverse direction by 36 degrees about the same axis. With travel along +Z both tilt
        // toward +Y, lifting the control points above the line.
        Quaternion q1=Quaternion.AngleAxis(324,up);
        Quaternion q2=Quaternion.AngleAxis(36,down);
        // A zero-degree rotation is the identity, so yaxis is simply the forward direction and
        // nyaxis the reverse direction.
        Vector3 yaxis=Quaternion.AngleAxis(0,Vector3.forward)*(targetpos-startpos).normalized;
        Vector3 nyaxis=Quaternion.AngleAxis(0,Vector3.forward)*(startpos-targetpos).normalized;
        // Turning 360 - rotateangle degrees about the reverse axis is the same rotation as
        // rotateangle degrees about the forward axis. Both control points therefore roll together
        // around the line: with rotateangle 90 the arc leans sideways instead of rising.
        Quaternion qr=Quaternion.AngleAxis(rotateangle,yaxis);
        Quaternion qnr=Quaternion.AngleAxis(360-rotateangle,nyaxis);
        ctrpoint[index] =startpos;
        index++;
        // Second control point: offset units from startpos along the tilted and rolled forward
        // direction.
        ctrpoint[index]=qr*(q1*(targetpos-startpos).normalized)*offset+startpos;
        index++;
        // Third control point: offset units back from targetpos along the tilted and rolled
        // reverse direction, which makes the arc symmetric about its middle.
        ctrpoint[index]=qnr*(q2*(startpos-targetpos).normalized)*offset+targetpos;
        index++;
        ctrpoint[index] = targetpos;
        Vector3 p0=ctrpoint[0];
        Vector3 p1=ctrpoint[1];
        Vector3 p2=ctrpoint[2];
        Vector3 p3=ctrpoint[3];

        // Cubic Bernstein form (1-t)^3 p0 + 3t(1-t)^2 p1 + 3t^2(1-t) p2 + t^3 p3. At t = 0.5 the
        // weights are 0.125, 0.375, 0.375 and 0.125. t is not clamped, so values outside 0..1
        // extrapolate past the ends.
        Vector3 position=Mathf.Pow((1-t),3)*p0+3*p1*t*Mathf.Pow((1-t),2)+3*p2*t*t*(1-t)+p3*Mathf.Pow(t,3);        
        return position;
    }


    /// <summary>
    /// Inclusive at both ends, and it takes max before min in the argument list. If max is less
    /// than min, no value passes.
    /// </summary>
    public static bool InBound1D(float max,float min,float value)
    {
        return (value<=max&&value>=min);
    }
    /// <summary>
    /// Ins the bound2 d.判断点在四边形内
    /// </summary>
    /// <returns><c>true</c>, if bound2 d was ined, <c>false</c> otherwise.</returns>
    /// <param name="maxpoint">Maxpoint.</param>
    /// <param name="minpoint">Minpoint.</param>
    /// <param name="point">Point.</param>
    public static bool InBound2D(Vector2 maxpoint,Vector2 minpoint,Vector2 point)
    {
        // Each axis goes through InBound1D, so points on an edge count as inside. The rectangle is
        // axis-aligned.
        bool inbound=InBound1D(maxpoint.x,minpoint.x,point.x);
        bool inbound2=InBound1D(maxpoint.y,minpoint.y,point.y);
        return (inbound&&inbound2);
    }
    /// <summary>
    /// Ins the bound3 d.判断点在盒体内
    /// </summary>
    /// <returns><c>true</c>, if bound3 d was ined, <c>false</c> otherwise.</returns>
    /// <param name="maxpoint">Maxpoint.</param>
    /// <param name="minpoint">Minpoint.</param>
    /// <param name="point">Point.</param>
    public static bool InBound3D(Vector3 maxpoint,Vector3 minpoint,Vector3 point)
    {
        // The same inclusive per-axis test on x, y and z, so the box is axis-aligned. Evaluation
        // stops at the first axis that fails.
        return InBound1D(maxpoint.x,minpoint.x,point.x)&&InBound1D(maxpoint.y,minpoint.y,point.y)&&InBound1D(maxpoint.z,minpoint.z,point.z);
    }


    /// <summary>
    /// Gets the name of the tag.
    /// </summary>
    /// <returns>The tag name.</returns>
    /// <param name="host">Host.</param>
    /// <param name="toself">If set to <c>true</c> toself.</param>
    public static string GetTagName(GameObject host, bool toself)
    {
        // With toself true the object's own tag is returned unchanged. With toself false, Player
        // maps to the string Emeny, and every other tag, Emeny or Untagged included, maps to
        // Player.
        string tag = host.tag;
        if (!toself)
        {
            if (tag.Equals("Player"))
            {
                return "Emeny";
            }
            return "Player";
        }
        return tag;
    }
    /// <summary>
    /// Objects the reset. 重置本地坐标系
    /// </summary>
    /// <param name="subobject">Subobject.</param>
    public static void ObjectReSet(GameObject subobject)
    {
        // Rotation is left as it was; only local position and scale are reset. ShowConnectUI calls
        // this after parenting so the values are relative to the new parent.
        subobject.transform.localPosition = Vector3.zero;
        subobject.transform.localScale = Vector3.one;
    }

    public bool APointInLine(Vector3 startpos, Vector3 endpos, Vector3 point)
    {
        // Uses the triangle inequality: for a point on the segment, distance(start, point) +
        // distance(point, end) equals the segment length. Example: start (0,0,0), end (10,0,0) and
        // point (5,0.5,0) give 5.025 + 5.025 = 10.05, within the 0.1 tolerance, so the result is
        // true. This is an instance method, so it needs a Common component to call.
        float tempDistance1 = Vector3.Distance(endpos, startpos);
        float tempDistance2 = Vector3.Distance(startpos, point);
        float tempDistance3 = Vector3.Distance(endpos, point);
        if (Mathf.Abs(tempDistance1 - (tempDistance2 + tempDistance3)) <= 0.1f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// String类型转化为Vector4
    /// </summary>
    /// <returns>The vector.</returns>
    /// <param name="str">String.</param>
    public static Vector4 StringToVector(string str)
    {
        // Accepts text like "(1.5, 2, 3, 4)" or "1.5,2,3,4". The strip runs only when a '(' is
        // present, and it then drops the first and last characters whatever they are.
        Vector4 vec4 = Vector4.zero;
        if (str.Contains("("))
        {
            str = str.Substring(1, str.Length - 2);
        }
        // Takes one comma-separated field per step: the text before the first comma becomes the
        // value and the rest is kept for the next step. With fewer than three commas, IndexOf
        // returns -1 and Substring throws.
        string x = str.Substring(0, str.IndexOf(","));
        str = str.Substring(str.IndexOf(",") + 1, str.Length - str.IndexOf(",") - 1);
        string y = str.Substring(0, str.IndexOf(","));
        str = str.Substring(str.IndexOf(",") + 1, str.Length - str.IndexOf(",") - 1);
        string z = str.Substring(0, str.IndexOf(","));
        str = str.Substring(str.IndexOf(",") + 1, str.Length - str.IndexOf(",") - 1);
        string w = str;

        // InvariantCulture fixes '.' as the decimal separator. The spaces left after each comma
        // are accepted by float.Parse's default number style.
        vec4.x = float.Parse(x, CultureInfo.InvariantCulture);
        vec4.y = float.Parse(y, CultureInfo.InvariantCulture);
        vec4.z = float.Parse(z, CultureInfo.InvariantCulture);
        vec4.w = float.Parse(w, CultureInfo.InvariantCulture);

        return vec4;
    }

    /// <summary>
    /// Converts to vector3string.字符串转化为三维向量
    /// </summary>
    /// <returns>The to vector3string.</returns>
    /// <param name="str">String.</param>
    public static Vector3 StringToVector3(string str)
    {
        // Same parsing as StringToVector, with three fields. Unity's Vector3.ToString output, such
        // as "(1.0, 2.0, 3.0)", parses here, and InitFightLevel and LoadSceneModel read every
        // position and rotation from JSON through it.
        Vector3 vec3 = Vector3.zero;
        if (str.Contains("("))
        {
            str = str.Substring(1, str.Length - 2);
        }
        string x = str.Substring(0, str.IndexOf(","));
        str = str.Substring(str.IndexOf(",") + 1, str.Length - str.IndexOf(",") - 1);
        string y = str.Substring(0, str.IndexOf(","));
        str = str.Substring(str.IndexOf(",") + 1, str.Length - str.IndexOf(",") - 1);
        string z = str;

        vec3.x = float.Parse(x, CultureInfo.InvariantCulture);
        vec3.y = float.Parse(y, CultureInfo.InvariantCulture);
        vec3.z = float.Parse(z, CultureInfo.InvariantCulture);

        return vec3;
    }

    /// <summary>
    /// Vector4s to string.四维向量转化为字符串
    /// </summary>
    /// <returns>The to string.</returns>
    /// <param name="vec4">Vec4.</param>
    public static string Vector4ToString(Vector4 vec4)
    {
        // Writes four comma-joined values with no parentheses or spaces. StringToVector reads this
        // form back because it skips its strip step when no '(' is present.
        float x = vec4.x;
        float y = vec4.y;
        float z = vec4.z;
        float w = vec4.w;

        string str = Convert.ToString(x) + "," + Convert.ToString(y) + "," + Convert.ToString(z) + "," + Convert.ToString(w);
        return str;
    }

    /// <summary>
    /// 颜色转化为字符串
    /// </summary>
    /// <returns>To string.</returns>
    /// <param name="color">Color.</param>
    public static string ColorToString(Color color)
    {
        // Produces "r,g,b,a" in the order StringToColor reads it back. Components are written as
        // stored.
        float r = color.r;
        float g = color.g;
        float b = color.b;
        float a = color.a;

        string str = Convert.ToString(r) + "," + Convert.ToString(g) + "," + Convert.ToString(b) + "," + Convert.ToString(a);

        return str;
    }

    /// <summary>
    /// Strings to color.字符串转化为颜色
    /// </summary>
    /// <returns>The to color.</returns>
    /// <param name="str">String.</param>
    public static Color StringToColor(string str)
    {
        // Unlike the vector parsers, this one does not strip parentheses, so the input must be
        // exactly four comma-separated numbers such as "1,0.5,0,1". The Color fields are set
        // directly, so values outside 0..1 are kept.
        Color color = new Color();

        string r = str.Substring(0, str.IndexOf(","));
        str = str.Substring(str.IndexOf(",") + 1, str.Length - str.IndexOf(",") - 1);
        string g = str.Substring(0, str.IndexOf(","));
        str = str.Substring(str.IndexOf(",") + 1, str.Length - str.IndexOf(",") - 1);
        string b = str.Substring(0, str.IndexOf(","));
        str = str.Substring(str.IndexOf(",") + 1, str.Length - str.IndexOf(",") - 1);
        string a = str;

        color.r = float.Parse(r, CultureInfo.InvariantCulture);
        color.g = float.Parse(g, CultureInfo.InvariantCulture);
        color.b = float.Parse(b, CultureInfo.InvariantCulture);
        color.a = float.Parse(a, CultureInfo.InvariantCulture);
        return color;
    }

    /// <summary>
    /// 检测成功率
    /// </summary>
    /// <param name="succ">成功率</param>
    /// <returns></returns>
    public static bool Success(float succ)
    {

        // When the text form of succ has a decimal point, the whole and fractional digits are
        // split so a fractional percentage becomes an exact integer ratio.
        string str = succ.ToString();

        int numerator = 0;
        int denominator = 0;
        if (str.Contains("."))
        {
            int index = str.IndexOf('.');
            string intStr = str.Substring(0, index);
            string point = str.Substring(index + 1, str.Length - index - 1);
            // This is 10 to the power of the digit count of the fraction. For example, 12.5 gives
            // point "5" and a multiplier of 10, a numerator of 125, and a denominator of 100 × 10 =
            // 1000, so the chance is 125/1000. A whole number n gives n/100 because the test uses
            // <.
            int pointCountMulti = (int)Mathf.Pow(10, point.Length);
            numerator = int.Parse(intStr) * pointCountMulti + int.Parse(point);
            denominator = 100 * pointCountMulti;
        }
        else
        {
            numerator = Mathf.FloorToInt(succ);
            denominator = 100;
        }

        // Random.Range with int arguments excludes the upper bound, so ran runs from 0 to
        // denominator - 1 and the test passes for exactly numerator of those values. Example: succ
        // 30 passes for 30 of 100 values. Succ 100 or more always succeeds, and 0 or less never
        // does.
        int ran = UnityEngine.Random.Range(0, denominator);
        if (ran < numerator)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 计算新的移动位置
    /// </summary>
    /// <returns>The move position.</returns>
    /// <param name="currentPos">Current position.</param>
    /// <param name="moveDirection">Move direction.</param>
    /// <param name="a">A.</param>
    /// <param name="v">V.</param>
    /// <param name="t">T.</param>
    public static Vector3 CalculateNewMovePos(Vector3 currentPos,Vector3 moveDirection,float a,float v,float t)
    {
        // The distance along moveDirection is v * Time.deltaTime + a * t^2 / 2: the velocity term
        // covers this frame and the acceleration term uses the caller's t. Example: v 2, deltaTime
        // 0.02, a 1 and t 0.1 give 0.04 + 0.005 = 0.045. moveDirection is not normalized here, so
        // its length scales the step.
        Vector3 newPos=currentPos+moveDirection*(v*Time.deltaTime+0.5f*a*Mathf.Pow(t,2f));
        return newPos;
    }

    /// <summary>
    /// Shows the net error.
    /// </summary>
    /// <param name="errorCode">Error code.</param>
    public static void ShowNetError(int errorCode)
    {

    }

    /// <summary>
    /// Rotates to target.
    /// </summary>
    /// <param name="from">From.</param>
    /// <param name="To">To.</param>
    public static void RotateToTarget(Transform from, Transform To)
    {
        // The direction includes any height difference, so the angle is measured against the full
        // 3D direction, while the turn itself is only about Y.
        Vector3 direction = (To.position - from.position).normalized;
        float angle = Common.GetVectorAngle(from.forward, direction);
        // Errors of 5 degrees or less are ignored, so repeated calls stop turning once the object
        // roughly faces the target. Transform.Rotate works in local space by default, so the turn
        // is about the object's own up axis.
        if (Mathf.Abs(angle) > 5)
        {
            from.Rotate(Vector3.up, angle);
        }
    }

    /// <summary>
    /// Gets the type of the unit.
    /// </summary>
    /// <returns>The unit type.</returns>
    /// <param name="orign">Orign.</param>
    public static int GetUnitType(Transform orign)
    {
        // Returns ArmyData.armyType, or 0 when the object has no ArmyData, so 0 also covers
        // objects that are not armies.
        ArmyData armyData = orign.gameObject.GetComponent<ArmyData>();
        if (armyData != null)
        {
            return armyData.armyType;
        }
        return 0;
    }

    /// <summary>
    /// Gets the target point distance sqr.获取点到点的距离
    /// </summary>
    /// <returns>The target point distance sqr.</returns>
    /// <param name="Orign">Orign.</param>
    /// <param name="targetPosition">Target position.</param>
    /// <param name="orignOffset">Orign offset.</param>
    /// <param name="targetOffset">Target offset.</param>
    public static float GetTargetPointDistanceSqr(Transform Orign, Vector3 targetPosition, float orignOffset = 0f, float targetOffset = 0f)
    {
        // Only the Y of each point is raised by its offset. The squared result avoids a square
        // root, so compare it with a squared range. Example: origin (0,0,0) with offset 1 and
        // target (3,1,4) with offset 0 give 9 + 0 + 16 = 25.
        Vector3 orign = Orign.position;
        Vector3 target = targetPosition;
        orign.y += orignOffset;
        target.y += targetOffset;
        return (target - orign).sqrMagnitude;
    }


    /// <summary>
    /// 取地表点坐标
    /// </summary>
    /// <returns></returns>
    public static Vector3 GetTerrainSurfacePoint(Vector3 pos)
    {
        // Casts straight down from height 50 at the given X and Z for 100 units, on the Terrain
        // layer only. Ground between heights 50 and -50 is found, and the Y of pos is ignored.
        int mask = 1 << LayerMask.NameToLayer("Terrain");
        Vector3 direction = Vector3.down;
        Vector3 origin = new Vector3(pos.x,50f,pos.z);
        RaycastHit hit;
        if (Physics.Raycast(origin, direction, out hit, 100f, mask))
        {
            return hit.point;
        }
        // A miss returns Vector3.zero, the same value a real hit at the world origin would return.
        return Vector3.zero;
    }

    /// <summary>
    /// Gets the terrain surace.
    /// </summary>
    /// <returns>The terrain surace.</returns>
    /// <param name="pos">Position.</param>
    public static GameObject GetTerrainSurace(Vector3 pos)
    {
        // The same downward cast as GetTerrainSurfacePoint, but it returns the object of the
        // collider hit, or null on a miss.
        int mask = 1 << LayerMask.NameToLayer("Terrain");
        Vector3 direction = Vector3.down;
        Vector3 origin = new Vector3(pos.x, 50f, pos.z);
        RaycastHit hit;
        if (Physics.Raycast(origin, direction, out hit, 100f, mask))
        {
            return hit.collider.gameObject;
        }
        return null;
    }

    /// <summary>
    /// 显示连接界面
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public static void ShowConnectUI(bool show = true, bool isChongZhi = false)
    {
        // Teardown step. It runs when an overlay is marked as shown or the caller asks to hide,
        // destroys the stored overlay, and clears both the reference and the flag.
        if (Common.connectAnchorIsShow||show==false)
        {
            if (connectUI != null)
            {
                UnityEngine.Object.Destroy(connectUI);
                connectUI = null;
            }
            Common.connectAnchorIsShow = false;
        }
        // Show step. Any overlay still referenced is destroyed first, so repeated calls replace
        // the overlay rather than stack copies.
        if (show)
        {
            if (connectUI != null)
            {
                UnityEngine.Object.Destroy(connectUI);
            }
            // CloneResource creates the overlay. The result is cast with 'as', so a failed load
            // gives null and the rest of the setup is skipped.
            connectUI = ResourceLoadManage.GetInstance().CloneResource("Art/UI/Connect/Connecting", Vector3.zero, Quaternion.identity) as GameObject;
            if (connectUI != null)
            {
                // While UserGride reports IsStart, the child named BK is moved to the gride layer.
                // The overlay prefab must contain a BK child, because the GetChild result is used
                // without a null check.
                if (UserGride.GetInstance().IsStart)
                {
                    GameObject bk = Common.GetChild(connectUI.transform, "BK").gameObject;
                    bk.layer = LayerMask.NameToLayer("gride");
                }
                // Parenting under the object named UICamera must come before ObjectReSet, because
                // the local position and scale it resets are relative to that parent.
                connectUI.transform.parent = GameObject.Find("UICamera").transform;
                connectUI.SetActive(show);
                // Each new clone gets a fresh Connecting component. IsChongZhi is written only
                // when the argument is true; otherwise the component keeps its own initial value.
                Connecting g = connectUI.AddComponent<Connecting>();
                if (isChongZhi)
                {
                    g.IsChongZhi = isChongZhi;
                }
                ObjectReSet(connectUI);
            }
        }
    }





    /// <summary>
    /// 设置UIGrid Cell的宽高
    /// </summary>
    /// <param name="grid"></param>
    public static void ResetUIGrid(UIGrid grid)
    {
        float multi;
        // The factor is (720 / height) * width / 1280, which is the screen aspect divided by 16:9.
        // Example: 1920x1080 gives 1.0, 2340x1080 gives 1.21875 and 1024x768 gives 0.75.
        if (((float)Screen.width / (float)Screen.height) < 1.5)
        {
            multi = (720) / (float)Screen.height * Screen.width/1280;
        }
        else
        {
            multi = (720) / (float)Screen.height * Screen.width/ 1280;
        }
        Debug.Log(multi);
        // The old width is saved before scaling so the grid can be shifted by the difference. With
        // cellWidth 200 and factor 1.21875 the cell becomes 243.75 and the grid moves 43.75 units
        // left; a factor below 1 moves it right. Each call scales the current size again, so two
        // calls apply the factor twice.
        float width = grid.cellWidth;
        Vector3 pos = grid.gameObject.transform.localPosition;
        grid.cellWidth = grid.cellWidth * multi;
        grid.cellHeight = grid.cellHeight * multi;
        pos.x = pos.x + (width - grid.cellWidth);
        grid.gameObject.transform.localPosition = pos;
    }

    /// <summary>
    /// Adjusts the screen aspect.遮罩适配
    /// </summary>
    /// <param name="bk">Bk.</param>
    public static void AdjustScreenAspect(Transform bk)
    {
        float multi;
        // Uses the same aspect factor as ResetUIGrid. Up to a 2:1 aspect the background scales
        // evenly in X and Y; beyond 2:1 only X is scaled and Y stays 1. Example: 2340x1080 is
        // about 2.17:1, so the scale becomes (1.21875, 1, 1).
        if (((float)Screen.width / (float)Screen.height) < 1.5f)
        {
            multi = (720) / (float)Screen.height * Screen.width / 1280;
            bk.localScale = new Vector3(multi, multi, 1f);
        }
        else if (((float)Screen.width / (float)Screen.height) >=1.5f && ((float)Screen.width / (float)Screen.height) <=2f)
        {
            multi = (720) / (float)Screen.height * Screen.width / 1280;
            bk.localScale = new Vector3(multi, multi, 1f);
        }
        else 
        {
            multi = (720) / (float)Screen.height * Screen.width / 1280;
            bk.localScale = new Vector3(multi, 1, 1);
        }
    }
    /// <summary>
    /// Scales only X by the aspect factor and keeps Y at 1, whatever the screen shape.
    /// </summary>
    public static void AdjustScreenAspect2(Transform bk)
    {
        float multix;
        float multiy;
        if (((float)Screen.width / (float)Screen.height) < 1.5f)
        {
            multix = (720) / (float)Screen.height * Screen.width / 1280;
            multiy = 1;
            bk.localScale = new Vector3(multix, multiy, 1f);
        }else
        {
            multix = (720) / (float)Screen.height * Screen.width / 1280;
            multiy = 1;
            bk.localScale = new Vector3(multix, multiy, 1);
        }
    }
    /// <summary>
    /// Adjusts the UI grid.
    /// </summary>
    /// <param name="grid">Grid.</param>
    public static void AdjustUIGrid(UIGrid grid)
    {
        float multi;
        if (((float)Screen.width / (float)Screen.height) < 1.5)
        {
            multi = (720) / (float)Screen.height * Screen.width/ 1280;
        }
        else
        {
            multi = (720) / (float)Screen.height * Screen.width / 1280;
        }
        // Scales both cell dimensions by the aspect factor without moving the grid, unlike
        // ResetUIGrid. Repeated calls compound the factor.
        grid.cellWidth = grid.cellWidth * multi;
        grid.cellHeight = grid.cellHeight * multi;
    }

	/// <summary>
	/// Gets the screen aspect.
	/// </summary>
	/// <returns>The screen aspect.</returns>
	public static float GetScreenAspect()
	{
		// Returns the aspect factor the other adjust methods use: 1.0 at 16:9, above 1 on wider
		// screens and below 1 on narrower ones.
		float multi;
		if (((float)Screen.width / (float)Screen.height) < 1.5)
		{
			multi = (720) / (float)Screen.height * Screen.width/ 1280;
		}
		else
		{
			multi = (720) / (float)Screen.height * Screen.width / 1280;
		}
		return multi;
	}

    /// <summary>
    /// Scrolls the view move.
    /// </summary>
    /// <param name="panel">Panel.</param>
    /// <param name="count">Count.</param>
    /// <param name="type">Type.</param>
    public static void ScrollViewMove(Transform panel,UIGrid grid,int count,int type)
    {
        // Moves the panel by count cells. Type 1 shifts X left by count scaled cell widths; any
        // other type shifts Y up by count scaled cell heights. Example: 200-wide cells, factor 1.2
        // and count 3 move X by -720.
        Vector3 pos = panel.localPosition;
        if (type == 1)
        {
            pos.x = pos.x - (count * (GetScreenAspect() * grid.cellWidth));
        }else
        {
            pos.y = pos.y + (count * (GetScreenAspect() * grid.cellHeight));
        }
        panel.localPosition = pos;
    }
    /// <summary>
    /// 设置材质颜色
    /// </summary>
    /// <param name="texture"></param>
    /// <param name="value"></param>
    public static void AdjustTextureColor(UITexture texture,float value=0.7f)
    {
        // Darkens the texture by multiplying RGB and forces alpha to 1. Calls compound: 0.7
        // applied twice leaves 0.49 of the original colour, and no original is stored to restore
        // from.
        texture.color = new Color(texture.color.r*value, texture.color.g*value, texture.color.b*value, 1.0f);
    }

    /// <summary>
    /// 重设ScrollView
    /// </summary>
    /// <param name="panel"></param>
    /// <param name="grid"></param>
    public static void ResetScrollView(UIPanel panel, UIGrid grid,int type)
    {
        // NGUI's finalClipRegion holds the clip centre in x and y and the clip size in z and w.
        Vector4 clipRange=panel.finalClipRegion;
        float width=clipRange.z;
        float height=panel.finalClipRegion.w;
        Vector3 pos = panel.gameObject.transform.localPosition;
        if (type == 1)
        {
            // Shifts the panel by half the clip size minus half a cell, so the first cell sits at
            // the clip's leading edge rather than its centre. Example: clip width 800 and
            // cellWidth 200 move X by -300. Type 1 is horizontal and any other value vertical.
            pos.x = pos.x - ((width / 2f) - (grid.cellWidth / 2f));
        }else
        {
            pos.y = pos.y + ((height / 2) - (grid.cellHeight / 2f));
        }
        panel.gameObject.transform.localPosition = pos;
    }

    /// <summary>
    /// 设置运动范围
    /// </summary>
    /// <param name="panel"></param>
    /// <param name="grid"></param>
    public static void SetPanelFillRange(UIPanel panel,UIGrid grid,int cols,int rows,bool isNewFill=false)
    {
        // UseFillRange receives the content size. With isNewFill false it is cols cells wide and
        // rows cells tall: for example, 3 by 4 cells of 200 by 100 give (600, 400).
        if (!isNewFill)
        {
            Vector2 fillRange=new Vector2(grid.cellWidth*cols,grid.cellHeight*rows);
            panel.UseFillRange=fillRange;
        }else
        {
            float height=0;
            // For rows of varying height, the height is the sum of each child's BoxCollider
            // size.y. Every direct child of the grid, inactive ones included, must have a
            // BoxCollider.
            for (int i = 0; i < grid.transform.childCount; i++)
            {
                Transform child=grid.transform.GetChild(i);
                float childHeight=child.gameObject.GetComponent<BoxCollider>().size.y;
                height=height+childHeight;
            }
            Vector2 fillRange=new Vector2(grid.cellWidth*cols,height);
            panel.UseFillRange=fillRange;
        }               
    }

    /// <summary>
    /// Sets the army item.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="item">Item.</param>
    public static void SetArmyItem(string iconName,string name, int level, int stars, Transform item, int nation,int Claz=0)
    {      
        // Fills a list item through child names found with GetChild. BKSprite, jinjeiLevel and
        // jinjieSprite must exist, because their lookups are used without a null check. ArmyName
        // and ArmyLevel only need their UILabel checked.
        UILabel armyName = GetChild(item, "ArmyName").gameObject.GetComponent<UILabel>();
        if (armyName != null)
        {
            armyName.text = name;
        }
        UISprite icon=GetChild(item,"BKSprite").gameObject.GetComponent<UISprite>();
        icon.spriteName=iconName;
        UILabel armyLevel = GetChild(item, "ArmyLevel").gameObject.GetComponent<UILabel>();
        if (armyLevel != null)
        {
            // The level text is GetLVString's channel-dependent prefix followed by the number,
            // such as "Lv 12".
            armyLevel.text = GetLVString() + level.ToString();
        }
        // The class label is not jinjeiLevel itself but the first child of jinjeiLevel's parent,
        // and that parent node is what gets shown or hidden.
        GameObject objNode= GetChild(item,"jinjeiLevel").parent.gameObject;
        UILabel jinJieLevel = objNode.transform.GetChild(0).gameObject.GetComponent<UILabel>();
        UISprite jinjieSprite=GetChild(item,"jinjieSprite").gameObject.GetComponent<UISprite>();
        if (jinJieLevel != null)
        {
            // Class 0, the default, hides the whole class node; a positive class shows it with the
            // number.
            if (Claz > 0)
            {
                objNode.SetActive(true);
                jinJieLevel.text = Claz.ToString();
            }else
            {
                objNode.SetActive(false);
            }
        }
        // Odd star counts use the container named odd and even counts the one named Even, and the
        // first stars children of that container are switched on. The method only switches objects
        // on: the other container and stars beyond the count keep their previous state. A count of
        // 0 activates Even but none of its children.
        if (stars % 2 == 1)
        {
            Transform odd = GetChild(item, "odd");
            if (odd != null)
            {
                
                odd.gameObject.SetActive(true);
                for (int i = 0; i < stars; i++)
                {
                    odd.GetChild(i).gameObject.SetActive(true);
                }
            }
        }else
        {
            Transform even = GetChild(item, "Even");
            if (even != null)
            {
                even.gameObject.SetActive(true);
                for (int i = 0; i < stars; i++)
                {
                    even.GetChild(i).gameObject.SetActive(true);
                }
            }
        }
    }


    /// <summary>
    /// Gets the move camera path.获取相机的移动路径
    /// </summary>
    public static void GetMoveCameraPath(string fightInfoFileName, int levelID)
    {
        string assetPath=string.Empty;
        int isABFile=0;
        // Reads the level JSON from SceneSetting. For the move path and the look path, it creates
        // one empty GameObject per point under the scene objects named MovePoints and LookPoints,
        // which must both exist.
        TextAsset fightInfo = ResourceLoadManage.GetInstance().GetResource("SceneSetting/" + fightInfoFileName) as TextAsset;
        if (fightInfo != null)
        {
            string strLine = fightInfo.text;
            JsonData jd = LitJson.JsonMapper.ToObject(strLine);
            JsonData levelType = jd["LevelType"];
            JsonData borthPoint = jd["BornPoint"];
            GameObject movePoints = GameObject.Find("MovePoints");
            GameObject lookPoints = GameObject.Find("LookPoints");
            //生成移动路径 
            int movePathCount = Mathf.CeilToInt(float.Parse((string)jd["MovePathPointCount"], CultureInfo.InvariantCulture));
            JsonData movePathInfo = jd["MovePathInfo"];
            for (int i = 0; i < movePathCount; i++)
            {
                Vector3 movePathPos = StringToVector3((string)movePathInfo[i]["Position"]);
                Vector3 movePathRot = StringToVector3((string)movePathInfo[i]["Rotation"]);
                GameObject point = new GameObject();
                // Points are named p0, p1 and so on in file order. Position is set in world space,
                // while the Euler rotation is set relative to the parent.
                point.name = "p" + i;
                point.transform.parent = movePoints.transform;
                point.transform.position = movePathPos;
                point.transform.localRotation = Quaternion.Euler(movePathRot);
            }
            //生成拾取路径
            int lookPathCount = Mathf.CeilToInt(float.Parse((string)jd["LookPathPointCount"], CultureInfo.InvariantCulture));
            JsonData lookCamera = jd["LookPathInfo"];
            for (int i = 0; i < lookPathCount; i++)
            {
                Vector3 lookCameraPos = StringToVector3((string)lookCamera[i]["Position"]);
                Vector3 lookCameraRot = StringToVector3((string)lookCamera[i]["Rotation"]);
                GameObject point = new GameObject();
                point.name = "p" + i;
                point.transform.parent = lookPoints.transform;
                point.transform.position = lookCameraPos;
                point.transform.localRotation = Quaternion.Euler(lookCameraRot);
            }
        }
    }
    /// <summary>
    /// 初始化NPC
    /// </summary>
    /// <param name="fileName"></param>
    public static void InitNPC(string fileName)
    {
        string assetPath = string.Empty;
        int isABFile = 0;
        // The JSON holds a Count string and an NPC array. Each entry is turned into an NPCInfo and
        // passed to fightUI.CreateNPC with its position, quaternion and attack timings.
        TextAsset fightInfo = ResourceLoadManage.GetInstance().GetResource("SceneSetting/" + fileName) as TextAsset;
        if (fightInfo != null)
        {
            string strLine = fightInfo.text;
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(strLine);
            LitJson.JsonData data = jd["Count"];
            LitJson.JsonData NPCdata = jd["NPC"];
            // Count is parsed again from its text at every loop test. Entries beyond Count are
            // ignored, and the array must hold at least Count entries.
            for (int i = 0; i < int.Parse(data.ToString()); i++)
            {

                // Each element is written back to JSON text and mapped onto NPCInfo by LitJson, so
                // its property names must match NPCInfo's members.
                NPCInfo npcInfo=JsonMapper.ToObject<NPCInfo>(NPCdata[i].ToString());
                MainUI.GetInstance().fightUI.CreateNPC(npcInfo.id, npcInfo.unitType, npcInfo.name, new Vector3(npcInfo.posx, npcInfo.posy, npcInfo.posz),
                    new Quaternion(npcInfo.quaternionx, npcInfo.quaterniony, npcInfo.quaternionz, npcInfo.quaternionw),
                    npcInfo.cdtime,npcInfo.attackcontinueTime,npcInfo.attackTimes);
            }

            // Attack targets are set in a second pass after every NPC has been created, so an NPC
            // can name a target that appears later in the array.
            for (int i=0;i<int.Parse(data.ToString());i++)
            {
                NPCInfo npcInfo = JsonMapper.ToObject<NPCInfo>(NPCdata[i].ToString());
                MainUI.GetInstance().fightUI.SetNPCAttackTarget(npcInfo.name, npcInfo.attackTargetName);
            }
        }
    }

    /// <summary>
    /// Inits the fight level.初始化关卡
    /// </summary>
    public static void InitFightLevel(string fightInfoFileName, int levelID,int levelType)
    {

        string assetPath = string.Empty;
        int isABFile = 0;
        // Reads the level JSON, places the fight camera and the player actor at BornPoint, and
        // builds each task with its children under the scene object TaskManager, but only for PVE,
        // CROWDCOOPERATION and ZHOUCHANG levels. Every value is a JSON string that is cast and
        // then parsed, so numbers and 0/1 flags must be quoted in the file. A malformed value
        // throws and stops the build partway.
        TextAsset fightInfo = ResourceLoadManage.GetInstance().GetResource("SceneSetting/" + fightInfoFileName) as TextAsset;
        if (fightInfo != null)
        {
            string strLine = fightInfo.text;
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(strLine);
            JsonData levelType1 = jd["LevelType"];
            JsonData borthPoint = jd["BornPoint"];
            // The camera and the player both use the same parsed BornPoint. The levelType passed
            // to CreatePlayerActor is this method's argument, not the file's LevelType text.
            MainUI.GetInstance().fightUI.SetFightCameraPosition(StringToVector3(borthPoint.ToString()));
            MainUI.GetInstance().fightUI.CreatePlayerActor(Common.StringToVector3(borthPoint.ToString()), levelType, string.Empty);
            
            #region 移动路径点位与相机路径点位的创建
            //生成移动路径 
            JsonData movePathPointCount = jd["MovePathPointCount"];
            if (movePathPointCount != null)
            {
                int movePathCount = Mathf.CeilToInt(float.Parse((string)jd["MovePathPointCount"], CultureInfo.InvariantCulture));
                JsonData movePathInfo = jd["MovePathInfo"];
                for (int i = 0; i < movePathCount; i++)
                {
                    Vector3 movePathPos = StringToVector3((string)movePathInfo[i]["Position"]);
                    Vector3 movePathRot = StringToVector3((string)movePathInfo[i]["Rotation"]);

                }
                //生成拾取路径
                int lookPathCount = Mathf.CeilToInt(float.Parse((string)jd["LookPathPointCount"], CultureInfo.InvariantCulture));
                JsonData lookCamera = jd["LookPathInfo"];
                for (int i = 0; i < lookPathCount; i++)
                {
                    Vector3 lookCameraPos = StringToVector3((string)lookCamera[i]["Position"]);
                    Vector3 lookCameraRot = StringToVector3((string)lookCamera[i]["Rotation"]);
                   
                }
            }
            #endregion
            #region 任务列表的创建
            // Any other LevelType text skips task creation entirely, so only the camera and player
            // are set up.
            if (levelType1.ToString().Equals("PVE")|| levelType1.ToString().Equals("CROWDCOOPERATION")||levelType1.ToString().Equals("ZHOUCHANG"))
            {
                // The matching LevelType enum value is stored on the FightLevel singleton before
                // tasks are counted and built.
                if (levelType1.ToString().Equals("PVE"))
                {
                    FightLevel.GetInstance().levelType = FightLevel.LevelType.PVE;
                }else if (levelType1.ToString().Equals("CROWDCOOPERATION"))
                {
                    FightLevel.GetInstance().levelType = FightLevel.LevelType.CROWDCOOPERATION;
                }else
                {
                    FightLevel.GetInstance().levelType = FightLevel.LevelType.ZHOUCHANG;
                }
                //生成任务  任务中可能含有带任务类型的点位
                int taskCount = Mathf.CeilToInt(float.Parse((string)jd["TaskCount"], CultureInfo.InvariantCulture));
                FightLevel.GetInstance().SetTaskCount(taskCount);
                JsonData taskInfo = jd["Info"];
                // TaskManager must exist in the scene; every created task is parented under it.
                GameObject taskOBJ = GameObject.Find("TaskManager");
                for (int i = 0; i < taskCount; i++)
                {
                    string taskName = (string)taskInfo[i]["TaskName"];
                    string taskDesc = (string)taskInfo[i]["TaskDesc"];
                    string taskDesc2 = (string)taskInfo[i]["TaskDesc2"];
                    int taskType = int.Parse((string)taskInfo[i]["TaskType"]);
                  
                    int WinCdnNumber = int.Parse((string)taskInfo[i]["TaskWinCdnNumber"]);
                    // Win and fail conditions are integer codes. As many are read as the matching
                    // Number field states, from WinCondition and FailCondition entries.
                    List<int> WinCdn = new List<int>();
                    JsonData winCdnInfo = taskInfo[i]["TaskWinCdnInfo"];
                    for (int j = 0; j < WinCdnNumber; j++)
                    {
                        WinCdn.Add(int.Parse((string)winCdnInfo[j]["WinCondition"]));
                    }
                    int failCdnNumber = int.Parse((string)taskInfo[i]["TaskFailCdnNumber"]);
                    List<int> failCdn = new List<int>();
                    JsonData failCdnInfo = taskInfo[i]["TaskFailCdnInfo"];
                    for (int j = 0; j < failCdnNumber; j++)
                    {
                        failCdn.Add(int.Parse((string)failCdnInfo[j]["FailCondition"]));
                    }
                    // Flags follow one rule: "1" is true and any other integer is false. A value
                    // that is not numeric makes int.Parse throw.
                    bool haveNumberTrigger = int.Parse((string)taskInfo[i]["HaveNumberTrigger"]) == 1 ? true : false;
                    int numberTriggerNumber = 0;
                    if (haveNumberTrigger)
                    {
                        numberTriggerNumber = int.Parse((string)taskInfo[i]["NumberTriggerNumber"]);
                    }
                    bool haveTaskTick = int.Parse((string)taskInfo[i]["HaveTaskTick"]) == 1 ? true : false;
                    float taskTickTime = 0f;
                    if (haveTaskTick)
                    {
                        taskTickTime = float.Parse((string)taskInfo[i]["TaskTickTime"], CultureInfo.InvariantCulture);
                    }
                    bool needBornUnit = int.Parse((string)taskInfo[i]["NeedBornUnit"]) == 1 ? true : false;
                    bool needFriendNeedAttachActor = int.Parse((string)taskInfo[i]["NeedFriendNeedAttachActor"]) == 1 ? true : false;
                    int taskEmenyType = int.Parse((string)taskInfo[i]["TaskEmenyType"]);
                    int taskID = int.Parse((string)taskInfo[i]["TaskID"]);
                    bool showNumber=int.Parse((string)taskInfo[i]["ShowNumber"])==1?true:false;
                    // CreateTask returns the task object. Its FightTask component supplies the
                    // shared numberTrigger and collects the camera move targets registered by the
                    // children below.
                    GameObject task = MainUI.GetInstance().fightUI.CreateTask(taskType, taskDesc, taskDesc2,WinCdn, failCdn, haveNumberTrigger, numberTriggerNumber, haveTaskTick,
                        taskTickTime, needBornUnit, needFriendNeedAttachActor, taskEmenyType,taskID,showNumber);
                    task.transform.parent = taskOBJ.transform;
                    //任务中可能含有进攻点，据点，单位，其中，据点和单位的团还要再根据情况添加战友，还要另创建一个路障
                    int taskChildNumber = int.Parse((string)taskInfo[i]["TaskChildNumber"]);
                    JsonData taskChildInfo = taskInfo[i]["TaskInfo"];
                    FightTask fightTask = task.GetComponent<FightTask>();
                    for (int j = 0; j < taskChildNumber; j++)
                    {
                        string taskChildType = (string)taskChildInfo[j]["ChildType"];
                        // A strong point gets the task's numberTrigger only when its own
                        // HaveNumberTrigger flag is 1, and a field name only when HasField is 1;
                        // otherwise null is passed for each.
                        if (taskChildType.Equals("StrongPoint"))
                        {
                            Vector3 position = StringToVector3((string)taskChildInfo[j]["Position"]);
                            Vector3 rotation = StringToVector3((string)taskChildInfo[j]["Rotation"]);
                            float progressTime = float.Parse((string)taskChildInfo[j]["ProgressTime"], CultureInfo.InvariantCulture);
                            int takenType = int.Parse((string)taskChildInfo[j]["TakenType"]);
                            bool isTaken = int.Parse((string)taskChildInfo[j]["IsTaken"]) == 1 ? true : false;
                            float fieldRadius = float.Parse((string)taskChildInfo[j]["FieldRadius"], CultureInfo.InvariantCulture);
                            bool haveNumberTrigger1 = int.Parse((string)taskChildInfo[j]["HaveNumberTrigger"]) == 1 ? true : false;                          
                            bool drawUpperText = int.Parse((string)taskChildInfo[j]["DrawUpperText"]) == 1 ? true : false;
                            string showHitText = (string)taskChildInfo[j]["ShowHitText"];
                            bool inTaskCameraMoveTargets = int.Parse((string)taskChildInfo[j]["InTaskCameraMoveTargets"]) == 1 ? true : false;
                            bool hasField= int.Parse((string)taskChildInfo[j]["HasField"]) == 1 ? true : false;
                            string FieldName = null;
                            if (hasField)
                            {
                                FieldName = (string)taskChildInfo[j]["FieldName"];
                            }
                            NumberTrigger numberTrigger = null;
                            if (haveNumberTrigger1)
                            {
                                numberTrigger = fightTask.numberTrigger;
                            }
                            // The created strong point is optionally registered as a camera target
                            // and then parented under the task.
                            GameObject strongPoint = MainUI.GetInstance().fightUI.CreateStrongPoint(position, fieldRadius, Quaternion.Euler(rotation), progressTime, isTaken, takenType, numberTrigger, 0, drawUpperText, showHitText,FieldName);
                            if (inTaskCameraMoveTargets)
                            {
                                fightTask.AddCameraMovePoint(strongPoint);
                            }
                            strongPoint.transform.parent = task.transform;
                        }
                        else if (taskChildType.Equals("BornUnitInfo"))
                        {
                            // BoCount is the number of unit groups. HaveTimeBornUnit adds a
                            // separate list of born-point IDs whose points join group 0 with the
                            // timed flag set.
                            int boCount = int.Parse((string)taskChildInfo[j]["BoCount"]);
                            bool haveTimeBo = int.Parse((string)taskChildInfo[j]["HaveTimeBornUnit"]) == 1 ? true : false;
                            List<int> timeBoIDList = new List<int>();
                            if (haveTimeBo)
                            {
                                int timeBoIDNumber = int.Parse((string)taskChildInfo[j]["TimeBornUnitIDNumber"]);
                                JsonData timeBoIDList1 = taskChildInfo[j]["IDList"];
                                for (int k = 0; k < timeBoIDNumber; k++)
                                {
                                    timeBoIDList.Add(int.Parse((string)timeBoIDList1[k]["ID"]));
                                }
                            }
                            // CreateBornUnitInfo is given the group count. Its BornUnitInfo
                            // component receives each born point below as it is matched to groups.
                            GameObject boInfo = MainUI.GetInstance().fightUI.CreateBornUnitInfo(boCount);                        
                            boInfo.transform.parent = task.transform;
                            BornUnitInfo bornUnitInfo = boInfo.GetComponent<BornUnitInfo>();
                            // boList[k] holds the born-point IDs of group k, read from
                            // BornBoInfo[k].IDList.
                            List<List<int>> boList = new List<List<int>>();
                            if (boCount > 0)
                            {
                                JsonData bornBoInfo = taskChildInfo[j]["BornBoInfo"];
                                for (int k = 0; k < boCount; k++)
                                {
                                    int bornUnitIDNumber = int.Parse((string)bornBoInfo[k]["BornUnitIDNumber"]);
                                    List<int> idList = new List<int>();
                                    for (int h = 0; h < bornUnitIDNumber; h++)
                                    {
                                        idList.Add(int.Parse((string)bornBoInfo[k]["IDList"][h]["ID"]));
                                    }
                                    boList.Add(idList);
                                }
                            }
                            // The key is looked up as BornUnitPoinInfo, so the JSON file must use
                            // the same spelling.
                            int bornUnitPointNumber=int.Parse((string)taskChildInfo[j]["BornUnitPointNumber"]);
                            JsonData bornUnitPointInfo = taskChildInfo[j]["BornUnitPoinInfo"];
                            for (int bup = 0; bup < bornUnitPointNumber; bup++)
                            {
                                Vector3 bunitPos = StringToVector3((string)bornUnitPointInfo[bup]["Position"]);
                                Vector3 bunitRot = StringToVector3((string)bornUnitPointInfo[bup]["Rotation"]);
                                float bunitDeltaTime = float.Parse((string)bornUnitPointInfo[bup]["BornDeltaTime"], CultureInfo.InvariantCulture); 
                                int bunitID = int.Parse((string)bornUnitPointInfo[bup]["BornUnitID"]);
                                bool isRepeater = int.Parse((string)bornUnitPointInfo[bup]["IsRepeater"]) == 1 ? true : false;
                                bool isback = int.Parse((string)bornUnitPointInfo[bup]["IsBack"]) == 1 ? true : false;
                                int bornTimes = int.Parse((string)bornUnitPointInfo[bup]["BornTimes"]);

                                // Each born point is created at its own position and rotation. Its
                                // BornUnit component gets the repeat, back, interval, spawn-count
                                // and unit-ID settings before its ID lists.
                                GameObject bunit = MainUI.GetInstance().fightUI.CreateBornPoint("BornUnit", bunitPos, Quaternion.Euler(bunitRot));
                                BornUnit bornUnitCtr = bunit.GetComponent<BornUnit>();
                                bornUnitCtr.isRepeater = isRepeater;
                                bornUnitCtr.isBack = isback;
                                bornUnitCtr.bornDeltaTime = bunitDeltaTime;
                                bornUnitCtr.SetBornTimes(bornTimes);
                                bornUnitCtr.bornUnitID=bunitID;
                                // A repeating point gets one ID list, in slot 0. A non-repeating
                                // point gets one list per spawn, in slots 0 to BornTimes - 1.
                                // Example: BornTimes 2 reads BornTimesInfo[0] and [1] and calls
                                // SetIDList(0, ...) and SetIDList(1, ...).
                                if (isRepeater)
                                {
                                    //如果是第一次出兵，或者能重复的话，那么列表中会存首次出兵的信息，那么调用编号0来初始化
                                    int repeateCount = int.Parse((string)bornUnitPointInfo[bup]["IDCount"]);
                                    JsonData IdList1 = bornUnitPointInfo[bup]["IDList"];
                                    List<int> repeateIDList = new List<int>();
                                    for (int r = 0; r < repeateCount; r++)
                                    {
                                        repeateIDList.Add(int.Parse((string)IdList1[r]["ID"]));
                                    }
                                    bornUnitCtr.SetIDList(0, repeateIDList);
                                }
                                else
                                {
                                    #region 这部分是为第一次出兵做准备，绕过了初始化编号为0的IDList的步骤
                                    JsonData bornTimeInfo = bornUnitPointInfo[bup]["BornTimesInfo"];
                                    for (int p = 0; p < bornTimes; p++)
                                    {
                                        int IDCount = int.Parse((string)bornTimeInfo[p]["IDCount"]);
                                        List<int> idList = new List<int>();
                                        for (int s = 0; s < IDCount; s++)
                                        {
                                            idList.Add(int.Parse((string)bornTimeInfo[p]["IDList"][s]["ID"]));
                                        }
                                        bornUnitCtr.SetIDList(p, idList);
                                    }
                                    #endregion
                                }
                                bunit.transform.parent = boInfo.transform;
                                bool inTaskCameraMoveTargets = int.Parse((string)bornUnitPointInfo[bup]["InTaskCameraMoveTargets"]) == 1 ? true : false;
                                if (inTaskCameraMoveTargets)
                                {
                                    fightTask.AddCameraMovePoint(bunit);
                                }
                                // A point whose ID is in the timed list joins group 0 with the
                                // true flag. The break stops at the first match, so a duplicated
                                // ID adds the point only once.
                                for (int id = 0; id < timeBoIDList.Count; id++)
                                {
                                    if (timeBoIDList[id]==bunitID)
                                    {
                                        bornUnitInfo.AddBornUnit(0, bunit,true);
                                        break;
                                    }
                                }
                                // The point is then added to every group whose ID list contains
                                // its ID, at most once per group. One point can therefore sit in
                                // several groups and in the timed set as well.
                                for (int bc = 0; bc < boList.Count; bc++)
                                {                                   
                                    List<int> idsBo = boList[bc];
                                    for (int ids = 0; ids < boList[bc].Count;ids++)
                                    {
                                        if (idsBo[ids]==bunitID)
                                        {
                                            bornUnitInfo.AddBornUnit(bc,bunit,false);
                                            break;
                                        }
                                    }
                                }

                            }                           
                        }
                        else if (taskChildType.Equals("Friend"))
                        {
                            // Friend children go under a new empty object named Friend, which is
                            // itself under the task.
                            int friendChildCount = int.Parse((string)taskChildInfo[j]["FriendChildCount"]);
                            JsonData firendInfo = taskChildInfo[j]["FriendInfo"];
                            GameObject friend = new GameObject("Friend");
                            friend.transform.parent = task.transform;
                            for (int k = 0; k < friendChildCount; k++)
                            {
                                string FriendType = (string)firendInfo[k]["FriendType"];
                                if (FriendType.Equals("Field"))
                                {
                                    Vector3 position = StringToVector3((string)firendInfo[k]["Position"]);                              
                                    // A friend Field uses fixed values: name Field, ID fieldID,
                                    // both radii 5, type 3, no number trigger and the last flag
                                    // false.
                                    GameObject field = MainUI.GetInstance().fightUI.CreateField("Field", "fieldID", 5f, 5f, position,Quaternion.identity, 3, null, false);
                                    field.transform.parent = friend.transform;
                                    bool inTaskCameraMoveTargets = int.Parse((string)firendInfo[k]["InTaskCameraMoveTargets"]) == 1 ? true : false;
                                    if (inTaskCameraMoveTargets)
                                    {
                                        fightTask.AddCameraMovePoint(field);
                                    }
                                }
                                else if (FriendType.Equals("Unit"))
                                {
                                    #region 创建战友
                                    int iD = int.Parse((string)firendInfo[k]["ID"]);
                                    string UnitType = (string)firendInfo[k]["UnitType"];
                                    Vector3 position = StringToVector3((string)firendInfo[k]["Position"]);
                                    Vector3 rotation = StringToVector3((string)firendInfo[k]["Rotation"]);                                
                                    bool needDrawPosSprite = int.Parse((string)firendInfo[k]["NeedDrawPosSprite"]) == 1 ? true : false;
                                    bool showUpperText = int.Parse((string)firendInfo[k]["ShowUpperText"]) == 1 ? true : false;
                                    string upperText = string.Empty;
                                    if (showUpperText)
                                    {
                                        upperText = (string)firendInfo[k]["UpperText"];
                                    }
                                    bool needNumberTrigger = int.Parse((string)firendInfo[k]["NeedNumberTrigger"]) == 1 ? true : false;
                                    bool isBack = int.Parse((string)firendInfo[k]["IsBack"]) == 1 ? true : false;
                                    bool inTaskCameraMoveTargets = int.Parse((string)firendInfo[k]["InTaskCameraMoveTargets"]) == 1 ? true : false;
                                    bool inSpecialTargets = int.Parse((string)firendInfo[k]["InSpecialTargets"]) == 1 ? true : false;
                                    NumberTrigger numberTrigger = null;
                                    if (needNumberTrigger)
                                    {
                                        numberTrigger = fightTask.numberTrigger;
                                    }
                                    List<GameObject> units = null;
                                    // UnitType picks the building type: ARTILLERY gives ARTILLERY,
                                    // FieldFriend gives NULL, and any other text gives BLOCKHOUSE.
                                    // Friend units pass 3 as BornUnit's second argument, where
                                    // Field and Unit children pass 2, and they use the task's own
                                    // enemy type.
                                    if (!UnitType.Equals("FieldFriend"))
                                    {
                                        if (UnitType.Equals("ARTILLERY"))
                                        {
                                            units = MainUI.GetInstance().fightUI.BornUnit(iD, 3, position,
                                                 Quaternion.Euler(rotation), fightTask.taskEmenyType, DefenseBuilding.DefenseBuildingType.ARTILLERY, false, null, isBack, showUpperText, upperText, numberTrigger, needDrawPosSprite);
                                        }
                                        else
                                        {
                                            units = MainUI.GetInstance().fightUI.BornUnit(iD, 3, position,
                                                 Quaternion.Euler(rotation), fightTask.taskEmenyType, DefenseBuilding.DefenseBuildingType.BLOCKHOUSE, false, null, isBack, showUpperText, upperText, numberTrigger, needDrawPosSprite);
                                        }
                                    }
                                    else
                                    {
                                        units = MainUI.GetInstance().fightUI.BornUnit(iD, 3, position,
                                              Quaternion.Euler(rotation), fightTask.taskEmenyType, DefenseBuilding.DefenseBuildingType.NULL, false, null, isBack, showUpperText, upperText, numberTrigger, needDrawPosSprite);
                                    }
                                    
                                    // BornUnit can return several objects for one ID. Each is
                                    // parented under Friend and registered according to the flags.
                                    for (int fc = 0; fc < units.Count; fc++)
                                    {
                                        ///战友
                                        units[fc].transform.parent = friend.transform;

                                        if (inTaskCameraMoveTargets)
                                        {
                                            fightTask.AddCameraMovePoint(units[fc]);
                                        }
                                        // Special targets go to every EndingField already under
                                        // the task, so an EndingField child must come earlier in
                                        // TaskInfo than the units that refer to it. With several
                                        // EndingFields, each one receives the unit.
                                        if (inSpecialTargets)
                                        {
                                            for (int um = 0; um < task.transform.childCount; um++)
                                            {
                                                if (task.transform.GetChild(um).name.Contains("EndingField"))
                                                {
                                                    TransformEndingPoint endingPoint = task.transform.GetChild(um).gameObject.GetComponent<TransformEndingPoint>();
                                                    endingPoint.AddSpecialTarget(units[fc]);
                                                }
                                            }
                                        }                                      
                                    }  
                                    #endregion
                                }
                            }

                        }
                        else if (taskChildType.Equals("EndingField"))
                        {
                            #region 创建终点移动区域
                            Vector3 position = StringToVector3((string)taskChildInfo[j]["Position"]);

                            bool haveNumberTrigger1 = int.Parse((string)taskChildInfo[j]["HaveNumberTrigger"]) == 1 ? true : false;
                            int reachType = int.Parse((string)taskChildInfo[j]["ReachType"]);
                            bool needDisappear = int.Parse((string)taskChildInfo[j]["NeedDisappear"]) == 1 ? true : false;
                            float radius = float.Parse((string)taskChildInfo[j]["Radius"], CultureInfo.InvariantCulture);
                            string showHitText = (string)taskChildInfo[j]["ShowHitText"];
                            bool drawMiniMapField = int.Parse((string)taskChildInfo[j]["DrawMiniMapField"]) == 1 ? true : false;
                            bool drawUpperText = int.Parse((string)taskChildInfo[j]["DrawUpperText"]) == 1 ? true : false;
                            bool inTaskCameraMoveTargets = int.Parse((string)taskChildInfo[j]["InTaskCameraMoveTargets"]) == 1 ? true : false;
                            NumberTrigger numberTrigger = null;
                            if (haveNumberTrigger1)
                            {
                                numberTrigger = fightTask.numberTrigger;
                            }
                            // ReachType 1 maps to SELF, 2 to FRIEND and 3 to EMENY; any other
                            // number keeps the SELF default.
                            TransformEndingPoint.ReachType reachTypeEnum = TransformEndingPoint.ReachType.SELF;
                            if (reachType == 1)
                            {
                                reachTypeEnum = TransformEndingPoint.ReachType.SELF;
                            }
                            else if (reachType == 2)
                            {
                                reachTypeEnum = TransformEndingPoint.ReachType.FRIEND;
                            }
                            else if (reachType == 3)
                            {
                                reachTypeEnum = TransformEndingPoint.ReachType.EMENY;
                            }
                            // The ending field is parented under the task here, so later children
                            // can find it by name for special targets. That lookup checks for
                            // EndingField in the child's name, so the object CreateEndingField
                            // returns must be named that way.
                            GameObject endingField = MainUI.GetInstance().fightUI.CreateEndingField(position, radius, numberTrigger, reachTypeEnum, needDisappear, drawMiniMapField, drawUpperText, showHitText);
                            endingField.transform.parent = task.transform;
                            if (inTaskCameraMoveTargets)
                            {
                                fightTask.AddCameraMovePoint(endingField);
                            }
                            #endregion
                        }
                        else if (taskChildType.Equals("Field"))
                        {
                            #region 创建据点方法位置
                            bool inTaskCameraMoveTargets = int.Parse((string)taskChildInfo[j]["InTaskCameraMoveTargets"]) == 1 ? true : false;

                            Vector3 position = StringToVector3((string)taskChildInfo[j]["Position"]);
                            Vector3 rotation = StringToVector3((string)taskChildInfo[j]["Rotation"]);
                            int fieldContentCount = int.Parse((string)taskChildInfo[j]["FieldContentCount"]);
                            float outRadius = float.Parse((string)taskChildInfo[j]["OutRadius"], CultureInfo.InvariantCulture);
                            float interRadius = float.Parse((string)taskChildInfo[j]["interRadius"], CultureInfo.InvariantCulture);
                            bool needNumberTrigger = int.Parse((string)taskChildInfo[j]["NeedNumberTrigger"]) == 1 ? true : false;
                            // The FieldID value is prefixed with Field, so "7" becomes "Field7".
                            // CreateField receives this ID and FieldName separately.
                            string fieldID = "Field"+(string)taskChildInfo[j]["FieldID"];
                            bool cantRemoveField= int.Parse((string)taskChildInfo[j]["CantRemoveField"]) == 1 ? true : false;
                            string fieldName=(string)taskChildInfo[j]["FieldName"];
                            NumberTrigger numberTrigger = null;
                            if (needNumberTrigger)
                            {
                                numberTrigger = fightTask.numberTrigger;
                            }
                            // Field children use type 2 and the file's radii, with interRadius
                            // passed before OutRadius. The JSON key interRadius starts in
                            // lowercase.
                            GameObject field = MainUI.GetInstance().fightUI.CreateField(fieldName, fieldID, interRadius, outRadius, position, Quaternion.Euler(rotation), 2, numberTrigger, cantRemoveField);
                            field.transform.parent = task.transform;
                            if (inTaskCameraMoveTargets)
                            {
                                fightTask.AddCameraMovePoint(field);
                            }
                            JsonData fieldInfo = taskChildInfo[j]["FieldInfo"];
                            for (int k = 0; k < fieldContentCount; k++)
                            {
                                int iD = int.Parse((string)fieldInfo[k]["ID"]);
                                string emenyType = (string)fieldInfo[k]["EmenyType"];
                                Vector3 unitPositon = StringToVector3((string)fieldInfo[k]["Position"]);
                                Vector3 unitRotation = StringToVector3((string)fieldInfo[k]["Rotation"]);
                                bool needDrawPosSprite = int.Parse((string)fieldInfo[k]["NeedDrawPosSprite"]) == 1 ? true : false;
                                bool showUpperText = int.Parse((string)fieldInfo[k]["ShowUpperText"]) == 1 ? true : false;
                                string upperText = string.Empty;
                                if (showUpperText)
                                {
                                    upperText = (string)fieldInfo[k]["UpperText"];
                                }
                                bool needNumberTrigger1 = int.Parse((string)fieldInfo[k]["NeedNumberTrigger"]) == 1 ? true : false;
                                bool isBack = int.Parse((string)fieldInfo[k]["IsBack"]) == 1 ? true : false;
                                bool inTaskCameraMoveTargets1 = int.Parse((string)fieldInfo[k]["InTaskCameraMoveTargets"]) == 1 ? true : false;
                                bool inSpecialTargets = int.Parse((string)fieldInfo[k]["InSpecialTargets"]) == 1 ? true : false;
                                NumberTrigger numberTrigger1 = null;
                                if (needNumberTrigger1)
                                {
                                    numberTrigger1 = fightTask.numberTrigger;
                                }
                                List<GameObject> units = null;
                                // EmenyType picks the building type as in the friend branch:
                                // ARTILLERY gives ARTILLERY, FieldEmeny gives NULL, and anything
                                // else gives BLOCKHOUSE. All three use the Defense enemy type.
                                if (!emenyType.Equals("FieldEmeny"))
                                {
                                    if (emenyType.Equals("ARTILLERY"))
                                    {
                                        units = MainUI.GetInstance().fightUI.BornUnit(iD, 2, unitPositon,
                                             Quaternion.Euler(unitRotation), FightTask.TaskEmenyType.Defense, DefenseBuilding.DefenseBuildingType.ARTILLERY, false, null, isBack, showUpperText, upperText, numberTrigger1, needDrawPosSprite);
                                    }
                                    else
                                    {
                                        units = MainUI.GetInstance().fightUI.BornUnit(iD, 2, unitPositon,
                                             Quaternion.Euler(unitRotation), FightTask.TaskEmenyType.Defense, DefenseBuilding.DefenseBuildingType.BLOCKHOUSE, false, null, isBack, showUpperText, upperText, numberTrigger1, needDrawPosSprite);
                                    }
                                }
                                else
                                {
                                    units = MainUI.GetInstance().fightUI.BornUnit(iD, 2, unitPositon,
                                       Quaternion.Euler(unitRotation), FightTask.TaskEmenyType.Defense, DefenseBuilding.DefenseBuildingType.NULL, false, null, isBack, showUpperText, upperText, numberTrigger1, needDrawPosSprite);
                                }
                               
                                // Only units with ArmyData are tagged with the field name and
                                // moved under the field. localRotation is set again after
                                // reparenting because changing the parent keeps the world
                                // rotation.
                                for (int u = 0; u < units.Count; u++)
                                {
                                    ArmyData armyData = units[u].GetComponent<ArmyData>();
                                    if (armyData != null)
                                    {
                                        armyData.SetFieldID(fieldName);
                                        units[u].transform.parent = field.transform;
                                        units[u].transform.localRotation = Quaternion.Euler(unitRotation);
                                    }
                                }

                                if (inTaskCameraMoveTargets1)
                                {
                                    for (int a = 0; a < units.Count; a++)
                                    {
                                        fightTask.AddCameraMovePoint(units[a]);
                                    }
                                }
                                // Unlike the friend branch, only the first EndingField under the
                                // task receives these units, because of the break after it.
                                if (inSpecialTargets)
                                {
                                    for (int um = 0; um < task.transform.childCount; um++)
                                    {
                                        if (task.transform.GetChild(um).name.Contains("EndingField"))
                                        {
                                            TransformEndingPoint endingPoint = task.transform.GetChild(um).gameObject.GetComponent<TransformEndingPoint>();
                                            for (int a = 0; a < units.Count; a++)
                                            {
                                                endingPoint.AddSpecialTarget(units[a]);
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                        else if (taskChildType.Equals("Unit"))
                        {
                            #region 创建单位点位
                            int iD = int.Parse((string)taskChildInfo[j]["ID"]);
                            Vector3 unitPositon = StringToVector3((string)taskChildInfo[j]["Position"]);
                            Vector3 unitRotation = StringToVector3((string)taskChildInfo[j]["Rotation"]);
                            bool needDrawPosSprite = int.Parse((string)taskChildInfo[j]["NeedDrawPosSprite"]) == 1 ? true : false;
                            bool showUpperText = int.Parse((string)taskChildInfo[j]["ShowUpperText"]) == 1 ? true : false;
                            // UpperText is read whether or not ShowUpperText is 1, so a Unit child
                            // must always carry that key.
                            string upperText = (string)taskChildInfo[j]["UpperText"];
                            bool needNumberTrigger = int.Parse((string)taskChildInfo[j]["NeedNumberTrigger"]) == 1 ? true : false;
                            bool isBack = int.Parse((string)taskChildInfo[j]["IsBack"]) == 1 ? true : false;
                            bool inTaskCameraMoveTargets = int.Parse((string)taskChildInfo[j]["InTaskCameraMoveTargets"]) == 1 ? true : false;
                            bool inSpecialTargets = int.Parse((string)taskChildInfo[j]["InSpecialTargets"]) == 1 ? true : false;
                            bool isForevar = int.Parse((string)taskChildInfo[j]["IsForevar"]) == 1 ? true : false;
                            NumberTrigger numberTrigger = null;
                            if (needNumberTrigger)
                            {
                                numberTrigger = fightTask.numberTrigger;
                            }
                            string UnitType = (string)taskChildInfo[j]["EmenyType"];
                            List<GameObject> units = null;
                            // Emeny uses the task's own enemy type and passes IsForevar.
                            // WanderTank reads WanderPoints and passes true with that list, plus
                            // IsForevar. DefenseBuilding picks the building type from DBType and
                            // omits the IsForevar argument. All cases other than Emeny use the
                            // Attack enemy type.
                            if (!UnitType.Equals("Emeny"))
                            {
                                if (UnitType.Equals("WanderTank"))
                                {
                                    int wanderPointsCount = int.Parse((string)taskChildInfo[j]["WanderPointsCount"]);
                                    JsonData wanderPoints = taskChildInfo[j]["WanderPoints"];
                                    List<Vector3> wandPoints = new List<Vector3>();
                                    for (int c = 0; c < wanderPointsCount; c++)
                                    {
                                        Vector3 wanderPoint = StringToVector3((string)wanderPoints[c]["WPoint"]);
                                        wandPoints.Add(wanderPoint);
                                    }
                                    units = MainUI.GetInstance().fightUI.BornUnit(iD, 2, unitPositon,
                                                 Quaternion.Euler(unitRotation), FightTask.TaskEmenyType.Attack, DefenseBuilding.DefenseBuildingType.NULL, true, wandPoints, isBack, showUpperText, upperText, numberTrigger, needDrawPosSprite,isForevar);
                                }
                                else if (UnitType.Equals("DefenseBuilding"))
                                {
                                    string dbType = (string)taskChildInfo[j]["DBType"];
                                    if (dbType.Equals("ARTILLERY"))
                                    {
                                        units = MainUI.GetInstance().fightUI.BornUnit(iD, 2, unitPositon,
                                                 Quaternion.Euler(unitRotation), FightTask.TaskEmenyType.Attack, DefenseBuilding.DefenseBuildingType.ARTILLERY, false, null, isBack, showUpperText, upperText, numberTrigger, needDrawPosSprite);
                                    }
                                    else if (dbType.Equals("BLOCKHOUSE"))
                                    {
                                        units = MainUI.GetInstance().fightUI.BornUnit(iD, 2, unitPositon,
                                                 Quaternion.Euler(unitRotation), FightTask.TaskEmenyType.Attack, DefenseBuilding.DefenseBuildingType.BLOCKHOUSE, false, null, isBack, showUpperText, upperText, numberTrigger, needDrawPosSprite);
                                    }
                                    else
                                    {
                                        units = MainUI.GetInstance().fightUI.BornUnit(iD, 2, unitPositon,
                                                 Quaternion.Euler(unitRotation), FightTask.TaskEmenyType.Attack, DefenseBuilding.DefenseBuildingType.NULL, false, null, isBack, showUpperText, upperText, numberTrigger, needDrawPosSprite);
                                    }
                                }
                            }
                            else
                            {
                                units = MainUI.GetInstance().fightUI.BornUnit(iD, 2, unitPositon,
                                                 Quaternion.Euler(unitRotation), fightTask.taskEmenyType, DefenseBuilding.DefenseBuildingType.NULL, false, null, isBack, showUpperText, upperText, numberTrigger, needDrawPosSprite,isForevar);
                            }
                            // Every returned unit is parented under the task and given the file's
                            // rotation again as its local rotation.
                            for (int u = 0; u < units.Count; u++)
                            {
                                ///单位
                                units[u].transform.parent = task.transform;
                                units[u].transform.localRotation = Quaternion.Euler(unitRotation);
                            }
                            if (inTaskCameraMoveTargets)
                            {
                                for (int a = 0; a < units.Count; a++)
                                {
                                    fightTask.AddCameraMovePoint(units[a]);
                                }
                            }
                            if (inSpecialTargets)
                            {
                                for (int um = 0; um < task.transform.childCount; um++)
                                {
                                    if (task.transform.GetChild(um).name.Contains("EndingField"))
                                    {
                                        TransformEndingPoint endingPoint = task.transform.GetChild(um).gameObject.GetComponent<TransformEndingPoint>();
                                        for (int a = 0; a < units.Count; a++)
                                        {
                                            endingPoint.AddSpecialTarget(units[a]);
                                        }
                                        break;
                                    }
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            #region 创建路障摄像机移动路径
                            // Any other ChildType becomes an empty object named OBJ at the given
                            // position, which can only serve as a camera move target.
                            GameObject task1 = new GameObject("OBJ");
                            Vector3 obstractPosition = StringToVector3((string)taskChildInfo[j]["Position"]);
                            bool inTaskCameraMoveTargets = int.Parse((string)taskChildInfo[j]["InTaskCameraMoveTargets"]) == 1 ? true : false;
                            task1.transform.parent = task.transform;
                            task1.transform.position = obstractPosition;
                            if (inTaskCameraMoveTargets)
                            {
                                fightTask.AddCameraMovePoint(task1);
                            }
                            #endregion
                        }
                    }
                }
                // Every object under TaskManager is deactivated after building, including any that
                // were there before this call, so none runs until something activates it.
                for (int c = 0; c < taskOBJ.transform.childCount; c++)
                {
                    taskOBJ.transform.GetChild(c).gameObject.SetActive(false);
                }               
            }
            #endregion      
        }
    }

    /// <summary>
    /// 预加载场景中用到的资源
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public static void PreLoadingRes(string sceneName)
    {
        // Loads each distinct prefab named in the scene file once, through the resource table,
        // without instantiating anything.
        TextAsset sceneSettingTxt = ResourceLoadManage.GetInstance().GetResource("SceneSetting/" + sceneName) as TextAsset;
        string assetPath = string.Empty;
        int isABFile = 0;
        List<string> loadedNames = new List<string>();
        if (sceneSettingTxt != null)
        {
            JsonData jd = LitJson.JsonMapper.ToObject(sceneSettingTxt.text);
            JsonData gameObjectArray = jd["GameObjects"];
            for (int i = 0; i < gameObjectArray.Count; i++)
            {
                // Names are trimmed before the duplicate check, so "Tree " and "Tree" count as
                // one.
                string objectName = ((string)gameObjectArray[i]["name"]).Trim();
                if (loadedNames.Contains(objectName))
                {
                    continue;
                }
                loadedNames.Add(objectName);
                Table.GetResourceTableInfo(objectName, out assetPath, out isABFile);
                GameObject prefab = ResourceLoadManage.GetInstance().GetResource(assetPath) as GameObject;
                if (prefab == null)
                {
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Loads the scene model.
    /// </summary>
    /// <returns>The scene model.</returns>
    /// <param name="sceneName">Scene name.</param>
    public static IEnumerator LoadSceneModel(string sceneName,bool isFightLevel=false)
    {
        string assetPath=string.Empty;
        int isABFile=0;
        List<GameObject> SceneNode = new List<GameObject>();
        // Captured before any prefab is created: every scene object that has no children at this
        // moment, including the empty parent nodes the loop below fills. FindObjectsOfType returns
        // active objects only. These nodes are batched at the end.
        foreach (GameObject objs in GameObject.FindObjectsOfType(typeof(GameObject)))
        {
            if (objs.transform.childCount <= 0)
            {
                SceneNode.Add(objs);
            }
        }  
        // Each GameObjects entry whose name does not contain Path is instantiated under its named
        // parent with the stored transform, lightmap data, tag, layer and optional components.
        // Entries whose name contains Path instead restyle the lightmap of an existing scene
        // object.
        TextAsset sceneSettingTxt = ResourceLoadManage.GetInstance().GetResource("SceneSetting/" + sceneName) as TextAsset;
        if (sceneSettingTxt != null)
        {
            string strLine = sceneSettingTxt.text;
            JsonData jd = LitJson.JsonMapper.ToObject(strLine);
            JsonData gameObjectArray = jd["GameObjects"];           
            for (int i = 0; i < gameObjectArray.Count; i++)
            {
                string objectName = (string)gameObjectArray[i]["name"];
                objectName = objectName.Trim();
                if (!objectName.Contains("Path"))
                {
                    string parentName = (string)gameObjectArray[i]["ParentName"];
                    // IsStatic is a float string. A value of 1 or more marks the object static and
                    // applies the lightmap index and scale-offset.
                    float isStatic = float.Parse((string)gameObjectArray[i]["IsStatic"], CultureInfo.InvariantCulture);
                    Vector3 pos = Vector3.zero;
                    Vector3 rot = Vector3.zero;
                    Vector3 sca = Vector3.zero;
                    Vector4 lmp = Vector4.zero;
                    float Idx=0;
                    JsonData position = gameObjectArray[i]["position"];
                    JsonData rotation = gameObjectArray[i]["rotation"];
                    JsonData scale = gameObjectArray[i]["scale"];
                    // LightingMap[0] holds the scale-offset in x, y, z and w and the lightmap
                    // Index, which is rounded up when applied, so 2.0 stays 2.
                    JsonData lightmap=gameObjectArray[i]["LightingMap"];
                    pos.x = float.Parse((string)position[0]["x"], CultureInfo.InvariantCulture);
                    pos.y = float.Parse((string)position[0]["y"], CultureInfo.InvariantCulture);
                    pos.z = float.Parse((string)position[0]["z"], CultureInfo.InvariantCulture);
                    rot.x = float.Parse((string)rotation[0]["x"], CultureInfo.InvariantCulture);
                    rot.y = float.Parse((string)rotation[0]["y"], CultureInfo.InvariantCulture);
                    rot.z = float.Parse((string)rotation[0]["z"], CultureInfo.InvariantCulture);
                    sca.x = float.Parse((string)scale[0]["x"], CultureInfo.InvariantCulture);
                    sca.y = float.Parse((string)scale[0]["y"], CultureInfo.InvariantCulture);
                    sca.z = float.Parse((string)scale[0]["z"], CultureInfo.InvariantCulture);
                    lmp.x = float.Parse((string)lightmap[0]["x"], CultureInfo.InvariantCulture);
                    lmp.y = float.Parse((string)lightmap[0]["y"], CultureInfo.InvariantCulture);
                    lmp.z = float.Parse((string)lightmap[0]["z"], CultureInfo.InvariantCulture);
                    lmp.w = float.Parse((string)lightmap[0]["w"], CultureInfo.InvariantCulture);
                    Idx = float.Parse((string)lightmap[0]["Index"], CultureInfo.InvariantCulture);
                   
                    string layer = (string)gameObjectArray[i]["Layer"];
                    string tag = (string)gameObjectArray[i]["Tag"];                  
                    string haveBoxCollider = (string)gameObjectArray[i]["HaveBoxCollider"];
                    Vector3 center = Vector3.zero;
                    Vector3 size = Vector3.zero;
                    // Center and Size are read only when HaveBoxCollider holds that exact text;
                    // any other value leaves the collider off.
                    if (haveBoxCollider.Equals("HaveBoxCollider"))
                    {
                        center = StringToVector3((string)gameObjectArray[i]["Center"]);
                        size = StringToVector3((string)gameObjectArray[i]["Size"]);
                    }
                    string dynamicObstacle = (string)gameObjectArray[i]["DynamicObstacle"];
                    string hittingBlock = (string)gameObjectArray[i]["HittingBlock"];
                    string blockObjectName = string.Empty;
                    // BlockObjectName is read only when HittingBlock is "1". The HittingBlock
                    // component is added later only when that name is not empty.
                    if (hittingBlock.Equals("1"))
                    {
                        blockObjectName= (string)gameObjectArray[i]["BlockObjectName"];
                    }
                    string block = (string)gameObjectArray[i]["Block"];
                    string blockObjectName2 = string.Empty;
                    string blockType = string.Empty;
                    if (block.Equals("1"))
                    {
                        blockObjectName2 = (string)gameObjectArray[i]["BlockObjectName2"];
                        blockType=(string)gameObjectArray[i]["BlockType"];
                    }

                    Table.GetResourceTableInfo(objectName, out assetPath, out isABFile);
                    if (isABFile == 1)
                    {
                    }else
                    {
                        // Entries with no asset path in the table, or whose parent cannot be found
                        // by name, are skipped without logging.
                        if (assetPath.Equals(string.Empty))
                        {
                            continue;
                        }
                        GameObject parent = GameObject.Find(parentName); 
                        if (parent != null)
                        {
                            GameObject o;                          
                            // When the asset is not held yet, the loaded object itself is yielded,
                            // which pauses the coroutine for one frame after the load. Assets
                            // already held are fetched without a pause, so first loads are spread
                            // over frames.
                            if (!ResourceLoadManage.GetInstance().HasResource(assetPath))
                            {
                                yield return o=ResourceLoadManage.GetInstance().GetResource(assetPath) as GameObject;
                            }else
                            {
                                o = ResourceLoadManage.GetInstance().GetResource(assetPath) as GameObject;
                            }
                            if (o == null)
                            {
                                continue;
                            }
                            GameObject go = UnityEngine.GameObject.Instantiate(o) as GameObject;
                            go.transform.parent = parent.transform;
                            // The transform values from the file are local, relative to the parent
                            // found by name.
                            go.transform.localPosition = pos;
                            go.transform.localScale = sca;
                            go.transform.localRotation = Quaternion.Euler(rot);
                            if (isStatic >= 1)
                            {
                                go.isStatic = true;
                                // The lightmap settings go on the object's own Renderer, so static
                                // entries need a Renderer on the prefab root.
                                go.GetComponent<Renderer>().lightmapIndex=Mathf.CeilToInt(Idx);
                                go.GetComponent<Renderer>().lightmapScaleOffset = lmp;
                            }                            
                            go.tag = tag;
                            go.layer = LayerMask.NameToLayer(layer);
                            if (haveBoxCollider.Equals("HaveBoxCollider"))
                            {
                                BoxCollider boxCollider = go.AddComponent<BoxCollider>();
                                boxCollider.center = center;
                                boxCollider.size = size;
                                // The added BoxCollider is always a trigger, whatever the file
                                // says.
                                boxCollider.isTrigger = true;
                            }
                            if (dynamicObstacle.Equals("1"))
                            {
                                MainUI.GetInstance().fightUI.AddDynameObstanceObj(go);
                            }
                            if (!blockObjectName.Equals(string.Empty))
                            {
                                //HittingBlock;
                                HittingBlock hittingBlocks = go.AddComponent<HittingBlock>();
                                hittingBlocks.blockObjectName = blockObjectName;
                            }
                            if (block.Equals("1"))
                            {
                                //Block
                                Block blocks = go.AddComponent<Block>();
                                blocks.blockObjectName = blockObjectName2;
                                // OTHERBLOCK selects that type; any other BlockType text becomes
                                // TREE.
                                if (blockType.Equals("OTHERBLOCK"))
                                {
                                    blocks.blockType = Block.BlockType.OTHERBLOCK;
                                }else
                                {
                                    blocks.blockType = Block.BlockType.TREE; 
                                }
                            }
                        }
                    }   
                }else
                {
                    // Path entries are not loaded from assets. An existing object with exactly
                    // that name receives the lightmap data and needs a Renderer; a missing one is
                    // skipped.
                    GameObject pathGO = GameObject.Find(objectName);
                    if (pathGO != null)
                    {
                        Vector4 lmp = Vector4.zero;
                        float Idx = 0;
                        JsonData lightmap = gameObjectArray[i]["LightingMap"];
                        lmp.x = float.Parse((string)lightmap[0]["x"], CultureInfo.InvariantCulture);
                        lmp.y = float.Parse((string)lightmap[0]["y"], CultureInfo.InvariantCulture);
                        lmp.z = float.Parse((string)lightmap[0]["z"], CultureInfo.InvariantCulture);
                        lmp.w = float.Parse((string)lightmap[0]["w"], CultureInfo.InvariantCulture);
                        Idx = float.Parse((string)lightmap[0]["Index"], CultureInfo.InvariantCulture);
                        pathGO.GetComponent<Renderer>().lightmapIndex = Mathf.CeilToInt(Idx);
                        pathGO.GetComponent<Renderer>().lightmapScaleOffset = lmp;
                    }
                }
            }
        }
        // StaticBatchingUtility.Combine merges the meshes under each node captured at the start.
        // Nodes that received children above have those new objects batched.
        for (int i = 0; i < SceneNode.Count; i++)
        {
            StaticBatchingUtility.Combine(SceneNode[i]);
        }

        // After loading, a fight level starts its fight setup; otherwise the main scene's loading
        // state is ended if a main scene exists.
        if (isFightLevel)
        {
            MainUI.GetInstance().fightUI.InitFightInfo();
        }else
        {
            if (MainUI.GetInstance().mainScene != null)
            {
                MainUI.GetInstance().mainScene.CancelLoading();
            }
        }
        
    }

    public static IEnumerator CombineModel(List<GameObject> SceneNodeList)
    {
        // Waits 3 seconds of scaled time, then batches only nodes with at least five children,
        // pausing 0.5 seconds after each batch to spread the cost over frames.
        yield return new WaitForSeconds(3f);
        for (int j = 0; j < SceneNodeList.Count; j++)
        {
            if (SceneNodeList[j].transform.childCount >= 5)
            {
                StaticBatchingUtility.Combine(SceneNodeList[j]);
                yield return new WaitForSeconds(0.5f);
            }
        }    
    }

    /// <summary>
    /// 获取国家缩写
    /// </summary>
    /// <param name="nation"></param>
    /// <returns></returns>
    public static string GetNation(int nation)
    {
        string Nation = string.Empty;
        // The BANSHU channel shows no nation text. Other channels wrap the localized name in
        // full-width parentheses.
        if (Game.GAME_CHANNELID == Game.BANSHU_ID)
        {
            Nation = string.Empty;
        }else
        {
            switch (nation)
            {
                case (int)CSProtoData.GActor.NationType.BG:
                    Nation = "（" + GameLangrage.GetCharactor("239") + "）";
                    break;
                case (int)CSProtoData.GActor.NationType.US:
                    Nation = "（" + GameLangrage.GetCharactor("240") + "）";
                    break;
                case (int)CSProtoData.GActor.NationType.DE:
                    Nation = "（" + GameLangrage.GetCharactor("241") + "）";
                    break;
                case (int)CSProtoData.GActor.NationType.RU:
                    Nation = "（" + GameLangrage.GetCharactor("242") + "）";
                    break;
                case (int)CSProtoData.GActor.NationType.JP:
                    Nation = "（" + GameLangrage.GetCharactor("243") + "）";
                    break;
                case (int)CSProtoData.GActor.NationType.KR:
                    Nation = "（" + GameLangrage.GetCharactor("244") + "）";
                    break;
                // Unknown nation values reuse the text of the BG case.
                default:
                    Nation = "（" + GameLangrage.GetCharactor("239") + "）";
                    break;
            }
        }      
        return Nation;
    }

    /// <summary>
    /// Ins the run field. 射线2D碰撞
    /// </summary>
    /// <returns><c>true</c>, if run field was ined, <c>false</c> otherwise.</returns>
    /// <param name="p0">P0.</param>
    /// <param name="p1">P1.</param>
    /// <param name="p2">P2.</param>
    /// <param name="p3">P3.</param>
    public static bool InRunField(Transform p0, Transform p1, Transform p2, Transform p3, Vector3 tempPos)
    {
        //测试排除Y轴的影响
        tempPos.y = 0;
        // Each t is the signed angle from an edge to the point, measured at the edge's start; by
        // GetVectorAngle, a positive value means the point is clockwise of the edge seen from
        // above. The point is inside when it is clockwise of p0→p1 and p2→p0 and counter-clockwise
        // of p2→p3 and p3→p1. Points exactly on an edge fail the strict tests.
        float t1 = GetVectorAngle(p1.position - p0.position, tempPos - p0.position);
        float t2 = GetVectorAngle(p3.position - p2.position, tempPos - p2.position);
        float t3 = GetVectorAngle(p1.position - p3.position, tempPos - p3.position);
        float t4 = GetVectorAngle(p0.position - p2.position, tempPos - p2.position);
        if (t1 > 0 && t2 < 0 && t3 < 0 && t4 > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ins the run field2. 射线2D碰撞(1/4大?)
    /// </summary>
    /// <returns><c>true</c>, if run field2 was ined, <c>false</c> otherwise.</returns>
    /// <param name="p0">P0.</param>
    /// <param name="p1">P1.</param>
    /// <param name="p2">P2.</param>
    /// <param name="p3">P3.</param>
    /// <param name="tempPos">Temp position.</param>
    public static bool InRunField2(Transform p0, Transform p1, Transform p2, Transform p3, Vector3 tempPos)
    {
        // Builds the axis-aligned bounding rectangle of the four corners on the XZ plane and
        // ignores Y. The comparisons are strict, so a point on the border is outside. For a
        // rotated quad this rectangle covers more than the quad itself.
        float maxx = Mathf.Max(Mathf.Max(Mathf.Max(p0.position.x, p1.position.x), p2.position.x), p3.position.x);
        float minx = Mathf.Min(Mathf.Min(Mathf.Min(p0.position.x, p1.position.x), p2.position.x), p3.position.x);
        float maxz = Mathf.Max(Mathf.Max(Mathf.Max(p0.position.z, p1.position.z), p2.position.z), p3.position.z);
        float minz = Mathf.Min(Mathf.Min(Mathf.Min(p0.position.z, p1.position.z), p2.position.z), p3.position.z);

        if ((tempPos.x > minx) && (tempPos.x < maxx) && (tempPos.z > minz) && (tempPos.z < maxz))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Restarts the effect.重新启动特效
    /// </summary>
    /// <param name="effect">Effect.</param>
    public static void RestartEffect(Transform effect)
    {

        // Only direct children are checked, so a ParticleSystem on the effect root or deeper down
        // is not restarted here. playOnAwake is set so each system also starts the next time its
        // object is enabled.
        for (int i = 0; i < effect.childCount; i++)
        {
            ParticleSystem ps = effect.GetChild(i).gameObject.GetComponent<ParticleSystem>();
            if (ps != null)
            {
                ps.playOnAwake = true;
                ps.Play();
            }
        }
    }
    /// <summary>
    /// 加密
    /// </summary>
    /// <param name="data"></param>
    /// <param name="key"></param>
    /// <param name="IV"></param>
    /// <returns></returns>
    public static Byte[] Encrypt(String data, Byte[] key, Byte[] IV)
    {
        MemoryStream mStream = new MemoryStream();

        // TripleDESCryptoServiceProvider defaults to CBC mode with PKCS7 padding, so the key must
        // be 16 or 24 bytes and the IV 8 bytes. The output is the UTF-8 length rounded up to the
        // next multiple of 8, with a whole extra block when it is already aligned. Example: 5
        // bytes give 8, and 8 bytes give 16.
        TripleDESCryptoServiceProvider tdsp = new TripleDESCryptoServiceProvider();
        //create encryptor
        CryptoStream cStream = new CryptoStream(mStream,
           tdsp.CreateEncryptor(key, IV), CryptoStreamMode.Write);

        //convert data to byte array
        Byte[] toEncrypt = new UTF8Encoding().GetBytes(data);

        //encrypt
        try
        {
            cStream.Write(toEncrypt, 0, toEncrypt.Length);
            // FlushFinalBlock writes the padded last block; reading mStream before it would miss
            // that block.
            cStream.FlushFinalBlock();

            // The array is copied out before finally closes the streams, so closing them does not
            // affect the returned bytes.
            Byte[] ret = mStream.ToArray();

            return ret;
        }
        catch (CryptographicException e)
        {
            // Only a CryptographicException thrown while writing or flushing is rewrapped as a
            // plain Exception with the original message. CreateEncryptor runs before the try, so
            // its errors pass through unchanged.
            throw new Exception("Encrypt Error: " + e.Message);
        }
        finally
        {
            cStream.Close();
            mStream.Close();
        }
    }
    /// <summary>
    /// 解密
    /// </summary>
    /// <param name="data"></param>
    /// <param name="key"></param>
    /// <param name="IV"></param>
    /// <returns></returns>
    public static String Decrypt(Byte[] data, Byte[] key, Byte[] IV)
    {
        // The inverse of Encrypt with the same key and IV. The stream strips the PKCS7 padding, so
        // the plaintext is shorter than data and the rest of the buffer stays zero.
        MemoryStream msDecrypt = new MemoryStream(data);
        TripleDESCryptoServiceProvider tdsp = new TripleDESCryptoServiceProvider();
        CryptoStream csDecrypt = new CryptoStream(msDecrypt, tdsp.CreateDecryptor(key, IV), CryptoStreamMode.Read);
        Byte[] fromEncrypt = new Byte[data.Length];

        try
        {
            // Reads until the stream ends: one Read may return a single block. The buffer is sized
            // to the ciphertext length, which is never shorter than the plaintext.
            csDecrypt.ReadAtLeast(fromEncrypt, fromEncrypt.Length, false);
            // Finds the last non-zero byte and keeps everything up to it, cutting the zero tail.
            // Plaintext that itself ends in zero bytes loses them. An all-zero buffer, as from an
            // empty plaintext, still keeps one zero byte, because len starts at 0 and len + 1
            // bytes are copied.
            int len = 0;
            for (int i = fromEncrypt.Length - 1; i >= 0; i--)
            {
                if (fromEncrypt[i] != (byte)0)
                {
                    len = i;
                    break;
                }
            }
            byte[] data1 = new byte[len + 1];
            Array.Copy(fromEncrypt, data1, data1.Length);
            //convert byte array to string
            String result = new UTF8Encoding().GetString(data1);
            return result;
        }
        catch (CryptographicException e)
        {
            // A wrong key, IV or padding found during the read becomes a plain Exception.
            // CreateDecryptor runs before the try, so its errors are not rewrapped.
            Debug.Log("Decrypt Error:");
            throw new Exception("Decrypt Error: " + e.Message);
        }
        finally
        {
            csDecrypt.Close();
            msDecrypt.Close();
        }
    }

    /// <summary>
    /// 计算士兵在指定位置周围的站位
    /// </summary>
    /// <returns>The solider positions.</returns>
    /// <param name="pos">Center position.</param>
    /// <param name="soliderCount">Solider count.</param>
    /// <param name="forward">Forward.</param>
    public static Vector3[] GetSoliderMovePos(Vector3 pos, int soliderCount, Vector3 forward)
    {
        List<Vector3> positions = new List<Vector3>();
        // The first soldier stands on pos itself. Each further soldier is placed in alternating
        // left and right pairs behind it. A count of 0 or 1 still returns the single centre
        // position.
        positions.Add(pos);
        float angle = GetVectorAngle(Vector3.forward, forward);
        int side = -1;
        for (int i = 0; i < soliderCount - 1; i++)
        {
            // i / 2 is integer division, so each pair shares a distance: i 0 and 1 are 1 unit left
            // and right, i 2 and 3 are 2 units, i 4 and 5 are 3 units. The back offset alternates
            // by pair, -0.75 for pairs 0, 2 and 4 and -0.5 for pairs 1 and 3. Example: 5 soldiers
            // give local offsets (0,0,0), (-1,0,-0.75), (1,0,-0.75), (-2,0,-0.5) and (2,0,-0.5).
            float sideOffset = (i / 2 + 1) * side;
            float backOffset = (i / 2 % 2 == 0) ? -0.75f : -0.5f;
            // The local layout is turned about world up by the signed angle between world forward
            // and the given forward, so the rows line up with the move direction.
            Vector3 offset = Quaternion.AngleAxis(angle, Vector3.up) * new Vector3(sideOffset, 0f, backOffset);
            positions.Add(pos + offset);
            side *= -1;
        }
        return positions.ToArray();
    }

    /// <summary>
    /// 在范围内随机取一个技能特效的地表点
    /// </summary>
    /// <returns>The random point.</returns>
    /// <param name="radius">Radius.</param>
    /// <param name="Point">Center point.</param>
    /// <param name="secRadius">Inner radius.</param>
    public static Vector3 CreateRamdomSkillEffectPoint(float radius, Vector3 Point, float secRadius)
    {
        // range is drawn from 0 to radius - secRadius and then scales a random point inside the
        // unit circle, so the result lies within radius - secRadius of Point on the XZ plane,
        // snapped to the terrain. Example: radius 10 and secRadius 4 keep it within 6 units. When
        // secRadius exceeds radius, or the terrain ray misses, Vector3.zero comes back.
        if (secRadius <= radius)
        {
            float range = UnityEngine.Random.Range(0f, radius - secRadius);
            Vector2 offset = UnityEngine.Random.insideUnitCircle * range;
            return GetTerrainSurfacePoint(new Vector3(Point.x + offset.x, Point.y, Point.z + offset.y));
        }
        return Vector3.zero;
    }

    /// <summary>
    /// 按真实时间等待，不受timeScale影响
    /// </summary>
    /// <param name="delay">Delay.</param>
    public static IEnumerator WaitForRealSeconds(float delay)
    {
        // Polls realtimeSinceStartup once per frame, so the wait continues with Time.timeScale at
        // 0. It can overshoot by up to a frame, and a delay of 0 or less yields no frames of its
        // own.
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + delay)
        {
            yield return null;
        }
    }

    /// <summary>
    /// 按部队ID对命中的单位分组
    /// </summary>
    /// <returns>The unit group.</returns>
    /// <param name="hitUnitList">Hit unit list.</param>
    public static Hashtable GetUnitGroup(List<GameObject> hitUnitList)
    {
        Hashtable unitGroup = new Hashtable();
        // Null entries, including destroyed objects, which compare equal to null in Unity, are
        // removed from the caller's own list, so the argument is changed.
        hitUnitList.RemoveAll(unit => unit == null);
        for (int i = 0; i < hitUnitList.Count; i++)
        {
            // Objects without ArmyData are skipped. The rest are grouped by ArmyData.id in list
            // order, so unitGroup[id] is a List<GameObject>, and the keys are boxed ints.
            ArmyData armyData = hitUnitList[i].GetComponent<ArmyData>();
            if (armyData == null)
            {
                continue;
            }
            int id = armyData.id;
            if (unitGroup.ContainsKey(id))
            {
                ((List<GameObject>)unitGroup[id]).Add(hitUnitList[i]);
            }
            else
            {
                List<GameObject> units = new List<GameObject>();
                units.Add(hitUnitList[i]);
                unitGroup[id] = units;
            }
        }
        return unitGroup;
    }

    /// <summary>
    /// 获取距今多久之前的描述
    /// </summary>
    /// <returns>The time text.</returns>
    /// <param name="time">Time in milliseconds.</param>
    public static string GetAgoTimebefore(long time)
    {
        // Division binds before subtraction: time is turned from milliseconds into seconds and
        // then subtracted from the current server time, which is in seconds.
        long passed = ClockTimerManager.GetInstance().GetCurrentServerTime() - time / 1000L;
        // The two Chinese language types join the parts with no spaces; other languages put a
        // space between the amount, the unit text and the text for key 482.
        bool isChinese = GameLangrage.languageType == GameLangrage.LanguageType.CHANESEJIAN || GameLangrage.languageType == GameLangrage.LanguageType.CHANESEJFAN;
        string separator = isChinese ? string.Empty : " ";
        string amount;
        string unitKey;
        // Whole-number division picks the amount: 0 or less shows 1 with key 63, up to 60 shows
        // passed with key 63, up to 3600 shows passed / 60 with key 367, up to 86400 shows passed
        // / 3600 with key 363, and beyond that passed / 86400 with key 234. Example: 7300 gives 2
        // with key 363.
        if (passed <= 0L)
        {
            amount = "1";
            unitKey = "63";
        }
        else if (passed <= 60L)
        {
            amount = passed.ToString();
            unitKey = "63";
        }
        else if (passed <= 3600L)
        {
            amount = (passed / 60L).ToString();
            unitKey = "367";
        }
        else if (passed <= 86400L)
        {
            amount = (passed / 3600L).ToString();
            unitKey = "363";
        }
        else
        {
            amount = (passed / 86400L).ToString();
            unitKey = "234";
        }
        return amount + separator + GameLangrage.GetCharactor(unitKey) + separator + GameLangrage.GetCharactor("482");
    }


	/// <summary>
	/// Saves the zip.
	/// </summary>
	/// <returns><c>true</c>, if zip was saved, <c>false</c> otherwise.</returns>
	/// <param name="zipName">Zip name.保存到文件</param>
	/// <param name="url">URL.</param>
	/// <param name="ZipByte">Zip byte.</param>
	/// <param name="password">Password.</param>
	public static bool SaveZip(string zipName, string url, byte[] ZipByte, string password = null)
	{
		bool isSaveSuccess = true;
		FileStream fs = null;
		ZipInputStream zipInputStream = null;
		ZipEntry zipEntry = null;
		// zipName becomes a directory under persistentDataPath, created if it is missing, and the
		// archive is unpacked into it.
		zipName = Application.persistentDataPath + "/" + zipName;
        Debug.Log(zipName);
		if (!Directory.Exists(zipName))
		{
			Directory.CreateDirectory(zipName);
		}
		// rootPath is the full directory path with forward slashes and exactly one trailing slash,
		// so the prefix test below cannot match a sibling directory whose name merely starts the
		// same way.
		string rootPath = Path.GetFullPath(zipName).Replace('\\', '/').TrimEnd('/') + "/";
		try
		{
			string fileName;
			Stream reader = new MemoryStream(ZipByte);
			zipInputStream = new ZipInputStream(reader);
			// The password is set only when it is not empty; encrypted entries cannot be read
			// without it.
			if (!string.IsNullOrEmpty(password))
			{
				zipInputStream.Password = password;
			}
			while ((zipEntry = zipInputStream.GetNextEntry()) != null)
			{
				if (!string.IsNullOrEmpty(zipEntry.Name))
				{
					fileName = Path.Combine(zipName, zipEntry.Name);
					fileName = fileName.Replace('\\', '/');
					string fullPath = Path.GetFullPath(fileName).Replace('\\', '/');
					// Entries whose resolved path falls outside rootPath, such as names containing
					// ../, are skipped and not written.
					if (!fullPath.StartsWith(rootPath, StringComparison.Ordinal))
					{
						continue;
					}
					// Names ending in a slash are directory entries and only create the directory.
					// File.Create fails when a file entry's folder does not exist yet, which ends
					// the unpacking with false.
					if (fileName.EndsWith("/"))
					{
						Directory.CreateDirectory(fileName);
					}
					else
					{
						fs = File.Create(fileName);
						// Copies the entry in 2048-byte chunks until Read returns 0, which marks
						// the end of the current entry.
						int size = 2048;
						byte[] data = new byte[size];
						while (true)
						{
							size = zipInputStream.Read(data, 0, data.Length);
							if (size > 0)
							{
								fs.Write(data, 0, size);
							}
							else
							{
								break;
							}
						}
						fs.Close();
					}
				}
			}
		}
		catch (Exception exception)
        {
            Debug.Log(exception.ToString());
            // Any failure is logged and returns false; files written before it stay on disk.
            isSaveSuccess = false;
		}
		finally
		{
			if (fs != null)
			{
				fs.Close();
				fs.Dispose();
			}
			if (zipInputStream != null)
			{
				zipInputStream.Close();
				zipInputStream.Dispose();
			}
			if (zipEntry != null)
			{
				zipEntry = null;
			}

			// Two full garbage collections run after every call, successful or not.
			GC.Collect();
			GC.Collect(1);
		}
		return isSaveSuccess;
	}

    /// <summary>
    /// Servers the timer2 date time.把服务器端时间转成系统时间
    /// </summary>
    /// <returns>The timer2 date time.</returns>
    /// <param name="serverTime">Server time.</param>
    public static DateTime ServerTimer2DateTime(long serverTime)
    {
        // The epoch is converted to local time here, and the sum is converted back with
        // ToUniversalTime at the end. When the local offset is the same at both instants the two
        // conversions cancel, and the result is the UTC moment serverTime seconds after the Unix
        // epoch.
        DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // One second is 10,000,000 ticks, so serverTime is read as whole seconds.
        long l = serverTime * 10000000L;
        TimeSpan toNow = new TimeSpan(l);

        DateTime dtResult = dt.Add(toNow).ToUniversalTime();
        return dtResult;
    }

    /// <summary>
    /// 格式化时间
    /// </summary>
    /// <param name="timestamp"></param>
    /// <returns></returns>
    public static string DateTime2Time(long timestamp)
    {
        // Formats only the 24-hour time of day of the DateTime above; for example, 3661 gives
        // 01:01:01.
        return ServerTimer2DateTime(timestamp).ToString("HH:mm:ss");
    }

    /// <summary>
    /// 获取资源Icon
    /// </summary>
    /// <param name="id"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string GetResIcon(int id, int type=1)
    {
        string icon = string.Empty;
        // Type 1 maps a resource ID constant from Game to a sprite name, and unknown IDs give an
        // empty string. Any other type gives 13000 plus the ID as text; for example, 5 gives
        // "13005".
        if (type == 1)
        {
            if (id == Game.JUNXU)
            {
                icon = "junxu";
            }else if (id == Game.IRON)
            {
                icon = "gangtie";
            }else if (id == Game.DIAMOND)
            {
                icon = "zuanshi";
            }else if (id == Game.GOLD)
            {
                icon = "jingbi";
            }else if (id == Game.OIL)
            {
                icon = "shandian";
            }else if (id == Game.GOUPAI)
            {
                icon = "gouipai";
            }else if (id == Game.XIANGYAN)
            {
                icon = "xiangyan";
            }else if (id == Game.GROUPMONEY)
            {
                icon = "juntuanbi";
            }
        }else
        {
            icon = (13000 + id).ToString();
        }
        return icon;
    }


    /// <summary>
    /// 异或加密
    /// </summary>
    /// <param name="bs">待加密数组</param>
    /// <param name="ks">秘钥</param>
    /// <param name="index">开始索引号(含)</param>
    static void Xor(byte[] bs, byte[] ks, int index = 0)
    {
        // XORs with the key repeated from its first byte, starting at bs[index]; bytes before
        // index are left alone. Applying it twice with the same key and index restores the input.
        // A null or empty key leaves the array unchanged.
        if (ks != null && ks.Length > 0)
        {
            int ksSize = ks.Length;
            // j counts from 0 whatever index is, so the key lines up with index rather than with
            // the start of the array.
            for (int i = index, j = 0, end = bs.Length; i < end; ++i, ++j)
            {
                bs[i] = (byte)(bs[i] ^ ks[j % ksSize]);
            }
        }
    }
    public static void SetXor(byte[] bs, int index = 0)
    {
        // Uses the UTF-8 bytes of a fixed string as the key. Since XOR is its own inverse, the
        // same call both applies and removes the mask.
        Xor(bs, System.Text.Encoding.UTF8.GetBytes("XOR_KEY_PLACEHOLDER"), index);
    }

    /// <summary>
    /// 根据传入的数字和换算单位换算后输出字符串
    /// </summary>
    /// <param name="number"></param>
    public static string GetNumberText(int number,bool needDotNumber=true,bool useAllThousand=false)
    {
        // The BANSHU channel groups by ten thousand with the 万 suffix and keeps at most one
        // decimal digit, truncated rather than rounded: 12345 gives 1.2万, and 10500 gives 1万
        // because its thousands digit is 0.
        if (Game.GAME_CHANNELID == Game.BANSHU_ID)
        {
            if (number <= 9999)
            {
                return number.ToString();
            }else
            {
                int wan = number / 10000;
                int left = number % 10000;
                // needDotNumber false drops the decimal digit, so 12345 then gives 1万.
                if (left == 0||!needDotNumber)
                {
                    return wan.ToString() + "万";
                }else
                {
                    int shi = left / 1000;
                    if (shi == 0)
                    {
                        return wan.ToString() + "万";
                    }else
                    {
                        return wan.ToString() + "." + shi.ToString() + "万";
                    }
                }
            }
        }else
        {
            // Other channels group by thousands with k. Up to 999 the number is shown as it is,
            // unless useAllThousand divides it by 1000 as a float: 500 then gives 0.5k. Negative
            // numbers land here and are shown unchanged unless useAllThousand is set.
            if (number <= 999)
            {
                if (useAllThousand)
                {
                    return (number / 1000f).ToString() + "k";

                }
                return number.ToString();
            }else
            {
                // Above 999 the hundreds digit becomes the one decimal, truncated: 1999 gives 1.9k
                // and 1050 gives 1.0k, while 2000 gives 2k because a zero remainder drops the
                // decimal.
                int qian = number / 1000;
                int left = number % 1000;
                if (left == 0||!needDotNumber)
                {
                    return qian.ToString() + "k";
                }else
                {
                    int bai = left / 100;
                    if (bai == 0)
                    {
                        if (needDotNumber)
                        {
                            return qian.ToString() + "." + bai.ToString() + "k";
                        }else
                        {
                            return qian.ToString() + "k";
                        }
                        
                    }else
                    {
                        return qian.ToString() + "." + bai.ToString() + "k";
                    }                   
                }
            }
        }
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    /// <param name="data"></param>
    static List<string> GetData(string data)
    {
        // null and the exact text [] both give null rather than an empty list.
        if (data == null)
        {
            return null;
        }
        if (data.Equals("[]"))
        {
            return null;
        }
        // The first and last characters are removed whatever they are, so a non-null input needs
        // at least two characters. It then splits on every comma without trimming, so "[1, 2]"
        // gives "1" and " 2".
        data = data.Substring(1);
        data = data.Substring(0, data.Length - 1);
        List<string> list = new List<string>();
        while (data.IndexOf(',') != -1)
        {
            int index = data.IndexOf(',');
            string str = data.Substring(0, index);
            list.Add(str);
            data = data.Substring(index + 1);
        }
        // The text after the last comma is always added, so "[a,]" ends with an empty entry.
        list.Add(data);
        return list;
    }


    public static List<string> GetListStringData(string data)
    {
        return GetData(data);
    }

    /// <summary>
    /// Gets the String Data.
    /// </summary>
    /// <returns>The String data.</returns>
    /// <param name="data">Data.</param>
    public static List<int> GetListIntData(string data)
    {
        List<string> list = GetData(data);
        if (list != null)
        {
            List<int> list1 = new List<int>();
            for (int i = 0; i < list.Count; i++)
            {
                int result;
                // Entries that do not parse, such as an empty one, are dropped silently, so the
                // result can be shorter than the text list. int.TryParse accepts the leading
                // spaces GetData leaves in place.
                if (int.TryParse(list[i], out result))
                {
                    list1.Add(result);
                }
            }
            return list1;
        }
        return null;
    }

    /// <summary>
    /// Gets the float Data.
    /// </summary>
    /// <returns>The float data.</returns>
    /// <param name="data">Data.</param>
    public static List<float> GetListFloatData(string data)
    {
        List<string> list = GetData(data);
        if (list != null)
        {
            List<float> list1 = new List<float>();
            for (int i = 0; i < list.Count; i++)
            {
                float result;
                // Parsed with the current culture's number format, while the vector parsers above
                // use InvariantCulture. Entries that fail are dropped as in GetListIntData.
                if (float.TryParse(list[i], out result))
                {
                    list1.Add(result);
                }
            }
            return list1;
        }
        return null;
    }
   
    /// <summary>
    /// Shows the animation.显示UI动
    /// </summary>
    /// <returns>The animation.</returns>
    /// <param name="offset">Offset.</param>
    /// <param name="moveType">Move type.</param>
    /// <param name="trans">Trans.</param>
    /// <param name="startpos">Startpos.</param>
    public static IEnumerator ShowAnimation(float offset,int moveType,Transform trans,float startpos=0,float moveTime= moveTransTime,float delayTime=0)
    {
        // Positions are computed from the starting state: the axes not animated keep the values
        // the transform had when the coroutine began.
        float time=moveTime;
        Vector3 updatPosition=trans.localPosition;
        // The wait and the step both use real time, so the movement continues while the game is
        // paused.
        yield return WaitForRealSeconds(delayTime);
        while (time > 0)
        {
            time -= RealTime.deltaTime;
            // As time counts down, p falls from just under 1 to 0, so the axis moves from offset
            // toward startpos. Example: startpos 0, offset 300, moveTime 0.2 and a 0.02 frame give
            // p 0.9 and 270 on the first frame; the last frame, with time at or below 0, lands on
            // startpos. A moveTime of 0 skips the loop and leaves the position unchanged.
            float p=Mathf.InverseLerp(0,moveTime,time);
            float moveOffset = Mathf.Lerp(startpos,offset,p);
            // moveType 1 animates local X; every other value animates local Y.
            if (moveType == 1)
            {
                trans.localPosition = new Vector3(moveOffset, updatPosition.y,updatPosition.z);
            }else
            {
                trans.localPosition = new Vector3(updatPosition.x, moveOffset,updatPosition.z);
            }
            yield return null;
        }       
    }

    /// <summary>
    /// Sets the army mat power.
    /// </summary>
    /// <param name="army">Army.</param>
    /// <param name="power">Power.</param>
    public static void SetArmyMatPower(Transform army, float power)
    {
        Transform body=GetChild(army,"Body");
        if (body != null)
        {
            // Renderer.material returns a per-renderer material instance, so only this army's Body
            // changes, not the shared asset. The Body child must carry a SkinnedMeshRenderer.
            Material mat = body.gameObject.GetComponent<SkinnedMeshRenderer>().material;
            mat.SetFloat("_Power", power);
        }
    }
    /// <summary>
    /// Gets the army fight number info.
    /// </summary>
    /// <param name="oneNoNumber">If set to <c>true</c> one no number.</param>
    /// <param name="allNoNumber">If set to <c>true</c> all no number.</param>
    /// <param name="oneAttReduce">If set to <c>true</c> one att reduce.</param>
    public static void GetArmyFightNumberInfo2(out bool oneNoNumber, out bool allNoNumber, out bool oneAttReduce)
    {
        // Flags over all camp units: allNoNumber starts true and is cleared by any unit with a
        // usable count, while oneNoNumber and oneAttReduce start false and are set by any matching
        // unit. An empty unit list returns true for allNoNumber and false for the other two.
        allNoNumber = true;
        oneNoNumber = false;
        oneAttReduce = false;

        List<Unit> units = CampData.GetInstance().GetCampUnitList();
        for (int i = 0; i < units.Count; i++)
        {
            int fightCount = CampBuildingData.GetInstance().GetFightCount(units[i].tid);
            // Bands: below 9 sets oneNoNumber; 9 to 53 clears allNoNumber and sets oneAttReduce;
            // 54 or more clears allNoNumber unless the unit is building, which sets oneNoNumber
            // instead. Example: counts 5 and 60, the second not building, give oneNoNumber true,
            // allNoNumber false and oneAttReduce false.
            if (fightCount < Common.NEEDFIGHTCOUNT)
            {
                oneNoNumber = true;
            }
            else if (fightCount >= Common.NEEDFIGHTCOUNT && fightCount < Common.MIDDLE_FIGHTCOUNT)
            {
                allNoNumber = false;
                oneAttReduce = true;
            }
            else
            {
                if (CampBuildingData.GetInstance().IsBuilding(units[i].tid))
                    oneNoNumber = true;
                else
                    allNoNumber = false;
            }
        }
    }
    /// <summary>
    /// Gets the army fight number info.
    /// </summary>
    /// <param name="oneNoNumber">If set to <c>true</c> one no number.</param>
    /// <param name="allNoNumber">If set to <c>true</c> all no number.</param>
    /// <param name="oneAttReduce">If set to <c>true</c> one att reduce.</param>
    public static void GetArmyFightNumberInfo(out bool oneNoNumber, out bool allNoNumber, out bool oneAttReduce)
    {
        allNoNumber = true;
        oneNoNumber = false;
        oneAttReduce = false;
        // Same bands as GetArmyFightNumberInfo2, but over the selected army slots. Empty slot
        // strings and units whose id is "0" are skipped and do not clear allNoNumber.
        List<string> army = ArmyListData.GetInstance().GetSelectedArmyList();
        for (int i = 0; i < army.Count; i++ )
        {
            if (army[i] != string.Empty)
            {
                Unit unit=CampData.GetInstance().GetUnitInfo2(army[i]);
                if (!unit.id.Equals("0"))
                {
                    // The fight count is stored encrypted: unit.number goes through Decrypt with
                    // the game's key and IV and the text is parsed as an int, so a decryption or
                    // parse failure throws out of this method.
                    int fightCount = int.Parse(Decrypt(unit.number, Game.GetInstance().key, Game.GetInstance().IV));
                    if (fightCount < Common.NEEDFIGHTCOUNT)
                    {
                        oneNoNumber = true;
                    }
                    else if (fightCount >= Common.NEEDFIGHTCOUNT && fightCount < Common.MIDDLE_FIGHTCOUNT)
                    {
                        allNoNumber = false;
                        oneAttReduce = true;
                    }
                    else
                    {
                        if(CampBuildingData.GetInstance().IsBuilding(unit.tid))
                        {
                            Debug.Log(unit.name);
                            oneNoNumber = true;
                        }                       
                        else
                            allNoNumber = false;
                    }
                }               
            }
        }            
    }

    /// <summary>
    /// Shows the reward info.
    /// </summary>
    /// <param name="rewardInfo">Reward info.</param>
    public static void ShowRewardInfo(CSProtoData.RewardInfo rewardInfo)
    {
        // Posts one message per part: experience when above 0, each resource with the text for its
        // type, and each item by name with an x and its count. Resource types not listed produce
        // no message.
        if (rewardInfo.exp > 0)
        {
            Message.ShowMessage(GetEXPString() + "+" + rewardInfo.exp.ToString());
        }
        if (rewardInfo.res != null)
        {
            for (int i = 0; i < rewardInfo.res.Count; i++)
            {
                if (rewardInfo.res[i].type == Game.GOLD)
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("253") + GameLangrage.GetCharactor("143") + rewardInfo.res[i].count.ToString());
                }
                else if (rewardInfo.res[i].type == Game.DIAMOND)
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("253") + GameLangrage.GetCharactor("312") + rewardInfo.res[i].count.ToString());
                }
                else if (rewardInfo.res[i].type == Game.IRON)
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("253") + GameLangrage.GetCharactor("49") + rewardInfo.res[i].count.ToString());
                }
                else if (rewardInfo.res[i].type == Game.JUNXU)
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("253") + GameLangrage.GetCharactor("50") + rewardInfo.res[i].count.ToString());
                }
                else if (rewardInfo.res[i].type == Game.GOUPAI)
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("253") + GameLangrage.GetCharactor("478") + rewardInfo.res[i].count.ToString());
                }
                else if (rewardInfo.res[i].type == Game.XIANGYAN)
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("253") + GameLangrage.GetCharactor("479") + rewardInfo.res[i].count.ToString());
                }
                else if (rewardInfo.res[i].type == Game.GROUPMONEY)
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("253") + GameLangrage.GetCharactor("559") + rewardInfo.res[i].count.ToString());
                }
				else if (rewardInfo.res[i].type == Game.WISPE)
				{
					Message.ShowMessage(GameLangrage.GetCharactor("253") + GameLangrage.GetCharactor("603") + rewardInfo.res[i].count.ToString());
				}
                else if (rewardInfo.res[i].type == Game.OIL)
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("253") + GameLangrage.GetCharactor("254") + rewardInfo.res[i].count.ToString());
                }
            }
        }
        if (rewardInfo.items != null)
        {
            for (int i = 0; i < rewardInfo.items.Count; i++)
            {
                ItemInfo itemInfo = new ItemInfo();
                // ItemName comes from the item table by ID; the out parameter replaces the
                // ItemInfo created just before.
                Table.GetItemInfo(rewardInfo.items[i].id, out itemInfo);
                Message.ShowMessage(GameLangrage.GetCharactor("253") + itemInfo.ItemName + "x" + rewardInfo.items[i].count.ToString());
            }
        }
    }

    /// <summary>
    /// Parses the talk string.
    /// </summary>
    /// <param name="talkString">Talk string.</param>
    /// <param name="textString">Text string.</param>
    /// <param name="expString">Exp string.</param>
    public static void ParseTalkString(string talkString,out string textString,out string expString)
    {
        int len=talkString.Length;
        textString=string.Empty;
        expString=string.Empty;
        List<string> textlist=new List<string>();
        List<int> exlist=new List<int>();
        int start=0;
        for (int i=0; i<len;i++)
        {
            // A code is a slash followed by two digits. The i + 3 < len test also requires one
            // more character after the digits, so a code at the very end of the text stays as
            // plain text.
            if (talkString[i]=='/'&&i+3<len)
            {
                char c=talkString[i+1];
                char c2=talkString[i+2];
                if (c>=48&&c<58&&c2>=48&&c2<58)
                {
                    if (start!=i)
                    {
                        string text=talkString.Substring(start,i-start);
                        textlist.Add(text);
                    }
                    // The two digits become an int, so /01 is stored as 1. i then skips past the
                    // digits, and the next text piece starts after them.
                    int num=int.Parse(talkString.Substring(i+1,2));
                    exlist.Add(num);
                    i+=2;
                    start=i+1;
                }
            }
        }
        // The tail after the last code becomes the final text piece. Example: "Hi/01there/02!"
        // gives the texts Hi, there and ! and the codes 1 and 2.
        if (start<len)
        {
            textlist.Add(talkString.Substring(start));
        }
        for (int i = 0; i < textlist.Count; i++)
        {
            if (i == 0)
            {
                textString = textlist[i];
            }else
            {
                // Text pieces are joined with eight spaces where each code stood.
                textString = textString + "        ";
                textString = textString + textlist[i];
            }
        }

        int index=0;
        // For each text piece, expString adds one space per character of the piece, then / and the
        // code with the same index. For the example above that is two spaces, /1, five spaces, /2.
        // Text after the last code gets no entry. The padding counts only each piece's own
        // characters, not the eight-space joins in textString.
        for (int i=0;i<textlist.Count;i++)
        {
            string text=textlist[i];
            if (index<exlist.Count)
            {
                for (int j=0;j<text.Length;j++)
                {
                    expString=expString+" ";
                }
                expString=expString+"/";
                expString=expString+exlist[index].ToString();
            }
            index++;
        }
    }

    /// <summary>
    /// Sets the unit in terrain.设置单位在地面上
    /// </summary>
    /// <param name="unit">Unit.</param>
    /// <param name="pos">Position.</param>
    public static void SetUnitInTerrain(GameObject unit, Vector3 pos)
    {
        // Places the unit on the terrain point under pos. On a miss the unit goes to the world
        // origin, since GetTerrainSurfacePoint returns Vector3.zero.
        pos = Common.GetTerrainSurfacePoint(pos);
        unit.transform.position = pos;
    }

    /// <summary>
    /// 获取LV的读法
    /// </summary>
    public static string GetLVString()
    {
        // The BANSHU channel uses Chinese labels here and in GetEXPString. Other channels use Lv
        // with a trailing space, so the number follows directly.
        if (Game.GAME_CHANNELID == Game.BANSHU_ID)
        {
            return "等级";
        }
        else
        {
            return "Lv ";
        }
    }

    /// <summary>
    /// 获取EXP的读法
    /// </summary>
    /// <returns></returns>
    public static string GetEXPString()
    {
        if (Game.GAME_CHANNELID == Game.BANSHU_ID)
        {
            return "经验值";
        }else
        {
            return "EXP";
        }
    }

    /// <summary>
    /// Gets the army type name.
    /// </summary>
    /// <returns>The army type name.</returns>
    /// <param name="subArmyType">Sub army type.</param>
    public static string GetArmyTypeName(int subArmyType)
    {
        // Sub-types 1 to 3 and 6 to 12 map to text keys 753 to 762 in order. 4, 5 and any other
        // value give an empty string.
        switch (subArmyType)
        {
            case 1:
                return GameLangrage.GetCharactor("753");
            case 2:
                return GameLangrage.GetCharactor("754");
            case 3:
                return GameLangrage.GetCharactor("755");
            case 6:
                return GameLangrage.GetCharactor("756");
            case 7:
                return GameLangrage.GetCharactor("757");
            case 8:
                return GameLangrage.GetCharactor("758");
            case 9:
                return GameLangrage.GetCharactor("759");
            case 10:
                return GameLangrage.GetCharactor("760");
            case 11:
                return GameLangrage.GetCharactor("761");
            case 12:
                return GameLangrage.GetCharactor("762");
            default:
                return string.Empty;
        }
    }

    public static string GetTimeFormat(long seconds,bool showHTime=true)
    {
        // Splits seconds into days, hours, minutes and seconds with integer division. Example:
        // 90061 gives 1d:01:01:01 and 3725 gives 01:02:05.
        long day = seconds / 86400;
        seconds -= (day * 86400);
        long hour = seconds / 3600;
        seconds -= (hour* 3600); ;
        long minute = seconds / 60;
        long second = seconds - (minute * 60);
        // Negative parts are clamped to 0, so a negative input prints as zeros: -5 gives 00:00:00.
        if (day <= 0)
        {
            day = 0;
        }
        if (hour<=0)
        {
            hour = 0;
        }
        if (minute <= 0)
        {
            minute = 0;
        }
        if (second <= 0)
        {
            second = 0;
        }
        string HH;
        if (hour < 10)
        {
            HH = "0" + hour.ToString();
        }else
        {
            HH = hour.ToString();
        }
        string MM;
        if (minute < 10)
        {
            MM = "0" + minute.ToString();
        }else
        {
            MM = minute.ToString();
        }
        string SS;
        if (second < 10)
        {
            SS = "0" + second.ToString();
        }else
        {
            SS = second.ToString();
        }
        if (day > 0)
        {
            return string.Format("{0}d:{1}:{2}:{3}",day, HH, MM, SS);
        }else
        {
            // showHTime false drops the hour field even when it is not zero, so 3725 gives 02:05.
            // When there is a day part, the flag has no effect.
            if (showHTime)
            {
                return string.Format("{0}:{1}:{2}", HH, MM, SS);
            }else
            {
                return string.Format("{0}:{1}",MM, SS);
            }
        }    
    }



    public static long GetSeconds(string time)
    {
        // Expects H:MM:SS with two colons: hours are everything before the first colon, minutes
        // the two characters after it, and seconds the two after the last colon. Example:
        // "1:05:09" gives 3600 + 300 + 9 = 3909, and "26:00:00" gives 93600.
        string hours = time.Substring(0, time.IndexOf(":"));
        string minutes = time.Substring(time.IndexOf(":") + 1, 2);
        string seconds = time.Substring(time.LastIndexOf(":") + 1, 2);
        long result = 0;
        if (!hours.Equals("00"))
        {
            result += int.Parse(hours) * 3600;
        }
        if (!minutes.Equals("00"))
        {
            char[] cs = minutes.ToCharArray();
            if (cs[0] == '0')
            {
                result += int.Parse(minutes.Substring(1, 1)) * 60;
            }
            else
            {
                result += int.Parse(minutes) * 60;
            }
        }
        if (!seconds.Equals("00"))
        {
            char[] cs1 = seconds.ToCharArray();
            if (cs1[0] == '0')
            {
                result += int.Parse(seconds.Substring(1, 1));
            }
            else
            {
                result += int.Parse(seconds);
            }
        }
        return result;
    }

    /// <summary>
    /// Gets the time format.以00:00:00形式获取时分秒
    /// </summary>
    /// <returns>The time format.</returns>
    /// <param name="time">Time.</param>
    public static string GetTimeFormat(string time)
    {       
        // Normalizes an H:MM:SS string. 00 hours, and two-digit hours below 24, are returned
        // unchanged; a one-digit hour gets a leading zero, so "5:03:07" gives "05:03:07".
        string hours = time.Substring(0, time.IndexOf(":"));
        if (hours.Equals("00"))
        {
            return time;
        }
        int hours1 = int.Parse(hours);
        if (hours1 < 10)
        {

            // Hours such as "07" already have two characters and are returned as they are; only
            // one-character hours are padded.
            return hours.Length < 2 ? string.Format("{0}{1}", "0", time) : time;
        }
        else if (hours1 >= 10 && hours1 < 24)
        {
            return time;
        }
        else
        {
            //如果小时数超过了24小时，就分割开。
            int tianShu = hours1 / 24;
            // At 24 hours or more the text becomes days, hours and minutes, and the seconds are
            // not carried over. Example: "26:15:30" gives 1d:02:15.
            hours1 = hours1 - (tianShu * 24);
            string minuteAndSecond = time.Substring(time.IndexOf(":") + 1, 2);
            if (hours1 < 10)
            {
                return string.Format("{0}{1}:{2}{3}:{4}", tianShu,"d", "0", hours1, minuteAndSecond);
            }
            else
            {
                return string.Format("{0}{1}:{2}:{3}",tianShu,"d" ,hours1, minuteAndSecond);
            }
        }
    }

    /// <summary>
    /// Shows the item use sucess message.
    /// </summary>
    /// <param name="itemID">Item I.</param>
    public static void ShowItemUseSucessMsg(int itemID)
    {
        ItemInfo info = new ItemInfo();
        Table.GetItemInfo(itemID, out info);
        // Text key 879 is used as a format string with the item name as its {0} argument.
        Message.ShowMessage(string.Format(GameLangrage.GetCharactor("879"), info.ItemName));
    }

    /// <summary>
    /// Enables the UI button.
    /// </summary>
    /// <param name="button">Button.</param>
    public static void EnableUIButton(GameObject button, bool enabled)
    {       
        // Turns input through the collider and the button's colour handling on or off together, so
        // the object needs both a BoxCollider and a UIButton. UpdateColor with true as its second
        // argument applies the state colour at once.
        button.GetComponent<BoxCollider>().enabled = enabled;
        UIButton btn = button.GetComponent<UIButton>();
        btn.useColor = enabled;
        btn.enabled = enabled;
        btn.UpdateColor(enabled, true);              
    }

    /// <summary>
    /// Gets the unit fight numbet effect status.
    /// </summary>
    /// <returns>The unit fight numbet effect status.</returns>
    /// <param name="id">Id.</param>
    public static int GetUnitFightNumbetEffectStatus(int id)
    {
        UnitInfo info = CampBuildingData.GetInstance().GetUnitInfo(id);
        if (info != null)
        {
            // Status codes: 3 when the count is at most 54 and the unit is building; otherwise 1
            // for counts 0 to 27 and 2 for 28 to 54. Counts above 54, negative counts and unknown
            // IDs give 0.
            if (info.fightCount <= Common.MIDDLE_FIGHTCOUNT)
            {
                if (info.isBuilding)
                {
                    return 3;
                }
                else
                {
                    if (info.fightCount >= 0 && info.fightCount <= Common.LOW_FIGHTCOUNT)
                    {
                        return 1;
                    }
                    else if (info.fightCount > Common.LOW_FIGHTCOUNT && info.fightCount <= Common.MIDDLE_FIGHTCOUNT)
                    {
                        return 2;
                    }
                }
            }
        }
        //设置没有状态
        return 0;
    }

    /// <summary>
    /// Sets the dead unit.move to script
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="stars">Stars.</param>
    /// <param name="unitRes">Unit res.</param>
    public static void SetDeadUnit(GameObject item, int stars, UnitRes unitRes)
    {             
        // Uses the same odd and Even star containers as SetArmyItem but has no null checks, so the
        // item must contain the matching container with at least stars children.
        if (stars % 2 == 1)
        {
            Transform odd = Common.GetChild(item.transform, "odd");
            odd.gameObject.SetActive(true);
            for (int i = 0; i < stars; i++)
            {
                odd.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else
        {
            Transform even = Common.GetChild(item.transform, "Even");
            even.gameObject.SetActive(true);
            for (int i = 0; i < stars; i++)
            {
                even.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        // The icon is the item root's own UISprite, set to the unit's IconID as text.
        UISprite icon = item.gameObject.GetComponent<UISprite>();
        icon.spriteName = unitRes.IconID.ToString();              
    }


    /// <summary>
    /// 获取指定点坐标到屏幕边的1像素转换到3D空间的误差
    /// </summary>
    public static void GetScreenPixelToWorldDistance(Vector3 startPos,ref float xWorldDis,ref float yWorldDis)
    {
        // Rays go from startPos toward each world corner of the main camera, as
        // NGUITools.GetWorldCorners returns them; the Terrain hits outline the visible ground.
        Vector3[] worldcenters = NGUITools.GetWorldCorners(Camera.main);

        List<Vector3> hitPointlist = new List<Vector3>();
        int mask = 1 << LayerMask.NameToLayer("Terrain");
        int width = Screen.width;
        int height = Screen.height;
        for (int i = 0; i < worldcenters.Length; i++)
        {
            Ray ray = new Ray(startPos, (worldcenters[i] - startPos).normalized);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
            {
                hitPointlist.Add(hit.point);
            }
        }
        // The four sorts pick the largest X, the smallest X, the largest Z and the smallest Z of
        // the hits. At least one ray must hit, because index 0 is read after each sort.
        hitPointlist.Sort(delegate(Vector3 left, Vector3 right)
        {
            return right.x.CompareTo(left.x);
        });
        float x1 = hitPointlist[0].x;
        hitPointlist.Sort(delegate(Vector3 left, Vector3 right)
        {
            return left.x.CompareTo(right.x);
        });
        float x2 = hitPointlist[0].x;
        hitPointlist.Sort(delegate(Vector3 left, Vector3 right)
        {
            return right.z.CompareTo(left.z);
        });
        float z1 = hitPointlist[0].z;
        hitPointlist.Sort(delegate(Vector3 left, Vector3 right)
        {
            return left.z.CompareTo(right.z);
        });
        float z2 = hitPointlist[0].z;
        float lengthx = Mathf.Abs(x1 - x2);
        float lengthy = Mathf.Abs(z1 - z2);
        // World extent divided by pixel count gives world units per pixel, with X paired with
        // screen width and Z with screen height. Example: 40 units across 1920 pixels is about
        // 0.0208.
        xWorldDis = lengthx / width;
        yWorldDis = lengthy / height;
    }


    /// <summary>
    /// Texts the warp.
    /// </summary>
    /// <returns>The warp.</returns>
    /// <param name="obj">Object.</param>
    /// <param name="text">Text.</param>
    /// <param name="type">Type.</param>
    public static string TextWarp(GameObject obj, string text, string type = "Text")
    {
        Transform label = Common.GetChild(obj.transform, type);
        string temp = string.Empty;
        if (label != null)
        {
            UILabel l = label.GetComponent<UILabel>();
            // UILabel.Wrap fits the text to the label's width with its font and writes the result
            // to temp. When no child named by type exists, a message is logged and an empty string
            // is returned.
            l.Wrap(text, out temp, l.width);
        }else
        {
            Debug.Log("Text is null");
        }
        return temp;
    }

    /// <summary>
    /// 获取后勤产量加成的百分比
    /// </summary>
    /// <returns></returns>
    public static float GetLogisticProductionPrecent()
    {
        int itemID = Table.GetLogisticProductionSkillID();
        ScienceSkillItem item = ScienceData.GetInstance().GetItemFormList(itemID);
        if (item != null&&item.isOpen)
        {
            // The fourth digit of the skill ID selects the table variant, so ID 12345 gives 4, and
            // the ID needs at least four digits. The bonus applies only when ScienceData has the
            // skill and it is open; otherwise the result is 0.
            int suffixex = int.Parse(itemID.ToString().Substring(3, 1));
            ScienceSkillItemTable itemTable = new ScienceSkillItemTable();
            Table.GetScienceSkillData(itemID, item.level, suffixex, out itemTable);
            return itemTable.lb_output;
        }
        return 0f;
    }

    /// <summary>
    /// 获取部队真元
    /// </summary>
    /// <param name="armyType"></param>
    /// <returns></returns>
    public static float GetRestResPrecent(int armyType)
    {
        int itemID = Table.GetRestResSkillID(armyType);
        ScienceSkillItem item = ScienceData.GetInstance().GetItemFormList(itemID);
        if (item != null&&item.isOpen)
        {
            // The same lookup as GetLogisticProductionPrecent, with the skill ID chosen by army
            // type and the unit_res column returned.
            int suffixex = int.Parse(itemID.ToString().Substring(3, 1));
            ScienceSkillItemTable itemTable = new ScienceSkillItemTable();
            Table.GetScienceSkillData(itemID, item.level, suffixex, out itemTable);
            return itemTable.unit_res;
        }
        return 0f;
    }
    /// <summary>
    /// 获取科技时间
    /// </summary>
    /// <param name="nowTime"></param>
    /// <returns></returns>
    public static long GetScienceTime(long nowTime)
    {
        int jiasu = VIPData.GetInstance().GetVIPInfoValue(GameData.GetInstance().VipLevel, VIPData.VIPInfoType.SCIENCETIME);
        if (jiasu <= 0)
        {
            return nowTime;
        }
        // Reduces the time by the VIP percentage in integer arithmetic, multiplying before
        // dividing: 3600 with 10 gives 3600 - 360 = 3240, and 55 with 10 gives 55 - 5 = 50. A VIP
        // value of 0 or less returns the time unchanged.
        long realTime = nowTime - nowTime * jiasu / 100;
        return realTime;
    }
    /// <summary>
    /// 判断时间是否隔天
    /// </summary>
    /// <param name="preTime"></param>
    /// <returns></returns>
    public static bool IsNextDay(long preTime)
    {
        DateTime now = ActivityData.GetInstance().ConvertLongDateTime(ClockTimerManager.GetInstance().GetCurrentServerTime());
        DateTime pre = ActivityData.GetInstance().ConvertLongDateTime(preTime);
        // Compares year, month and day separately. It returns false only when each of the three is
        // not greater than the earlier time's value, and true in every other case.
        if (now.Year <= pre.Year && now.Month <= pre.Month && now.Day <= pre.Day)
        { 
            return false;
        }
        return true;
    }
    /// <summary>
    /// 检测消耗资源是否足够
    /// </summary>
    /// <param name="type"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public static bool CheckRecEnough(int type,int count)
    {
        bool it = false;
        // Type 1 checks Military, 2 Iron, 3 Diamond and 4 Gold, true when the stock is at least
        // count. Any other type returns false.
        if (type == 1)
        {
            if (GameData.GetInstance().Military >= count)
            {
                return true;
            }
            return false;
        }else if (type == 2)
        {
            if (GameData.GetInstance().Iron >= count)
            {
                return true;
            }
            return false;
        }else if (type == 3)
        {
            if (GameData.GetInstance().Diamond >= count)
            {
                return true;
            }
            return false;
        }else if (type == 4)
        {
            if (GameData.GetInstance().Gold >= count)
            {
                return true;
            }
            return false;
        }
        return it;
    }
	/// <summary>
	/// 检查指揮中心單位是否有紅點顯示
	/// </summary>
	/// <returns></returns>
	public static bool CheckRedPointUnit(int unitTID)
	{
		// ID 0 means no unit and gives false. Otherwise three checks run in order, and the first
		// that passes returns true: level-up, then an equipment upgrade, then a class advance.
		if (unitTID != 0) {
			Unit unit = CampData.GetInstance ().GetUnitInfo (unitTID.ToString ());
			bool useResWhenLevelUp = true;
			//检查cd
			if (unit.level < Game.MAXLEVEL && unit.level < GameData.GetInstance ().Level) {
				// Level-up needs the unit below both the game's maximum level and the player's
				// level, plus enough gold or enough diamonds for the next level; either currency
				// alone is enough.
				NextLevelInfo nextLevelInfo = Table.GetLevelInfo (unit.tid, unit.level, unit.star);
				if (GameData.GetInstance ().Gold >= nextLevelInfo.nextGold ||
					GameData.GetInstance ().Diamond >= nextLevelInfo.nextDiamond) {
					return true;
				}
			}
			//查看单装备
			for (int i = 0; i < unit.equitInfo.Count; i++) {
				EquitInfo equitInfo = unit.equitInfo [i];
				// An equipment slot may upgrade while it is below MAX_LEVEL and below the unit's
				// level. The table is asked for slot i + 1, so slots are numbered from 1 there.
				if (equitInfo.level < Common.MAX_LEVEL && equitInfo.level < unit.level) {
					EquipLevelupInfo equipLevelupInfo = Table.GetEquipLevelUpInfo (unit, i + 1);
					Item temp = ItemData.GetInstance ().GetItem (equipLevelupInfo.itemID);
					if (temp != null &&
						temp.Count >= equipLevelupInfo.itemNumber) {
						// Army type 1 pays the upgrade in Military and every other type in Iron;
						// the item count is needed in both cases.
						if (unit.army_type == 1) {
							if (GameData.GetInstance ().Military >= equipLevelupInfo.resCount) {
								return true;
							}
						} else {
							if (GameData.GetInstance ().Iron >= equipLevelupInfo.resCount) {
								return true;
							}
						}
					}
				}
			}
			//检查单位进阶
			if (unit.claz < Common.MAX_CLAZ) {
				UnitClazCostData unitClazCostData = Table.GetUnitClazTableData (unit.tid, unit.claz + 1);
				if (GameData.GetInstance ().Gold >= unitClazCostData.goldCost) {
					Item it = ItemData.GetInstance ().GetItem (unitClazCostData.itemId);
					if (it != null && it.Count >= unitClazCostData.itemCost) {
						// eqiupLevelList is a bracketed list read by GetListIntData, and entry i
						// is the minimum level for equipment slot i. Every listed slot must meet
						// its minimum before the advance counts as available.
						List<int> equipLevelList = GetListIntData (unitClazCostData.eqiupLevelList);
						bool equipLevelEnough = true;
						for (int i = 0; i < equipLevelList.Count; i++) {
							if (unit.equitInfo [i].level < equipLevelList [i]) {
								equipLevelEnough = false;
								break;
							}
						}

						if (equipLevelEnough) {
							return true;
						}
					}
				}
			}
		}
		return false;
	}

    /// <summary>
    /// 播放特效
    /// </summary>
    /// <param name="effect"></param>
    public static void RestartEffect(GameObject effect)
    {
        // Inactive effects are left alone. DisableObject's coroutines are stopped first, so the
        // effect needs that component. Simulate(0, true, true) resets each direct child system and
        // its own children to time 0 before Play starts them again.
        if (effect.activeSelf)
        {
            effect.GetComponent<DisableObject>().StopAllCoroutines();
            for (int i = 0; i < effect.transform.childCount; i++)
            {
                ParticleSystem ps = effect.transform.GetChild(i).gameObject.GetComponent<ParticleSystem>();
                if (ps != null)
                {
                    ps.Simulate(0, true, true);
                    ps.Play();
                }
            }
        }
    }

    public static UnitUpgradeInfo GetUnitUpgradeInfo(Unit unit, int type, int equipPos = 0)
    {
        // Computes attack, defence and HP from table data for one of three cases chosen by type.
        // Type 1 uses the unit level plus one, type 2 raises the equipment slot picked by equipPos
        // by one level, and type 3 uses the next class. Any other type returns the object as
        // constructed.
        UnitUpgradeInfo unitUpgradeInfo = new UnitUpgradeInfo();

        float baseAtk0 = 1000;
        float baseAtk1 = 1f;
        float baseAtk2 = 90;
        float baseAtk3 = 1000;
        float baseAtk4 = 10;
        float baseAtk5 = 900;

        // baseList and glowList need at least three entries, indexed 0 for attack, 1 for defence
        // and 2 for HP. unit.equipIDList and unit.equitInfo need three slots each.
        List<float> baseList = Table.GetLevelUpBaseData(unit.tid);
        List<float> glowList = Table.GetLevelUpGlowData(unit.tid);

        if (type == 1)//当前
        {
            int level = unit.level + 1;
            // Level part: base + ((L - 1) * 1000 + L * L * 90) * glow / 1000, floored; baseAtk1 is
            // 1, so level / baseAtk1 is just L. Example: L 10, glow 50 and base 100 give 100 +
            // (9000 + 9000) * 50 / 1000 = 1000.
            int tempAtk0 = Mathf.FloorToInt(baseList[0] + ((level - 1) * baseAtk0 + Mathf.FloorToInt(level / baseAtk1) * level * baseAtk2) * glowList[0] / 1000);
            int tempAtk1 = Mathf.FloorToInt(baseList[1] + ((level - 1) * baseAtk0 + Mathf.FloorToInt(level / baseAtk1) * level * baseAtk2) * glowList[1] / 1000);
            int tempAtk2 = Mathf.FloorToInt(baseList[2] + ((level - 1) * baseAtk0 + Mathf.FloorToInt(level / baseAtk1) * level * baseAtk2) * glowList[2] / 1000);

            float tempEquipAtk1 = Table.GetEquipUpgradeData(unit.equipIDList[0]);
            float tempEquipAtk2 = Table.GetEquipUpgradeData(unit.equipIDList[1]);
            float tempEquipAtk3 = Table.GetEquipUpgradeData(unit.equipIDList[2]);

            // Equipment part: ((E - 1) * 1000 + floor(E / 10) * E * 900) * factor / 1000, floored.
            // The floor(E / 10) term adds a step every ten levels: E 9 gives 8000 * factor / 1000,
            // while E 10 gives 18000 * factor / 1000. Slot 0 adds to attack, 1 to defence and 2 to
            // HP.
            int tempEquipAtk1a = Mathf.FloorToInt(((unit.equitInfo[0].level - 1) * baseAtk3 + Mathf.FloorToInt(unit.equitInfo[0].level / baseAtk4) * unit.equitInfo[0].level * baseAtk5) * tempEquipAtk1 / 1000);
            int tempEquipAtk2a = Mathf.FloorToInt(((unit.equitInfo[1].level - 1) * baseAtk3 + Mathf.FloorToInt(unit.equitInfo[1].level / baseAtk4) * unit.equitInfo[1].level * baseAtk5) * tempEquipAtk2 / 1000);
            int tempEquipAtk3a = Mathf.FloorToInt(((unit.equitInfo[2].level - 1) * baseAtk3 + Mathf.FloorToInt(unit.equitInfo[2].level / baseAtk4) * unit.equitInfo[2].level * baseAtk5) * tempEquipAtk3 / 1000);

            int claz = unit.claz;
            if (claz > 0)
            {
                UnitClazPowerData powerData = Table.GetUnitClazPower(unit, claz);
                // With a class above 0, the class's flat bonus is added and the sum is scaled by 1
                // plus its percentage: (1000 + 500 + 100) * (1 + 0.1) gives 1760.
                unitUpgradeInfo.atk = Mathf.FloorToInt((tempAtk0 + tempEquipAtk1a + powerData.atk) * (1 + powerData.atk_p));
                unitUpgradeInfo.dfs = Mathf.FloorToInt((tempAtk1 + tempEquipAtk2a + powerData.dfs) * (1 + powerData.dfs_p));
                unitUpgradeInfo.hp = Mathf.FloorToInt((tempAtk2 + tempEquipAtk3a + powerData.hp) * (1 + powerData.hp_p));
            }
            else
            {
                unitUpgradeInfo.atk = tempAtk0 + tempEquipAtk1a;
                unitUpgradeInfo.dfs = tempAtk1 + tempEquipAtk2a;
                unitUpgradeInfo.hp = tempAtk2 + tempEquipAtk3a;
            }
        }
        else if (type == 2)//升级之后
        {
            int level = unit.level;
            int tempAtk0 = Mathf.FloorToInt(baseList[0] + ((level - 1) * baseAtk0 + Mathf.FloorToInt(level / baseAtk1) * level * baseAtk2) * glowList[0] / 1000);
            int tempAtk1 = Mathf.FloorToInt(baseList[1] + ((level - 1) * baseAtk0 + Mathf.FloorToInt(level / baseAtk1) * level * baseAtk2) * glowList[1] / 1000);
            int tempAtk2 = Mathf.FloorToInt(baseList[2] + ((level - 1) * baseAtk0 + Mathf.FloorToInt(level / baseAtk1) * level * baseAtk2) * glowList[2] / 1000);

            float tempEquipAtk1 = Table.GetEquipUpgradeData(unit.equipIDList[0]);
            float tempEquipAtk2 = Table.GetEquipUpgradeData(unit.equipIDList[1]);
            float tempEquipAtk3 = Table.GetEquipUpgradeData(unit.equipIDList[2]);

            int tempEquipAtk1a = 0;
            int tempEquipAtk2a = 0;
            int tempEquipAtk3a = 0;

            // Only the slot chosen by equipPos uses E + 1 in place of E: 0 is the first slot, 1
            // the second, and any other value the third.
            if (equipPos == 0)//武器
            {
                tempEquipAtk1a = Mathf.FloorToInt((unit.equitInfo[0].level * baseAtk3 + Mathf.FloorToInt((unit.equitInfo[0].level + 1) / baseAtk4) * (unit.equitInfo[0].level + 1) * baseAtk5) * tempEquipAtk1 / 1000);
                tempEquipAtk2a = Mathf.FloorToInt(((unit.equitInfo[1].level - 1) * baseAtk3 + Mathf.FloorToInt(unit.equitInfo[1].level / baseAtk4) * unit.equitInfo[1].level * baseAtk5) * tempEquipAtk2 / 1000);
                tempEquipAtk3a = Mathf.FloorToInt(((unit.equitInfo[2].level - 1) * baseAtk3 + Mathf.FloorToInt(unit.equitInfo[2].level / baseAtk4) * unit.equitInfo[2].level * baseAtk5) * tempEquipAtk3 / 1000);

            }
            else if (equipPos == 1)//车体
            {
                tempEquipAtk1a = Mathf.FloorToInt(((unit.equitInfo[0].level - 1) * baseAtk3 + Mathf.FloorToInt(unit.equitInfo[0].level / baseAtk4) * unit.equitInfo[0].level * baseAtk5) * tempEquipAtk1 / 1000);
                tempEquipAtk2a = Mathf.FloorToInt((unit.equitInfo[1].level * baseAtk3 + Mathf.FloorToInt((unit.equitInfo[1].level + 1) / baseAtk4) * (unit.equitInfo[1].level + 1) * baseAtk5) * tempEquipAtk2 / 1000);
                tempEquipAtk3a = Mathf.FloorToInt(((unit.equitInfo[2].level - 1) * baseAtk3 + Mathf.FloorToInt(unit.equitInfo[2].level / baseAtk4) * unit.equitInfo[2].level * baseAtk5) * tempEquipAtk3 / 1000);

            }
            else
            {
                tempEquipAtk1a = Mathf.FloorToInt(((unit.equitInfo[0].level - 1) * baseAtk3 + Mathf.FloorToInt(unit.equitInfo[0].level / baseAtk4) * unit.equitInfo[0].level * baseAtk5) * tempEquipAtk1 / 1000);
                tempEquipAtk2a = Mathf.FloorToInt(((unit.equitInfo[1].level - 1) * baseAtk3 + Mathf.FloorToInt(unit.equitInfo[1].level / baseAtk4) * unit.equitInfo[1].level * baseAtk5) * tempEquipAtk2 / 1000);
                tempEquipAtk3a = Mathf.FloorToInt((unit.equitInfo[2].level * baseAtk3 + Mathf.FloorToInt((unit.equitInfo[2].level + 1) / baseAtk4) * (unit.equitInfo[2].level + 1) * baseAtk5) * tempEquipAtk3 / 1000);

            }

            int claz = unit.claz;
            if (claz > 0)
            {
                UnitClazPowerData powerData = Table.GetUnitClazPower(unit, claz);
                unitUpgradeInfo.atk = Mathf.FloorToInt((tempAtk0 + tempEquipAtk1a + powerData.atk) * (1 + powerData.atk_p));
                unitUpgradeInfo.dfs = Mathf.FloorToInt((tempAtk1 + tempEquipAtk2a + powerData.dfs) * (1 + powerData.dfs_p));
                unitUpgradeInfo.hp = Mathf.FloorToInt((tempAtk2 + tempEquipAtk3a + powerData.hp) * (1 + powerData.hp_p));
            }
            else
            {
                unitUpgradeInfo.atk = tempAtk0 + tempEquipAtk1a;
                unitUpgradeInfo.dfs = tempAtk1 + tempEquipAtk2a;
                unitUpgradeInfo.hp = tempAtk2 + tempEquipAtk3a;
            }
        }
        else if (type == 3)//进阶之后
        {
            int level = unit.level;
            int tempAtk0 = Mathf.FloorToInt(baseList[0] + ((level - 1) * baseAtk0 + Mathf.FloorToInt(level / baseAtk1) * level * baseAtk2) * glowList[0] / 1000);
            int tempAtk1 = Mathf.FloorToInt(baseList[1] + ((level - 1) * baseAtk0 + Mathf.FloorToInt(level / baseAtk1) * level * baseAtk2) * glowList[1] / 1000);
            int tempAtk2 = Mathf.FloorToInt(baseList[2] + ((level - 1) * baseAtk0 + Mathf.FloorToInt(level / baseAtk1) * level * baseAtk2) * glowList[2] / 1000);

            float tempEquipAtk1 = Table.GetEquipUpgradeData(unit.equipIDList[0]);
            float tempEquipAtk2 = Table.GetEquipUpgradeData(unit.equipIDList[1]);
            float tempEquipAtk3 = Table.GetEquipUpgradeData(unit.equipIDList[2]);

            int tempEquipAtk1a = Mathf.FloorToInt(((unit.equitInfo[0].level - 1) * baseAtk3 + Mathf.FloorToInt(unit.equitInfo[0].level / baseAtk4) * unit.equitInfo[0].level * baseAtk5) * tempEquipAtk1 / 1000);
            int tempEquipAtk2a = Mathf.FloorToInt(((unit.equitInfo[1].level - 1) * baseAtk3 + Mathf.FloorToInt(unit.equitInfo[1].level / baseAtk4) * unit.equitInfo[1].level * baseAtk5) * tempEquipAtk2 / 1000);
            int tempEquipAtk3a = Mathf.FloorToInt(((unit.equitInfo[2].level - 1) * baseAtk3 + Mathf.FloorToInt(unit.equitInfo[2].level / baseAtk4) * unit.equitInfo[2].level * baseAtk5) * tempEquipAtk3 / 1000);


            

            // The class power is always looked up for claz + 1, so a class-0 unit gets class-1
            // bonuses here.
            int claz = unit.claz + 1;
            UnitClazPowerData powerData = Table.GetUnitClazPower(unit,claz);
            unitUpgradeInfo.atk = Mathf.FloorToInt((tempAtk0 + tempEquipAtk1a + powerData.atk) * (1 + powerData.atk_p));
            unitUpgradeInfo.dfs = Mathf.FloorToInt((tempAtk1 + tempEquipAtk2a + powerData.dfs) * (1 + powerData.dfs_p));
            unitUpgradeInfo.hp = Mathf.FloorToInt((tempAtk2 + tempEquipAtk3a + powerData.hp) * (1 + powerData.hp_p));
        }
        return unitUpgradeInfo;
    }
}
