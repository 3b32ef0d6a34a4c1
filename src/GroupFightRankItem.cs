/*
 * Fills one ranking row with the rank, the bracketed short name and name, and the glory, and
 * highlights the row of the player's own guild.
 */
using UnityEngine;

public class GroupFightRankItem : MonoBehaviour
{

    public UILabel rankLabel;
    public UILabel groupNameLabel;
    public UILabel gloryLabel;
    public GameObject backgroundOBJ;

    void Start() {
		
	}
	
	void Update() {
		
	}

    public void SetData(CSProtoData.GuildRankInfo guildRankInfo)
    {
        rankLabel.text = guildRankInfo.rank.ToString();
        groupNameLabel.text = string.Format("[{0}] {1}", guildRankInfo.shortName, guildRankInfo.name);
        gloryLabel.text = guildRankInfo.glory.ToString();

        // Both branches set the highlight because the ranking panel reuses rows for different
        // guilds across calls.
        if (GroupFightData.GetInstance().OwnGroupBaseinfo.ID == guildRankInfo.gid)
        {
            backgroundOBJ.SetActive(true);
        }
        else
        {
            backgroundOBJ.SetActive(false);
        }
           
    }

}
