/*
 * Shows the detail panel for one group in the group fight: level, name, stats, durability,
 * obtained items and a countdown. SetData fills everything from a GroupBaseInfo and stores its ID
 * and the countdown's end time. Update then ticks the countdown until it reaches zero and hides
 * it. The stored ID is what the buttons use later: Attack selects it as the target, and the info,
 * member and message actions send it with their requests.
 */
using System.Collections;
using System.Collections.Generic;
using CSProtoData;
using UnityEngine;

public class GroupInfoUI : MonoBehaviour
{
  private const string ItemName = "Art/UI/GroupFight/Item/Item";
  /// <summary>
  /// Full lengths of the countdown bars in seconds: 10800 is three hours and 21600 is six.
  /// </summary>
  private const float FightTotalSeconds = 10800f;
  private const float ProtectTotalSeconds = 21600f;

  public UILabel levelLabel;
  public UILabel groupNamelabel;
  public UILabel leaderNameLabel;
  public UILabel leaderName;
  public UIProgressBar hpProgressBar;
  public UILabel hpTextLabel;
  public UILabel timeHintLabel;
  public UIProgressBar timeProgressBar;
  public UILabel timeLabel;
  public UILabel fireLabel;
  public UILabel dfsLabel;
  public UILabel critRateLabel;
  public UILabel gloryLabel;
  public UILabel critNameLabel;
  public UIPanel itemPanel;
  public UIScrollView itemScrollView;
  public UIGrid grid;
  public GameObject mailLeaderObj;
  public GameObject memeberObj;
  public GameObject attackObj;
  public UILabel naijiuLabel;

  private string ID;
  /// <summary>
  /// Server time in milliseconds at which the shown countdown ends; zero means no countdown is
  /// running.
  /// </summary>
  private long endingTime;

  private List<GameObject> itemList;

  void Awake()
  {
    this.itemList = new List<GameObject>();
  }

  void Start()
  {
    Common.AdjustScreenAspect(this.transform);
    this.critNameLabel.text = GameLangrage.GetCharactor("305") + ":";
    this.leaderNameLabel.text = GameLangrage.GetCharactor("1081") + ":";
    this.naijiuLabel.text = GameLangrage.GetCharactor("498") + ":";
  }

  void Update()
  {
    if (this.endingTime > 0)
    {
      // Once the end time has passed, the countdown widgets are hidden and endingTime is zeroed,
      // so this block stops running.
      long serverTime = (this.endingTime - GroupFightData.GetInstance().CurrServerMiliTime) / 1000;
      if (serverTime <= 0)
      {
        this.timeHintLabel.gameObject.SetActive(false);
        this.timeProgressBar.gameObject.SetActive(false);
        this.endingTime = 0;
      }
      else
      {
        string time = Common.GetTimeFormat(serverTime, true);
        // The long is promoted to float, so the bar gets a fraction: 5400 seconds left gives 0.5.
        this.timeProgressBar.value = serverTime / FightTotalSeconds;
        this.timeLabel.text = string.Format("{0}", time);
      }
    }
  }

