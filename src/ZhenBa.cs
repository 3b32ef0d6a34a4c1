/*
 * Runs a mode panel with two entries unlocked by player level (ids 17 and 18 from
 * Table.GetFuncOpenTableData) and one entry open to all. Awake reads both levels and writes them
 * into the lock labels. Start sets the name, background size and anchor. UpdateUI hides each red
 * strip once its level is reached and shows the Tobacco count. The click handlers either name the
 * required level in a message or ask the main scene to open the mode's panel.
 */
using UnityEngine;

public class ZhenBa : MonoBehaviour, ISystemInterfaceUI
{
    //背景
    public UITexture BKTexture;
    //当前烟量
    public UILabel tobaccoLabel;
    //单刀天梯对应Anchor
    public UIAnchor anchor;
    //天梯开启等级
    public UILabel tiantiOpenLevel;
    //单刀开启等级
    public UILabel singleOpenLevel;
    //天梯红条
    public GameObject tiantiHongtiao;
    //单刀红条
    public GameObject singleHongtiao;
    /// <summary>
    /// Open levels are read in Awake, so they are set before Start runs.
    /// </summary>
    private int tiantiLevel;
    private int singleLevel;


    //系统名称
    private string systemName;

    #region ISystemInterface
    //系统名称读写
    public string SystemName
    {
        get
        {
            return systemName;
        }

        set
        {
            systemName = value;
        }
    }
    #endregion

	// Use this for initialization
    void Awake()
    {
        singleLevel = Table.GetFuncOpenTableData(18);
        tiantiLevel = Table.GetFuncOpenTableData(17);
        tiantiOpenLevel.text = string.Format(GameLangrage.GetCharactor("671"), tiantiLevel);
        singleOpenLevel.text = string.Format(GameLangrage.GetCharactor("671"), singleLevel);
    }

	void Start () 
    {
        Common.AdjustScreenAspect(this.transform);

        this.systemName = GameLangrage.GetCharactor("42");
        
        this.SetBKTextureAspect();

        //设置Anchor
        this.anchor.container = NGUITools.GetRoot(this.gameObject);
        // Re-evaluates the anchor against the NGUI root that was just assigned as its container.
        this.anchor.ChangeAnchor();
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// 设置背景
    /// </summary>
    private void SetBKTextureAspect()
    {
        float screenAspect = Common.GetScreenAspect();
        // The Screen.height factor cancels: the height is 720 divided by the aspect, rounded up,
        // and the width about 1280, the same sizing as ZhanChang.
        this.BKTexture.height = Mathf.CeilToInt((720f / (float)Screen.height) * Screen.height / screenAspect);
        this.BKTexture.width = Mathf.CeilToInt((1280f / (float)Screen.width) * Screen.width);
    }

    /// <summary>
    /// 刷新显示
    /// </summary>
    public void UpdateUI()
    {
        // Only hides the strips; nothing in this class shows them again.
        if (GameData.GetInstance().Level >= tiantiLevel)
        {
            this.tiantiHongtiao.SetActive(false);
        }
        if (GameData.GetInstance().Level >= singleLevel)
        {
            this.singleHongtiao.SetActive(false);
        }
        this.tobaccoLabel.text = GameData.GetInstance().Tobacco.ToString();
    }


    public void OpenSingleModel()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Below the open level a message names it, e.g. level 5 against 8 shows 8; otherwise the
        // main scene opens the mode.
        if (GameData.GetInstance().Level < singleLevel)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), singleLevel));
        }
        else
        {
            MainUI.GetInstance().mainScene.OpenSingleChallengeAnchor();
        }
    }

    public void OpenTianTiModel()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        if (GameData.GetInstance().Level < tiantiLevel)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), tiantiLevel));
        }
        else
        {
            MainUI.GetInstance().mainScene.OpenTianTiAnchor();
        }
    }
    public void OpenCrowdModel()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        MainUI.GetInstance().mainScene.ShowPVPCrowdModelAnchor();
    }
}
