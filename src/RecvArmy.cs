/*
 * Singleton that clones the army panel from a resource path under a given UI camera. It passes the
 * panel the name, the portrait and the army model to rotate, and wires its confirm button to
 * ClosePanel. Showing again while open destroys the old instance first. Closing destroys the
 * panel, tells the main scene to hide the army and close the panel, requests fresh camp info and
 * hides the function panel.
 */
using UnityEngine;

public class RecvArmy
{
    const string RecyArmyPath = "Art/UI/Award/RecvArmyAnchor";
    static RecvArmy recyArmyUI;
    bool isShow = false;
    GameObject recyArmy;

    public static RecvArmy GetInstance()
    {
        if (recyArmyUI == null)
        {
            recyArmyUI = new RecvArmy();
        }
        return recyArmyUI;
    }

    public void ShowRecvArmy(GameObject uiCamera, string name, string protraitName, GameObject showArmy)
    {
        
        if (isShow)
        {
            ResourceLoadManage.GetInstance().DestoryObject(recyArmy, RecyArmyPath);
        }
        UserGride.GetInstance().ShowFuncPanel(true);
        recyArmy = ResourceLoadManage.GetInstance().CloneResource(RecyArmyPath, Vector3.zero, Quaternion.identity) as GameObject;
        if (recyArmy != null)
        {
            // isShow is set only after a clone succeeds and its confirm button is wired.
            Transform cloaseBtn = Common.GetChild(recyArmy.transform, "ConfirmBtn", false);
            UIEventListener.Get(cloaseBtn.gameObject).onClick = ClosePanel;
            isShow = true;
        }
        recyArmy.transform.parent = uiCamera.transform;
        recyArmy.GetComponent<RecvArmyUI>().SetArmyInfo(name, protraitName);
        recyArmy.GetComponent<RecvArmyUI>().SetArmy(showArmy);

        Common.ObjectReSet(recyArmy);
    }

    void ClosePanel(GameObject closeBtn)
    {
        MainUI.GetInstance().mainScene.UnShowArmy();
        if (recyArmy != null)
        {
            ResourceLoadManage.GetInstance().DestoryObject(recyArmy, RecyArmyPath);
        }
        MainUI.GetInstance().mainScene.CloseRecvArmyPanel();
        GameServerNetProcess.GetInstance().SendCampInfoMessage();			//重新发送请求
        recyArmy = null;
        isShow = false;
        UserGride.GetInstance().ShowFuncPanel(false);
    }
}
