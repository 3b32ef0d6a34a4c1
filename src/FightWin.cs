/*
 * Shows the victory screen after a fight. The caller hands in the result data, and optionally
 * dead-unit and rank data, before Start runs. Start binds the five reward slots and fills every
 * label through SetInfo, and the Show methods are then called one by one to reveal the win art,
 * stars, reward panel and buttons. SetInfo packs rewards into slots and counts them in itemNumber,
 * which ShowItem spends one slot per call. Dead units are shown either through a prebuilt object
 * list or by cloning a prefab into the grid, which ShowContainer lays out last.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightWin : MonoBehaviour {
	const int MAX_ITEM=5;
	/// <summary>
	/// Result data; it must be set through SetFightInfo before Start runs, since Start reads it
	/// through SetInfo.
	/// </summary>
	FightResInfo fightInfo;
	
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

    public GameObject Container;
	public GameObject Container2;

	public UILabel levelName;

	public UILabel gold;
	public UILabel exp;

	public GameObject CloseBtn;
	public UISprite bk;
	
	public GameObject effect;

	public GameObject rankAnchor;
	public UISprite beatedProtrait;
	public UILabel beatedName;
	public UILabel beatedLevel;
	public UILabel beatedRank;
	public UISprite beaterProtrait;
	public UILabel beaterName;
	public UILabel beaterLevel;
	public UILabel beaterRank;

	public GameObject tokenObj;
	public UILabel tokenLabel;
	
	private const string DeadUnitPath="Art/UI/Army/ArmyInfo9";
	
	public List<GameObject> deadUnitOBJList;
	public UIScrollView deadUnitScrollView;
	public UIGrid grid;
	public UIPanel deadUnitPanel;
	/// <summary>
	/// IDs set by SetDeadUnitIDList; SetDeadUnit clones entries only for indexes below its count,
	/// and ShowDeadUnit lays out the grid only when it is non-empty.
	/// </summary>
	private List<int> deadUnitIDList;
	private List<GameObject> deadUnitList;
	
	/// <summary>
	/// Rewards still waiting to be revealed; it can exceed MAX_ITEM because SetInfo counts every
	/// list item, but ShowItem stops at the last slot.
	/// </summary>
	private int itemNumber;
	private int currentShowItemCount;
	struct ItemList
	{
		public UISprite itemSprite;
		public UILabel itemCount;
		public UILabel itemName;
	}

	ItemList[] itemList=new ItemList[MAX_ITEM];
	
	/// <summary>
	/// Set by SetRankInfo and cleared only by CloseRankAnchor.
	/// </summary>
	private bool showRankAnchor;
	
	/// <summary>
	/// Length of the last list given to SetDeadUnit; SetInfo activates that many prebuilt dead-unit
	/// objects.
	/// </summary>
	private int deadUnitCount;
	
	void Awake()
	{
		// Created in Awake rather than Start so that callers running between Awake and Start find
		// the lists ready.
		deadUnitIDList=new List<int>();
		deadUnitList=new List<GameObject>();
	}

	void Start () {
		// The slot array must be filled before SetInfo writes into it, which is why SetInfo is the
		// last step here.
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
		UIEventListener.Get(CloseBtn).onClick=Close;
		
		CloseBtn.GetComponent<UILabel>().text = GameLangrage.GetCharactor("615");
		
		SetInfo();
	}
	
	public void SetFightInfo(FightResInfo info)
	{
		fightInfo=info;
	}
	
	/// <summary>
	/// For each unit ID, loads its resources and camp data and applies them either to the prebuilt
	/// object at the same index or, with no prebuilt list, to a fresh clone parented under the
	/// grid; the clone path needs SetDeadUnitIDList called first and adds clones only while i is
	/// below that list's length.
	/// </summary>
	public void SetDeadUnit(List<int> unitList)
	{
		for(int i=0;i<unitList.Count;i++)
		{
			UnitRes ur=ResourceLoadManage.GetInstance().GetUnitRes(unitList[i]);
			Debug.Log(unitList[i]);
			Unit info=CampData.GetInstance().GetUnitInfo(unitList[i].ToString());
			
			deadUnitCount=unitList.Count;
			
			if(deadUnitOBJList!=null)
			{
				Common.SetDeadUnit(deadUnitOBJList[i],info.star,ur);
			}
			else
			{
				if(i<deadUnitIDList.Count)
				{
					GameObject deadUnitOBJ=ResourceLoadManage.GetInstance().CloneResource(DeadUnitPath,Vector3.zero, Quaternion.identity) as GameObject;
					if(deadUnitOBJ!=null)
					{
						deadUnitOBJ.transform.parent = grid.transform;
						// Scale and position are reset after parenting so the clone sits in the
						// grid at unit scale; ShowDeadUnit positions it later.
						deadUnitOBJ.transform.localScale=Vector3.one;
						deadUnitOBJ.transform.localPosition=Vector3.zero;
						
						SetDeadUnitItem(deadUnitOBJ,deadUnitIDList[i]);
						deadUnitList.Add(deadUnitOBJ);
						
						Common.SetDeadUnit(deadUnitOBJ,info.star,ur);
					}
				}
			}
		}
		
	}
	
	public void SetInfo()
	{
		gold.text=fightInfo.gold.ToString();
		exp.text=fightInfo.Exp.ToString();
		// When xiangyan is positive, its amount replaces the experience figure in the exp label.
		if(fightInfo.xiangyan>0)
		{
			exp.text=fightInfo.xiangyan.ToString();
		}
		
		if(fightInfo.token>0&&tokenObj!=null)
		{
			tokenObj.SetActive(true);
			tokenLabel.text=fightInfo.token.ToString();
		}
		
		// Reward slots fill in a fixed order: iron, supply and xiangyan, each only when positive,
		// then the item list. Example: iron 10, supply 0, xiangyan 0 and six items put iron in
		// slot 0, the first four items in slots 1 to 4, and leave itemNumber at 7.
		if(fightInfo.itemList!=null)
		{
			itemNumber=0;
			for(int i=0;i<MAX_ITEM;i++)
			{
				// Every slot starts hidden so ShowItem can reveal them one at a time.
				if(itemList[i].itemSprite!=null)
				itemList[i].itemSprite.gameObject.SetActive(false);
			}
			if(fightInfo.iron>0)
			{
				if(itemList[itemNumber].itemSprite!=null)
				{
					itemList[itemNumber].itemSprite.spriteName="13002";
					itemList[itemNumber].itemCount.text=Common.GetNumberText(fightInfo.iron,true,false);
					itemList[itemNumber].itemSprite.gameObject.name="41990002";
					itemNumber++;
				}
				
			}
			if(fightInfo.supply>0)
			{
				if(itemList[itemNumber].itemSprite!=null)
				{
					itemList[itemNumber].itemSprite.spriteName="13001";
					itemList[itemNumber].itemCount.text=Common.GetNumberText(fightInfo.supply,true,false);
					itemList[itemNumber].itemSprite.gameObject.name="41990001";
					itemNumber++;
				}
			}
			if(fightInfo.xiangyan>0)
			{
				if(itemList[itemNumber].itemSprite!=null)
				{
					itemList[itemNumber].itemSprite.spriteName="13011";
					itemList[itemNumber].itemCount.text=fightInfo.xiangyan.ToString();
					itemList[itemNumber].itemSprite.gameObject.name="41990011";
					itemNumber++;
				}
			}
			for(int i=0;i<fightInfo.itemList.Count;i++)
			{
				// itemNumber still rises for items past the last slot, so only slots in range are
				// written but every item is counted.
				if(itemNumber<MAX_ITEM&&itemList[itemNumber].itemSprite!=null)
				{
					FightResInfo.ItemInfo info=fightInfo.itemList[i];
					itemList[itemNumber].itemSprite.spriteName=info.iconName;
					itemList[itemNumber].itemCount.text=info.count.ToString();
					itemList[itemNumber].itemSprite.gameObject.name=info.itemID.ToString();
					// Only list items register a tip; the fixed entries above set an object name
					// but register nothing.
					Tips.GetInstance().Register(info.itemID.ToString());
				}
				itemNumber++;
			}
		}
		
		// Activates the prebuilt dead-unit objects, which needs SetDeadUnit to have run before
		// Start so deadUnitCount is set.
		for(int i=0;deadUnitOBJList!=null&&i<deadUnitCount;i++)
		{
			deadUnitOBJList[i].SetActive(true);
		}
		
		levelName.text=fightInfo.lName;
	}
	
	public void SetRankInfo(string b1,string n1,int l1,int r1,string b2,string n2,int l2,int r2)
	{
		beatedProtrait.spriteName=b1;
		beatedName.text=n1;
		beatedLevel.text = Common.GetLVString()+l1;
		beatedRank.text=r1.ToString();
		
		beaterProtrait.spriteName=b2;
		beaterName.text=n2;
		beaterLevel.text = Common.GetLVString()+l2;
		beaterRank.text=r2.ToString();
		
		// The rank anchor is flagged only when r2 is numerically greater than r1, for example r1 5
		// and r2 12; otherwise the flag keeps its earlier value.
		if(r2>r1)
		{
			showRankAnchor=true;
		}
	}
	
	public void ShowWinSprite()
	{
		winSprite.SetActive(true);
	}
	
	public void ShowWinTexture()
	{
		// Picks the title sprite for simplified or traditional Chinese and falls back to the
		// English art for every other language.
		if(((System.Enum)GameLangrage.languageType).Equals(GameLangrage.LanguageType.CHANESEJIAN))
		{
			winTexture.GetComponent<UISprite>().spriteName="zhandoushengli";
		}
		else if(((System.Enum)GameLangrage.languageType).Equals(GameLangrage.LanguageType.CHANESEJFAN))
		{
			winTexture.GetComponent<UISprite>().spriteName="zhandoushengli(fan)";
		}
		else
		{
			winTexture.GetComponent<UISprite>().spriteName="zhandoushengli(En)";
		}
		winTexture.SetActive(true);
	}
	
	public void ShowBtn()
	{
		// The body runs only while the button is inactive; when a guide is in progress it resumes
		// that guide, otherwise it moves the button to the UI layer.
		if(!CloseBtn.activeSelf)
		{
			CloseBtn.SetActive(true);
			if(UserGride.GetInstance().IsStart)
			{
				UserGride.GetInstance().ContinueGuide();
			}
			else {
				if(LayerMask.LayerToName(CloseBtn.layer)!="UI")
				{
					CloseBtn.layer=LayerMask.NameToLayer("UI");
				}
			}
		}
	}
	
	public void ShowStar1()
	{
		star1.SetActive(true);
	}
	
	public void ShowStar2()
	{
		if(fightInfo.StarCount>1)
		{
			star2.SetActive(true);
		}
	}
	
	public void ShowStar3()
	{
		if(fightInfo.StarCount>2)
		{
			star3.SetActive(true);
		}
	}
	
	public void ShowContainer()
	{
		Container.SetActive(true);
		if(Container2!=null)
		{
			Container2.SetActive(true);
		}
		effect.SetActive(true);
		// The rank anchor appears only when it exists and SetRankInfo flagged it.
		if(rankAnchor!=null&&showRankAnchor)
		{
			rankAnchor.SetActive(true);
		}
        
		ShowDeadUnit();
	}

	public void CloseRankAnchor()
	{
		showRankAnchor=false;
		rankAnchor.SetActive(false);
	}
	
	public void ShowItem()
	{
		// Each call reveals the next hidden slot, moving one count from itemNumber to
		// currentShowItemCount; calls after the rewards run out or all five slots are shown do
		// nothing.
		if(itemNumber>0&&currentShowItemCount<MAX_ITEM)
		{
			itemList[currentShowItemCount].itemSprite.gameObject.SetActive(true);
			currentShowItemCount++;
			itemNumber--;
		}
	}
	
	public void ReFight(GameObject obj)
	{
		MainUI.GetInstance().fightUI.ReFight();
	}
	
	public void Close(GameObject obj)
	{
		MainUI.GetInstance().fightUI.Close();
	}
	public void SetDeadUnitIDList(List<int> unitList)
	{
		// Copies the elements, so later changes to the caller's list do not reach this one.
		deadUnitIDList.Clear();
		deadUnitIDList.AddRange(unitList);
	}
	
	private void ShowDeadUnit()
	{
		if(deadUnitIDList.Count > 0)
		{
			// Sizes the panel by the number of cloned entries, then repositions the grid and
			// resets the scroll view to its start.
			Common.SetPanelFillRange(deadUnitPanel,grid,deadUnitList.Count,1,false);
			grid.Reposition();
			deadUnitScrollView.ResetPosition(true);
		}
	}
	
	private void SetDeadUnitItem(GameObject item,int unitID)
	{
		// Loads the unit's resources and camp data by ID and hands them, with the unit's star
		// value, to Common.SetDeadUnit.
		UnitRes ur=ResourceLoadManage.GetInstance().GetUnitRes(unitID);
		Unit info=CampData.GetInstance().GetUnitInfo(unitID.ToString());
		Common.SetDeadUnit(item,info.star,ur);
	}
}
