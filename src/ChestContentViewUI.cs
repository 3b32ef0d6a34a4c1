/*
 * Lists the contents of a chest in a scrolling grid. SetData destroys the previously cloned
 * entries, then sets the title and a count caption. It clones one ChestItem per resource and per
 * item and sizes the panel to the number created. Close resets the scroll position and hides the
 * view.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestContentViewUI : MonoBehaviour
{
	private const string ChestItemPath = "Art/UI/ChestView/ChestItem";
	public UILabel chestNamelabel;
	public UIPanel panel;
	public UIScrollView scrollView;
	public UIGrid grid;
	public UILabel countLabel;
	private List<GameObject> chestItemList;

	private void Awake ()
	{
		chestItemList = new List<GameObject> ();
	}

	private void Start ()
	{
	}

	public void SetData (List<int> reslist, List<int> itemList, string itemName, List<int> resCountList, List<int> itemCountList, bool isAll)
	{
		int i;
		for (i = 0; i < chestItemList.Count; i++) {
			// Detaching before Destroy keeps the old entries out of grid.Reposition below, because
			// Unity removes destroyed objects only at the end of the frame.
			chestItemList [i].transform.parent = null;
			Destroy (chestItemList [i]);
			chestItemList [i] = null;
		}

		chestItemList.Clear ();
		chestNamelabel.text = Table.GetLanguageText (itemName, false);
		// isAll chooses which of two caption texts is shown.
		if (!isAll) {
			countLabel.text = GameLangrage.GetCharactor ("964");
		} else {
			countLabel.text = GameLangrage.GetCharactor ("1100");
		}

		// index counts only the clones that loaded, so failed loads do not leave gaps in the panel
		// sizing.
		int index = 0;
		if (reslist != null) {
			for (int m = 0; m < reslist.Count; m++) {
				GameObject itemobj = ResourceLoadManage.GetInstance ().CloneResource (ChestItemPath, Vector3.zero, Quaternion.identity) as GameObject;
				if (itemobj != null) {
					itemobj.transform.parent = grid.transform;
					itemobj.transform.localScale = Vector3.one;
					// Resource types become item ids by adding 41990000, so type 3 shows item
					// 41990003. resCountList must run parallel to reslist.
					itemobj.GetComponent<ChestItem> ().SetData (41990000 + reslist [m], resCountList [m]);
					chestItemList.Add (itemobj);
					index++;
				}
			}
		}

		if (itemList != null) {
			for (int n = 0; n < itemList.Count; n++) {
				GameObject itemobj = ResourceLoadManage.GetInstance ().CloneResource (ChestItemPath, Vector3.zero, Quaternion.identity) as GameObject;
				if (itemobj != null) {
					itemobj.transform.parent = grid.transform;
					itemobj.transform.localScale = Vector3.one;
					itemobj.GetComponent<ChestItem> ().SetData (itemList [n], itemCountList [n]);
					chestItemList.Add (itemobj);
					index++;
				}
			}
		}

		Common.SetPanelFillRange (panel, grid, 1, index, false);
		grid.Reposition ();
	}

	public void Close ()
	{
		scrollView.ResetPosition (true);
		gameObject.SetActive (false);
	}

	private void Update ()
	{
	}
}
