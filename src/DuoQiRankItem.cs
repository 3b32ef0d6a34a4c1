/*
 * Fills one row of a ranking list from a Rank.RanksData record, and lets the row's head portrait
 * ask the server for that player's details. Awake caches the portrait's UIButton and writes the
 * fixed power caption. SetData stores the record that ShowPlayerInfo later reads for its pid, so
 * SetData must run before ShowPlayerInfo.
 */
using System.Text;
using UnityEngine;

public class DuoQiRankItem : MonoBehaviour
{
    public UISprite headPortrait;
    public UISprite topRank;
    public UILabel rankLabel;
    public UILabel nameLabel;
    public UILabel powerLabel;
    public UILabel power;

    private UIButton headBtn;
    private Rank.RanksData rank;

    void Awake()
    {
        headBtn = headPortrait.GetComponent<UIButton>();
        var sb = new StringBuilder();
        sb.Append(GameLangrage.GetCharactor("98"));
        powerLabel.text = sb.Append(":").ToString();
    }

    public void SetData(Rank.RanksData data)
    {
        nameLabel.text = data.name;
        headPortrait.spriteName = data.iconName;

        var sb = new StringBuilder();
        // The bracketed hex prefix is an NGUI color tag, so the power value takes that color.
        sb.Append("[28e1ff]");
        power.text = sb.Append(data.power).ToString();

        rank = data;

        // On the local player's own row the button is switched off, so the portrait cannot ask for
        // the player's own details.
        if (data.pid == Game.GetInstance().Pid)
        {
            headBtn.enabled = false;
        }
        else
        {
            headBtn.enabled = true;
        }

        // Any ranking of 3 or less, including 0, uses a sprite named after the number (ranking 2
        // uses sprite "2"). Larger rankings show the number in the label instead.
        if (data.ranking <= 3)
        {
            topRank.spriteName = data.ranking.ToString();
            topRank.gameObject.SetActive(true);
            rankLabel.gameObject.SetActive(false);
        }
        else
        {
            rankLabel.text = data.ranking.ToString();
            rankLabel.gameObject.SetActive(true);
            topRank.gameObject.SetActive(false);
        }
    }

    public void ShowPlayerInfo()
    {
        GameServerNetProcess.GetInstance().SendShowPlayerRequest(rank.pid);
    }
}
