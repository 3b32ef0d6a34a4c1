/*
 * Fills a panel of science slots from the army group data and shows details for the selected slot.
 * Refresh takes the sorted science list and writes each entry's id, icon and name onto the slot
 * object at the same index in scienceList. It also wires each slot's click to ShowItem and tints
 * the slot's sprites open or closed through RefreshItem. A click parses the id back from the slot
 * object's name, and ShowItem(int) fills the detail labels and finds the slot index for that id.
 * That index picks which of the eight toggle objects is active, and indexes 0 to 7 map to the jin,
 * long, tie, fir, sup, bSup, chuan and see fields in that order.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 军团科技
/// </summary>
public class GroupScience : MonoBehaviour, ISystemInterfaceUI
{
    /// <summary>
    /// Display title read from the language table in Awake and exposed through SystemName.
    /// </summary>
    private string systemName ;
    /// <summary>
    /// 说明文字
    /// </summary>
    public UILabel explainLabel;
    public UILabel scienceNamel;

    public UILabel explan;
    public UILabel deBlock;//解锁需求
    public UILabel deBlockone;
    public UILabel deblockTwo;

    public UISprite explicon;

    public UISprite jinObj;//金币单
    public UISprite longObj;//龙骨弩
    public UISprite tieObj;//铁甲盾
    public UISprite firObj;//火霹雳
    public UISprite supplyObj;//高级补给
    public UISprite bigSupplObj;//重型补给
    public UISprite zidanObj;//穿甲弹
    public UISprite seeObj;//长刀弩

    public UISprite  golongObj;//龙骨弩
    public UISprite  gotieObj;//铁甲盾
    public UISprite  gofirObj;//火霹雳
    public UISprite  gosupplyObj;//高级补给
    public UISprite  gobigSupplObj;//重型补给
    public UISprite  gozidanObj;//穿甲弹
    public UISprite  goseeObj;//长刀弩
    public UILabel jinLabel;
    public UILabel longLabel;
    public UILabel tieLabel;
    public UILabel firLabel;
    public UILabel supplyLabel;
    public UILabel bigSupplyLabel;
    public UILabel chuanjLabel;
    public UILabel liaowangLabel;

    /// <summary>
    /// Selection markers for slots 0 to 7; ShowItem turns on the one for the selected slot and
    /// turns off the other seven.
    /// </summary>
    public GameObject jinTog;
    public GameObject longTog;
    public GameObject tieTog;
    public GameObject firTog;
    public GameObject supTog;
    public GameObject bSupTog;
    public GameObject chuanTog;
    public GameObject seeTog;
    /// <summary>
    /// Slot objects that Refresh fills in sorted order; each name is overwritten with a science id,
    /// which ShowItem reads back. The constructor argument is only a capacity, so Refresh needs at
    /// least as many entries here as the data list has.
    /// </summary>
    public  List<GameObject> scienceList = new List<GameObject> ( 9);
    public  string SystemName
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
    private void Start()
    {
        Common.AdjustScreenAspect(this.transform);
    }
    private void Awake()
    {
        // Awake sets the title as soon as the component wakes, so SystemName is filled before
        // Start runs.
        systemName = GameLangrage.GetCharactor("600");
    }
    void Update()
    {

    }
    public void Refresh()
    {
        // Header labels get their localized text plus a colon on every refresh.
        explan.text =GameLangrage.GetCharactor("606")+":";
        deBlock.text =GameLangrage.GetCharactor("607")+":";
        // Slot 0's sprite starts blacked out, and the loop below tints it again if the first entry
        // is open.
        jinObj.color  = new Color(0.0f, 0.0f, 0.0f);
        List<GroupScienceInfo> groupInfo = ArmyGroupData.GetInstance().GetSecienceList();
        // Sorting happens before the slots are filled, so slot index follows the sorted order
        // rather than the data order. RefreshItem and the toggle choice in ShowItem both depend on
        // that index.
        Sort.SortGroupScience(groupInfo);
        if (groupInfo != null)
        {
            for (int i = 0; i < groupInfo.Count; i++)
            {
                // The id is stored as the object name so the click handler, which only receives
                // the GameObject, can recover it with int.Parse.
                scienceList[i].name = groupInfo[i].id.ToString();
                scienceList[i].GetComponent<UISprite>().spriteName = groupInfo[i].icon.ToString();
                scienceList[i].GetComponentInChildren<UILabel>().text = groupInfo[i].name;
                // onClick is assigned rather than added to, so repeated Refresh calls leave one
                // handler per slot.
                UIEventListener.Get(scienceList[i]).onClick  = ShowItem;
                // The open flag picks the tint; for example, an open entry at index 3 leads to
                // ShowFirShot(true).
                if (groupInfo[i].open )
                {
                    RefreshItem( i,true);
                }
                else
                {
                    RefreshItem( i ,false);
                }
            }
            // The first sorted entry is selected by default after every refresh.
            ShowItem(groupInfo[0].id);
        }
     
    }
    /// <summary>
    /// Click handler for a slot: it plays the confirm sound, then parses the slot object's name,
    /// which Refresh set to the science id. A name that is not an integer makes int.Parse throw.
    /// </summary>
    public void ShowItem(GameObject obj)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        string name = obj.name;
        int id = int.Parse(name);
        ShowItem(id);
    }
    public void ShowItem(int id )
    {
        // Details are written only when the lookup returns an entry with a positive id; otherwise
        // the labels keep their previous text, while the toggle search below still runs.
        GroupScienceInfo info = ArmyGroupData.GetInstance().GetGroupScienceInfo(id);
        if (info!=null&&info.id>0)
        {
            explicon.spriteName =info.icon.ToString();
            explainLabel.text = info.decs;
            // The unlock line is a localized prefix, two spaces, the level prefix from Common,
            // then info.party_level.
            deBlockone.text = GameLangrage.GetCharactor("630")+"  "+Common.GetLVString () + info.party_level.ToString();
            scienceNamel.text = info.name;
        }
        // Finds the slot whose name equals the id; number stays -1 when no slot matches, and then
        // no toggle changes.
        int number = -1;
        for (int i = 0; i < scienceList.Count; i++)
        {
            if (scienceList[i].name.Equals(id.ToString()))
            {
                number = i;
                break;
            }
        }
        if (number >= 0)
        {

            // Each branch turns on the toggle for its slot index and turns off the other seven; an
            // index of 8 or more matches no branch and leaves all toggles as they were.
            if (number == 0)
            {
                jinTog.SetActive(true);
                longTog.SetActive(false);
                tieTog.SetActive(false);
                firTog.SetActive(false);
                supTog.SetActive(false);
                bSupTog.SetActive(false);
                chuanTog.SetActive(false);
                seeTog.SetActive(false);
            }
            else if (number == 1)
            {
                jinTog.SetActive(false);
                longTog.SetActive(true);
                tieTog.SetActive(false);
                firTog.SetActive(false);
                supTog.SetActive(false);
                bSupTog.SetActive(false);
                chuanTog.SetActive(false);
                seeTog.SetActive(false);
            }
            else if (number == 2)
            {
                jinTog.SetActive(false);
                longTog.SetActive(false);
                tieTog.SetActive(true);
                firTog.SetActive(false);
                supTog.SetActive(false);
                bSupTog.SetActive(false);
                chuanTog.SetActive(false);
                seeTog.SetActive(false);
            }
            else if (number == 3)
            {
                jinTog.SetActive(false);
                longTog.SetActive(false);
                tieTog.SetActive(false);
                firTog.SetActive(true);
                supTog.SetActive(false);
                bSupTog.SetActive(false);
                chuanTog.SetActive(false);
                seeTog.SetActive(false);
            }
            else if (number == 4)
            {
                jinTog.SetActive(false);
                longTog.SetActive(false);
                tieTog.SetActive(false);
                firTog.SetActive(false);
                supTog.SetActive(true);
                bSupTog.SetActive(false);
                chuanTog.SetActive(false);
                seeTog.SetActive(false);
            }
            else if (number == 5)
            {
                jinTog.SetActive(false);
                longTog.SetActive(false);
                tieTog.SetActive(false);
                firTog.SetActive(false);
                supTog.SetActive(false);
                bSupTog.SetActive(true);
                chuanTog.SetActive(false);
                seeTog.SetActive(false);
            }
            else if (number == 6)
            {
                jinTog.SetActive(false);
                longTog.SetActive(false);
                tieTog.SetActive(false);
                firTog.SetActive(false);
                supTog.SetActive(false);
                bSupTog.SetActive(false);
                chuanTog.SetActive(true);
                seeTog.SetActive(false);
            }
            else if (number == 7)
            {
                jinTog.SetActive(false);
                longTog.SetActive(false);
                tieTog.SetActive(false);
                firTog.SetActive(false);
                supTog.SetActive(false);
                bSupTog.SetActive(false);
                chuanTog.SetActive(false);
                seeTog.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Maps a slot index to its tint method; indexes outside 0 to 7 do nothing. j is only a copy of
    /// i.
    /// </summary>
    public void RefreshItem(int i,bool show=false)
    {
        int j = i;
        switch (j)
        {
            case 0:
                ShowJin(show);
                break;
            case 1:
                ShowLongGo(show);
                break;
            case 2:
                ShowTieJia(show);
                break;
            case 3:
                ShowFirShot(show);
                break;
            case 4:
                ShowSupply(show);
                break;
            case 5:
                ShowBigSupply(show);
                break;
            case 6:
                ShowChuanJia(show);
                break;
            case 7:
                ShowLongSee(show);
                break;

        }
    }
    /// <summary>
    /// 显示打开的军团
    /// </summary>
    public void ShowJin(bool isShow)
    {
        // Slot 0 has only one sprite to tint, while slots 1 to 7 also tint a second go-prefixed
        // sprite.
        if (isShow)
        {
            jinObj.color = new Color(255.0f, 255.0f, 255.0f);
        }
        else
        {
            jinObj.color = new Color(0.0f, 0.0f, 0.0f);
        }
       
   }
    /// <summary>
    /// Slot 1 tints its main sprite and its paired go sprite together, for both open and closed.
    /// </summary>
    public void ShowLongGo(bool isShow)
    {
        if (isShow)
        {
            longObj.color = new Color(255.0f, 255.0f, 255.0f);
            golongObj.color = new Color(255.0f, 2552.0f, 255.0f);
        }
        else
        {
            longObj.color = new Color(0.0f, 0.0f, 0.0f);
            golongObj.color = new Color(0.0f, 0.0f, 0.0f);
        }
        
    }
    /// <summary>
    /// Slot 2 follows the same two-sprite pattern with tieObj and gotieObj.
    /// </summary>
    public void ShowTieJia(bool isShow)
    {
        if (isShow)
        {
            tieObj.color = new Color(255.0f, 255.0f, 255.0f);
            gotieObj.color = new Color(255.0f, 2552.0f, 255.0f);
        }
        else
        {
            tieObj.color = new Color(0.0f, 0.0f, 0.0f);
            gotieObj.color = new Color(0.0f, 0.0f, 0.0f);
        }
    }
    /// <summary>
    /// Slot 3 follows the same pattern with firObj and gofirObj.
    /// </summary>
    public void ShowFirShot(bool isShow)
    {
        if (isShow)
        {
            firObj.color = new Color(255.0f, 255.0f, 255.0f);
            gofirObj.color = new Color(255.0f, 2552.0f, 255.0f);
        }
        else
        {
            firObj.color = new Color(0.0f, 0.0f, 0.0f);
            gofirObj.color = new Color(0.0f, 0.0f, 0.0f);
        }
    }
    /// <summary>
    /// Slot 4 follows the same pattern with supplyObj and gosupplyObj.
    /// </summary>
    public void ShowSupply(bool isShow)
    {
        if (isShow)
        {
            supplyObj.color = new Color(255.0f, 255.0f, 255.0f);
            gosupplyObj.color = new Color(255.0f, 2552.0f, 255.0f);
        }
        else
        {
            supplyObj.color = new Color(0.0f, 0.0f, 0.0f);
            gosupplyObj.color = new Color(0.0f, 0.0f, 0.0f);
        }
        
    }
    /// <summary>
    /// Slot 5 follows the same pattern with bigSupplObj and gobigSupplObj.
    /// </summary>
    public void ShowBigSupply(bool isShow)
    {
        if (isShow)
        {
            bigSupplObj.color = new Color(255.0f, 255.0f, 255.0f);
            gobigSupplObj.color = new Color(255.0f, 2552.0f, 255.0f);
        }
        else
        {
            bigSupplObj.color = new Color(0.0f, 0.0f, 0.0f);
            gobigSupplObj.color = new Color(0.0f, 0.0f, 0.0f);
        }
    }
    /// <summary>
    /// Slot 6 uses zidanObj and gozidanObj, and its selection marker is chuanTog.
    /// </summary>
    public void ShowChuanJia(bool isShow)
    {
        if (isShow)
        {
            zidanObj.color = new Color(255.0f, 255.0f, 255.0f);
            gozidanObj.color = new Color(255.0f, 2552.0f, 255.0f);
        }
        else
        {
            zidanObj.color = new Color(0.0f, 0.0f, 0.0f);
            gozidanObj.color = new Color(0.0f, 0.0f, 0.0f);
        }
    }
    /// <summary>
    /// Slot 7 uses seeObj and goseeObj and is the last index that RefreshItem handles.
    /// </summary>
    public void ShowLongSee(bool isShow)
    {
        if (isShow)
        {
            seeObj.color = new Color(255.0f, 255.0f, 255.0f);
            goseeObj.color = new Color(255.0f, 2552.0f, 255.0f);
        }
        else
        {
            seeObj.color = new Color(0.0f, 0.0f, 0.0f);
            goseeObj.color = new Color(0.0f, 0.0f, 0.0f);
        }
    }
}
