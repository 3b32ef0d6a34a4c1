/*
 * Sets one team slot's label and lock sprites as open, level-locked or VIP-locked.
 */
using UnityEngine;
using System;

public class TeamPosUI : MonoBehaviour {

    public UISprite teamPosUI;
    public UILabel contentLabel;
    public GameObject lockSprite;
    public GameObject lockBKSprite;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// VIP lock: fills the VIP level into text 548 and disables the slot sprite, unlike
    /// ShowTeamPosUI, which always re-enables it.
    /// </summary>
    public void ShowLockContent(int vipLevel)
    {
        contentLabel.text = String.Format(GameLangrage.GetCharactor("548"),vipLevel);
        lockSprite.SetActive(true);
        lockBKSprite.SetActive(true);
        teamPosUI.enabled = false;
    }

    /// <summary>
    /// When selectable, the lock sprites are hidden; otherwise text 549 receives showLevel and the
    /// lock sprites appear.
    /// </summary>
    public void ShowTeamPosUI(bool canSelect,int showLevel)
    {
        if (canSelect)
        {
            contentLabel.text = GameLangrage.GetCharactor("547");
            lockSprite.SetActive(false);
            lockBKSprite.SetActive(false);
        }
        else
        {
            contentLabel.text = String.Format(GameLangrage.GetCharactor("549"), showLevel);
            lockSprite.SetActive(true);
            lockBKSprite.SetActive(true);
        }

        teamPosUI.enabled = true;
    }
}
