/*
 * Shows an item tooltip while the left mouse button is held over a UI object whose name is
 * registered. It hides the tooltip on release or when the pointer reaches an unregistered object.
 * Update records the press time and, on the press itself, may ask the server about expendable
 * items. A coroutine polls every 0.1 seconds and calls ShowTips, which fills the panel and places
 * it through CalcuTipsPosition, in centred coordinates 720 units high. TipsUI must be assigned
 * before any tip is shown or hidden, since both paths use its widgets.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;


public class Tips : MonoBehaviour {

    private const string TIPPATH = "Art/UI/Tips/Tips";
    private UILabel itemDesc;
    private UISprite itemSprite;
    private UILabel itemName;
    private UISprite BK;
    private GameObject tipUI;
    private UICamera uiCamera;
    private float DelateTime;
    /// <summary>
    /// Level time of the current left-button press, or 0 once it is released; UpdateTips treats 0
    /// as no press.
    /// </summary>
    private float pressTime;
    private bool isShow;
	void Awake () {
        tips = this;
	}
    private int nguiScreenWidth;
    void Start()
    {
        this.StartCoroutine(UpdateTips());
        // Half the screen width in NGUI units when the height is scaled to 720. For example,
        // 1920x1080 gives 720/1080*1920 = 1280, so 640; integer division drops the half unit on
        // odd widths.
        nguiScreenWidth = Mathf.CeilToInt(720f / Screen.height * Screen.width) / 2;
    }
    public bool IsShow
    {
        get { return isShow; }
        set { isShow = value; }
    }
    public UICamera UICameras
    {
        set { uiCamera = value; }
    }
    public GameObject TipsUI
    {
        set {

            tipUI = value;
            BK = Common.GetChild(tipUI.transform, "BK").gameObject.GetComponent<UISprite>();
            itemDesc = Common.GetChild(tipUI.transform, "ItemDesc").gameObject.GetComponent<UILabel>();
            itemName = Common.GetChild(tipUI.transform, "ItemName").gameObject.GetComponent<UILabel>();
            itemSprite = Common.GetChild(tipUI.transform, "ItemSprite").gameObject.GetComponent<UISprite>();
            Common.AdjustScreenAspect(tipUI.transform);
        }
    }
    /// <summary>
    /// Names of GameObjects that may show a tip; each name also serves as the item ID and is parsed
    /// as an int for table lookups.
    /// </summary>
    public HashSet<string> ItemNameList = new HashSet<string>();

    IEnumerator UpdateTips()
    {
        while (true)
        {
            // Only a hold longer than 0.1 s counts, so a quick tap never opens a tip.
            if (pressTime > 0 && Time.timeSinceLevelLoad - pressTime > 0.1f)
            {
                if (UICamera.hoveredObject != null)
                {
                    string name = UICamera.hoveredObject.name;
                    if (ItemNameList.Contains(name))
                    {
                        if (!isShow)
                        {
                            Vector3 pos = Input.mousePosition;
                            ShowTips(true, pos, name);
                            isShow = true;

                            // Clears ActivityData's CanSendShow flag while the tip is up; every
                            // hide through ShowTips(false) sets it back.
                            ActivityData.GetInstance().CanSendShow = false;
                        }
                    }
                    else
                    {
                        if (isShow)
                        {
                            ShowTips(false, Vector3.zero);
                            isShow = false;
                        }
                    }
                }
                
            }
            else
            {
                if (isShow)
                {
                    ShowTips(false, Vector3.zero);
                    isShow = false;
                }
               
            }
            if (isShow && UICamera.hoveredObject != null)
            {
                string name = UICamera.hoveredObject.name;
                if (!ItemNameList.Contains(name))
                {
                    ShowTips(false, Vector3.zero);
                    isShow = false;
                }
            }


            yield return new WaitForSeconds(0.1f);
        }

        
    } 
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            pressTime = Time.timeSinceLevelLoad;
            // Runs once per press, before the 0.1 s delay, so the info request goes out even on a
            // quick tap.
            CheckPressChest();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            pressTime = 0;
        }

    }
    void CheckPressChest()
    {
        if (UICamera.hoveredObject != null)
        {
            string name = UICamera.hoveredObject.name;
            if (ItemNameList.Contains(name))
            {
                ItemInfo info = new ItemInfo();
                int num;
                // Names that are not integers are ignored here, because the table lookup needs a
                // numeric item ID.
                if (int.TryParse(name, out num))
                {
                    Table.GetItemInfo(int.Parse(name), out info);
                    if (info.BagType == (int)ClientBagType.ClientBagType_Expendable)
                    {
                        GameData.GetInstance().PressItemName = info.ItemName;
                        GameServerNetProcess.GetInstance().SendItemRandomInfoRequest(info.ID);
                    }
                }
            }
        }
    }
    public void ShowTips(bool show, Vector3 pos, string ID="")
    {
        if (show)
        {
            if (ItemNameList.Contains(ID))
            {
                try
                {
                    ItemInfo info=new ItemInfo();
                    // An item held by the player is used first. Otherwise the static table is
                    // used, and a non-numeric ID makes int.Parse throw, so the catch below shows
                    // the error message instead of a tip.
                    Item item = ItemData.GetInstance().GetItem(ID);
                    if (item != null)
                    {
                        info = item.itemInfo;
                    }
                    else 
                    {
                        Table.GetItemInfo(int.Parse(ID), out info);
                    }
                    if (info.ID > 0)
                    {
                        itemName.text = info.ItemName;
                        itemDesc.text = info.ItemDesc;
                        itemSprite.spriteName = info.Icon.ToString();
                        tipUI.transform.localPosition = CalcuTipsPosition(pos);
                        tipUI.SetActive(true);

                    }
                }
                catch (Exception e)
                {
                    Message.ShowMessage(e.Message);
                }

            }

        }
        else
        {
            tipUI.SetActive(false);
            ActivityData.GetInstance().CanSendShow = true;
        }
    }
    /// <summary>
    /// Converts a screen-pixel position into NGUI coordinates centred on the screen, with y in
    /// [-360, 360]. At 1920x1080 (half width 640), (960, 540) gives x = ceil(960*1280/1920) - 640 =
    /// 0 and y = ceil(540/1.5) - 360 = 0, the centre.
    /// </summary>
    public Vector3 SelectPosToNGUIPos(Vector3 pos)
    {
        float uiPercent = Screen.height / 720f;

        int x = Mathf.CeilToInt(pos.x * (nguiScreenWidth * 2) / Screen.width);
        int y = Mathf.CeilToInt(pos.y / uiPercent);
        x = x - nguiScreenWidth;
        y = y - 360;
        return new Vector3(x, y, 0);
    }
    /// <summary>
    /// Works in NGUI units with the cursor raised by 20. If the tip fits above the cursor without
    /// reaching the top edge at 360, it is centred above the cursor and pulled back to 20 units
    /// from any side edge it would cross. Otherwise it is pinned 20 below the top and set beside
    /// the cursor. With a 300x200 background at scale 1 and the cursor at (0, 0), 20 + 200 = 220
    /// &lt; 360, so y = 20 + 100 = 120 and x = 0.
    /// </summary>
    private Vector3 CalcuTipsPosition(Vector3 pos)
    {
        Vector3 result=Vector3.zero;

        int totalWidth = Mathf.CeilToInt(BK.width * tipUI.transform.localScale.x);
        int totalHeight = Mathf.CeilToInt(BK.height * tipUI.transform.localScale.x);


        Vector3 pos2 = SelectPosToNGUIPos(pos);
        pos2.y = pos2.y + 20;
        int x;
        int y = 0;
        bool pass = false;
        y = Mathf.CeilToInt(pos2.y) +totalHeight;
        // With the cursor at y = 200 and the same tip, 200 + 200 = 400 >= 360, so y = 360 - 100 -
        // 20 = 240 and the side placement below applies.
        if (y >= 360)
        {
            y = 360 - totalHeight/2 - 20;
            pass = true;
        }
        else
        {
            y = Mathf.CeilToInt(pos2.y) + totalHeight / 2;
        }
        if (!pass)
        {
            if (pos2.x - totalWidth < -nguiScreenWidth)
            {           
                x = -nguiScreenWidth + totalWidth/2 + 20;
            }
            else if (pos2.x + totalWidth > nguiScreenWidth)
            {           
                x = nguiScreenWidth - totalWidth/2 - 20;
            }
            else
            {
                x = Mathf.CeilToInt(pos2.x);
            }
        }
        else
        {
            // Side placement puts the tip's centre half its width plus 20 to the right of the
            // cursor, or to the left when the right side would pass the screen edge.
            if (pos2.x - totalWidth - 20 < -nguiScreenWidth)
            {
                x = Mathf.CeilToInt(pos2.x) + totalWidth / 2 + 20;
            }
            else if (Mathf.CeilToInt(pos2.x) + totalWidth + 20 > nguiScreenWidth)
            {
                x = Mathf.CeilToInt(pos2.x) - totalWidth / 2 - 20;
            }
            else
            {
                x = Mathf.CeilToInt(pos2.x) + totalWidth / 2 + 20;
            }
           
        }
        result = new Vector3(x, y, 0);
        return result; 
    }
    public void Clear()
    {
        ItemNameList.Clear();
    }
    public void Register(string ItemID)
    {
        if (!ItemNameList.Contains(ItemID))
        {
            ItemNameList.Add(ItemID);
        }
    }

    public void UnRegister(string ItemID)
    {
        if (ItemNameList.Contains(ItemID))
        {
            ItemNameList.Remove(ItemID);
        }
    }
    public static Tips GetInstance()
    {
        return tips;
    }
    private static Tips tips;
}
