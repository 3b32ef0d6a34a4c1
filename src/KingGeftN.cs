/*
 * Runs a panel that lists gift packs and rebate offers in one scrolling grid. Start registers
 * UpdateProtocol for server messages and hands ShowItem to ShopData as its showGeftItem callback.
 * Messages 706 and 909 rebuild the grid through ShowAnchor, and 10037 refreshes the gift rows in
 * place. Row objects are pooled in two lists and parked under tempObj. Each shown row is moved
 * under the grid and renamed to its record's id, and the UpdateItem methods find rows by that
 * name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KingGeftN : MonoBehaviour
{
    #region Treasure

    private const string itemPath = "Art/UI/Shop/KingActItem";
    private const string itemPath2 = "Art/UI/Shop/morinInfoItem2";

    public GameObject tempObj;

    public GameObject itemObj;

    public UIScrollView shopScrollView;

    public UIGrid grid;  
    public UIPanel panel;
    public UITexture uitexture;
    public UIAnchor anchor;
    public static GameObject texture;
    public UIScrollBar geftBar;
    public UILabel titleLabel;

    /// <summary>
    /// Pools of cloned rows: objList holds gift rows from itemPath, obj1List holds rebate rows from
    /// itemPath2. The pools only grow, and rows are reused across rebuilds.
    /// </summary>
    List<GameObject> objList = new List<GameObject>();
    List<GameObject> obj1List = new List<GameObject>();
    string systemName;
    public string SystemName { get { return systemName; } set { systemName = value; } }

    void Start()
    {
        Common.AdjustScreenAspect(transform);

        ProtocolMessage.GetInstance().Register(gameObject,UpdateProtocol);
        SetBKTextureAspect();
        systemName = GameLangrage.GetCharactor("37");
        Common.AdjustTextureColor(uitexture, 0.7f);
        ShopData.GetInstance().showGeftItem = ShowItem;
        // The anchor is attached to the NGUI root of this object before ChangeAnchor is applied.
        anchor.container = NGUITools.GetRoot(gameObject);
        anchor.ChangeAnchor();
        StartCoroutine(AdjustBar());
    }

    IEnumerator AdjustBar(){
        // Yielding a plain value resumes on the next frame, so the bar is enabled and nudged off
        // zero one frame after Start.
        yield return 2;
        geftBar.enabled = true;
        geftBar.value = 0.001f;
    }

    void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();
        // The Screen terms cancel, leaving about 720 / aspect rounded up for the height and 1280
        // for the width; an aspect of 1.5 gives a height of 480.
        uitexture.height = Mathf.CeilToInt((720f / Screen.height * Screen.height) / aspect);
        uitexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
    }

    void Update()
    {
    }
    public void CreateItem(int count) {
        for (int i = 0; i < count; i++) {
            GameObject obj = ResourceLoadManage.GetInstance().CloneResource(itemPath, Vector3.zero, Quaternion.identity) as GameObject;
            Common.ObjectReSet(obj);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.transform.parent = tempObj.gameObject.transform;
            objList.Add(obj);
        }
    }
    public void ResetObj(int count)
    {
        // Every pooled row is first parked under tempObj, so rows not reused below stay out of the
        // grid. Only the shortfall is cloned: with 5 pooled and 8 needed, 3 are created.
        for (int i = 0; i < objList.Count;i++ )
        {
            objList[i].transform.parent = tempObj.transform;
        }
        if (count > objList.Count)
            CreateItem(count-objList.Count);
    }

    public void ResetObj1(int count)
    {
        for (int i = 0; i < obj1List.Count; i++)
        {
            obj1List[i].transform.parent = tempObj.transform;
        }
        if (count > obj1List.Count)
            Create1Item(count - obj1List.Count);
    }


    public void Create1Item(int count) {
        for (int i = 0; i < count; i++) {
            GameObject obj = ResourceLoadManage.GetInstance().CloneResource(itemPath2, Vector3.zero, Quaternion.identity) as GameObject;
            Common.ObjectReSet(obj);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.transform.parent = tempObj.gameObject.transform;
            obj1List.Add(obj);
        }
    }

    public void ShowAnchor(){
        titleLabel.text = GameLangrage.GetCharactor("1158");
        List<GiftsItem> list = ShopData.GetInstance().GetGiftList();
        List<RebateInfo> rebateInfoList = ShopData.GetInstance().GetRebateInfoList();
        // Nothing is rebuilt when there is no gift list.
        if (list != null)
        {
            list = Sort.SortGiftsItem(list);
            rebateInfoList = Sort.SoreRebateItem(rebateInfoList);
            ResetObj(list.Count);
            ResetObj1(rebateInfoList.Count);
            for (int i = 0; i < list.Count; i++)
            {
                // The row's name becomes the gift id, which both UpdateItem overloads match
                // against.
                objList[i].name = list[i].id.ToString();
                objList[i].transform.parent = grid.transform;
                Common.ObjectReSet(objList[i]);
                objList[i].GetComponent<giftItem>().ShowItem(list[i]);
                // The collider's height is set to the row texture's height, so the clickable area
                // follows the row's displayed size.
                Vector3 boxSize = objList[i].GetComponent<BoxCollider>().size;
                boxSize.y = objList[i].GetComponent<giftItem>().uiTexture.height;
                objList[i].GetComponent<BoxCollider>().size = boxSize;
            }

            for (int i = 0; i < rebateInfoList.Count; i++)
            {
                obj1List[i].name = rebateInfoList[i].id.ToString();
                obj1List[i].transform.parent = grid.transform;
                Common.ObjectReSet(obj1List[i]);
                obj1List[i].GetComponent<MoreInfoItem2>().ShowItem(rebateInfoList[i]);
                Vector3 boxSize = obj1List[i].GetComponent<BoxCollider>().size;
                boxSize.y = obj1List[i].GetComponent<MoreInfoItem2>().waiWeiObj.height;
                obj1List[i].GetComponent<BoxCollider>().size = boxSize;
            }
            // Only the gift count is passed to the fill range.
            Common.SetPanelFillRange(panel,grid,1,list.Count);
            // ResetPosition runs before Reposition, so the view returns to its start and then the
            // grid lays out the rows.
            shopScrollView.ResetPosition();
            grid.Reposition();
        }
    }


    public void ShowItem(int itemid){
        // Opens the detail view only when it is hidden; calls while it is already open are
        // ignored.
        if(itemObj != null && itemObj.activeSelf == false){
            itemObj.gameObject.SetActive(true);
            itemObj.GetComponent<ShowMoreInfo>().ShowItem(itemid);
        }
    }

    public void CloseUI()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        if (gameObject.activeSelf)
        {
            // The back handler is cleared before the panel is hidden and Back is called.
            MainUI.GetInstance().mainScene.ClearBackFunc();
            gameObject.SetActive(false);
            MainUI.GetInstance().mainScene.Back();
        }
    }

    public void UpdateItem(int itemid){
        // Only the first row whose name equals the id is refreshed; with no such row, nothing
        // changes.
        GiftsItem geft = ShopData.GetInstance().GetGifts(itemid);
        for (int i = 0; i < objList.Count;i++ )
        {
            if (objList[i].name.Equals(itemid.ToString()))
            {
                objList[i].GetComponent<giftItem>().ShowItem(geft);
                return;
            }
        }

    }

    public void UpdateItem(){
        List<GiftsItem> list = ShopData.GetInstance().GetGiftList();
        if (list != null)
        {
            list = Sort.SortGiftsItem(list);
            // Each sorted gift is matched to its row by name. Rows whose id is no longer in the
            // list keep their old content, and no rows are added or moved.
            for (int i = 0; i < list.Count; i++)
            {
                for (int j = 0; j < objList.Count;j++ )
                {
                    if (list[i].id.ToString().Equals(objList[j].name))
                    {
                        objList[j].GetComponent<giftItem>().ShowItem(list[i]);
                        break;
                    }
                }
            }
        }
    }
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        switch (para.CMD)
        {
            // 706 and 909 rebuild the whole grid, 10037 only refreshes the gift rows already
            // shown, and other commands are ignored.
            case 706:
            case 909:
                ShowAnchor();
                break;
            case 10037:
                UpdateItem();
                break;
        }
    }
    #endregion
}
