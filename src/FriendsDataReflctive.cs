/// <summary>
/// 好友反射
/// </summary>
public class FriendsDataReflctive :IMessageReflectiveParaInterface
{
    private int cmd;//协议号

    private string friendId;//好友ID

    private bool getAll;//领取全部

    private bool sendAll;//赠送全部

    private bool showRedPoint;//红点

    public FriendsDataReflctive()
    {

    }


    /// <summary>
    /// 领取全部
    /// </summary>
    public bool GetAll
    {
        set { getAll = value; }
        get { return getAll; }
    }

    /// <summary>
    /// 赠送全部
    /// </summary>
    public bool SendAll
    {
        get { return sendAll; }
        set { sendAll = value; }
    }

    /// <summary>
    /// 好友ID
    /// </summary>
    public string FriendId
    {
        get { return friendId; }
        set { friendId = value; }
    }

    /// <summary>
    /// 红点
    /// </summary>
    public bool ShowRedPoint
    {
        get { return showRedPoint; }
        set { showRedPoint = value; }
    }

    /// <summary>
    /// 协议号
    /// </summary>
    public int CMD
    {
        get { return cmd; }
        set { cmd = value; }
    }
}
