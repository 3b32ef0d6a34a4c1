/*
 * Shows the result screen for a tower fight. The caller sets the result data and dead-unit IDs;
 * Start then binds the eight reward slots, clears registered tips and fills the labels. The
 * ShowFightWin coroutine reveals the title, stars, rewards and buttons on a timer. Close returns
 * to the fight UI, while CloseALL loads the loading scene with tiebizhan as the next scene.
 * PataDataReflctive only carries a command number through its CMD property.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PataDataReflctive : IMessageReflectiveParaInterface
{
	private int cmd;
	
	public int CMD
	{
		get{
			return cmd;
		}
		set{
			cmd=value;
		}
	}
}

public class PataFightWin : MonoBehaviour {
	const int MAX_ITEM=8;
	
	private const string DeadUnitPath="Art/UI/Army/ArmyInfo9";
	
	/// <summary>
	/// Must be set by SetFightInfo before Start, which reads it through SetInfo.
	/// </summary>
	PataFightResInfo fightInfo;
	PataDataReflctive pataReflctive;
	public GameObject winSprite;
	public GameObject winTexture;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;

	public UISprite item1;
	public UILabel item1Count;
	
	public UISprite item2;
	public UILabel item2Count;
	
	public UISprite item3;
	public UILabel item3Count;
	
	public UISprite item4;
	public UILabel item4Count;
	
	public UISprite item5;
	public UILabel item5Count;
	
	public UISprite item6;
	public UILabel item6Count;
	
	public UISprite item7;
	public UILabel item7Count;
	
	public UISprite item8;
	public UILabel item8Count;

    public GameObject Container;

	public UILabel goupaiLabel;
	public UILabel supplyLabel;
	public UISprite goldSprite;
	public UILabel ironLabel;
	public UISprite dimSprite;

	public GameObject CloseBtn;
	public GameObject nextRoundBtn;
	public UISprite bk;
	
	public GameObject effect;
	
	private List<GameObject> deadUnitList;
	
	private List<int> deadUnitIDList;
	
	/// <summary>
	/// Items still to reveal; SetInfo sets it to the full list length even when that exceeds eight,
	/// and ShowItem counts it down.
	/// </summary>
	private int itemNumber;
	private int currentShowItemCount;
	struct ItemList
	{
		public UISprite itemSprite;
		public UILabel itemCount;
	}

	ItemList[] itemList=new ItemList[MAX_ITEM];
	
	void Awake()
	{
		deadUnitList=new List<GameObject>();//获取死亡单位数组
		deadUnitIDList=new List<int>();//获取死亡单位数组
	}
	
	
	void Start () {
		itemList[0].itemSprite=item1;
		itemList[0].itemCount=item1Count;
		itemList[1].itemSprite=item2;
		itemList[1].itemCount=item2Count;
		itemList[2].itemSprite=item3;
		itemList[2].itemCount=item3Count;
		itemList[3].itemSprite=item4;
		itemList[3].itemCount=item4Count;
		itemList[4].itemSprite=item5;
		itemList[4].itemCount=item5Count;
		itemList[5].itemSprite=item6;
		itemList[5].itemCount=item6Count;
		itemList[6].itemSprite=item7;
		itemList[6].itemCount=item7Count;
		itemList[7].itemSprite=item8;
		itemList[7].itemCount=item8Count;
		UIEventListener.Get(CloseBtn).onClick=Close;
		
		pataReflctive=new PataDataReflctive();
		// Clears earlier tip registrations before SetInfo registers this fight's item IDs.
		Tips.GetInstance().Clear();
		SetInfo();
	}
	
	public void SetDeadUnitIDList(List<int> unitList)
	{
		// Copies the IDs rather than keeping a reference to the caller's list.
		deadUnitIDList.Clear();
		deadUnitIDList.AddRange(unitList);
	}
	
	public void SetInfo()
	{
		supplyLabel.text=fightInfo.supply.ToString();
		goupaiLabel.text=fightInfo.GoupaiCount.ToString();
		ironLabel.text=fightInfo.iron.ToString();		
		
		currentShowItemCount=0;
		itemNumber=0;
		if(fightInfo.itemList!=null)
		{
			itemNumber=fightInfo.itemList.Count;
			for(int i=0;i<MAX_ITEM;i++)
			{
				if(itemList[i].itemSprite!=null)
				itemList[i].itemSprite.gameObject.SetActive(false);
			}
			int item=0;
			for(int i=0;i<fightInfo.itemList.Count;i++)
			{
				// Items beyond the eighth are skipped while item keeps counting.
				if(item<MAX_ITEM&&itemList[item].itemSprite!=null)
				{
					PataFightResInfo.ItemInfo info=fightInfo.itemList[i];
					itemList[item].itemSprite.spriteName=info.iconName;
					// Counts are shown with an x prefix; for example, a count of 3 reads x3.
					itemList[item].itemCount.text="x"+info.count.ToString();
					itemList[item].itemSprite.gameObject.name=info.itemID.ToString();
					Tips.GetInstance().Register(info.itemID.ToString());
				}
				item++;
			}
		}
		
		// Each dead-unit object is unparented before Destroy, because Destroy takes effect only at
		// the end of the frame and the object would otherwise stay under its parent until then.
		for(int i=0;i<deadUnitList.Count;i++)
		{
			deadUnitList[i].transform.parent=null;
			Destroy(deadUnitList[i]);
			deadUnitList[i]=null;
		}
		deadUnitList.Clear();
	}
	
	private void SetDeadUnitItem(GameObject item,int unitID)
	{
		UnitRes ur=ResourceLoadManage.GetInstance().GetUnitRes(unitID);
		Unit info=CampData.GetInstance().GetUnitInfo(unitID.ToString());
		Common.SetDeadUnit(item,info.star,ur);
	}
	
	/// <summary>
	/// Timed reveal: about 1 s to the win sprite, then the title, stars, rewards panel, one item
	/// every 0.16 s, and finally the buttons. A null fightInfo.itemList reveals no items.
	/// </summary>
	public IEnumerator ShowFightWin()
	{
		yield return new WaitForSeconds(1f);
		ShowWinSprite();
		yield return new WaitForSeconds(0.33f);
		ShowWinTexture();
		yield return new WaitForSeconds(0.5f);
		ShowStar1();
		yield return new WaitForSeconds(0.26f);
		ShowStar2();
		yield return new WaitForSeconds(0.3f);
		ShowStar3();
		yield return new WaitForSeconds(0.16f);
		ShowContainer();
		yield return new WaitForSeconds(0.26f);

		// One wait runs per item, even past the eighth when ShowItem does nothing, so ten items
		// spend 1.6 s here with only eight shown.
		for(int i=0;fightInfo.itemList!=null&&i<fightInfo.itemList.Count;i++)
        {
			ShowItem();
			yield return new WaitForSeconds(0.16f);
		}
		yield return new WaitForSeconds(0.33f);
		ShowBtn();
	}
	
	public void ShowWinSprite()
	{
		// Both tweens are enabled before activation so they play as the sprite appears; winSprite
		// must carry both components.
		winSprite.GetComponent<TweenAlpha>().enabled=true;
		winSprite.GetComponent<TweenScale>().enabled=true;
		winSprite.SetActive(true);
	}
	
	public void ShowWinTexture()
	{
		if(((System.Enum)GameLangrage.languageType).Equals(GameLangrage.LanguageType.CHANESEJIAN))
		{
			winTexture.GetComponent<UISprite>().spriteName="zhandoujieshu";
		}
		else if(((System.Enum)GameLangrage.languageType).Equals(GameLangrage.LanguageType.CHANESEJFAN))
		{
			winTexture.GetComponent<UISprite>().spriteName="zhandoujieshu(fan)";
		}
		else
		{
			winTexture.GetComponent<UISprite>().spriteName="zhandoujieshu(En)";
		}
		winTexture.GetComponent<TweenAlpha>().enabled=true;
		winTexture.GetComponent<TweenScale>().enabled=true;
		winTexture.SetActive(true);
	}
	
	public void ShowBtn()
	{
        CloseBtn.SetActive(true);
        nextRoundBtn.SetActive(true);
	}
	
	public void ShowStar1()
	{
		star1.GetComponent<TweenScale>().enabled=true;
		star1.SetActive(true);
	}
	
	public void ShowStar2()
	{
		if(fightInfo.StarCount>1)
		{
			star2.GetComponent<TweenScale>().enabled=true;
			star2.SetActive(true);
		}
		
	}
	
	public void ShowStar3()
	{
		if(fightInfo.StarCount>2)
		{
			star3.GetComponent<TweenScale>().enabled=true;
			star3.SetActive(true);
		}
	}

	public void ShowContainer()
	{
		if (fightInfo.iron<=0)
		{
			// Disables only the icon and label components and leaves their objects active; the
			// iron amount pairs with dimSprite and the supply amount with goldSprite.
			dimSprite.enabled = false;
			ironLabel.enabled = false;
		}
		if(fightInfo.supply<= 0)
		{
			goldSprite.enabled = false;
			supplyLabel.enabled = false;
		}
        Container.SetActive(true);
		effect.SetActive(true);
	}
	
	public void ShowItem()
	{
		// The limit of 7 is MAX_ITEM minus one, the last slot index.
		if(itemNumber>0&&currentShowItemCount<=7)
		{
			// Rewinds the scale tween so each slot animates from its start when activated.
			itemList[currentShowItemCount].itemSprite.gameObject.GetComponent<TweenScale>().ResetToBeginning();
			itemList[currentShowItemCount].itemSprite.gameObject.SetActive(true);
			currentShowItemCount++;
			itemNumber--;
		}
	}
	
	public void SetFightInfo(PataFightResInfo info)
	{
		fightInfo=info;
	}
	
	public void Close(GameObject obj)
	{
		AudioManager.GetInstance().PlayCancel((MainUI.GetInstance().fightUI.audioEffectSource));
		MainUI.GetInstance().fightUI.Close();
	}
	
	public void CloseALL()
	{
		AudioManager.GetInstance().PlayCancel((MainUI.GetInstance().fightUI.audioEffectSource));
		// Stores the next scene name on Game before loading LoadingScene.
		Game.GetInstance().nextSceneName="tiebizhan";
		Application.LoadLevel("LoadingScene");
	}

	private IEnumerator CloseAnchor()
	{
		// Yielding a plain value waits one frame before the object is deactivated.
		yield return 1;
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
