/*
 * Shows a feature hint's name and description. The level line reads a fixed localized text when
 * isOpen is true, and otherwise a localized format filled with the required level.
 */
using UnityEngine;

public class LevelUpFuncHint : MonoBehaviour {

    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel descLabel;

	void Start () {
	}

    public void SetData(string name, int level, string desc, bool isOpen)
    {
        nameLabel.text = name;
        descLabel.text = desc;

        if (isOpen)
        {
            levelLabel.text = GameLangrage.GetCharactor("1432");
        }
        else
        {
            levelLabel.text = string.Format(GameLangrage.GetCharactor("671"),level);
        }
    }
}
