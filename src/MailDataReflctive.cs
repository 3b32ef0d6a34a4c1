/*
 * Notice payloads that MailData passes to ProtocolMessage.Notice. MailDataReflctive carries a
 * command number plus an optional mail id and id list. MailRedPointReflctive carries whether the
 * mail red point should show. MailDataLanguage holds plain mail text fields.
 */
using System.Collections.Generic;
using CSProtoData;

//响应有消息邮件数量请求返回的处理类
public class MailDataReflctive : IMessageReflectiveParaInterface
{

    private int cmd;
    public int CMD
    {
        set { cmd = value; }
        get { return cmd; }
    }

    private string serverID;
    public string ServerId
    {
        get { return serverID; }
        set { serverID = value; }
    }

    public List<string> removeMailList;
}

public class MailRedPointReflctive : IMessageReflectiveParaInterface
{

    private int cmd;
    public int CMD
    {
        set { cmd = value; }
        get { return cmd; }
    }

    private bool showRedPoint;
    public bool ShowRedPoint
    {
        get { return showRedPoint; }
        set { showRedPoint = value; }
    }
}

public class MailDataLanguage
{
    public int mailType;
    public string touxiang;
    public string sender;
    public string title;
    public string content;
}
