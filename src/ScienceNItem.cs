/*
 * Displays one node of the science tree: its icon, name, level progress, max-level marker and the
 * connector lines to the next nodes. ShowItem reads the player's progress from ScienceData and
 * chooses which skill table row supplies the name and icon. It also sets the canSendUpdate flag
 * that ShowGoOpenScienceIn checks before opening the detail view.
 */
using UnityEngine;


public class ScienceNItem : MonoBehaviour {

	public UISprite scienceSprite;
	public UILabel scienceNamel;


    public UISprite goSprite1;
    public UISprite goSprite2;
    public UISprite goSprite3;

    public GameObject unOpenBtn;

	public UIProgressBar proBar;
    public UILabel barLabel;
		
	/// <summary>
	/// Animated frame shown only while the node is being developed.
	/// </summary>
	public UISpriteAnimation waiKuang;
    public GameObject maxObj;

    public UILabel buildding;
	
    /// <summary>
    /// False only once the node is at max level. ShowGoOpenScienceIn then ignores clicks.
    /// </summary>
    private bool canSendUpdate;
    private int itemLevel;
    private int id;

    string sptiteZhuanzhe = "zhuanSprite";

	private int ItemLevel
	{
	  get
		{
			return itemLevel;
		}
	}
	private bool CanSendUpdate 
   	{
	  get
		{
			return canSendUpdate;
		}
    }
    public int ID 
   	{
	  get
		{
			return id;
		}
    }
	/// <summary>
	/// Picks the table row to show from progress. Unlearned or level-0 nodes use level 1, maxed
	/// nodes use maxLevel, nodes in development use their current level, and idle nodes use the
	/// next level.
	/// </summary>
	public void ShowItem(int itemID,int typeSci)
	{
       

        this.id = itemID;
	  bool haveItem = ScienceData.GetInstance().HaveItem(itemID);
        ScienceSkillItem scienceItemList;
        ScienceSkillItemTable scienceSkillTable=new ScienceSkillItemTable();
       int maxLevel= ScienceData.GetInstance().GetMaxCount(itemID, typeSci);
        if (haveItem)//如果存在
        {
            scienceItemList = ScienceData.GetInstance().GetItemFormList(itemID);
            if (scienceItemList != null)
            {
                // Max-level state: the max marker is shown, the detail view is disabled and the
                // connectors are lit.
                if (scienceItemList.level >= maxLevel)
                {
                    Table.GetScienceSkillData(itemID, maxLevel, typeSci, out scienceSkillTable);
                    waiKuang.gameObject.SetActive(false);
                    maxObj.SetActive(true);
                    this.canSendUpdate = false;
                    proBar.gameObject.SetActive(false);
                    SetJianTou(true);
                    buildding.text = string.Empty;
                }
                else
                {
                    maxObj.SetActive(false);
                    this.canSendUpdate = true;
                    this.itemLevel = scienceItemList.level;

                    // dev marks a node under development. It shows the animated frame and the
                    // in-progress text, and the row for its current level.
                    if (scienceItemList.dev)
                    {
                        waiKuang.gameObject.SetActive(true);
                        if (scienceItemList.level >= maxLevel)
                        {
                            Table.GetScienceSkillData(itemID, maxLevel, typeSci, out scienceSkillTable);
                        }
                        else
                        {
                            if (scienceItemList.level == 0)
                            {
                                Table.GetScienceSkillData(itemID, 1, typeSci, out scienceSkillTable);
                            }
                            else
                            {
                                Table.GetScienceSkillData(itemID, scienceItemList.level, typeSci, out scienceSkillTable);
                            }
                        }

                        buildding.text = GameLangrage.GetCharactor("855");
                    }
                    else
                    {
                        buildding.text = string.Empty;
                        waiKuang.gameObject.SetActive(false);
                        if (scienceItemList.level >= maxLevel)
                        {

                            Table.GetScienceSkillData(itemID, maxLevel, typeSci, out scienceSkillTable);
                        }
                        else if (scienceItemList.level == 0)
                        {
                            Table.GetScienceSkillData(itemID, 1, typeSci, out scienceSkillTable);
                        }
                        else
                        {
                            // An idle node shows the level it would upgrade to. For example, level
                            // 3 shows row 4.
                            Table.GetScienceSkillData(itemID, scienceItemList.level + 1, typeSci, out scienceSkillTable);
                        }
                    }

                }
                scienceSprite.color = Color.white;
                proBar.gameObject.SetActive(true);
              // Progress as a fraction of max. For example, level 3 of 10 gives 0.3 and "3/10".
              float  pValue = scienceItemList.level * 1.0f / maxLevel;
                proBar.value = pValue;
                barLabel.text = scienceItemList.level.ToString() + "/" + maxLevel.ToString();

                ScienceSkillItemTable scienceSkill = new ScienceSkillItemTable();
                // Connectors are lit from one level below max. For example, level 9 of 10 is lit.
                // Between those points they are lit only if the current row has a next entry.
                if (scienceItemList.level >= maxLevel - 1)
                {
                    SetJianTou(true);
                }
                else if (scienceItemList.level > 0 && scienceItemList.level < maxLevel)
                {
                    Table.GetScienceSkillData(itemID, scienceItemList.level, typeSci, out scienceSkill);
                    if (scienceSkill.next != null)
                    {
                        SetJianTou(true);
                    }
                    else
                    {
                        SetJianTou(false);
                    }
                }
                else
                {
                    SetJianTou(false);
                }
            }
            else
            {
                // The player has the node but its entry is missing, so it is drawn like an
                // unlearned node without changing canSendUpdate.
                buildding.text = string.Empty;
                Table.GetScienceSkillData(itemID, 1, typeSci, out scienceSkillTable);
                proBar.gameObject.SetActive(false);
                waiKuang.gameObject.SetActive(false);
                SetJianTou(false);
            }
        }
        else
        {
            buildding.text = string.Empty;
            Table.GetScienceSkillData(itemID, 1, typeSci, out scienceSkillTable);
            this.canSendUpdate = true;
            proBar.gameObject.SetActive(false);
            waiKuang.gameObject.SetActive(false);
            maxObj.SetActive(false);
			scienceSprite.color = Color.black;
			// For a node not yet learned, the icon is white if ScienceData allows making it and
			// black otherwise.
			bool isCanAdd= ScienceData.GetInstance().CheckeCanMake(itemID,typeSci,scienceSkillTable);
			if(isCanAdd)
			{
				scienceSprite.color=Color.white;
			}
			else
			{
				scienceSprite.color= Color.black;
			}
     SetJianTou(false);
        }

        // If the lookup leaves no row, the name and icon are cleared and the connectors greyed.
        if (scienceSkillTable != null)
        {
            scienceNamel.text = scienceSkillTable.name;
            scienceSprite.spriteName = scienceSkillTable.icon.ToString();
        }
        else
        {
            maxObj.SetActive(false);
            maxObj.SetActive(false);
            SetJianTou(false);
            scienceNamel.text = string.Empty;
            scienceSprite.spriteName = string.Empty;
        }
	}
    /// <summary>
    /// Sets every assigned connector sprite to the lit or the grey line. Unassigned ones are
    /// skipped, so nodes may have fewer than three.
    /// </summary>
    public void SetJianTou(bool jiantouOpen)
    {
        if (jiantouOpen)
        {
            if (goSprite1 != null)
            {
                goSprite1.spriteName = "line_liange";
            }
            if (goSprite2 != null)
            {
                goSprite2.spriteName = "line_liange";
            }
            if (goSprite3 != null)
            {
                goSprite3.spriteName = "line_liange";
            }
        }
        else
        {
            if (goSprite1 != null)
            {
                goSprite1.spriteName = "line_hui";
            }
            if (goSprite2 != null)
            {
                goSprite2.spriteName = "line_hui";
            }
            if (goSprite3 != null)
            {
                goSprite3.spriteName = "line_hui";
            }
        }
    }

    /// <summary>
    /// Opens the detail view for this node unless it is at max level.
    /// </summary>
    public void ShowGoOpenScienceIn()
    {
        if (CanSendUpdate)
        {
            ScienceData.GetInstance().showScienceDetail(id);
        }
    }
}
