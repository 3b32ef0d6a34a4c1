/*
 * One row of the skill upgrade list: SetData draws a skill's name, icon and description as either
 * unlocked or locked, and the owning list toggles its red point and selection highlight.
 */
using UnityEngine;

public class SkillUpgradeItem : MonoBehaviour {

	public UILabel nameLabel;
    public UILabel descLabel;
    public UISprite iconSprite;

    public GameObject redPointOBJ;
    public GameObject maskOBJ;
    public GameObject lockOBJ;

    public UIToggle selectSpriteToggle;

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// A locked skill (level 0 or below) shows the mask and lock without a level suffix, and level
	/// is forced to 1 so its description comes from the first level.
	/// </summary>
	public void SetData(int skillID, int level)
    {
        if (level > 0)
        {
            maskOBJ.SetActive(false);
            lockOBJ.SetActive(false);
            nameLabel.text = Table.GetSkillName(skillID) + " Lv" + level.ToString();

        }
        else
        {
            maskOBJ.SetActive(true);
            lockOBJ.SetActive(true);
            nameLabel.text = Table.GetSkillName(skillID);
            level = 1;
        }
        iconSprite.spriteName = Table.GetSkillIcon(skillID).ToString();
        descLabel.text = Table.GetSkillDesc(skillID, level);
    }

    public void ShowRedPoint(bool show)
    {
        redPointOBJ.SetActive(show);
    }

    public void ShowSelect(bool show)
    {
        selectSpriteToggle.value = show;
    }
}
