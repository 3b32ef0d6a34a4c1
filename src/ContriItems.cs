/*
 * Renders one row of the contribution log: looks up the contribution option by the log entry's id
 * and writes a colour-tagged sentence plus a relative time.
 */
using UnityEngine;

public class ContriItems : MonoBehaviour {
    public UILabel contrLabel;
    public UILabel timeLabel;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void Refresh(ContriLogInfo lonInfo) {
        // An unknown id clears both labels; type 3 picks one currency caption and every other type
        // the second.
        ContribuInfo info = ArmyGroupData.GetInstance().GetContribuInfoByID(lonInfo.contri);
        if (info != null)
        {
            string currencyName = string.Empty;
            if (info.type == 3)
            {
                currencyName = GameLangrage.GetCharactor("312");
            }
            else
            {
                currencyName = GameLangrage.GetCharactor("143");
            }
            // NGUI colour tags wrap the nickname, cost and experience, and each [-] closes the
            // colour before it.
            string tempStr = "[59a9cc]" + lonInfo.nickNmae + " [-]" + GameLangrage.GetCharactor("588") + " [e9ff39]" +
                             info.cost.ToString() + "[-] " + currencyName + ", " + GameLangrage.GetCharactor("589") + " +[e9ff39]" +
                             info.exp_party.ToString();
            contrLabel.text = tempStr;
            timeLabel.text = Common.GetAgoTimebefore(lonInfo.time);
        }
        else {
            contrLabel.text = string.Empty;
            timeLabel.text = string.Empty;
        }
    }
}
