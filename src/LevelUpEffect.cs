/*
 * Drives a level-up popup. SetData fills the localized labels and the function hints for the new
 * level, Update reveals the level number, effect and content container in stages, and the close
 * button hands off to LevelUpUI. Awake fits the layout to the screen aspect and wires the click
 * handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelUpEffect : MonoBehaviour
{

	public UILabel headLabel;
	public GameObject head;

	public UILabel levelLabel;
	public GameObject levelObj;

	public UILabel armyLevelUpperLabel;
	public UILabel armyLevelUpperPreCountLabel;
	public UILabel armyLevelUpperCurrCountLabel;

	public UILabel workerUpperLabel;
	public UILabel workerUpperPreCountLabel;
	public UILabel workerUpperCurrCountLabel;

	public UILabel sciencePointUpperLabel;
	public UILabel sciencePointUpperPreCountLabel;
	public UILabel sciencePointUpperCurrCountLabel;

	public UILabel supplyLabel;
	public UILabel supplyUpperPreCountLabel;
	public UILabel supplyUpperCurrCountLabel;

	public UILabel ironLabel;
	public UILabel ironUpperPreCountLabel;
	public UILabel ironUpperCurrCountLabel;

	public UILabel closeBtnLabel;
	public GameObject closeBtn;


	public Transform BK;
	public Transform Content;

	public GameObject container;
	public GameObject effect;

	public List<GameObject> funcOpenItems;

	/// <summary>
	/// Seconds accumulated from RealTime.deltaTime since this component began updating.
	/// </summary>
	private float elapseTime = 0;

	void Awake()
	{
		Common.AdjustScreenAspect(Content);
		Common.AdjustScreenAspect2(BK);
		UIEventListener.Get(closeBtn).onClick = Close;
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		elapseTime += RealTime.deltaTime;
		// The reveal goes step by step: level at 0.4 s, effect at 0.6 s and container at 1.1 s.
		// After 2 s nothing more is toggled, and objects already shown stay active.
		if (elapseTime < 2)
		{
			if (elapseTime >= 0.4f)
			{
				levelObj.SetActive(true);
			}
			if (elapseTime >= 0.6f)
			{
				effect.SetActive(true);
			}
			if (elapseTime >= 1.1f)
			{
				container.SetActive(true);
			}
		}
	}

	public void SetData(int level)
	{
		levelLabel.text = level.ToString();

		// Every hint slot is hidden first, so slots beyond this level's list stay hidden.
		for (int i = 0; i < funcOpenItems.Count; i++)
		{
			funcOpenItems[i].SetActive(false);
		}
    
		closeBtnLabel.text = GameLangrage.GetCharactor("445");
        
		supplyLabel.text = GameLangrage.GetCharactor("446") + ":";
		ironLabel.text = GameLangrage.GetCharactor("447") + ":";
        
		armyLevelUpperLabel.text = GameLangrage.GetCharactor("448") + ":";
        
		workerUpperLabel.text = GameLangrage.GetCharactor("449") + ":";
        
		sciencePointUpperLabel.text = GameLangrage.GetCharactor("450") + ":";

        

		List<OpenFuncInfo> funcInfoList = Table.GetLevelOpenFuncInfo(level);
		for (int i = 0; i < funcInfoList.Count; i++)
		{
			// A function counts as open when its required level is at most the new level. For
			// example, at level 10 an entry needing 10 is open and one needing 12 is not.
			bool isOpen = funcInfoList[i].lv <= level;
			funcOpenItems[i].GetComponent<LevelUpFuncHint>().SetData(funcInfoList[i].name, funcInfoList[i].lv, funcInfoList[i].desc, isOpen);
			funcOpenItems[i].SetActive(true);
		}
	}

	public void Close(GameObject obj)
	{
		LevelUpUI.GetInstance().CloseLevelupUI();
	}
}
