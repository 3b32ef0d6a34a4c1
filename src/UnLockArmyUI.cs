/// <summary>
/// Shows the player's units as a grid of cloned items, filtered by one of five type tabs. Each Show
/// method switches tab only when the type changes and then calls UpdateArmyAnchor. UpdateArmyAnchor
/// rebuilds actorArmyList from CampBuildingData through CheckUnitInfoByType and
/// Sort.SortFactoryUnitList, then starts LoadArmyItem to replace the grid items. Each item is named
/// after its unit ID. Clicking an item makes OpenBuildUI pass that ID's nature table entry and the
/// item to the main scene.
/// </summary>
public class UnLockArmyUI : UnityEngine.MonoBehaviour, ISystemInterfaceUI
{
	public UITexture bk;

	public UIScrollView scrollView;

	public UIPanel panel;

	public UIGrid grid;

	public UIAnchor bottomAnchor;

	public UIScrollBar progressBar;

	public System.Collections.Generic.List<UIToggle> armyTypeToggleList;

	private System.Collections.Generic.List<UnityEngine.GameObject> armyItemList = new System.Collections.Generic.List<UnityEngine.GameObject>();

	private System.Collections.Generic.List<UnitInfo> actorArmyList = new System.Collections.Generic.List<UnitInfo>();

	private string ARMYRESPATH = "Art/UI/Army/Armyinfo11";

	private UnLockArmyUI.ShowArmyItemType showArmyItemType;

	private string systemName;

	public string SystemName
	{
		get
		{
			return this.systemName;
		}
		set
		{
			this.systemName = value;
		}
	}

	private void Start()
	{
		Common.AdjustScreenAspect(base.transform);
		this.showArmyItemType = UnLockArmyUI.ShowArmyItemType.ALL;
		this.bk.mainTexture = MainScene.RT;
		this.SetBKTextureAspect();
		this.systemName = GameLangrage.GetCharactor("236");
		this.bottomAnchor.container = NGUITools.GetRoot(base.gameObject);
		this.bottomAnchor.ChangeAnchor();
		Common.AdjustTextureColor(this.bk, 0.7f);
	}

	private void Update()
	{
	}

	private void SetBKTextureAspect()
	{
		float screenAspect = Common.GetScreenAspect();
		// Same sizing as the ranked screen: height about 720 divided by the screen aspect, width
		// about 1280.
		this.bk.height = UnityEngine.Mathf.CeilToInt(720f / UnityEngine.Screen.height * UnityEngine.Screen.height / screenAspect);
		this.bk.width = UnityEngine.Mathf.CeilToInt(1280f / UnityEngine.Screen.width * UnityEngine.Screen.width);
	}

	public void ShowAllArmy()
	{
		// Clicking the tab that is already shown plays no sound and does not reload the grid; the
		// other Show methods follow the same rule.
		if (this.showArmyItemType != UnLockArmyUI.ShowArmyItemType.ALL)
		{
			AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
			this.showArmyItemType = UnLockArmyUI.ShowArmyItemType.ALL;
			this.UpdateArmyAnchor();
		}
	}

	public void ShowSmallTankArmy()
	{
		if (this.showArmyItemType != UnLockArmyUI.ShowArmyItemType.SMALLTANK)
		{
			AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
			this.showArmyItemType = UnLockArmyUI.ShowArmyItemType.SMALLTANK;
			this.UpdateArmyAnchor();
		}
	}

	public void ShowMiddleTankArmy()
	{
		if (this.showArmyItemType != UnLockArmyUI.ShowArmyItemType.MIDDLETANK)
		{
			AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
			this.showArmyItemType = UnLockArmyUI.ShowArmyItemType.MIDDLETANK;
			this.UpdateArmyAnchor();
		}
	}

	public void ShowHeavyTankArmy()
	{
		if (this.showArmyItemType != UnLockArmyUI.ShowArmyItemType.HEAVYTANK)
		{
			AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
			this.showArmyItemType = UnLockArmyUI.ShowArmyItemType.HEAVYTANK;
			this.UpdateArmyAnchor();
		}
	}

	public void ShowSoliderArmy()
	{
		if (this.showArmyItemType != UnLockArmyUI.ShowArmyItemType.SOLIDER)
		{
			AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
			this.showArmyItemType = UnLockArmyUI.ShowArmyItemType.SOLIDER;
			this.UpdateArmyAnchor();
		}
	}

	public void SetArmyType(UnLockArmyUI.ShowArmyItemType type)
	{
		this.showArmyItemType = type;
		for (int i = 0; i < this.armyTypeToggleList.Count; i++)
		{
			this.armyTypeToggleList[i].CancelSelect();
		}
		// The enum value is used as a list index (ALL 0 through SOLIDER 4), so the toggles must be
		// in enum order. This only sets state, and a later Show call for the same type does
		// nothing, so UpdateArmyAnchor must be called to reload.
		this.armyTypeToggleList[(int)type].value = true;
	}

	public void UpdateArmyAnchor()
	{
		// The list must be rebuilt before the coroutine starts, since LoadArmyItem creates one
		// item per actorArmyList entry.
		this.GetActorHasArmy();
		base.StartCoroutine(this.LoadArmyItem());
	}

