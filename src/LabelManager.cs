/*
 * Sets each listed object's UILabel text to the GameLangrage.GetCharactor value looked up by the
 * object's name, at Start and again whenever Reset is called; null entries are skipped.
 */
using UnityEngine;
using System.Collections.Generic;
public class LabelManager : MonoBehaviour {
	
	public List<GameObject> labelList = new List<GameObject>();
	
	void Start () {
		Set();
	}

	public void Reset()
	{
		Set();
	}


	public void Set()
	{
		for(int i =0;i<labelList.Count;i++)
		{
			if(labelList[i] != null){
				labelList[i].GetComponent<UILabel> ().text = GameLangrage.GetCharactor(labelList[i].name);
			}
		}
	}
}
