/*
 * A lazy singleton that owns the class-advancement result popup. ShowUpdateLeve clones the prefab
 * under the object named "UICamera" and hands the unit to CampUpdateUI, and CloseMsgBox ends and
 * destroys it. Its IsShow flag is shared with ArmyJinJie, which sets the flag before sending a
 * request and checks it to block repeat taps.
 */
using UnityEngine;

public class CampUpdateTeX  {

	private const string UpGradecampPath = "Art/UI/UISystem/JinjieSprite";
	
	private static CampUpdateTeX campUpdateTexUI;
	
	private bool isShow;
	
	public Transform root;
	
	private GameObject campUpdate;
	
	
	private CampUpdateTeX()
	{	
		
	} 
	
	public static CampUpdateTeX GetInstance ()
	{
		if (campUpdateTexUI == null) {
			campUpdateTexUI = new CampUpdateTeX ();
		}
		
		return campUpdateTexUI;
	}
	
	public bool IsShow {
		get {
			return this.isShow;
		}
		set {
			isShow = value;
		}
	}
	
	
	
	
	public void ShowUpdateLeve(GameObject uiCamera,Unit unit)
	{
		root = GameObject.Find("UICamera").transform;
		
		isShow = true;
		
		campUpdate = ResourceLoadManage.GetInstance().CloneResource(UpGradecampPath, Vector3.zero, Quaternion.identity) as GameObject;
		
		if(campUpdate != null)
		{
			campUpdate.transform.parent = root;
			campUpdate.transform.localScale = Vector3.one;
			campUpdate.GetComponent<CampUpdateUI>().SetCampInfo(unit);
		}
	}
	
	public void CloseMsgBox()
	{
		// This expects a live instance from ShowUpdateLeve. Ending runs before destruction so that
		// the function panel is hidden first.
		campUpdate.GetComponent<CampUpdateUI>().Ending();
		ResourceLoadManage.GetInstance().DestoryObject(campUpdate,UpGradecampPath);
		campUpdate = null;
		
		CampData.GetInstance ().clazUpcmap = false;

		isShow = false;
	}
}
