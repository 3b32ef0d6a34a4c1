/*
 * One stored mail as MailData builds it from server data, with RewardInfo describing its
 * attachment. resItems starts as an empty list, while items stays null until an attachment lists
 * items.
 */
using System.Collections.Generic;
using CSProtoData;

public class MailInfo
{
    public string id;

    public string from;

    public string title;

    public string icon;

    public string content;

    public long time;

    public string partyName;

    public bool readed;

    public bool isNewMail;

    public bool isCollected;

    public bool isFromGroup;

    public int mailType;

    public List<string> mailArgs;

    public RewardInfo rewardInfo;
}

public class RewardInfo
{
    public int exp;

    public List<RewardItem> items;

    public List<MailResItem> resItems = new List<MailResItem>();
}
