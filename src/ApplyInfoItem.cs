/*
 * Shows one join request (nickname, level and power) and sends the approve or reject answer for
 * it. Refresh stores the request id that Aggree and Refuse send, so Refresh must run before either
 * button is used.
 */
using UnityEngine;

public class ApplyInfoItem : MonoBehaviour {

    public UILabel name;
    public UILabel level;
    public UILabel fire;
    private bool isChange;
    private string id;

    public bool IsChange
    {
        get
        {
            return isChange;
        }
        set
        {
            isChange = value;
        }
    }
    public string ID
    {
        get
        {
            return id;
        }
    }

    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
    }

    public void Refresh(ApplygroupInfo infoApply)
    {
        // id is kept here because the buttons act on this request after the row is drawn.
        isChange = true;
        id = infoApply.id;
        name.text = infoApply.nickname;
        level.text = infoApply.level.ToString();
        fire.text = infoApply.power.ToString(); 
    }
    /// <summary>
    /// Approving also clears ArmyGroupData's IsShowGroupMem flag; Refuse leaves it unchanged. Both
    /// show the connect UI before the request goes out.
    /// </summary>
    public void Aggree()
    {
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        bool isAggree = true;
        Common.ShowConnectUI(true, false);
        ArmyGroupData.GetInstance().IsShowGroupMem = false;
        GameServerNetProcess.GetInstance().SendProcessApplyRequest(ID,isAggree);
    }
    public void Refuse()
    {
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        bool isAggree = false;
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendProcessApplyRequest(ID, isAggree);
    }
    
}
