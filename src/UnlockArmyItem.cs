/*
 * One row of the beach-head exchange panel. BeachHeadUI calls CreateItem once per unlock-table row
 * to fill in the unit's name, rank and portrait, and calls UpdateItem whenever the panel is
 * checked. unLock sends the activation request for the stored unit ID.
 */
using UnityEngine;

public class UnlockArmyItem : MonoBehaviour 
{
    public UILabel nameLabel;
    public UISprite protraitSprite;
    public UISprite rankSprite;
    public UILabel scoreLabel;
    public GameObject unlockBtn;
    public UILabel unlockLabel;

    public GameObject maskOBJ;

    int unitID;
    int unlcokScore;
    public void CreateItem(int ID,int score)
    {
        unitID = ID;
        unlcokScore = score;

        NatureItem natureItem = new NatureItem();
        unlockLabel.text = GameLangrage.GetCharactor("649");
        Table.GetNatureTableInfo(unitID, out natureItem);
        UnitRes unit = ResourceLoadManage.GetInstance().GetUnitRes(unitID);
        nameLabel.text = Common.GetNation(natureItem.Country) + natureItem.SoliderName ;

        // StarWr values SSSS down to A map to sprites s down to d; any other value leaves the rank
        // sprite unchanged.
        if (natureItem.StarWr == (int)UnitRankType.SSSS)
        {
            rankSprite.spriteName = "s";
        }
        else if (natureItem.StarWr == (int)UnitRankType.SSS)
        {
            rankSprite.spriteName = "a";
        }
        else if (natureItem.StarWr == (int)UnitRankType.SS)
        {
            rankSprite.spriteName = "b";
        }
        else if (natureItem.StarWr == (int)UnitRankType.S)
        {
            rankSprite.spriteName = "c";
        }
        else if (natureItem.StarWr == (int)UnitRankType.A)
        {
            rankSprite.spriteName = "d";
        }

        protraitSprite.spriteName = unit.IconID.ToString();
    }

    /// <summary>
    /// When isLocked is true, the row shows the exchanged text with no button and no mask.
    /// Otherwise canLocked chooses between an active unlock button and the mask, and both show
    /// unlcokScore.
    /// </summary>
    public void UpdateItem(bool isLocked,bool canLocked)
    {
        if (isLocked)
        {
            unlockBtn.SetActive(false);
            maskOBJ.SetActive(false);
            scoreLabel.text = GameLangrage.GetCharactor("458");
        }
        else if (canLocked)
        {
            unlockBtn.SetActive(true);
            maskOBJ.SetActive(false);
            scoreLabel.text = string.Format(GameLangrage.GetCharactor("738"), unlcokScore.ToString());
        }
        else
        {
            unlockBtn.SetActive(false);
            maskOBJ.SetActive(true);
            scoreLabel.text = string.Format(GameLangrage.GetCharactor("738"), unlcokScore.ToString());
        }
    }

    public void unLock()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendMultiDefenceActivateUnitRequest(unitID);
        // The row shows as exchanged right away; BeachHeadUI re-checks every row when the server
        // reply arrives.
        this.UpdateItem(true, false);
    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
}
