/*
 * Drives the army group contribution panel: a header with group level, experience bar and
 * contribution count, three slots for the last contribution of each kind, and a scrolling log.
 * Awake fills a pool of up to 20 cloned log rows, and Start then registers UpdateProtocol with
 * ProtocolMessage. Refresh and RefreshContri both read partyDetailInfo, partyContriInfo and the
 * log list from ArmyGroupData and copy them into labels, filling pooled rows by index. The three
 * Send methods check the player's balance and send a pay request, and command 358 later calls
 * RefreshContri after a short delay.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ArmyGroupContrib : MonoBehaviour,ISystemInterfaceUI {

    /// <summary>
    /// Resource path cloned once for each log row in CreateItem.
    /// </summary>
    private const string CONPATH = "Art/UI/ArmyGroup/ContriItem";
    string systemName =null;
    public string SystemName {
        get { return systemName; } 
        set { systemName = value; }
    }
    public UILabel level;
    public UIProgressBar proBar;
    public UILabel expLabel;
    public UILabel times;
    public UILabel timesLabel;

    public UIScrollView scroll;
    public UIPanel panel;
    public UIGrid grid;
    /// <summary>
    /// Cached in Awake from the panel's final clip region and compared in SetPositon against the
    /// total height of the rows.
    /// </summary>
    float panelWidth = 0;

    public GameObject container;

    public UILabel texp;
    public UILabel texpx;
    public UILabel tcost;
    public UILabel tname;

    public UILabel yexp;
    public UILabel yexpx;
    public UILabel ycost;
    public UILabel yname;

    public UILabel jexp;
    public UILabel jexpx;
    public UILabel jcost;
    public UILabel jname;

    public UIButton tongBtn;
    public UIButton yinBtn;
    public UIButton jinBtn;

    public UIScrollBar scrollbar;
    /// <summary>
    /// Pool of log rows; Refresh and RefreshContri show log entry i in contriList[i], so rows are
    /// reused rather than recreated.
    /// </summary>
    List<GameObject> contriList=new List<GameObject>();

	void Start () {
        ProtocolMessage.GetInstance().Register(gameObject, new UpdateProtocol(UpdateProtocol));
        Common.AdjustScreenAspect(transform);
    }

    /// <summary>
    /// Awake runs before Start, so the pool exists and panelWidth is cached before UpdateProtocol
    /// is registered to receive messages.
    /// </summary>
    void Awake()
    {
        systemName = GameLangrage.GetCharactor("480");
        CreateContriItems();
        panelWidth = panel.finalClipRegion.w;
    }
    void Update () {
	
	}
    //创建一定数量 的子项
    public void CreateContriItems() {
        // Creates 20 rows up front; a clone that comes back null is skipped, which leaves the pool
        // one row shorter.
        for (int i = 0; i < 20; i++) {
           CreateItem();
        }
    }
    //创建子物体
    public void CreateItem() {
        GameObject item = ResourceLoadManage.GetInstance().CloneResource(CONPATH, Vector3.zero, Quaternion.identity) as GameObject;  
        if (item != null) {
            // Scale is reset before parenting under the grid, and the row is hidden at once; only
            // Refresh or RefreshContri activate it.
            item.transform.localScale = Vector3.one;
            item.transform.parent = grid.gameObject.transform;
            Common.ObjectReSet(item);
            contriList.Add(item);
            item.SetActive(false);
        }
    }
    //遍历所有子项 隐藏 重置 并设置其父节 点为container
    public void RestetObj() {
        // Each row is renamed, hidden and moved under container, which takes it out of the grid,
        // so the next Reposition lays out only the rows that are parented back.
        for (int i = 0; i < contriList.Count; i++) {
            contriList[i].name = null;
            contriList[i].gameObject.SetActive(false);
            contriList[i].transform.parent = container.transform;
        }
        grid.Reposition();
        scroll.ResetPosition();
    }
    /// <summary>
    /// Full rebuild: clears the log rows, redraws the header, buttons and last-contribution slots,
    /// then parents one pooled row per log entry back under the grid.
    /// </summary>
    public void Refresh() {
        RestetObj();
        PartyDetailInfo detailInfo = ArmyGroupData.GetInstance().partyDetailInfo;
        PartyContriInfo contriInfo = ArmyGroupData.GetInstance().partyContriInfo;
        if (contriInfo != null) {
            level.text = Common.GetLVString() + detailInfo.infoGroup.level.ToString();
            if (detailInfo.infoGroup.next_exp > 0)
            {
                // Bar fill is exp over next_exp, e.g. 300 / 1000 gives 0.3 and the label
                // "300/1000"; when next_exp is 0 or less the bar is shown full and the label holds
                // exp alone.
                float value = (float)detailInfo.infoGroup.exp / (float)detailInfo.infoGroup.next_exp;
                proBar.value = value;
                expLabel.text = detailInfo.infoGroup.exp.ToString() + "/" + detailInfo.infoGroup.next_exp.ToString();
            }
            else
            {
                float value = 1;
                proBar.value = value;
                expLabel.text = detailInfo.infoGroup.exp.ToString();
            }
            timesLabel.text = string.Format("[59A9CC]{0}:[-]{1}/{2}",
                                            GameLangrage.GetCharactor("587"), contriInfo.contr, contriInfo.maxContr);
            // Contributing stops once the count reaches its maximum, e.g. 5 of 5 disables all
            // three buttons.
            if (contriInfo.contr >= contriInfo.maxContr)
            {
                SetBtnEnabel(false);
            }
            else {
                SetBtnEnabel(true);
            }
            //显示上次贡献
            if (contriInfo.contriInfo != null) {
                // Sorted first so that positions 0, 1 and 2 feed ShowTongContri, ShowYinContri and
                // ShowJinContri in that order.
                Sort.SortContributeInfo(contriInfo.contriInfo);
                if (contriInfo.contriInfo.Count > 0)
                {
                    ShowTongContri(contriInfo.contriInfo[0]);
                    ShowYinContri(contriInfo.contriInfo[1]);
                    ShowJinContri(contriInfo.contriInfo[2]);
                }
                else
                {
                    ShowTongContri(null);
                    ShowYinContri(null);
                    ShowJinContri(null);
                }
            }
            else
            {
                ShowTongContri(null);
                ShowYinContri(null);
                ShowJinContri(null);
            }
        } else {
            // Without contribution data the header still comes from partyDetailInfo, and the count
            // label shows the fixed values 0 and 5; SetBtnEnabel is not called, so the buttons
            // keep their last state.
            level.text = Common.GetLVString() + detailInfo.infoGroup.level.ToString();
            // Same ratio as the branch above, but the label keeps the "exp/next_exp" form even
            // when next_exp is 0.
            proBar.value = detailInfo.infoGroup.next_exp > 0 ? (float)detailInfo.infoGroup.exp / (float)detailInfo.infoGroup.next_exp : 1;
            expLabel.text = detailInfo.infoGroup.exp.ToString() + "/" + detailInfo.infoGroup.next_exp.ToString();
            times.text = GameLangrage.GetCharactor("587") + ":";
            timesLabel.text = string.Format("[59A9CC]{0}:[-]{1}/{2}",
                                                GameLangrage.GetCharactor("587"), 0, 5);
            ShowTongContri(null);
            ShowYinContri(null);
            ShowJinContri(null);
        }
        List<ContriLogInfo> list = ArmyGroupData.GetInstance().GetContriLogInfo();
        // Row i shows log entry i; the row is named after the entry's pid, moved back under the
        // grid and activated.
        for (int i = 0; i < list.Count; i++) {
            ContriItems item = contriList[i].GetComponent<ContriItems>();
            item.Refresh(list[i]);
            item.name = list[i].pid;
            item.transform.parent = grid.transform;
            item.gameObject.SetActive(true);
        }
        grid.Reposition();
        scroll.ResetPosition();
        // Sizes the panel for list.Count rows before the delayed scrollbar update below.
        Common.SetPanelFillRange(panel, grid, 1, list.Count,false);
        //防止抖动
        StartCoroutine(SetPositon(list.Count));
      
    }
    /// <summary>
    /// Waits 0.1 s so the grid and panel can settle, then sets the scrollbar to 1 when the rows are
    /// taller than panelWidth and to 0 otherwise; e.g. 8 rows at a cellHeight of 60 give 480, which
    /// against a panelWidth of 400 sets the value to 1.
    /// </summary>
    IEnumerator SetPositon(int count) {
        yield return new WaitForSeconds(0.1f);
        if (count * grid.cellHeight > panelWidth) {
            scrollbar.value = 1;
        } else {
            scrollbar.value = 0;
        }
    }
    /// <summary>
    /// 设置能不能贡献
    /// </summary>
    /// <param name="show"></param>
    public void SetBtnEnabel(bool show) {
        // All three buttons share one state; no button is limited on its own.
        tongBtn.isEnabled = show;
        yinBtn.isEnabled = show;
        jinBtn.isEnabled = show;
    }
    /// <summary>
    /// 上次贡献铜钱
    /// </summary>
    /// <param name="contriTong"></param>
    public void ShowTongContri(ContribuInfo contriTong) {
        // Null empties the slot but keeps the experience caption, showing 0.
        if (contriTong != null)
        {
            texp.text = string.Format("{0} {1}", GameLangrage.GetCharactor("589"), contriTong.exp_party);
            texpx.text = contriTong.contri.ToString();
            tcost.text = contriTong.cost.ToString();
            tname.text = contriTong.name;
        }
        else
        {
            texp.text = string.Format("{0} {1}", GameLangrage.GetCharactor("589"), 0);
            texpx.text = string.Empty;
            tcost.text = string.Empty;
            tname.text = string.Empty;
        }
}
    /// <summary>
    /// 上次贡献银两
    /// </summary>
    /// <param name="contriYin"></param>
    public void ShowYinContri(ContribuInfo contriYin)
    {
        // Same layout as ShowTongContri, written to the y labels.
        if (contriYin != null)
        {
            yexp.text = string.Format("{0} {1}", GameLangrage.GetCharactor("589"), contriYin.exp_party);
            yexpx.text = contriYin.contri.ToString();
            ycost.text = contriYin.cost.ToString();
            yname.text = contriYin.name;
        }
        else
        {
            yexp.text = string.Format("{0} {1}", GameLangrage.GetCharactor("589"), 0);
            yexpx.text = string.Empty;
            ycost.text = string.Empty;
            yname.text = string.Empty;
        }
    }
    /// <summary>
    /// 上次贡献元宝
    /// </summary>
    /// <param name="contriJin"></param>
    public void ShowJinContri(ContribuInfo contriJin)
    {
        // Same layout again, written to the j labels.
        if (contriJin != null)
        {
            jexp.text = string.Format("{0} {1}", GameLangrage.GetCharactor("589"), contriJin.exp_party);
            jexpx.text = contriJin.contri.ToString();
            jcost.text = contriJin.cost.ToString();
            jname.text = contriJin.name;
        }
        else
        {
            jexp.text = string.Format("{0} {1}", GameLangrage.GetCharactor("589"), 0);
            jexpx.text = string.Empty;
            jcost.text = string.Empty;
            jname.text = string.Empty;
        }
    }

    /// <summary>
    /// 贡献铜钱
    /// </summary>
    public void SendTongContri() {
        // Option 0 from ArmyGroupData is paid from the balance its type selects: type 3 is checked
        // against Diamond and type 4 against Gold, and a shortfall opens the matching top-up box
        // instead of sending.
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        ContribuInfo info = ArmyGroupData.GetInstance().GetContribuInfo(0);
        if (info != null)
        {
            if (info.type == 3)
            {
                if (info.cost > GameData.GetInstance().Diamond)
                {
                    MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI);
                    return;
                }
                Common.ShowConnectUI(true, false);
                // The connect overlay is shown before the pay request goes out; any other type
                // value sends nothing and shows nothing.
                GameServerNetProcess.GetInstance().SendPayPartyRequest(info.id);
            }
            else if (info.type == 4)
            {
                if (info.cost > GameData.GetInstance().Gold)
                {
                    MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.BUYGOLD);
                    return;
                }
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendPayPartyRequest(info.id);
            }
        }
        else {
            // No option at this index, so a text message is shown and nothing is sent.
            Message.ShowMessage(GameLangrage.GetCharactor("650"));
        }
    }
    /// <summary>
    /// 贡献银两
    /// </summary>
    public void SendYinContri()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Same flow as SendTongContri, for option index 1.
        ContribuInfo info = ArmyGroupData.GetInstance().GetContribuInfo(1);
        if (info != null)
        {
            if (info.type == 3)
            {
                if (info.cost > GameData.GetInstance().Diamond)
                {
                    MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI);
                    return;
                }
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendPayPartyRequest(info.id);
            }
            else if (info.type == 4)
            {
                if (info.cost > GameData.GetInstance().Gold)
                {
                    MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.BUYGOLD);
                    return;
                }
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendPayPartyRequest(info.id);
            }
        }
        else {
            Message.ShowMessage(GameLangrage.GetCharactor("650"));
        }
    }
    /// <summary>
    /// 贡献元宝
    /// </summary>
    public void SendJinContri()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Same flow again, for option index 2.
        ContribuInfo info = ArmyGroupData.GetInstance().GetContribuInfo(2);
        if (info != null)
        {
            if (info.type == 3)
            {
                if (info.cost > GameData.GetInstance().Diamond)
                {
                    MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI);
                    return;
                }
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendPayPartyRequest(info.id);
            }
            else if (info.type == 4)
            {
                if (info.cost > GameData.GetInstance().Gold)
                {
                    MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.BUYGOLD);
                    return;
                }
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendPayPartyRequest(info.id);
            }
        }
        else {
            Message.ShowMessage(GameLangrage.GetCharactor("650"));
        }
    }

    /// <summary>
    /// 刷新贡献
    /// </summary>
    public void RefreshContri() {
        // Lighter redraw run after command 358: updates the header, buttons and log rows, leaves
        // the last-contribution slots as they are, and does nothing when partyContriInfo is null.
        PartyDetailInfo detailInfo = ArmyGroupData.GetInstance().partyDetailInfo;
        PartyContriInfo contriInfo = ArmyGroupData.GetInstance().partyContriInfo;
        if (contriInfo != null)
        {
            level.text = Common.GetLVString() + detailInfo.infoGroup.level.ToString();
            if (detailInfo.infoGroup.next_exp > 0)
            {
                float value = (float)detailInfo.infoGroup.exp / (float)detailInfo.infoGroup.next_exp;
                proBar.value = value;
                expLabel.text = detailInfo.infoGroup.exp.ToString() + "/" + detailInfo.infoGroup.next_exp.ToString();
            }
            else
            {
                float value = 1;
                proBar.value = value;
                expLabel.text = detailInfo.infoGroup.exp.ToString();
            }
            timesLabel.text = string.Format("[59A9CC]{0}:[-]{1}/{2}",
                                            GameLangrage.GetCharactor("587"), contriInfo.contr, contriInfo.maxContr);
            if (contriInfo.contr >= contriInfo.maxContr)
            {
                SetBtnEnabel(false);
            }
            else {
                SetBtnEnabel(true);
            }
            List<ContriLogInfo> list = ArmyGroupData.GetInstance().GetContriLogInfo();
            for (int i = 0; i < list.Count; i++)
            {
                // Rows are filled by index in the same way as in Refresh.
                ContriItems item = contriList[i].GetComponent<ContriItems>();
                item.Refresh(list[i]);
                item.name = list[i].pid;
                item.transform.parent = grid.transform;
                item.gameObject.SetActive(true);
            }
            grid.Reposition();
            scroll.ResetPosition();
            Common.SetPanelFillRange(panel, grid, 1, list.Count,false);
            //防止抖动
            StartCoroutine(SetPositon(list.Count));
        }
    }
    // 更新贡献列表 
    public void UpdateProtocol(IMessageReflectiveParaInterface para) {
        int cmd = para.CMD;
        switch (cmd) {
            case 358:
                // Invoke looks RefreshContri up by its name, so renaming that method stops this
                // refresh without a compile error; it runs 0.3 s later rather than inside the
                // handler.
                Invoke("RefreshContri",0.3f);
                break;
        }
    }
}
