/*
 * Shows one level that a material drops from, as a title, background and unlock hint, and on click
 * takes the player to that level's fight screen. UpdateUI must run before any click, since Jump
 * reads the type, section and level ids it stores.
 */
using UnityEngine;

public class UnlockJumpItem : MonoBehaviour {
    public UILabel nameLabel;
    public UILabel hintLabel;
    public UISprite bkSprite;

    public GameObject JumpBtn;

    private int type;
    private int sectionId;
    private int levelId;

	// Use this for initialization
	void Start () {
        UIEventListener.Get(JumpBtn).onClick = Jump;
	}

    /// <summary>
    /// type 2 is treated as hard mode. Only then is the hard-mode suffix added to nameLabel;
    /// other types show the title alone.
    /// </summary>
    public void UpdateUI(string title, string spriteName, int type, int sectionId, int levelId)
    {
        this.type = type;
        this.sectionId = sectionId;
        this.levelId = levelId;

        bkSprite.spriteName = spriteName;
        if (type == 2)
        {
            nameLabel.text = title + GameLangrage.GetCharactor("512");
        }
        else
        {
            nameLabel.text = title;
        }
        // The level counts as reached when the selected fight level for this type is past levelId,
        // which shows white with hint 833. Otherwise the background turns black and the hint red
        // with 456.
        if (LevelData.GetInstance().GetSelectFightLevelID(type) > levelId)
        {
            bkSprite.color = Color.white;
            hintLabel.color = Color.white;
            hintLabel.text = GameLangrage.GetCharactor("833");
        }
        else
        {
            bkSprite.color = Color.black;
            hintLabel.color = Color.red;
            hintLabel.text = GameLangrage.GetCharactor("456");
        }
    }

    private void Jump(GameObject obj)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        // Hard levels stay blocked while the player's level is at or below the opening level. The
        // English string formats the level in; other languages place it between three strings.
        if (type == 2 && GameData.GetInstance().Level <= LevelData.GetInstance().HardLevelOpenLevel)
        {
            if(GameLangrage.languageType == GameLangrage.LanguageType.ENGLISH)
            {
                Message.ShowMessage(string.Format(GameLangrage.GetCharactor("260"), LevelData.GetInstance().HardLevelOpenLevel));
            }
            else
            {
                Message.ShowMessage(GameLangrage.GetCharactor("260") + LevelData.GetInstance().HardLevelOpenLevel.ToString() + GameLangrage.GetCharactor("261") + GameLangrage.GetCharactor("262"));
            }
            
            return;
        }
        if (LevelData.GetInstance().LevelOpen(type, sectionId, levelId))
        {
            MainUI.GetInstance().mainScene.Back();
            MainUI.GetInstance().mainScene.DisableCurrAnthor();

            // Type 1 records the normal selected level. Every other type records the hard one,
            // then ShowFight opens the section.
            if (type == 1)
            {
                LevelData.GetInstance().NormalSelectLevelID = levelId;
            }
            else
            {
                LevelData.GetInstance().HardSelectLevelID = levelId;
            }

            MainUI.GetInstance().mainScene.ShowFight(sectionId, type);
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("513"));
        }
    }
}
