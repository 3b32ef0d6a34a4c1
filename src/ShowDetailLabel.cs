/*
 * Fills one label row of the detail panel, either with a skill level line colored by whether the
 * current level has reached it, or with a requirement string built by ScienceData.
 */
using UnityEngine;

public class ShowDetailLabel : MonoBehaviour 
{

	public UILabel content;

	public void ShowContent(ScienceSkillItemTable skillitem,int level)
	{
		if(skillitem.level <= level)
		{
		  string str = skillitem.desc;
		  content.text = string.Format("[87fff5]Lv{0}：{1}",skillitem.level,str);
		}
		else
		{
		  string str = skillitem.desc;
		  content.text = string.Format("[bebebe]Lv{0}：{1}",skillitem.level,str);
		}
	}

	public void ShowNeeContent(int preId,int prelve,int type)
	{
	   string str =  ScienceData.GetInstance().GetStringNeed(preId,prelve,type);
	   content.text = str;
	}
}
