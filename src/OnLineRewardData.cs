/*
 * Holds the time and contents of the next online reward and schedules when to announce it. Both
 * handlers deserialize a protobuf response, rebuild the single stored reward entry, and register
 * the OnlineAward timer with recvTime. When that timer fires, ShowOnlineAwardUI broadcasts the
 * shared game reflective object. Claiming a reward also hands the received reward to the main
 * scene, refreshes resources and notifies listeners with the command.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using CSProtoData;
using ProtoBuf;

public class OnLineRewardData
{
    private static OnLineRewardData onLineRewardData;
    public long recvTime;
    public RewardInfo reward;

    private OnLineRewardData()
    {
        // The item list exists from the start, so the handlers can clear it before the first
        // response arrives.
        reward = new RewardInfo();
        reward.items = new System.Collections.Generic.List<RewardItem>();
    }

    public static OnLineRewardData GetInstance()
    {
        if(onLineRewardData == null)
        {
            onLineRewardData = new OnLineRewardData();
        }

        return onLineRewardData;
    }

    public void SetGetOnlineRewardInfoResponse(int cmd,System.IO.MemoryStream stream)
    {
        GetOnlineRewardInfoResponse getOnlineRewardInfoResponse = Serializer.Deserialize<GetOnlineRewardInfoResponse>(stream);
        // A failed info response changes no state and shows no message.
        if (getOnlineRewardInfoResponse.success)
        {
            recvTime = getOnlineRewardInfoResponse.recvTime;
            // Both lists are cleared so exactly one entry, either a resource or an item, describes
            // the upcoming reward.
            reward.items.Clear();
			reward.resItems.Clear();
			// A non-null resource list takes priority and only its first entry is kept; when it is
			// null, items must hold at least one entry.
			if(getOnlineRewardInfoResponse.reward.res != null)
			{
				MailResItem mailResItem = new MailResItem();
				ItemInfo info;
				
				Table.GetItemInfo(ItemData.RESITEMID + getOnlineRewardInfoResponse.reward.res[0].type, out info);
				mailResItem.type = getOnlineRewardInfoResponse.reward.res[0].type;
				mailResItem.count = getOnlineRewardInfoResponse.reward.res[0].count;
				
				reward.resItems.Add(mailResItem);
			}
			else
			{
				RewardItem item = new RewardItem();
	            ItemInfo info;
	            // Id, icon, name and bag type come from the item table; only the count comes from
	            // the response.
	            Table.GetItemInfo(getOnlineRewardInfoResponse.reward.items[0].id, out info);
	            item.id = info.ID;
	            item.count = getOnlineRewardInfoResponse.reward.items[0].count;
	            item.icon = info.Icon;
	            item.name = info.ItemName;
	            item.type = info.BagType;
	            
	            reward.items.Add(item);
			}
   
            // ShowOnlineAwardUI is called through a timer named OnlineAward, set with recvTime.
            GameTimerManager.GetInstance().AddGameTimer("OnlineAward", recvTime, 1, ShowOnlineAwardUI);
        }
    }

    public void ShowOnlineAwardUI()
    {
        // Writes a fixed command into the shared game reflective object before broadcasting it.
        Game.GetInstance().gameReflective.CMD = 10032;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }


    public void SetRecvOnlineRewardResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        RecvOnlineRewardResponse recvOnlineRewardResponse = Serializer.Deserialize<RecvOnlineRewardResponse>(stream);
        if (recvOnlineRewardResponse.success)
        {
            recvTime = recvOnlineRewardResponse.nextRecvTime;

            // The reward just claimed goes to the main scene; the stored reward is then rebuilt
            // from nextReward by the same rules as the info response.
            MainUI.GetInstance().mainScene.SetRewardData(recvOnlineRewardResponse.reward);
            reward.items.Clear();
			reward.resItems.Clear();
             if(recvOnlineRewardResponse.nextReward.res != null)
			{
				MailResItem mailResItem = new MailResItem();
				ItemInfo info;
				
				Table.GetItemInfo(ItemData.RESITEMID + recvOnlineRewardResponse.nextReward.res[0].type, out info);
				mailResItem.type = recvOnlineRewardResponse.nextReward.res[0].type;
				mailResItem.count = recvOnlineRewardResponse.nextReward.res[0].count;
				
				reward.resItems.Add(mailResItem);
			}
			else
			{
	            RewardItem item = new RewardItem();
	            ItemInfo info;
	            Table.GetItemInfo(recvOnlineRewardResponse.nextReward.items[0].id, out info);
	            item.id = info.ID;
	            item.count = recvOnlineRewardResponse.nextReward.items[0].count;
	            item.icon = info.Icon;
	            item.name = info.ItemName;
	            item.type = info.BagType;
	            
	            reward.items.Add(item);
			}
			
            // Resources are refreshed and the timer is re-registered with the new recvTime before
            // listeners receive cmd.
            GameServerNetProcess.GetInstance().SendResRequestMessage();
            GameTimerManager.GetInstance().AddGameTimer("OnlineAward", recvTime, 1, ShowOnlineAwardUI);

            Game.GetInstance().gameReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
        }
        else
        {
            string message = Table.GetErrorCodeTableData(recvOnlineRewardResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, message);
        }
    }

}
