using CSProtoData;


/// <summary>
/// 好友列表项 数据
/// </summary>
public class FriendsDateItem 
{
    public string id;//ID
    public string name;//名字
    public string icon;//头像
    public int level;//等级
    public int fireCont;//疾跑值
    public int camp;//阵营
    public int vip;//VIP

    public bool canGetOil;//可以获得疾跑
    public bool canSendOil;//可以赠送疾跑
    public FriendsDateItem()
    {
    }
}
