/*
 * Shows one timed claim slot of the type 5 activity and sends its claim. GetOilItem compares the
 * current server time with the entry's start and end, both divided by 1000, to choose the icon,
 * labels and button state. It also sets cannotGet, which GetOil reads on click; only a value of 0
 * sends a request.
 */
using UnityEngine;

public class OilGetItem : MonoBehaviour
{
    public GameObject alreadyObj;
    public GameObject btnObj;
    public UILabel getOilLabel;
    public UILabel alreadyGetLabel;
    public UILabel timeLabel;
    public UILabel getLabel;
    public UISprite iconSprite;

    int tag;
    int id;
    int type;
    /// <summary>
    /// 0 means claimable, 1 means already received inside the window, 2 means the window is over;
    /// set by GetOilItem.
    /// </summary>
    int cannotGet ;

	public int Tag
	{
		get
		{
			return tag;
		}
	}
	public int Id
	{
		get
		{
			return id;
		}
	}
	public int Type
	{
		get
		{
			return type;
		}
	}
    public void GetOilItem(ActivitInfo actInfo, int tagItem)
    {
        tag = tagItem;
        type = 5;
        id = actInfo.id;
        long serTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
        System.DateTime serDateTime = ActivityData.GetInstance().ConvertLongDateTime(serTime);
        System.DateTime starTime = ActivityData.GetInstance().ConvertLongDateTime(actInfo.startTime / 1000);
        System.DateTime endTime = ActivityData.GetInstance().ConvertLongDateTime(actInfo.endTime / 1000);
        getLabel.text = GameLangrage.GetCharactor("233");
        // The button is re-enabled on every call; only the after-end branch disables it again.
        btnObj.GetComponent<UIButton>().isEnabled = true;
        // Inside the window, a received entry shows 608 and an unclaimed one shows the claim
        // button. For example, a start of 1000, an end of 2000 after scaling and a server time of
        // 1500 fall here.
        if (serTime >= (actInfo.startTime / 1000) && serTime < actInfo.endTime / 1000)
        {
            iconSprite.spriteName = "tili_01";
            if (actInfo.received)
            {

                cannotGet = 1;
                alreadyObj.SetActive(true);
                btnObj.SetActive(false);
                alreadyGetLabel.text = GameLangrage.GetCharactor("608");
            }
            else
            {
                alreadyObj.SetActive(false);
                btnObj.SetActive(true);
                cannotGet = 0;
            }

        }
        else if (serTime < actInfo.startTime / 1000)
        {
            iconSprite.spriteName = "tili_02";
            alreadyGetLabel.text = GameLangrage.GetCharactor("1234");
            alreadyObj.SetActive(true);
            btnObj.SetActive(false);
        }
        else if (serTime > actInfo.endTime / 1000)
        {
        	
            // After the end, the button may stay visible for an unclaimed entry, but it is
            // disabled.
            cannotGet = 2;
            iconSprite.spriteName = "tili_02";
            if (actInfo.received)
            {
                alreadyObj.SetActive(true);
                btnObj.SetActive(false);
                alreadyGetLabel.text = GameLangrage.GetCharactor("608");
                
            }
            else
            {
                alreadyObj.SetActive(false);
                btnObj.SetActive(true);
                 alreadyGetLabel.text = GameLangrage.GetCharactor("233");
            }
            btnObj.GetComponent<UIButton>().isEnabled = false;
        }

        // Reads the first resource reward, so the entry needs at least one resItem.
        getOilLabel.text = GameLangrage.GetCharactor("218") + "" + actInfo.reward.resItems[0].count;
        // Shows only the hours of the start and end, each followed by a fixed ":00".
        timeLabel.text = starTime.Hour.ToString("00") + ":00 - " + endTime.Hour.ToString("00") + ":00";
    }

    public void GetOil()
    {
        if (cannotGet == 0)
        {
            Common.ShowConnectUI();
            GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(Type, Id, Tag);
        }
        else if (cannotGet == 1)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("783"));
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("783"));
        }
    }
}