  public void SetData(GroupBaseInfo groupBaseInfo)
  {
    this.levelLabel.text = "Lv " + groupBaseInfo.level.ToString();
    this.groupNamelabel.text = string.Format("[{0}] {1}", groupBaseInfo.contractionName, groupBaseInfo.name);

    this.ID = groupBaseInfo.ID;

    this.fireLabel.text = groupBaseInfo.atk.ToString("N0");
    this.dfsLabel.text = groupBaseInfo.dfs.ToString("N0");
    this.critRateLabel.text = (groupBaseInfo.critRate * 100f).ToString("N2") + "%";
    this.gloryLabel.text = groupBaseInfo.glory.ToString("N0");

    this.leaderName.text = string.Format("[{0}] {1}", groupBaseInfo.contractionName, groupBaseInfo.leaderName);

    // Icons from an earlier group are destroyed before new ones are built, so reopening the panel
    // does not stack them.
    for (int i = 0; i < this.itemList.Count; i++)
    {
      ResourceLoadManage.GetInstance().DestoryObject(this.itemList[i], string.Empty);
      this.itemList[i] = null;
    }

    this.itemList.Clear();

    // Shown by default; the branches below hide them again when the group has no running timer.
    this.timeHintLabel.gameObject.SetActive(true);
    this.timeProgressBar.gameObject.SetActive(true);
    // An ID match with the player's own party selects the own-group layout, where a protection
    // countdown takes priority over a fight countdown.
    if (groupBaseInfo.ID.Equals(ArmyGroupData.GetInstance().partyDetailInfo.id))
    {
      this.mailLeaderObj.SetActive(false);
      Common.EnableUIButton(this.attackObj, false);
      this.memeberObj.SetActive(true);

      if (groupBaseInfo.protectEndingTime > 0)
      {
        this.timeHintLabel.text = GameLangrage.GetCharactor("1001") + ":"; // 保护倒计时
        long serverTime = (groupBaseInfo.protectEndingTime - GroupFightData.GetInstance().CurrServerMiliTime) / 1000;
        string time = Common.GetTimeFormat(serverTime, true);

        this.endingTime = groupBaseInfo.protectEndingTime;
        // With 10800 seconds of protection left, the bar reads 0.5 of the six-hour length.
        this.timeProgressBar.value = serverTime / ProtectTotalSeconds;
        this.timeLabel.text = string.Format("{0}", time);
      }
      else if (groupBaseInfo.fightEndingTime > 0)
      {
        this.timeHintLabel.text = GameLangrage.GetCharactor("998") + ":";
        long serverTime = (groupBaseInfo.fightEndingTime - GroupFightData.GetInstance().CurrServerMiliTime) / 1000;
        string time = Common.GetTimeFormat(serverTime, true);

        this.endingTime = groupBaseInfo.fightEndingTime;
        this.timeProgressBar.value = serverTime / FightTotalSeconds;
        this.timeLabel.text = string.Format("{0}", time);
      }
      else
      {
        this.timeHintLabel.gameObject.SetActive(false);
        this.timeProgressBar.gameObject.SetActive(false);
      }
    }
    else
    {
      this.mailLeaderObj.SetActive(true);
      Common.EnableUIButton(this.attackObj, true);
      this.memeberObj.SetActive(false);

      // Other groups show only the fight countdown; a protection time on them is not displayed.
      if (groupBaseInfo.fightEndingTime > 0)
      {
        this.timeHintLabel.text = GameLangrage.GetCharactor("998") + ":";
        long serverTime = (groupBaseInfo.fightEndingTime - GroupFightData.GetInstance().CurrServerMiliTime) / 1000;
        string time = Common.GetTimeFormat(serverTime, true);

        this.timeProgressBar.value = serverTime / FightTotalSeconds;
        this.timeLabel.text = string.Format("{0}", time);

        this.endingTime = groupBaseInfo.fightEndingTime;
      }
      else
      {
        this.timeHintLabel.gameObject.SetActive(false);
        this.timeProgressBar.gameObject.SetActive(false);
      }
    }

    this.hpTextLabel.text = string.Format("{0}/{1}", groupBaseInfo.durability.ToString("N0"), groupBaseInfo.totalDurability.ToString("N0"));
    // Float division, so 3000 of 12000 durability gives 0.25.
    this.hpProgressBar.value = (float)groupBaseInfo.durability / (float)groupBaseInfo.totalDurability;

    if (groupBaseInfo.obtainItems != null)
    {
      for (int i = 0; i < groupBaseInfo.obtainItems.Count; i++)
      {
        ItemInfo itemInfo = new ItemInfo();
        // The looked-up item supplies both the sprite name and the object name, and Tips is
        // registered under that name, which is the item ID.
        Table.GetItemInfo(groupBaseInfo.obtainItems[i], out itemInfo);

        GameObject item = ResourceLoadManage.GetInstance().CloneResource(ItemName, Vector3.zero, Quaternion.identity) as GameObject;

        if (item != null)
        {
          item.transform.parent = this.grid.gameObject.transform;
          item.transform.localScale = Vector3.one;

          UISprite iconSprite = item.GetComponent<UISprite>();
          iconSprite.spriteName = itemInfo.Icon.ToString();
          item.name = itemInfo.ID.ToString();
          Tips.GetInstance().Register(item.name);

          this.itemList.Add(item);
        }
      }

      // The layout is refreshed only when the list is present; with a null list the grid stays
      // empty, because its old children were cleared above.
      this.itemScrollView.ResetPosition(true);
      this.grid.Reposition();
      Common.SetPanelFillRange(this.itemPanel, this.grid, this.itemList.Count, 1, false);
    }
  }

  public void Attack()
  {
    MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();
    // An attack starts only when the player is neither fighting nor garrisoned; if both flags are
    // set, the fighting message is shown.
    if (!GroupFightData.GetInstance().IsFighting && !GroupFightData.GetInstance().IsGarrsion)
    {
      // The selected target is stored in GroupFightData before the player detail request is sent.
      GroupFightData.GetInstance().CurrSelectID = this.ID;
      GameServerNetProcess.GetInstance().SendPlayerDetailRequest();
    }
    else if (GroupFightData.GetInstance().IsFighting)
    {
      Message.ShowMessage(GameLangrage.GetCharactor("1002"));
    }
    else if (GroupFightData.GetInstance().IsGarrsion)
    {
      Message.ShowMessage(GameLangrage.GetCharactor("1045"));
    }
  }

  public void Close()
  {
    MainUI.GetInstance().groupFightSceneUI.PlayCancelAudio();
    this.StartCoroutine(this.RealClose());
  }

  private IEnumerator RealClose()
  {
    // Yielding a plain value resumes the coroutine on the next frame, so the panel is deactivated
    // one frame after the click.
    yield return 1;

    this.gameObject.SetActive(false);
  }

  public void GetAllGroupInfo()
  {
    Common.ShowConnectUI(true);
    GameServerNetProcess.GetInstance().SendGetMyGuildDetailInfoRequest(this.ID);
  }

  public void GetMemberInfo()
  {
    Common.ShowConnectUI(true);
    GameServerNetProcess.GetInstance().SendGVGGuildMembersRequest(this.ID);
  }

  public void SendMessage()
  {
    MainUI.GetInstance().groupFightSceneUI.PlayCancelAudio();

    // Looks the group up again by the stored ID and hands it to the message board before hiding
    // this panel.
    GroupBaseInfo groupBaseInfo = GroupFightData.GetInstance().GetGroupBaseinfo(this.ID);
    MainUI.GetInstance().groupFightSceneUI.OpenMessageBoard(groupBaseInfo);
    this.gameObject.SetActive(false);
  }
}
