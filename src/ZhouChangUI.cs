/*
 * Fills the weekly battle panel from the ZhouChangData singleton and from the weekly table row for
 * its day and difficulty, and sends chest claims to the server. Start registers UpdateProtocol for
 * server messages and wires each chest button to RecvBox. When a chest-claim or weekly-info
 * response arrives, SetData redraws the whole panel, including which chests can still be pressed.
 * Chest buttons carry their box id as their GameObject name: RecvBox parses it to build the
 * request, and UpdateBox parses it to look up RecvBoxIDList.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Weekly battle panel: the chosen difficulty, today's enemy day, the unit classes allowed and
/// the rewards from the weekly table, the player's score, rank and attempts, and the weekly
/// chests. Fight goes on to the pre-battle screen (SkillBuy), which sends the start request.
/// </summary>
public class ZhouChangUI : MonoBehaviour, ISystemInterfaceUI
{
    public UILabel diffLabel;
    public UILabel scoreLabel;
    public UILabel rankLabel;
    public UILabel fightCountLabel;
    public UILabel armyTypeLabel;
    public List<UISprite> itemList;
    public List<UILabel> itemCountList;
    /// <summary>
    /// Chest buttons, each named after its box id.
    /// </summary>
    public List<GameObject> boxList;

    public string SystemName { get; set; }

    void Awake()
    {
        SystemName = GameLangrage.GetCharactor("1346");
    }

    void Start()
    {
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
        for (int i = 0; i < boxList.Count; i++)
        {
            UIEventListener.Get(boxList[i]).onClick = RecvBox;
        }
    }

    public void SetData()
    {
        ZhouChangData data = ZhouChangData.GetInstance();
        // Difficulty 1 and 2 each pick their own text key; any other value, including 0, falls
        // through to the third key.
        string diffName = GameLangrage.GetCharactor(data.Difficult == 1 ? "691" : (data.Difficult == 2 ? "692" : "693"));
        diffLabel.text = string.Format(GameLangrage.GetCharactor("717"), diffName);
        scoreLabel.text = data.Score.ToString();
        rankLabel.text = data.Rank > 0 ? data.Rank.ToString() : "-";
        fightCountLabel.text = string.Format("{0}/1", data.FightCount);

        // The row is looked up by both DayNumber and Difficult. A null canFightArmyTypelist leaves
        // the label empty; otherwise each army type name is followed by a space, so two types read
        // "A B ".
        ZhouChangeTableData table = Table.GetZhouChangeFightData(data.DayNumber, data.Difficult);
        armyTypeLabel.text = string.Empty;
        if (table.canFightArmyTypelist != null)
        {
            for (int i = 0; i < table.canFightArmyTypelist.Count; i++)
            {
                armyTypeLabel.text += Common.GetArmyTypeName(table.canFightArmyTypelist[i]) + " ";
            }
        }
        for (int i = 0; i < itemList.Count; i++)
        {
            // A slot is shown only when the table has an item for its index, and every slot is
            // hidden when itemIDList is null. With 3 rewards and 5 icons, slots 0 to 2 show and 3
            // to 4 hide. Both itemCountList lists are read at the same index, so each needs an
            // entry for every shown slot.
            bool show = table.itemIDList != null && i < table.itemIDList.Count;
            itemList[i].gameObject.SetActive(show);
            if (show)
            {
                ItemInfo item;
                Table.GetItemInfo(table.itemIDList[i], out item);
                itemList[i].spriteName = item.Icon.ToString();
                // The icon object is renamed to the item id, and that name is the key handed to
                // Tips.
                itemList[i].gameObject.name = table.itemIDList[i].ToString();
                itemCountList[i].text = "x" + table.itemCountList[i];
                Tips.GetInstance().Register(itemList[i].gameObject.name);
            }
        }
        UpdateBox();
    }

    public void Fight()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        if (ZhouChangData.GetInstance().FightCount <= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1021"));
            return;
        }
        // The army counts as chosen when at least one selected slot holds a string other than the
        // empty string.
        if (!ArmyListData.GetInstance().GetSelectedArmyList().Exists(a => a != string.Empty))
        {
            Message.ShowMessage(GameLangrage.GetCharactor("337"));
            return;
        }
        Game.SetOpenPanel(Game.OpenPanelType.ZhouChang);
        MainUI.GetInstance().mainScene.OpenSkillBuyAnchor();
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        if (para.CMD == (int)MessageCmdConstant.S2C_RECV_WEEK_BOX_RESPONSE || para.CMD == (int)MessageCmdConstant.S2C_GET_WEEK_INFO_RESPONSE)
        {
            SetData();
        }
    }

    private void RecvBox(GameObject box)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        Common.ShowConnectUI(true, false);
        // int.Parse throws on a chest whose name is not a number. UpdateBox uses TryParse instead
        // and leaves such a button enabled.
        GameServerNetProcess.GetInstance().SendRecvWeekBoxRequest(int.Parse(box.name));
    }

    /// <summary>
    /// A claimed chest can no longer be pressed.
    /// </summary>
    private void UpdateBox()
    {
        for (int i = 0; i < boxList.Count; i++)
        {
            int id;
            bool claimed = int.TryParse(boxList[i].name, out id) && ZhouChangData.GetInstance().RecvBoxIDList.Contains(id);
            // For example, with RecvBoxIDList {2}, the button named "2" is disabled and the one
            // named "3" stays pressable.
            boxList[i].GetComponent<UIButton>().isEnabled = !claimed;
        }
    }
}
