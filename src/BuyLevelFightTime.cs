/*
 * Shows two localized hint labels built from a count and a purchase count passed to Refresh,
 * stores the level ID, and hides its GameObject on Close.
 */
using UnityEngine;

public class BuyLevelFightTime : MonoBehaviour {

	public UILabel hint1;
	public UILabel hint2;
	int lvlID = 0;
	// Use this for initialization
	void Start () {
	
	}
	

	public void Buy()
	{

	}

	public void Refresh(int dimandCount,int buyCount,int levelID)
	{
		// [77f96c] and [ffffff] are NGUI color tags: the count shows green, then text goes back to
		// white, so 3 reads as 3/1.
		hint1.text =GameLangrage.GetCharactor("57") +"[77f96c]"+dimandCount.ToString() +"/1[ffffff]"+GameLangrage.GetCharactor("264");
		hint2.text =GameLangrage.GetCharactor("265") +" : [77f96c]" + buyCount.ToString()+"[ffffff]" +GameLangrage.GetCharactor("173");
		lvlID = levelID;
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
