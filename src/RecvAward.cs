/*
 * Shows a pooled grid of reward slots for experience, resources and items, with tweens that reveal
 * the title and containers. A caller fills the slots with SetData from a RewardInfo, or with
 * SetDataDict from id-to-count dictionaries, and then opens the panel. Update shows the container
 * about 0.3 seconds after the last Reset. Close rewinds every tween, optionally hands a received
 * unit to a stored callback, and shows a level-up effect that LevelUpUI had marked as pending.
 * OpenUI sets LevelUpUI.showGetAwardAnchor and Close clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using CSProtoData;
public class RecvAward : MonoBehaviour {

    /// <summary>
    /// Signature of the callback Close invokes with the stored unit; SetData stores
    /// MainScene.ShowRecvArmy here.
    /// </summary>
    public delegate void ShowRecvUnit(Unit unit);

    public GameObject titleOBJ;     //标题
    public GameObject Container;    //大容器
    public GameObject itemContainer;    //物品容器
    public List<GameObject> itemList;        //物品列表Item （共36个，复用）

    public UIScrollView uiScrollView;   //scroll View
    public UIGrid2 grid;     //Grid
    public UIPanel panel;
    public Transform gridParent;    //道具的物理父对象
    public GameObject titleEffect;
    public GameObject topEffect;
    public GameObject bottomEffect;

    private ShowRecvUnit showRecvUnit;

    /// <summary>
    /// Total entries counted by the last fill, including items past the 36-slot cap that got no
    /// slot.
    /// </summary>
    int cout = 0;       //用来记录grid的子item的数量

    float currTime=0;   //控制容器展示的时间
    bool isShow = false;    //判断容器是否已经被展示
    Unit unit;          //显示需要的英雄的逻辑Unit类型

    AudioSource audioEffectSource;

    /// <summary>
    /// Stores the callback and unit that Close will use; calling it again replaces both.
    /// </summary>
    public void SetFunc(ShowRecvUnit sru, Unit lUnit) {
        showRecvUnit = sru;
        unit = lUnit;
    }


    /// <summary>
    /// The check runs before deltaTime is added. The container therefore opens on the first frame
    /// where the time accumulated since Reset exceeds 0.3 seconds, and only once until Reset clears
    /// isShow.
    /// </summary>
    void Update() {
        if (currTime > 0.3f&&!isShow) {
            OpenContainer();
            isShow = true;
        }
        currTime += Time.deltaTime;
    }

    /// <summary>
    /// 设置物品的数据
    /// </summary>
    /// <param name="items">一个关于物品ID+物品数量的字典数据</param>
    public void SetDataDict(Dictionary<string,int> items, Dictionary<string, int> ress) {
        // Clears any unit callback, so a Close after this fill shows no unit.
        showRecvUnit = null;
        for (int i = 0; i < itemList.Count; i++) {
            itemList[i].SetActive(false);
        }
        // Resources take slots first, then items, each in dictionary enumeration order.
        int count = 0;
        if(ress!=null)
        foreach (KeyValuePair<string, int> kkv in ress) {
            SellItem sitem = itemList[count].GetComponent<SellItem>();
            string str = Common.GetNumberText(kkv.Value);
            int resId=int.Parse(kkv.Key);
            // The icon sprite name is 13000 plus the resource id; for example, key "5" gives
            // sprite "13005".
            sitem.itemIcon.spriteName =(13000+resId).ToString();
            sitem.itemCount.text = "x" + str;
            // The slot is named ItemData.RESITEMID plus the id, and Tips registers it under that
            // name.
            sitem.gameObject.name = (ItemData.RESITEMID + resId).ToString();

            Tips.GetInstance().Register(sitem.gameObject.name);
                
            sitem.gameObject.SetActive(true);
            count++;
        }
        if(items!=null)
        foreach (KeyValuePair<string, int> kkv in items) {
            // Items beyond the 36 slots still increase count but get no slot.
            if (count < 36) {
                SellItem sitem = itemList[count].GetComponent<SellItem>();
                int itemId = int.Parse(kkv.Key);
                // The icon comes from the item table entry for this id.
                ItemInfo iinfo; Table.GetItemInfo(itemId, out iinfo);
                sitem.itemIcon.spriteName = iinfo.Icon.ToString();
                sitem.itemCount.text = "x" + kkv.Value;
                sitem.gameObject.name = itemId.ToString();
                Tips.GetInstance().Register(sitem.gameObject.name);
                
                sitem.gameObject.SetActive(true);
            }
            count++;
        }
        cout = count;
        uiScrollView.ResetPosition(true);
        grid.Reposition();
        
        
    }


    /// <summary>
    /// Fills slots from a RewardInfo: experience first, then resources, then items, and stores a
    /// unit callback if units were received. Received units are added to CampData before any slot
    /// is filled.
    /// </summary>
    public void SetData(CSProtoData.RewardInfo rewardInfo, AudioSource audioEffectSource) {
        if (rewardInfo.units != null) {
            CampData.GetInstance().AddListUnit(rewardInfo.units);
        }

        for (int i = 0; i < itemList.Count; i++) {
            itemList[i].SetActive(false);
        }
        int count = 0;
        this.audioEffectSource = audioEffectSource;
        // Experience always uses slot 0, because count is still 0 at this point.
        if (rewardInfo.exp > 0) {
            SellItem sitem = itemList[0].GetComponent<SellItem>();
            string str = Common.GetNumberText(rewardInfo.exp);
            sitem.itemIcon.spriteName = (13000+Game.EXP).ToString();
            sitem.itemCount.text = "x" + str;
            sitem.gameObject.SetActive(true);
            count ++;
        }
        if (rewardInfo.res != null) {
            for (int i = 0; i < rewardInfo.res.Count; i++) {
                SellItem sitem = itemList[count].GetComponent<SellItem>();
                string str = Common.GetNumberText(rewardInfo.res[i].count);

                // Each recognised resource type sets sprite 13000 plus the type and names the slot
                // ItemData.RESITEMID plus the type for Tips registration.
                if (rewardInfo.res[i].type == Game.GOLD) {
                    sitem.itemIcon.spriteName = (13000+Game.GOLD).ToString();
                    sitem.itemCount.text = "x" + str;
                    sitem.gameObject.name = (ItemData.RESITEMID+Game.GOLD).ToString();

                   
                } else if (rewardInfo.res[i].type == Game.DIAMOND) {
                    sitem.itemIcon.spriteName = (13000 + Game.DIAMOND).ToString();
                    sitem.itemCount.text = "x" + str;
                    sitem.gameObject.name = (ItemData.RESITEMID + Game.DIAMOND).ToString();
                   
                } else if (rewardInfo.res[i].type == Game.IRON) {
                    sitem.itemIcon.spriteName = (13000+Game.IRON).ToString();
                    sitem.itemCount.text = "x" + str;
                    sitem.gameObject.name = (ItemData.RESITEMID + Game.IRON).ToString();
                  
                } else if (rewardInfo.res[i].type == Game.JUNXU) {
                    sitem.itemIcon.spriteName = (13000+Game.JUNXU).ToString();
                    sitem.itemCount.text = "x" + str;
                    sitem.gameObject.name = (ItemData.RESITEMID + Game.JUNXU).ToString();
                  
                } else if (rewardInfo.res[i].type == Game.GOUPAI) {
                    sitem.itemIcon.spriteName = (13000+Game.GOUPAI).ToString();
                    sitem.itemCount.text = "x" + str;
                    sitem.gameObject.name = (ItemData.RESITEMID + Game.GOUPAI).ToString();
                
                } else if (rewardInfo.res[i].type == Game.XIANGYAN) {
                    sitem.itemIcon.spriteName = (13000+Game.XIANGYAN).ToString();
                    sitem.itemCount.text = "x" + str;
                    sitem.gameObject.name = (ItemData.RESITEMID + Game.XIANGYAN).ToString();
                   
                } else if (rewardInfo.res[i].type == Game.GROUPMONEY) {
                    sitem.itemIcon.spriteName = (13000+Game.GROUPMONEY).ToString();
                    sitem.itemCount.text = "x" + str;
                    sitem.gameObject.name = (ItemData.RESITEMID + Game.GROUPMONEY).ToString();
                } else if (rewardInfo.res[i].type == Game.WISPE) {
                    sitem.itemIcon.spriteName = (13000 + Game.WISPE).ToString();
                    sitem.itemCount.text = "x" + str;
                    sitem.gameObject.name = (ItemData.RESITEMID + Game.WISPE).ToString();
                } else if (rewardInfo.res[i].type == Game.OIL) {
                    sitem.itemIcon.spriteName = (13000 + Game.OIL).ToString();
                    sitem.itemCount.text = "x" + str;
                    sitem.gameObject.name = (ItemData.RESITEMID + Game.OIL).ToString();
                }

                Tips.GetInstance().Register(sitem.gameObject.name);
                    
                sitem.gameObject.SetActive(true);
                count++;
            }
        }

        if (rewardInfo.items != null) {
            for (int i = 0; i < rewardInfo.items.Count; i++) {
                // Same 36-slot cap as SetDataDict: overflow is counted in cout but not shown.
                if (count < 36) {
                    SellItem sitem = itemList[count].GetComponent<SellItem>();
                    ItemInfo iinfo; Table.GetItemInfo(rewardInfo.items[i].id, out iinfo);
                    sitem.itemIcon.spriteName = iinfo.Icon.ToString();
                    sitem.itemCount.text = "x" + rewardInfo.items[i].count.ToString();
                    sitem.gameObject.name = rewardInfo.items[i].id.ToString();

                    Tips.GetInstance().Register(sitem.gameObject.name);
                    
                    sitem.gameObject.SetActive(true);
                }
                count++;
            }
        }
        if (rewardInfo.units != null && rewardInfo.units.Count > 0) {
            // Each pass replaces the stored unit, so only the last unit in the list is passed to
            // the callback in Close.
            for (int i = 0; i < rewardInfo.units.Count; i++) {
                Unit tmpUnit = CampData.GetInstance().GetUnitInfo(rewardInfo.units[i].tid.ToString());
                SetFunc(MainUI.GetInstance().mainScene.ShowRecvArmy,tmpUnit);
            }
        }else{
            // Without units, this clears any callback left over from an earlier fill.
            showRecvUnit=null;
        }
        cout = count;
        uiScrollView.ResetPosition(true);
        grid.Reposition();
    }

    /// <summary>
    /// Rewinds every tween and re-enables it so it plays again, hides the title and both
    /// containers, and restarts the timer so that Update reopens the container after 0.3 seconds.
    /// </summary>
    public void Reset() {
        uiScrollView.ResetPosition(true);

        titleOBJ.GetComponent<TweenAlpha>().ResetToBeginning();
        Container.GetComponent<TweenScale>().ResetToBeginning();
        itemContainer.GetComponent<TweenAlpha>().ResetToBeginning();
        titleEffect.GetComponent<TweenPosition>().ResetToBeginning();
        titleEffect.GetComponent<TweenHeight>().ResetToBeginning();
        topEffect.GetComponent<TweenPosition>().ResetToBeginning();
        topEffect.GetComponent<TweenAlpha>().ResetToBeginning();
        bottomEffect.GetComponent<TweenPosition>().ResetToBeginning();
        bottomEffect.GetComponent<TweenAlpha>().ResetToBeginning();

        titleOBJ.GetComponent<TweenAlpha>().enabled=true ;
        Container.GetComponent<TweenScale>().enabled=true ;
        itemContainer.GetComponent<TweenAlpha>().enabled=true ;
        titleEffect.GetComponent<TweenPosition>().enabled=true ;
        titleEffect.GetComponent<TweenHeight>().enabled=true ;
        topEffect.GetComponent<TweenPosition>().enabled =true;
        topEffect.GetComponent<TweenAlpha>().enabled=true ;
        bottomEffect.GetComponent<TweenPosition>().enabled=true ;
        bottomEffect.GetComponent<TweenAlpha>().enabled=true ;

        titleOBJ.SetActive(false);
        Container.SetActive(false);
        itemContainer.SetActive(false);

        
        currTime = 0;
        isShow = false;
    }

    public void Close() {
        // Reset runs first, so the next opening starts its animations from the beginning.
        Reset();
        UserGride.GetInstance().ShowFuncPanel(false);
        if (showRecvUnit != null) {
            showRecvUnit(unit);
            AudioManager.GetInstance().PlayGetUnitAudio(audioEffectSource);
        }
        // The flag is cleared before the pending level-up check, which shows the deferred level-up
        // effect once and clears its own flag.
        LevelUpUI.GetInstance().showGetAwardAnchor = false;
        if (LevelUpUI.GetInstance().needShowLevelUpEffect)
        {
            LevelUpUI.GetInstance().needShowLevelUpEffect = false;
            LevelUpUI.GetInstance().ShowLevelUp();
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the LevelUpUI flag that Close clears.
    /// </summary>
    public void OpenUI() {
        LevelUpUI.GetInstance().showGetAwardAnchor = true;
        this.gameObject.SetActive(true);
    }

    public void OpenTitle() {
        titleOBJ.SetActive(true);
    }

    public void OpenContainer() {
        Container.SetActive(true);
    }

    /// <summary>
    /// Lays out the grid while it sits under gridParent at the local origin. OnItemsReposition then
    /// moves it back under the scroll view when the grid invokes its onReposition callback.
    /// </summary>
    public void OpenItemContainer() {
        itemContainer.SetActive(true);
        uiScrollView.ResetPosition(true);

        grid.transform.parent = gridParent;
        grid.transform.localPosition = Vector2.zero;

        grid.onReposition = OnItemsReposition;
        grid.Reposition();
    }

    /// <summary>
    /// Returns the grid to the scroll view's transform after the layout pass.
    /// </summary>
    private void OnItemsReposition() {

        grid.transform.parent = uiScrollView.transform;
    }

}
