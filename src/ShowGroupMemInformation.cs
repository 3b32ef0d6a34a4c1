/*
 * Shows one group member's details and lets the viewer promote, demote or remove that member.
 * ShowInformation stores the member and decides which buttons are usable by comparing the viewer's
 * own career with the member's. Each button first opens an enter/cancel box naming a confirm
 * method on this object: UpCarreer, DownCarreer or RemvoiMem. Those methods send a personnel
 * request with 1, -1 or 0 and then close the panel.
 */
using UnityEngine;
/// <summary>
/// 显示军团成员
/// </summary>
public class ShowGroupMemInformation : MonoBehaviour
{
    public UISprite BK;
    public UISprite icon;
    public UILabel name;
    public UILabel level;
    public UILabel group;
    public UILabel power;
    public TweenScale ts;

    public GameObject closePnaelBtn;
    public UIButton UpBtn;
    public UIButton downBtn;
    public UIButton outBtn;
    /// <summary>
    /// Starts as an empty member so the handlers have an object before ShowInformation replaces it.
    /// </summary>
    GroupMemInfo groupMem = new GroupMemInfo();
    void Start()
    {
        SetBKTextureAspect();
       UIEventListener.Get(closePnaelBtn).onClick = CloseUI;
    }
    private void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();
        // 720 divided by the height and multiplied by the height reduces to 720 divided by aspect,
        // so an aspect of 1.5 gives 480; the width works out to 1280 in the same way.
        this.BK.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / aspect);
        this.BK.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
    }
    public void ShowInformation(GroupMemInfo memInfo)
    {
        groupMem = memInfo;
       
        icon.spriteName = memInfo.icon;
        name.text = GameLangrage.GetCharactor("470") + ": [28e1ff]" + memInfo.nickName;
        level.text = GameLangrage.GetCharactor("69") +"[28e1ff]"+ memInfo.level.ToString();
        group.text = GameLangrage.GetCharactor("40") + ": [28e1ff]" + ArmyGroupData.GetInstance().partyDetailInfo.infoGroup.name;
        power.text = GameLangrage.GetCharactor("140") + ": [28e1ff]" + memInfo.power.ToString();
        // Viewing your own entry disables every action button.
        if (memInfo.id.Equals(Game.GetInstance().Pid))//是自己
        {
            SetBtn(false);
        }
        else
        {
            SetBtnMager();
        }
    }
    /// <summary>
    ///设置权限
    /// </summary>
    public void SetBtnMager()
    {
        // The viewer's own entry is looked up by the current player's id. If it is missing, the
        // buttons keep their previous state, but the two checks at the end still apply.
        GroupMemInfo pid = ArmyGroupData.GetInstance().GetMenInfpartyDetailInfo(Game.GetInstance().Pid);//获取自己的id
        if (pid != null)
        {
            if (pid.career  >= 4)//统帅
            {
                SetBtn(true);
            }
            else if (pid.career >= 3)//将军只有管理员不能设置或1级会员
            {
                // Career 3 may act only on lower careers: 3 over 2 enables the buttons, while 3
                // over 3 disables them.
                if (pid.career >groupMem.career )
                {
                    SetBtn(true);
                }
                else
                {
                    SetBtn(false);
                }
            }
            else
            {
                SetBtn(false);
            }
        }
        // These checks run after the role rules, so a member at career 4 or more can't be promoted
        // and one at 1 or less can't be demoted, even by a career 4 viewer.
        if (groupMem.career >= 4)
        {
            UpBtn.isEnabled = false;
        }
        if (groupMem.career <= 1)
        {
            downBtn.isEnabled = false;
        } 
    }

    public void SetBtn(bool show)
    {
        UpBtn.isEnabled = show;
        downBtn.isEnabled = show;
        outBtn.isEnabled = show;
    }

    /// <summary>
    /// 提升管理员
    /// </summary>
    public void UpCarer()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        CountMember mangerconut = ArmyGroupData.GetInstance().GetMagerCount();//管理员
        CountMember cmangerconut = ArmyGroupData.GetInstance().GetCmagerCount();//副将
        // Both counts must be at these values together to block: 2 and 3 stops here, while 2 and 2
        // continues.
        if (mangerconut.count == 2 && cmangerconut.count == 3) //管理员主将限制
        {
            Message.ShowMessage(GameLangrage.GetCharactor("674"));
            return;
        }
        GroupMemInfo pid = ArmyGroupData.GetInstance().GetMenInfpartyDetailInfo(Game.GetInstance().Pid);
        // Below career 4, the viewer can promote only members at career 0 or 1; going from 0 to 1
        // picks no extra text.
        if (pid.career  < 4)
        {
            if (groupMem.career >= 2)
            {
                Message.ShowMessage(GameLangrage.GetCharactor("673"));
            }
            else if(groupMem.career < 3)
            {
                string specialInfo = string.Empty; 
                string pinzhi = string.Empty; 
                if ((groupMem.career + 1) == 2)
                {
                    specialInfo = GameLangrage.GetCharactor("577");
                }
                else if ((groupMem.career + 1) == 3)
                {
                    specialInfo = GameLangrage.GetCharactor("578");
                }
                string s = string.Format(GameLangrage.GetCharactor("621"), groupMem.nickName, specialInfo) + pinzhi;
                // The box is given the name UpCarreer and this object as its confirm target.
                MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "UpCarreer", this.gameObject, s);
              
            }
        }
        else
        {
            // Career 4 and above can promote any member below 4; promoting to 4 adds an extra
            // notice to the end of the confirm text.
            if (groupMem.career < 4)
            {
                string specialInfo = string.Empty;
                string pinzhi = string.Empty;
                if ((groupMem.career + 1) == 2)
                {
                    specialInfo = GameLangrage.GetCharactor("577");
                }
                else if ((groupMem.career + 1) == 3)
                {
                    specialInfo = GameLangrage.GetCharactor("578");
                }
                else if ((groupMem.career + 1) >= 4)
                {
                    specialInfo = GameLangrage.GetCharactor("568");
                    pinzhi = " ? " + GameLangrage.GetCharactor("623");
                }
                string s = string.Format(GameLangrage.GetCharactor("621"), groupMem.nickName, specialInfo) + pinzhi;
                MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "UpCarreer", this.gameObject, s);
            }
        }

    }
    public void UpCarreer()
    {
        if (groupMem != null && !groupMem.id.Equals(string.Empty))
        {
            // Sends step 1, shows the connect indicator and closes the panel without waiting for a
            // reply.
            if (groupMem.career <= 4)
            {
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendPersonnelRequest(groupMem.id, 1);
                CloseUI(gameObject);
            }
        }
    }
    /// <summary>
    /// 降级
    /// </summary>
    public void DownCarer()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Only careers above 1 can be demoted, and the text names the career one step lower; for
        // example, career 3 shows key 577's text.
        if (groupMem.career > 1)
        {
            string specialInfo = string.Empty;
            if ((groupMem.career - 1) ==2)
            {
                specialInfo = GameLangrage.GetCharactor("577");
            }
            else if ((groupMem.career - 1) ==3 )
            {
                specialInfo = GameLangrage.GetCharactor("578");
            }
            else if ((groupMem.career - 1) == 1) {
               specialInfo = GameLangrage.GetCharactor("576");
            }
            string s = string.Format(GameLangrage.GetCharactor("621"), groupMem.nickName, specialInfo);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "DownCarreer", this.gameObject, s);
        }
    }
    public void DownCarreer()
    {
        if (groupMem != null && !groupMem.id.Equals(string.Empty))
        {
            // Sends step -1; a career of 0 or less is not sent.
            if (groupMem.career > 0)
            {
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendPersonnelRequest(groupMem.id, -1);
                CloseUI(gameObject);
            }
        }
    }
    /// <summary>
    /// 开革
    /// </summary>
    public void Removemember()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        string s = string.Format(GameLangrage.GetCharactor("622"), groupMem.nickName);
        // Removal always asks for confirmation with the member's nickname before RemvoiMem sends
        // step 0.
        MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "RemvoiMem", this.gameObject, s);
    }
    public void RemvoiMem()
    {
        if (groupMem != null && !groupMem.id.Equals(string.Empty))
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendPersonnelRequest(groupMem.id, 0);
            CloseUI(gameObject);
        }
    }
    public  void OpenUI()
    {
        this.gameObject.SetActive(true);
        // Enabling the scale tween plays the opening animation.
        ts.enabled = true;
    }
    private void CloseUI(GameObject obj)
    {
        // Rewinding the tween here makes the next OpenUI play it from the start.
        ts.ResetToBeginning();
        this.gameObject.SetActive(false);
    }
}
