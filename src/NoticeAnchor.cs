/*
 * Shows a list of notices, with a button per notice that selects which one is shown in the content
 * label. Button objects are pooled in objList: ResetObj parks them all under tempObj and clones
 * more only when the list grows. ShowNotice then moves the needed ones into the grid. Each button
 * is named by its notice id, so the shared click handler reads the id back from the clicked
 * object's name.
 */
using System.Collections.Generic;
using UnityEngine;

public class NoticeAnchor : MonoBehaviour
{
    private string systemName;

    public string SystemName
    {
        get { return systemName; }
        set { systemName = value; }
    }
    public GameObject tempObj;

    public UIScrollView btnScroll;
    public UIGrid btnGrid;
    public UIPanel btnPanel;

    public UIScrollView Scroll;
    public UIGrid Grid;
    public UIPanel uiPanel;

    public UILabel contentLabel;

    private const string noticePaht = "Art/UI/Notice/noticeBtn";

    List<GameObject> objList = new List<GameObject>();

    /// <summary>
    /// Clones count button prefabs, parks them under tempObj and adds them to the pool.
    /// </summary>
    public void CreateItem(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject go = ResourceLoadManage.GetInstance().CloneResource(noticePaht, Vector3.zero, Quaternion.identity) as GameObject;
            Common.ObjectReSet(go);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.parent = tempObj.gameObject.transform;
            objList.Add(go);
        }
    }

    /// <summary>
    /// Returns every pooled button to tempObj and grows the pool to count; it never shrinks it, so
    /// extra buttons stay parked.
    /// </summary>
    public void ResetObj(int count)
    {
        for (int i = 0; i < objList.Count; i++)
        {
            objList[i].transform.parent = tempObj.transform;
        }
        if (count > objList.Count)
        {
            CreateItem(count - objList.Count);
        }
    }

    public UITexture uitexture;

    void Start()
    {
        Common.AdjustScreenAspect(this.transform);

        // Shows the scene render texture as the background.
        uitexture.mainTexture = MainScene.RT;
        SetBKTextureAspect();

        systemName = GameLangrage.GetCharactor("1244");
        

    }

    /// <summary>
    /// The Screen.height and Screen.width factors cancel, so height becomes 720 divided by the
    /// screen aspect and width stays 1280, e.g. an aspect of 1.2 gives a height of 600.
    /// </summary>
    private void SetBKTextureAspect()
    {
        float screenAspect = Common.GetScreenAspect();
        uitexture.height = Mathf.CeilToInt(720.0f / Screen.height * Screen.height / screenAspect);
        uitexture.width = Mathf.CeilToInt(1280.0f / Screen.width * Screen.width);
    }
    
    void Update()
    {

    }

    /// <summary>
    /// Clears every toggle, then selects only the first button whose name equals id; an unknown id
    /// leaves none selected.
    /// </summary>
    public void setBtnToggle(string id)
    {
        for (int i = 0; i < objList.Count; i++)
        {
            objList[i].GetComponent<UIToggle>().CancelSelect();
        }
        for (int i = 0; i < objList.Count; i++)
        {
            if(objList[i].name.Equals(id))
            {
                objList[i].GetComponent<UIToggle>().value = true;
                break;
            }
        }

    }

    /// <summary>
    /// Nothing is rebuilt when the list is empty. Otherwise the first notice's content is shown by
    /// default.
    /// </summary>
    public void ShowNotice()
    {
        NoticeData.GetInstance().IsShowFirst = false;
        List<NoticeDataItem> list = NoticeData.GetInstance().GetNoticeList();
        if (list.Count > 0)
        {
            ResetObj(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                objList[i].name = list[i].id.ToString();
                objList[i].transform.parent = btnGrid.transform;
                objList[i].transform.localScale = Vector3.one;
                objList[i].GetComponent<NoticeBtnItem>().ShowItem(list[i]);
                // The GameObject overload reads the notice id from the name set just above.
                UIEventListener.Get(objList[i].gameObject).onClick = ShowAnohter;
            }
            Common.SetPanelFillRange(btnPanel, btnGrid, 1, list.Count);
            btnGrid.Reposition();
            btnScroll.ResetPosition();
            setBtnToggle(list[0].id.ToString());
            contentLabel.text = list[0].title + "\n" + list[0].content;
            Common.SetPanelFillRange(uiPanel, Grid, 1, 1);
            Grid.Reposition();
            Scroll.ResetPosition();
        }
    }

    public void ShowAnohter(string id)
    {
        setBtnToggle(id);
        NoticeDataItem item = NoticeData.GetInstance().GetNotice(id);
        contentLabel.text = item.title + "\n" + item.content;
        Common.SetPanelFillRange(uiPanel, Grid, 1, 1);
        Grid.Reposition();
        Scroll.ResetPosition();
    }

    public void ShowAnohter(GameObject obj)
    {
        string id=obj.name;
        ShowAnohter(id);
    }

    /// <summary>
    /// The cancel sound plays even if the panel is already hidden; the main camera is re-enabled
    /// only when closing an active panel.
    /// </summary>
    public void CloseUI()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        if (this.gameObject.activeSelf)
        {
            if (MainUI.GetInstance().mainScene != null)
            {
                MainUI.GetInstance().mainScene.EnableMainCamera(true);
            }
            this.gameObject.SetActive(false);
        }
    }
}
