using UnityEngine;

/// <summary>
/// Shows one battle record row with the opponent's icon, name, how long ago the fight was, fight
/// value and outcome, and asks the server for that player's details when tapped.
/// </summary>
public class DuoQiResItem : MonoBehaviour {
    public UISprite iconSprite;
    public UILabel nameLabel;
    public UILabel timeLabel;
    public UILabel fightValueLabel;
    public UILabel rankLabel;
    public GameObject xiaSprite;
    public UISprite resSprite;
    private string pid;

    private void Start() {}

    private void Update() {}

    public void SetData(string pid, string icon, string name, long time, int fightValue, int isWin, int rank) {
        this.pid = pid;
        iconSprite.spriteName = icon;
        nameLabel.text = name;
        // Zero or any positive value counts as a win and hides the marker and rank; a negative
        // value shows them and the lose sprite.
        if (isWin >= 0) {
            xiaSprite.gameObject.SetActive(value: false);
            rankLabel.gameObject.SetActive(value: false);
            resSprite.spriteName = "win";
        }
        else {
            xiaSprite.gameObject.SetActive(value: true);
            rankLabel.text = rank.ToString();
            resSprite.spriteName = "lose";
        }
        timeLabel.text = Common.GetAgoTimebefore(time: time);
        // The bracketed hex code colors the fight value in NGUI label markup.
        fightValueLabel.text = GameLangrage.GetCharactor("98") + ": [F0CB00]" + fightValue.ToString();
    }

    /// <summary>
    /// Uses the pid saved by SetData, so SetData must run first; it sets PlayerInfoType to 2 and
    /// shows the connecting overlay before sending the request.
    /// </summary>
    public void ShowPlayerInfo() {
        AudioManager.GetInstance().PlayConfirm(source: MainUI.GetInstance().mainScene.audioEffectSource);
        MainUI.GetInstance().mainScene.PlayerInfoType = 2;
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendShowPlayerRequest(pid: pid);
    }
}
