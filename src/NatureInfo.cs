/*
 * Keeps one lazily created NatureInfo that shows a unit's stat panel. ShowNature looks up the
 * table entry for an id, builds the panel from a resource on first use or reactivates it, and
 * hands the entry to TankNature. ClearNature destroys the panel, so the next ShowNature rebuilds
 * it.
 */
using UnityEngine;


public class NatureInfo
{
    private const string NATUREPATH = "Art/UI/Nature/NatureAnchor";
    private static NatureInfo natureInfo;
    private static NatureItem natureItem;
    private GameObject nature;

    public static NatureInfo GetInstance()
    {
        if (natureInfo == null)
        {
            natureInfo = new NatureInfo();
        }
        return natureInfo;
    }

    public void ShowNature(int id)
    {
        NatureItem nature = GetNatureItem(id);
        // The panel is parented under UICamera and its close button wired only when it is created;
        // later calls just reactivate it.
        if (this.nature == null)
        {
            this.nature = ResourceLoadManage.GetInstance().CloneResource(NATUREPATH, Vector3.zero, Quaternion.identity) as GameObject;
            Transform back = Common.GetChild(this.nature.transform, "CloseBtn", false);
            UIEventListener.Get(back.gameObject).onClick = Close;
            this.nature.transform.parent = GameObject.Find("UICamera").transform;
            Common.ObjectReSet(this.nature);
        }
        else
            this.nature.SetActive(true);

        this.nature.GetComponent<LabelManager>().Reset(); // 加强, 设置在最上层.
        this.nature.GetComponent<TankNature>().UpdataSceneSolider(nature);
    }

    private void Close(GameObject obj)
    {
        this.nature.SetActive(false);
    }

    public void ClearNature()
    {
        ResourceLoadManage.GetInstance().DestoryObject(nature, NATUREPATH);
        this.nature = null;
    }

    private NatureItem GetNatureItem(int id)
    {
        // A fresh item is created on each call and then filled through the out parameter.
        natureItem = new NatureItem();
        Table.GetNatureTableInfo(id, out natureItem);
        return natureItem;
    }
}
