/*
 * Plays the advancement result popup. Awake fills three delays, and Start, which Unity runs after
 * Awake, reads the first of them. Update then reveals the popup in steps: the title, unit and loop
 * effect after 0.75s, the stats 0.1s later, and the confirm button 0.5s after that, about 1.35s in
 * all. SetCampInfo fills the before and after stats.
 */
using UnityEngine;

public class CampUpdateUI : MonoBehaviour {
	
	public UILabel hpNow;
	
	public UILabel hpAf;
	
	public UILabel DefNow;
	
	public UILabel DefAf;
	
	public UILabel attNow;
	
	public UILabel attAf;
	
	public UILabel jinjieAf;

	public UILabel tankName;

	public UILabel nowJie;
	
	public GameObject titleObject;
	
	public GameObject unitContainer;

	public UILabel itemName;

	public UISprite spriteName;
	
	public GameObject uiContainer;

	public GameObject texContainer;

	public GameObject comfineBtn;
	
	private float elapseTime = 0;
	
	private int step = 0;
	
	private float currWaitTime;

	public GameObject xunhuanObject;

	public GameObject dajinjieEffect;

	public UISprite iconSprite;

	private float[] waitTimeList = new float[3];

	void Start () {

		UserGride.GetInstance().ShowFuncPanel(true);

		texContainer.SetActive(true);

		currWaitTime = waitTimeList[step];
	}
	
	void Update () {

		//每帧递增时间
		this.elapseTime += RealTime.deltaTime;
		
		// Once step reaches 3, no branch runs again, so every part stays shown.
		if (elapseTime > currWaitTime && step < waitTimeList.Length)
		{
			switch(step)
			{
			case 0://滑动移动
				{
					xunhuanObject.SetActive(true);
					titleObject.SetActive(true);
					unitContainer.SetActive(true);
					break;
				}
			case 1:
				{
					
					uiContainer.SetActive(true);

					break;
				}
			case 2:
				{

					comfineBtn.SetActive(true);

					break;
				}
			}
			
			this.elapseTime = 0;
			this.step++;
			
			if (step < waitTimeList.Length)
			{
				this.currWaitTime = waitTimeList[step];
			}
		}
	}

	void Awake()
	{
		waitTimeList[0] = 0.75f;
		waitTimeList[1] = 0.1f;
		waitTimeList[2] = 0.5f;
	}

	public void Ending()
	{

		UserGride.GetInstance().ShowFuncPanel(false);
	}
	
	public void SetCampInfo(Unit unit)
	{
		// The "Now" labels come from the unit passed in, and the "Af" labels from the stored
		// record with the same id. They differ only if the caller passes a copy taken before the
		// store was updated.
		Unit exUnitData = CampData.GetInstance ().GetUnitInfo2 (unit.id);
		UnitRes unitRes = ResourceLoadManage.GetInstance().GetUnitRes(exUnitData.tid);
		if (exUnitData.id != "0") 
		{
			iconSprite.spriteName = unitRes.IconID.ToString();
			
			tankName.text = Common.GetNation(exUnitData.nation) + "  " + exUnitData.name;
			
			hpNow.text = Common.Decrypt(unit.hp, Game.GetInstance().key, Game.GetInstance().IV);
			
			hpAf.text = Common.Decrypt(exUnitData.hp, Game.GetInstance().key, Game.GetInstance().IV);
			
			DefNow.text = Common.Decrypt(unit.defence, Game.GetInstance().key, Game.GetInstance().IV);

			DefAf.text = Common.Decrypt(exUnitData.defence, Game.GetInstance().key, Game.GetInstance().IV);
			
			attNow.text = Common.Decrypt(unit.att, Game.GetInstance().key, Game.GetInstance().IV);
			
			attAf.text = Common.Decrypt(exUnitData.att, Game.GetInstance().key, Game.GetInstance().IV);

			nowJie.text = exUnitData.claz.ToString();
		}
	}	
	
	public void Close()
	{
		// Closing reuses the shared gameReflective object to broadcast CAMP_JINJIE_INFO through
		// ProtocolMessage.
		Game.GetInstance().gameReflective.CMD = CmdEventCode.CAMP_JINJIE_INFO;
		ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
	}
}
