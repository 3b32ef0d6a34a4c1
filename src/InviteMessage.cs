/*
 * Plain data for one room invitation: room id, type, difficulty, inviting member and mode name.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using CSProtoData;

public class InviteMessage
{
    public string roomId;
    public int type;
    public int diff;
    public MemberInfo member;
    public string modeName;
}