	private System.Collections.Generic.List<UnitInfo> CheckUnitInfoByType(System.Collections.Generic.List<UnitInfo> unitInfos)
	{
		System.Collections.Generic.List<UnitInfo> unitInfoList = CampBuildingData.GetInstance().UnitInfoList;
		System.Collections.Generic.List<UnitInfo> list = new System.Collections.Generic.List<UnitInfo>();
		// ALL returns CampBuildingData's list itself. The other types build a new list by
		// detailType: 3 or 13, 2 or 12, 1 or 11, and 6 through 10 inclusive.
		switch (this.showArmyItemType)
		{
		case UnLockArmyUI.ShowArmyItemType.ALL:
			return unitInfoList;
		case UnLockArmyUI.ShowArmyItemType.SMALLTANK:
			for (int i = 0; i < unitInfoList.Count; i++)
			{
				if (unitInfoList[i].detailType == 3 || unitInfoList[i].detailType == 13)
				{
					list.Add(unitInfoList[i]);
				}
			}
			break;
		case UnLockArmyUI.ShowArmyItemType.MIDDLETANK:
			for (int j = 0; j < unitInfoList.Count; j++)
			{
				if (unitInfoList[j].detailType == 2 || unitInfoList[j].detailType == 12)
				{
					list.Add(unitInfoList[j]);
				}
			}
			break;
		case UnLockArmyUI.ShowArmyItemType.HEAVYTANK:
			for (int k = 0; k < unitInfoList.Count; k++)
			{
				if (unitInfoList[k].detailType == 1 || unitInfoList[k].detailType == 11)
				{
					list.Add(unitInfoList[k]);
				}
			}
			break;
		case UnLockArmyUI.ShowArmyItemType.SOLIDER:
			for (int l = 0; l < unitInfoList.Count; l++)
			{
				if (unitInfoList[l].detailType >= 6 && unitInfoList[l].detailType <= 10)
				{
					list.Add(unitInfoList[l]);
				}
			}
			break;
		}
		return list;
	}

	public void GetActorHasArmy()
	{
		System.Collections.Generic.List<UnitInfo> unitInfos = this.CheckUnitInfoByType(CampBuildingData.GetInstance().UnitInfoList);
		this.actorArmyList.Clear();
		// Clearing and refilling keeps the same list instance that LoadArmyItem and UpdateUI read.
		this.actorArmyList.AddRange(Sort.SortFactoryUnitList(unitInfos));
	}

	private System.Collections.IEnumerator LoadArmyItem()
	{
		int j;
		for (j = 0; j < this.armyItemList.Count; j++)
		{
			// Unity destroys objects at the end of the frame, so the 0.1 s wait below lets the old
			// items leave the grid before the new ones are laid out.
			UnityEngine.Object.Destroy(this.armyItemList[j]);
			this.armyItemList[j] = null;
		}
		this.armyItemList.Clear();
		yield return new UnityEngine.WaitForSeconds(0.1f);
		j = 0;
		while (j < this.actorArmyList.Count)
		{
			UnityEngine.GameObject armyItem = ResourceLoadManage.GetInstance().CloneResource(this.ARMYRESPATH, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
			if (armyItem != null)
			{
				armyItem.transform.parent = this.grid.gameObject.transform;
				armyItem.transform.localScale = UnityEngine.Vector3.one;
				armyItem.transform.localPosition = UnityEngine.Vector3.zero;
				// The object name holds the unit ID, which OpenBuildUI parses back with int.Parse.
				armyItem.gameObject.name = this.actorArmyList[j].ID.ToString();
				armyItem.GetComponent<UnlockArmy>().SetData(this.actorArmyList[j].ID);
				this.armyItemList.Add(armyItem);
				UIEventListener.Get(armyItem).onClick = new UIEventListener.VoidDelegate(this.OpenBuildUI);
			}
			j++;
		}
		// Gives the unit count divided by four, rounded up, never below one. 0 to 4 units give 1
		// (0 units: -1 / 4 truncates to 0), 5 gives 1 + 1 = 2, and 9 gives 2 + 1 = 3.
		int cols = (this.actorArmyList.Count - 1) / 4;
		if (cols <= 0)
		{
			cols = 1;
		}
		else
		{
			cols++;
		}
		Common.SetPanelFillRange(this.panel, this.grid, this.actorArmyList.Count, cols, false);
		this.scrollView.ResetPosition(true);
		this.grid.Reposition();
	}

	public void Reset()
	{
		for (int i = 0; i < this.armyItemList.Count; i++)
		{
			this.armyItemList[i].GetComponent<UnlockArmy>().Reset();
		}
	}

	public void OpenBuildUI(UnityEngine.GameObject obj)
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		NatureItem nature;
		Table.GetNatureTableInfo(int.Parse(obj.name), out nature);
		MainUI.GetInstance().mainScene.ShowArmyInfoAnchor(nature);
		MainUI.GetInstance().mainScene.factoryAnchor.SetActive(false);
		MainUI.GetInstance().mainScene.ShowUnlockUnitAnchor(obj.GetComponent<UnlockArmy>());
		MainUI.GetInstance().mainScene.ShowTankCamera(true);
		MainUI.GetInstance().mainScene.ShowTankCameraBlur(false);
	}

	private void UpdateUI()
	{
		for (int i = 0; i < this.armyItemList.Count; i++)
		{
			// Assumes armyItemList and actorArmyList line up index for index, as they do when
			// every clone in LoadArmyItem succeeded.
			this.armyItemList[i].GetComponent<UnlockArmy>().SetData(this.actorArmyList[i].ID);
		}
	}

	public enum ShowArmyItemType
	{
		ALL,
		SMALLTANK,
		MIDDLETANK,
		HEAVYTANK,
		SOLIDER
	}
}
