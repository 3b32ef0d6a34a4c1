/*
 * Plain container for a redeem-code result: player id, code, result code and, on success, item and
 * resource amounts keyed by string.
 */
using System.Collections.Generic;



public class CDKeyRecvResult
{
    public CDKeyRecvResult()
    {
       
    }

    //玩家ID
    public string pid { get; set; }

    //兑换码
    public string key { get; set; }

    //实际返回码
    public CDKeyErrorCode result { get; set; }

    //兑换成功时的道具信息
    public Dictionary<string, int> items { get; set; }

    //兑换成功时的资源信息
    public Dictionary<string, int> ress { get; set; }
}
