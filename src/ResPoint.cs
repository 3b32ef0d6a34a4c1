using UnityEngine;

/// <summary>
/// Resource point model on the guild-war map. Models are pooled: SetData binds one to a point,
/// Reset hides it and frees it for another point.
/// </summary>
public class ResPoint : GroupFightSceneBuilding
{
    public UILabel titleLabel;
    public GameObject fightEffect;

    public void SetData(string sID, int level, string name, bool isFighted)
    {
        ID = sID;
        if (titleLabel != null)
        {
            titleLabel.text = Common.GetLVString() + level + " " + name;
        }
        if (fightEffect != null)
        {
            fightEffect.SetActive(isFighted);
        }
    }

    public void Reset()
    {
        ID = null;
        if (fightEffect != null)
        {
            fightEffect.SetActive(false);
        }
        gameObject.SetActive(false);
    }
}
