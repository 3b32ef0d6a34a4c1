/*
 * Draws one floor of a tower list. SetData sets the floor's number, shading, marker and reward box
 * state relative to the player's fight floor, and UpdateData refreshes only the shading and
 * marker. Clicking the openable box sends a claim request for the stored box ID, and SetBox then
 * switches the matching floor to its opened box.
 */
using UnityEngine;

public class FloorItem : MonoBehaviour {
	private int openBoxID;
	private int floorNumber;
	public UISprite FloorSprite;
	public GameObject lineOBJ;
	public UILabel NumberLabel;
	public GameObject peopleOBJ;
	public GameObject unOpenBoxOBJ;
	public GameObject canOpenBoxOBJ;
	public GameObject openBoxOBJ;
	
	// Use this for initialization
	void Start () {
		UIEventListener.Get(canOpenBoxOBJ).onClick=OpenBox;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public int FloorNumber{
		get{
			return floorNumber;
		}
	}
	
	public void OpenBox(GameObject obj)
	{
		// Plays the confirm sound and shows the connect UI, then sends the request with the box ID
		// stored by SetData.
		AudioManager.GetInstance().PlayConfirm((MainUI.GetInstance().mainScene.audioEffectSource));
		Common.ShowConnectUI(true, false);
		GameServerNetProcess.GetInstance().SendRecvResistBoxRequest(openBoxID);
	}
	
	public void SetBox(int boxID)
	{
		// Only the floor whose stored box ID matches switches to the opened state; others ignore
		// the call.
		if(openBoxID==boxID)
		{
			unOpenBoxOBJ.SetActive(false);
			canOpenBoxOBJ.SetActive(false);
			openBoxOBJ.SetActive(true);
		}
	}
	
	public void UpdateData(int fightFloorNumber)
	{
		peopleOBJ.SetActive(false);
		lineOBJ.SetActive(false);
		// Floors up to one above fightFloorNumber are lit, and the floor exactly one above shows
		// the people marker instead of its line. Example: fightFloorNumber 4 lights floors 1 to 5,
		// puts the marker on 5 and leaves 6 upward black; floor 60 never shows its line.
		if(floorNumber <= fightFloorNumber+1)
		{
			FloorSprite.color=Color.white;
			lineOBJ.SetActive(true);
		}
		else{
			FloorSprite.color=Color.black;
		}
		if(fightFloorNumber+1 == floorNumber)
		{
			peopleOBJ.SetActive(true);
			lineOBJ.SetActive(false);
		}
		else {
			peopleOBJ.SetActive(false);
		}
		if(floorNumber==60)
		{
			lineOBJ.SetActive(false);
		}
	}
	
	
	public void SetData(int number,int fightFloorNumber,bool canGetBox,int boxType,int boxID)
	{
		NumberLabel.text=number.ToString();
		floorNumber=number;
		openBoxID=boxID;
		if(number <= fightFloorNumber+1)
		{
			FloorSprite.color=Color.white;
			lineOBJ.SetActive(true);
		}
		else{
			FloorSprite.color=Color.black;
		}
		if(fightFloorNumber+1 == number)
		{
			peopleOBJ.SetActive(true);
			lineOBJ.SetActive(false);
		}
		else {
			peopleOBJ.SetActive(false);
		}
		if(number==60)
		{
			lineOBJ.SetActive(false);
		}
		
		// Box type 1 shows the closed box with a tip for its item ID, type 2 the clickable box,
		// and any other type the opened box; when canGetBox is false the box objects keep their
		// current state.
		if(canGetBox)
		{
			int itemID=Table.GetTreasureIDToItemID(boxID);
			if(boxType==1)
			{
				unOpenBoxOBJ.name=itemID.ToString();
				unOpenBoxOBJ.SetActive(true);
				canOpenBoxOBJ.SetActive(false);
				openBoxOBJ.SetActive(false);
				Tips.GetInstance().Register(unOpenBoxOBJ.name);
			}
			else if(boxType==2)
			{
				unOpenBoxOBJ.SetActive(false);
				canOpenBoxOBJ.SetActive(true);
				openBoxOBJ.SetActive(false);
			}
			else{
				unOpenBoxOBJ.SetActive(false);
				canOpenBoxOBJ.SetActive(false);
				openBoxOBJ.SetActive(true);
			}
			
		}
	}
}
