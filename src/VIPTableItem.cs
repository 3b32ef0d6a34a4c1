/*
 * Holds one row of VIP table data and builds multi-line description text from it. Each GetDesc
 * variant walks descContentList and valueList by the same index, and GetDesc2 also reads newList.
 * Each entry is turned into a language key by adding the offset from GetNumber, the looked-up text
 * is formatted with the value, and bracketed style tags are prepended. Entries with content id 0
 * move to the front and the rest are appended in order. VipDataReflctive carries a command id for
 * notices.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

public class VIPTableItem
{
    /// <summary>
    /// vip等级
    /// </summary>
    public int vipLevel;
    /// <summary>
    /// 描述内容
    /// </summary>
    public List<int> descContentList;
    /// <summary>
    /// 值
    /// </summary>
    public List<int> valueList;
    /// <summary>
    /// 是否升级
    /// </summary>
    public List<int> newList;

    /// <summary>
    /// 奖励列表的id
    /// </summary>
    public List<int> rewardIdList;

    /// <summary>
    /// 奖励列表的数量
    /// </summary>
    public List<int> rewardCountList;

    /// <summary>
    /// 价格
    /// </summary>
    public int price;

    public VIPTableItem()
    {
    }

    /// <summary>
    /// valueList must have an element at each index of descContentList, or the indexing throws; an
    /// empty list gives an empty string.
    /// </summary>
    public string GetDesc()
    {
        string info = string.Empty;
        for (int i = 0; i < descContentList.Count; i++)
        {
            string descItem = string.Empty;
            if (descContentList[i] == 0)
            {
                descItem = "[dedc50]◆ ";
            }
            else
            {
                descItem = "[3f89a8]◆[b2b2b2] ";
            }
            int number = GetNumber(descContentList[i]);
            // The key is the content id plus its offset: id 5 gives 5 + 638, key "643". The value
            // fills placeholder {0} and an empty string fills {1}.
            descItem = descItem + "[2fe7e1]" + string.Format(GameLangrage.GetCharactor((descContentList[i] + number).ToString()), valueList[i], string.Empty);

            if (descContentList[i] == 0)
            {
                // An id-0 line is prepended, so it comes out first; e.g. ids [3, 0, 7] produce
                // lines in the order 0, 3, 7.
                info = descItem + "\n" + info;
            }
            else
            {
                info = info + descItem + "\n";
            }
        }
        return info;
    }

    public string GetDesc2()
    {
        string info = string.Empty;
        for (int i = 0; i < descContentList.Count; i++)
        {
            string descItem = "[3f89a8]◆[b2b2b2] ";
            int number = GetNumber(descContentList[i]);
            // When newList marks the entry, the whole text takes one tag. Otherwise only the value
            // carries the tag, and {1} receives the tag that restores the body style.
            if (newList[i] == 1)
            {
                descItem = descItem + "[dedc50]" + string.Format(GameLangrage.GetCharactor((descContentList[i] + number).ToString()), valueList[i], string.Empty);
            }
            else
            {
                descItem = descItem + string.Format(GameLangrage.GetCharactor((descContentList[i] + number).ToString()), "[dedc50]" + valueList[i], "[b2b2b2]");
            }
            if (descContentList[i] == 0)
            {
                info = descItem + "\n" + info;
            }
            else
            {
                info = info + descItem + "\n";
            }
        }
        return info;
    }

    public string GetDesc3()
    {
        string info = string.Empty;
        for (int i = 0; i < descContentList.Count; i++)
        {
            string descItem = string.Empty;
            if (descContentList[i] == 0)
            {
                descItem = "[dedc50]◆ ";
            }
            else
            {
                descItem = "[3f89a8]◆[b2b2b2] ";
            }
            int number = GetNumber(descContentList[i]);
            // Unlike GetDesc, the tags go into the format arguments, so only the value takes the
            // first tag.
            descItem = descItem + string.Format(GameLangrage.GetCharactor((descContentList[i] + number).ToString()), "[dedc50]" + valueList[i], "[b2b2b2]");

            if (descContentList[i] == 0)
            {
                info = descItem + "\n" + info;
            }
            else
            {
                info = info + descItem + "\n";
            }
        }
        return info;
    }


    /// <summary>
    /// Ids up to 10, including zero and negatives, use offset 638 and larger ids use 1374; e.g. 10
    /// gives key 648 and 11 gives key 1385.
    /// </summary>
    private int GetNumber(int value)
    {
        if (value <= 10)
        {
            return 638;
        }
        else
        {
            return 1374;
        }
    }
}

/// <summary>
/// Carries the command id for notices sent through ProtocolMessage, set the same way as the
/// transport one.
/// </summary>
public class VipDataReflctive : IMessageReflectiveParaInterface
{
    private int cmd;

    public int CMD
    {
        get { return cmd; }
        set { cmd = value; }
    }

    public VipDataReflctive()
    {
    }
}
