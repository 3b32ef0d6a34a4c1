/*
 * On Start, reads the nation buff row keyed by this GameObject's name and fills the name, effect
 * and activation-condition labels; a missing row leaves the labels untouched.
 */
using UnityEngine;

public class NationBuffInfoItem : MonoBehaviour {
    public UILabel nameLabel;
    public UILabel effectLabel;
    public UILabel activeConditonLabel;

	// Use this for initialization
	void Start () {
        // int.Parse throws unless the object is named with a whole number, so the object's name
        // must be the buff id.
        NationBuffer buffer = Table.GetNationBuff(int.Parse(gameObject.name));
        if (buffer != null)
        {
            nameLabel.text = buffer.buffName;
            effectLabel.text = string.Format("[FFE681]{0} [-]{1}",GameLangrage.GetCharactor("541"),buffer.buffDesc);
            activeConditonLabel.text = "[FFE681]" + GameLangrage.GetCharactor("542") + " [-]" + string.Format(GameLangrage.GetCharactor("543"), buffer.soliderNumber, Common.GetNation(buffer.nation));
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
