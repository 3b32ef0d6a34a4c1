/*
 * Switches among four unit panels held in one container. Each Show method opens the container,
 * hides the other three panels and activates its own, so only one panel is visible at a time.
 * CloseUnitPanel hides the container as a whole. Start fits pataUI to the screen aspect.
 */
using UnityEngine;
using System.Collections;

public class PaTaUI : MonoBehaviour {
	private const string SkillItemPath = "Art/UI/Army/ArmyInfo6";
	
	public GameObject unitPanelObject;
	public GameObject pataUI;
	
	public GameObject unitTLPanel;
	public GameObject unitTMPanel;
	public GameObject unitTHPanel;
	public GameObject unitSPanel;
	
	public UIPanel TLPanel;
	public UIGrid TLGrid;
	
	public UIPanel TMPanel;
	public UIGrid TMGrid;
	
	public UIPanel THPanel;
	public UIGrid THGrid;
	
	public UIPanel SPanel;
	public UIGrid SGrid;
	
	public int point;
	
	// Use this for initialization
	void Start () {
		Common.AdjustScreenAspect(pataUI.transform);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	
	public void BornUnit(GameObject unit)
	{
	}
	
	/// <summary>
	/// Hides only the container; the last panel shown stays active inside it until a Show method
	/// switches panels again.
	/// </summary>
	public void CloseUnitPanel()
	{
		unitPanelObject.SetActive(false);
	}
	
	private void OpenUnitPanel()
	{
		unitPanelObject.SetActive(true);
	}
	
	
	private IEnumerator Reflash()
	{
		yield return 0;
	}
	
	public void ShowTankLow()
	{
		OpenUnitPanel();
		unitTMPanel.SetActive(false);
		unitTHPanel.SetActive(false);
		unitSPanel.SetActive(false);
		unitTLPanel.SetActive(true);
	}
	
	public void ShowTankMiddle()
	{
		OpenUnitPanel();
		unitTHPanel.SetActive(false);
		unitSPanel.SetActive(false);
		unitTLPanel.SetActive(false);
		unitTMPanel.SetActive(true);
	}
	
	public void ShowTankHeavy()
	{
		OpenUnitPanel();
		unitTMPanel.SetActive(false);
		unitTLPanel.SetActive(false);
		unitSPanel.SetActive(false);
		unitTHPanel.SetActive(true);
	}
	
	public void ShowSolider()
	{
		OpenUnitPanel();
		unitTHPanel.SetActive(false);
		unitTLPanel.SetActive(false);
		unitTMPanel.SetActive(false);
		unitSPanel.SetActive(true);
	}
}
