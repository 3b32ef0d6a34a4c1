/*
 * Fills one row of a battle history list from a GVGBattleInfo. The attacker is always looked up as
 * a group. The defender id is first tried as a group and, when no group matches, read as a
 * resource point from the table. Only group defences show a win or fail mark; resource point
 * attacks show an extra label instead.
 */
using UnityEngine;
using CSProtoData;

public class FightRecordItem : MonoBehaviour {

	public UILabel attackLabel;
	public UILabel groupLabel;
	public UILabel timeLabel;
	public UILabel defenseLabel;
	
	public GameObject fightWinOBJ;
	public GameObject fightFailOBJ;
	public UILabel fightResPointlabel;

	public string battleID;

	void Start () 
	{
	}
	
	void Update () 
	{
	
	}

	public void SetData(GVGBattleInfo battleInfo)  
	{
		GroupBaseInfo attackerGroup=GroupFightData.GetInstance().GetGroupBaseinfo(battleInfo.attackerGid);
		attackLabel.text=string.Format("[C8C8C8]{0}: [{1}] [7Ad993]{2}", GameLangrage.GetCharactor("1043"),attackerGroup.contractionName,battleInfo.attackerName);
		groupLabel.text=string.Format("[C8C8C8]{0} [7Ad993]{1}", GameLangrage.GetCharactor("949"),attackerGroup.name);
		timeLabel.text=Common.GetAgoTimebefore(battleInfo.time);

		GroupBaseInfo defenseGroup=GroupFightData.GetInstance().GetGroupBaseinfo(battleInfo.defenderId);
		// A null group for defenderId means the target is a resource point, so its name comes from
		// the table record.
		if(defenseGroup==null)
		{
			ResPointTableRecord tableRecord=Table.GetResPointTableData(battleInfo.defenderId);
			defenseLabel.text=string.Format("[C8C8C8]{0}: [C74929]{1}", GameLangrage.GetCharactor("1044"),tableRecord.name);

			fightResPointlabel.gameObject.SetActive(true);
			fightResPointlabel.text = string.Format("{0}{1}",GameLangrage.GetCharactor("159"),tableRecord.name);

			fightWinOBJ.SetActive(false);
			fightFailOBJ.SetActive(false);
		}
		else
		{
			defenseLabel.text=string.Format("[C8C8C8]{0}: [C74929][{1}] {2}", GameLangrage.GetCharactor("1044"),defenseGroup.contractionName,defenseGroup.name);

			fightResPointlabel.gameObject.SetActive(false);
			
			if(battleInfo.win)
			{
				fightWinOBJ.SetActive(true);
				fightFailOBJ.SetActive(false);
			}
			else
			{
				fightWinOBJ.SetActive(false);
				fightFailOBJ.SetActive(true);
			}
		}

		// battleID is set last, so it only changes once every label has been filled without an
		// exception.
		battleID=battleInfo.battleId;
	}
}
