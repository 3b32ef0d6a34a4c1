/// <summary>
/// Displays one item row (name, icon, owned count, description, price) and turns button presses
/// into calls on two delegates, which the owner must assign before any button is pressed. SetData
/// fills the row from an ItemInfo and a count. UpdateCount later re-reads the count from ItemData
/// when the item ID matches. Both apply the same rule: a positive count shows the use button and
/// count label, a count above one adds the multi-use button, and zero or less shows only
/// buy-and-use. Press and Update together block presses for a short time after each one.
/// </summary>
public class CommonItems : UnityEngine.MonoBehaviour
{
	public UILabel nameLabel;

	public UISprite icon;

	public UILabel numberLabel;

	public UILabel descLabel;

	public UILabel priceLabel;

	public UnityEngine.GameObject useBtnOBJ;

	public UnityEngine.GameObject buyAndUseBtnOBJ;

	public UnityEngine.GameObject mutiUseBtnOBJ;

	public CommonItems.SendBuyAndUseItem sendBuyAndUseItem;

	public CommonItems.ShowMultiItemPanel showMultiItemPanel;

	private int id;

	private int itemCount;

	private int price;

	private float pressTime;

	private bool canPress = true;

	/// <summary>
	/// Lockout length in seconds. Press copies it into pressTime, and presses are blocked until
	/// Update has counted that much frame time.
	/// </summary>
	private float pressInterviewTime = 0.5f;

	private void Start()
	{
	}

	private void Update()
	{
		// Counts down only while a lockout runs. The first frame that takes pressTime to zero or
		// below reopens presses; with 0.5 and frames of 0.2 s, that is the third frame (0.3, 0.1,
		// -0.1).
		if (this.pressTime > 0f)
		{
			this.pressTime -= UnityEngine.Time.deltaTime;
			if (this.pressTime <= 0f)
			{
				this.canPress = true;
			}
		}
	}

	public void SetData(ItemInfo itemInfo, int count = 0)
	{
		this.id = itemInfo.ID;
		this.itemCount = count;
		if (count > 0)
		{
			this.useBtnOBJ.SetActive(true);
			this.buyAndUseBtnOBJ.SetActive(false);
			this.numberLabel.gameObject.SetActive(true);
			this.numberLabel.text = "x" + count.ToString();
			if (this.itemCount > 1)
			{
				this.mutiUseBtnOBJ.SetActive(true);
			}
			else
			{
				this.mutiUseBtnOBJ.SetActive(false);
			}
		}
		else
		{
			this.useBtnOBJ.SetActive(false);
			this.buyAndUseBtnOBJ.SetActive(true);
			this.numberLabel.gameObject.SetActive(false);
			this.mutiUseBtnOBJ.SetActive(false);
		}
		this.nameLabel.text = itemInfo.ItemName;
		this.icon.spriteName = itemInfo.Icon.ToString();
		this.descLabel.text = itemInfo.ItemDesc;
		this.priceLabel.text = itemInfo.price.ToString("N0");
		this.price = itemInfo.price;
		this.icon.gameObject.name = itemInfo.ID.ToString();
		Tips.GetInstance().Register(this.icon.gameObject.name);
	}

	private void Press()
	{
		this.pressTime = this.pressInterviewTime;
		this.canPress = false;
	}

	public void UpdateCount(int itemID)
	{
		if (this.id.Equals(itemID))
		{
			// Starts from zero, so an item that ItemData no longer returns counts as not owned and
			// the row falls back to buy-and-use.
			this.itemCount = 0;
			Item item = ItemData.GetInstance().GetItem(itemID);
			if (item != null)
			{
				this.itemCount = item.Count;
			}
			if (this.itemCount > 0)
			{
				this.useBtnOBJ.SetActive(true);
				this.buyAndUseBtnOBJ.SetActive(false);
				this.numberLabel.gameObject.SetActive(true);
				this.numberLabel.text = "x" + this.itemCount.ToString();
				if (this.itemCount > 1)
				{
					this.mutiUseBtnOBJ.SetActive(true);
				}
				else
				{
					this.mutiUseBtnOBJ.SetActive(false);
				}
			}
			else
			{
				this.useBtnOBJ.SetActive(false);
				this.buyAndUseBtnOBJ.SetActive(true);
				this.numberLabel.gameObject.SetActive(false);
				this.mutiUseBtnOBJ.SetActive(false);
				this.priceLabel.text = this.price.ToString("N0");
			}
		}
	}

	public void UseItem()
	{
		if (this.canPress)
		{
			this.sendBuyAndUseItem(this.id, 1);
			this.Press();
		}
	}

	public void MutiUse()
	{
		if (this.canPress)
		{
			this.showMultiItemPanel(this.id);
			this.Press();
		}
	}

	public void UseBuyAndUseItem()
	{
		// The diamond check comes before the lockout check. A player short of diamonds gets the
		// message box even during a lockout, and no request is sent.
		if (GameData.GetInstance().Diamond < this.price)
		{
			MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI, 0);
		}
		else if (this.canPress)
		{
			this.sendBuyAndUseItem(this.id, 1);
			this.Press();
		}
	}

	public delegate void SendBuyAndUseItem(int itemID, int count);

	public delegate void ShowMultiItemPanel(int itemID);
}
