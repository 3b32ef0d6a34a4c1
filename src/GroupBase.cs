/*
 * Drives one group base building on the fight map and its floating title. Awake clones a title
 * prefab under the GroupTitleAnchor object and caches its child widgets by index. SetData fills
 * the name and, from the group's end times, starts the attack bar, the fight effect and the
 * protect effect. Update counts both timers down against server time and hides each part as it
 * expires, and LateUpdate moves the title over titleUIPos every frame. The StrikeBack coroutine
 * fires artillery at attacking units while this base is the selected one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GroupBase : GroupFightSceneBuilding 
{
	public Transform titleUIPos;	
	public GameObject fightEffect;
	public GameObject protectEffect;
	public Transform attackPosTransform;

	private const float barlocalheight = -46.6f;
	private const float atkbaseheight = -76.1f;
	private const float atkgbheight = -103.4f;
	private const float fixedHieght=720;
	private const string TitleName = "Art/UI/GroupFight/Item/GroupTitle";

	private string name;
	private GameObject titleUI;

	private UILabel titleLabel;
	private UISprite titleSprite;
	private UIProgressBar attackPropress;
	private UILabel attackBaseLabel;
	private UILabel attackRespointLabel;
	private UILabel remainAttackTimeLabel;

	private float halfScreenWidth;
	private float halfScreenHeight;
	private float uiScale;
	private float scaleScreen=1;
	
	private long fightEndingTime;
	private long protectEndingTime;

	void Awake()
	{
		// The UI is laid out on a fixed 720-unit height, so pixels are scaled by
		// 720/Screen.height; at 1920x1080, uiScale is 0.667 and halfScreenWidth is 640.
		uiScale=fixedHieght/Screen.height;
		halfScreenHeight=360;
		halfScreenWidth=Screen.width*uiScale/2;
		CreateTitle();
	}

	void Start () 
	{
		StartCoroutine(StrikeBack());
	}

	void Update () 
	{
		long currentTime=GroupFightData.GetInstance().CurrServerMiliTime;
		if(fightEndingTime>0)
		{
			long remainEndingTime=(fightEndingTime-currentTime)/1000;
			if(remainEndingTime>0)
			{
				string strEndingTime=Common.GetTimeFormat(remainEndingTime);
				// The bar spans three hours, so 5,400 seconds left gives 0.5.
				attackPropress.value=remainEndingTime/(3600*3f);
				remainAttackTimeLabel.text=string.Format("{0}:  {1}",GameLangrage.GetCharactor("998"),strEndingTime);
			}
			else
			{
				// On expiry the title shrinks back to one 30-unit line, because SetData made it
				// two lines to fit the attack bar.
				int baseHeight=30;		
				int lineCount=1;
				
				float titlWidth=titleLabel.printedSize.x;
				titleSprite.height=baseHeight*lineCount;
				titleSprite.width=Mathf.CeilToInt(titlWidth)+20;

				fightEndingTime=0;
				attackPropress.gameObject.SetActive(false);
			}
		}

		if(protectEndingTime>0)
		{
			long remainEndingTime=(protectEndingTime-currentTime)/1000;
			if(remainEndingTime<=0)
			{
				protectEndingTime=0;
				protectEffect.gameObject.SetActive(false);
			}
		}
	}

	void LateUpdate()
	{
		UpdateTitle();
	}

	private void CreateTitle()
	{
		titleUI=ResourceLoadManage.GetInstance().CloneResource(TitleName, Vector3.zero,Quaternion.identity) as GameObject;
		GameObject UIAncorTitle=GameObject.Find("GroupTitleAnchor");
		titleUI.transform.parent=UIAncorTitle.transform;
		titleUI.transform.localScale=Vector3.one;

		titleSprite=titleUI.GetComponent<UISprite>();
		// Children are found by index, so the prefab must keep a label, the progress bar, and two
		// labels as its first four children in that order.
		titleLabel=titleUI.transform.GetChild(0).gameObject.GetComponent<UILabel>();
		attackPropress=titleUI.transform.GetChild(1).gameObject.GetComponent<UIProgressBar>();
		attackRespointLabel=titleUI.transform.GetChild(2).gameObject.GetComponent<UILabel>();
		attackBaseLabel=titleUI.transform.GetChild(3).gameObject.GetComponent<UILabel>();

		remainAttackTimeLabel=attackPropress.gameObject.transform.GetChild(0).gameObject.GetComponent<UILabel>();
	}

	public void UnShowTitle()
	{
		titleUI.SetActive(false);
	}
	
	public void SetData(string sID) 
	{
		GroupBaseInfo info=GroupFightData.GetInstance().GetGroupBaseinfo(sID);
		titleLabel.text="Lv "+info.level.ToString()+" "+string.Format("[{0}] {1}",info.contractionName,info.name);

		int baseHeight=30;
		int lineCount=1;
		ID=sID;
		
		float titlWidth=titleLabel.printedSize.x;
		
		attackPropress.gameObject.SetActive(false);
		attackRespointLabel.gameObject.SetActive(false);
		attackBaseLabel.gameObject.SetActive(false);
		fightEffect.SetActive(false);
		protectEffect.SetActive(false);

		long currentTime=GroupFightData.GetInstance().CurrServerMiliTime;
		if(info.fightEndingTime>0)//ATTACK
		{
			fightEndingTime=info.fightEndingTime;
			long remainEndingTime=(info.fightEndingTime-currentTime)/1000;
			string strEndingTime=Common.GetTimeFormat(remainEndingTime);
			attackPropress.value=remainEndingTime/(3600*3f);
			remainAttackTimeLabel.text=string.Format("{0}:  {1}",GameLangrage.GetCharactor("998"),strEndingTime);
			// While the attack bar shows, the title is at least 200 units wide plus 20 of padding,
			// and 60 units high.
			titlWidth=Mathf.Max(titlWidth,200);
			attackPropress.gameObject.SetActive(true);
			fightEffect.SetActive(true);
			lineCount+=1;
		}

		if(info.protectEndingTime>0)//PROTECT
		{
			protectEndingTime=info.protectEndingTime;
			protectEffect.SetActive(true);
		}
	
		titleSprite.height=baseHeight*lineCount;
		titleSprite.width=Mathf.CeilToInt(titlWidth)+20;

	}
	
	private void UpdateTitle()
	{
		// The world position becomes screen pixels scaled to UI units. The origin is then moved to
		// the screen centre and shifted left by half the sprite width. Subtracting 270 rather than
		// 360 lifts the title by 90 units.
		Vector3 mScreenPos = Camera.main.WorldToScreenPoint(titleUIPos.position)*uiScale;
		mScreenPos.x = mScreenPos.x-(halfScreenWidth+titleSprite.width/2);
		mScreenPos.y = mScreenPos.y-(halfScreenHeight-90);
		mScreenPos.z = 0;

		if(titleUI!=null)
		{
			titleUI.transform.localPosition = mScreenPos;
		}
	}

	public void RemoveTitle()
	{
		ResourceLoadManage.GetInstance().DestoryObject(titleUI,TitleName);
	}
	
	public void GetGroupInfo(GameObject obj) 
	{
		// Nothing is shown again when this base is already the selected one; obj is not used.
		if(GroupFightData.GetInstance().CurrSelectID!=ID)
		{
			GroupFightData.GetInstance().ShowGroupBaseInfo(ID);
		}
	}

	IEnumerator StrikeBack()
	{
		while(true)
		{
			GroupBaseInfo info=GroupFightData.GetInstance().GetGroupBaseinfo(ID);
			// Fires only while this base is selected and its fight end time is still set.
			if(ID==GroupFightData.GetInstance().CurrSelectID && info.fightEndingTime>0)
			{
				for(int i=0;i<info.groupFightGraph.detackGroupInfoList.Count;i++)
				{
					List<string> fightArmyUnitPidList=GroupFightScene.GetInstance().GetFightUnitPidList(info.groupFightGraph.detackGroupInfoList[i].fightUnitPIDList);
					if(fightArmyUnitPidList.Count>0)
					{
						// Random.Range with ints excludes the upper bound, so idx is always a
						// valid index into the list.
						int idx=Random.Range(0,fightArmyUnitPidList.Count);
						FightUnit fightUnit=GroupFightData.GetInstance().GetFightUnit(fightArmyUnitPidList[idx]);
						// Map positions are two-dimensional, so currPos.y becomes world z and the
						// height is fixed at 5.06.
						Vector3 targetPos=new Vector3(fightUnit.currPos.x,5.06f,fightUnit.currPos.y);
						attackPosTransform.LookAt(targetPos);
						GroupFightBulletManager.GetInstance().CreateArtillery(attackPosTransform.position,attackPosTransform.rotation,targetPos);
					}
				}
			}
			// The loop has no exit; it runs every 5 seconds until the coroutine or the object is
			// stopped.
			yield return new WaitForSeconds(5);
		}
	}
}
