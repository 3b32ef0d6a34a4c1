/*
 * Shows the player level-up effect through a lazily created singleton. ShowLevelUp normally spawns
 * the effect prefab under the UI camera at once. If the main scene does not exist yet, it waits
 * two seconds instead. While showGetAwardAnchor is set, it only records the level so the
 * parameterless ShowLevelUp can replay it later. Update must be called each frame by an owner for
 * the delayed case to fire.
 */
using UnityEngine;

public class PlayerLevelData
{
	public int exp;
	public int maxSupplyNumber;
	public int maxIronNumber;
}

public class LevelUpUI
{
	private static LevelUpUI levelUpUI;
	public bool showGetAwardAnchor = false;

	private bool isShow = false;													//是否正在显示
	/// <summary>
	/// Set when a show was deferred by showGetAwardAnchor, and cleared once the parameterless
	/// ShowLevelUp replays it.
	/// </summary>
	private bool needShow = false;
    public bool needShowLevelUpEffect = false;
	private GameObject levelUpUIPanel;												//等级提升界面
	private AudioSource currAudioSource;
	private PlayerLevelData PLDCurrData;
	private PlayerLevelData PLDNextData;
	private int level;
	/// <summary>
	/// Seconds left before a postponed show, counted down with RealTime.deltaTime so it does not
	/// depend on the time scale.
	/// </summary>
	float delayTime = 0f;
	public LevelUpUI()
	{
	}
	
	public static LevelUpUI GetInstance()
	{
		if (levelUpUI == null)
		{
			levelUpUI = new LevelUpUI();
		}
		return levelUpUI;
	}

	public bool IsShow
	{
		get { return isShow; }
	}
	
	public void SetAudioSource(AudioSource AS)
	{
		currAudioSource = AS;
	}
	
	public void ShowLevelUp(int ilevel)
	{
		// A panel already on screen is destroyed first, so only one instance exists at a time.
		if (isShow)
		{
			ResetLevelupUI();
		}
		level = ilevel;
		if (!showGetAwardAnchor)
		{
			isShow = true;
		    if (MainUI.GetInstance().mainScene != null)
		    {
		        UserGride.GetInstance().ShowFuncPanel(true);
		        ShowUI();
		    }
		    else
		    {
		        delayTime = 2f;
		    }
		}
		else
		{
            needShowLevelUpEffect = true;
			needShow = true;
		}
	}

	public void ShowLevelUp()
	{
		if (needShow)
		{
			ShowLevelUp(level);
			needShow = false;
		}
	}


	private void ShowUI()
	{
		GameObject uiCameraObj = GameObject.Find("UICamera");
		levelUpUIPanel = ResourceLoadManage.GetInstance().CloneResource("Art/UI/Award/LevelUpEffect", Vector3.zero, Quaternion.identity) as GameObject;
		levelUpUIPanel.GetComponent<LevelUpEffect>().SetData(level);
		levelUpUIPanel.SetActive(true);
		levelUpUIPanel.transform.parent = uiCameraObj.transform;
		Common.ObjectReSet(levelUpUIPanel);
	}
	
	private void ResetLevelupUI()
	{
		if (levelUpUIPanel != null)
		{
			GameObject.Destroy(levelUpUIPanel);
		}
		levelUpUIPanel = null;
		isShow = false;
	}

	public void CloseLevelupUI()
	{
		ResetLevelupUI();
		// If a guide is running, it resumes after the panel closes.
		if (UserGride.GetInstance().IsStart)
		{
			UserGride.GetInstance().ContinueGuide();
		}
	}

	public void Update()
	{
		if (delayTime > 0)
		{
			delayTime -= RealTime.deltaTime;
			if (delayTime <= 0)
			{
				UserGride.GetInstance().ShowFuncPanel(true);
				ShowUI();
			}
		}
	}
}
