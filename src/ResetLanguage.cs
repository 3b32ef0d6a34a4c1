/*
 * Reapplies localized label text on every listed panel; each entry needs a LabelManager component.
 */
using UnityEngine;
using System.Collections.Generic;
public class ResetLanguage : MonoBehaviour {
	
	public List<GameObject> AnchorList;
	
	public void SetLanguage()
	{
		for(int i = 0;i <AnchorList.Count;i++){
			AnchorList[i].GetComponent<LabelManager>().Reset();
		}
	}
	
	public void AddPanel(GameObject panel)
	{
		AnchorList.Add(panel);	
	}
}
