/*
 * Shows one chest entry. SetData looks up an item by id for its icon, name and tooltip, and shows
 * an "xN" count label when it is given a positive count.
 */
using UnityEngine;

public class ChestItem : MonoBehaviour
{
	public UISprite iconSprite;
	public UILabel nameLabel;
	public UILabel countLabel;

	private void Start ()
	{
	}
	// Update is called once per frame

	private void Update ()
	{
	}

	public void SetData (int tid, int count = 0)
	{
		ItemInfo item;
		Table.GetItemInfo (tid, out item);
		// An id the table does not know leaves the icon and name unchanged.
		if (item.ID > 0) {
			this.iconSprite.spriteName = item.Icon.ToString ();
			nameLabel.text = item.ItemName;
			iconSprite.gameObject.name = tid.ToString ();
			Tips.GetInstance ().Register (tid.ToString ());
		}

		// A count of 0 leaves the count label as it was, neither set nor hidden.
		if (count > 0) {
			countLabel.text = string.Format ("x{0}", Common.GetNumberText (count, false, false));
			countLabel.gameObject.SetActive (true);
		}
	}
}
