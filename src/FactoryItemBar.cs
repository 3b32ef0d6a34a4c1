/*
 * Fills one list row: level, a number formatted with group separators, a selection marker, and a
 * background shade set by the row index.
 */
using UnityEngine;

public class FactoryItemBar : MonoBehaviour 
{
    public UISprite barBKSprite;
    public UILabel levelLabel;
    public GameObject selectSpriteOBJ;
    public UILabel contentLabel;

	// Use this for initialization
	void Start () 
    {
	    
	}

    public void SetData(int level, int number, bool isSelect, int itemNumber)
    {
        levelLabel.text = level.ToString();
        // "N0" adds group separators with no decimals. In an English culture, 12345 shows as
        // "12,345".
        contentLabel.text = number.ToString("N0");
        if (isSelect)
        {
            selectSpriteOBJ.SetActive(true);
        }
        else
        {
            selectSpriteOBJ.SetActive(false);
        }

        // Odd indices get the dark grey and the rest the light grey, which alternates the rows.
        if(itemNumber%2 == 1)
        {
            barBKSprite.color = new Color32(45,45,45,127);
        }
        else
        {
            barBKSprite.color = new Color32(122, 122, 122, 127);
        }
    }
}
