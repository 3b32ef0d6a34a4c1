/*
 * Fills one level entry's widgets. When levelItemType is 1, the star count decides which of the
 * three star sprites show "star" and which show the other sprite name. In every case the name
 * label and the map sprite are set.
 */
using UnityEngine;

public class LevelItem : MonoBehaviour {

    public UILabel levelName;
    public UISprite star1;
    public UISprite star2;
    public UISprite star3;
    public UISprite map;

    /// <summary>
    /// Only the value 1 turns on star updates; any other value leaves the three star sprites as
    /// they were.
    /// </summary>
    public int levelItemType;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void UpdateLevelItem(string name,int starCount,string mapName) {
        // A starCount outside 1 to 3 (0, a negative value, or 4 and above) falls to the last
        // branch, so a count of 5 gives all three stars the second sprite name.
        if (levelItemType == 1)
        {
            if (starCount == 1)
            {
                star1.spriteName = "star";
                star2.spriteName = "star_huidi";
                star3.spriteName = "star_huidi";
            }
            else if (starCount == 2)
            {
                star1.spriteName = "star";
                star2.spriteName = "star";
                star3.spriteName = "star_huidi";
            }
            else if (starCount == 3)
            {
                star1.spriteName = "star";
                star2.spriteName = "star";
                star3.spriteName = "star";
            }
            else
            {
                star1.spriteName = "star_huidi";
                star2.spriteName = "star_huidi";
                star3.spriteName = "star_huidi";
            }
        }

        // The name parameter is written to levelName and the map sprite changes.
        levelName.text = name;
        map.spriteName = mapName;
    }
}
