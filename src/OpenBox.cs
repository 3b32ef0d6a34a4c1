/*
 * Shows the result of a chest draw. ShopItemList receives the reward and fills either one large
 * slot or the pooled OpenBoxItem slots. PlayVideo then plays a fullscreen movie and hands off to a
 * ShowItem coroutine, which reveals the slots, the cost and the buy-again buttons. The draw's cost
 * type, cost and single-or-multi flag are kept in fields so that BuyAgain can repeat the same
 * draw. ResetObj runs at the start of each showing and parks every slot back under tempob, hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpenBox : MonoBehaviour{
	private const string Path = "Art/UI/Shop/OpenBoxItem";

	#region 视频
	private const string videoPath="Art/Video/";
	private const string yinName="goldBox";
	private const string jinName="goldBox";
	#endregion

	public GameObject tempPosi;
	public GameObject tempob;
	public UIGrid grid;
	public GameObject btnObj;
	public GameObject conBtnObj;
	public UILabel dimonLabel;
	public UISprite icon;
	public UILabel hintLabel;
	public GameObject oneItemOBJ;
	/// <summary>
	/// Grid cell size, cached in Awake and used to shift the grid while items are revealed.
	/// </summary>
	private float width;
	private float height;
	/// <summary>
	/// 消耗资源的类型
	/// </summary>
	private int drawResType;
	private int drawResCount;
	/// <summary>
	/// 拉什么东西（银币或金币）
	/// </summary>
	private int drawType;
	/// <summary>
	/// True when the reward held exactly one entry. It picks the ShowItem overload and the second
	/// argument of the repeat lottery request.
	/// </summary>
	private bool isSingleDraw;
	/// <summary>
	/// Pool of ten slots built in Awake. Rewards are indexed straight into it, so a reward's entry
	/// count must stay within ten.
	/// </summary>
	private List<GameObject> itemList = new List<GameObject>();

	private void Awake() {
		CreateObj();
		width = grid.cellWidth;
		height = grid.cellHeight;
	}

	void Start () {
	
	}

	void Update()
	{
	}

	private void CreateObj() {
		// Ten slots are cloned once and parked under tempob until a draw shows them.
		for (int j = 0; j < 10; j++) {
			GameObject temO=ResourceLoadManage.GetInstance().CloneResource(Path, Vector3.zero, Quaternion.identity) as GameObject;
			Common.ObjectReSet(temO);
			temO.transform.localPosition = Vector3.zero;
			temO.transform.localScale = Vector3.one;
			temO.transform.parent = tempob.gameObject.transform;
			itemList.Add (temO);
		}
	}

	public void ResetObj() {
		btnObj.SetActive (false);
		conBtnObj.SetActive (false);
		oneItemOBJ.SetActive (false);
		// Moves each slot back out of the grid, resets its animation and hides it, so a new draw
		// starts from an empty grid.
		for (int i = 0; i < itemList.Count; i++) {
			itemList [i].transform.parent = tempob.transform;
			itemList [i].GetComponent<OpenBoxItem>().uiSpitAdm.Reset();
			itemList [i].SetActive (false);

		}

		oneItemOBJ.GetComponent<OpenBoxItem>().uiSpitAdm.Reset();
		oneItemOBJ.SetActive (false);
	}

	/// <summary>
	/// 得道数据不为空时才回调次方法
	/// </summary>
	/// <returns>返回装备或装备碎片的个数</returns>
	/// <param name="reward">Reward.</param>
	private int GetRewardCount(CSProtoData.RewardInfo reward) {
		int count = 0;
		if (reward.res != null) {
			count += reward.res.Count;
		}
		
		if (reward.items != null) {
			count += reward.items.Count;
		}
		
		return count;
	}

	private void ShowDrawOneReward(CSProtoData.RewardInfo info) {

		// A single reward is either a resource, whose item id is its type plus ItemData.RESITEMID,
		// or an item; resources are checked first. The object name is set to that id so Tips can
		// register it.
		if (info.res != null && info.res.Count > 0) {
			ItemInfo resItemInfo;
			Table.GetItemInfo(info.res[0].type+ItemData.RESITEMID, out resItemInfo);
			oneItemOBJ.GetComponent<OpenBoxItem>().ShowItem(info.res[0].type, info.res[0].count, resItemInfo.ItemName, info.res[0].type);
			oneItemOBJ.name=(info.res[0].type+ItemData.RESITEMID).ToString();
			Tips.GetInstance().Register ((info.res [0].type + ItemData.RESITEMID).ToString());
		} else {
			ItemInfo itemInfo;
			Table.GetItemInfo(info.items[0].id, out itemInfo);
			oneItemOBJ.GetComponent<OpenBoxItem>().ShowItem(itemInfo.Icon, info.items[0].count, itemInfo.ItemName);
			oneItemOBJ.name=info.items[0].id.ToString();
			Tips.GetInstance().Register (info.items [0].id.ToString ());
		}
	}

	/// <summary>
	/// Resources fill slots from index 0 and items continue after them; for example, 2 resources
	/// and 3 items use slots 0-1 and 2-4.
	/// </summary>
	private void ShowDrawReward(CSProtoData.RewardInfo info) {
		int resCount = 0;
		if (info.res != null) {
			resCount = info.res.Count;
			for (int i = 0; i < info.res.Count; i++) {
				ItemInfo resItemInfo;
				Table.GetItemInfo(info.res[i].type+ItemData.RESITEMID, out resItemInfo);
				itemList[i].GetComponent<OpenBoxItem>().ShowItem(info.res[i].type, info.res[i].count, resItemInfo.ItemName, info.res[i].type);
				itemList[i].name=(info.res[i].type+ItemData.RESITEMID).ToString();
				Tips.GetInstance().Register ((info.res [i].type + ItemData.RESITEMID).ToString());
				Common.ObjectReSet(itemList[i]);
			}
		}
		if (info.items != null) {
			for (int i = 0; i < info.items.Count; i++) {
				ItemInfo itemInfo;
				Table.GetItemInfo(info.items[i].id, out itemInfo);
				itemList[i + resCount].GetComponent<OpenBoxItem>().ShowItem(itemInfo.Icon, info.items[i].count, itemInfo.ItemName);
				itemList[i + resCount].name=info.items[i].id.ToString();
				Tips.GetInstance().Register (info.items [i].id.ToString ());
				Common.ObjectReSet(itemList[i]);
			}
		}
	}

	/// <summary>
	/// Entry point after a draw. It stores the cost data for BuyAgain and sets the hint: a restTime
	/// above zero picks the formatted text with that number, otherwise the plain text, with a
	/// separate pair of texts for GOLD costs.
	/// </summary>
	public void ShopItemList(CSProtoData.RewardInfo info, int drawType, int resType, int resCount, int restTime) {
		ResetObj();
		int count = GetRewardCount(info);
		drawResType = resType;
		drawResCount = resCount;
		this.drawType = drawType;
		if (drawResType == Game.GOLD) {
			if (restTime > 0) {
				hintLabel.text = string.Format(GameLangrage.GetCharactor("1190"), restTime);
			} else {
				hintLabel.text = GameLangrage.GetCharactor("1193");
			}
		} else {
			if (restTime > 0) {
				hintLabel.text = string.Format(GameLangrage.GetCharactor("1191"), restTime);
			} else {
				hintLabel.text = GameLangrage.GetCharactor("1194");
			}
		}
		// A count of zero also takes the multi path, which reveals no slots but still plays the
		// movie and shows the buttons.
		if (count == 1) {
			ShowDrawOneReward(info);
			isSingleDraw=true;
			StartCoroutine(PlayVideo(1, resType, resCount));
		}
		else {
			ShowDrawReward(info);
			isSingleDraw=false;
			StartCoroutine(PlayVideo(count, resType, resCount));
		}
	}
	

	
	/// <summary>
	/// Picks the movie name from drawType, plays it fullscreen, and after a short wait starts the
	/// ShowItem overload matching isSingleDraw.
	/// </summary>
	private IEnumerator PlayVideo(int itemCnt, int resType, int resCount) {
		string HandName = string.Empty;

		if (drawType == 1) {
			HandName+= jinName+ ".mp4";
		} else {
			HandName+= yinName+ ".mp4";
		}

		Handheld.PlayFullScreenMovie(HandName, Color.black, FullScreenMovieControlMode.CancelOnInput);
		yield return new WaitForSeconds(0.01f);
		if (isSingleDraw) {
			StartCoroutine(ShowItem(resType, resCount));
		}
		else {
			StartCoroutine(ShowItem(itemCnt, resType, resCount));
		}
	}

	/// <summary>
	/// Single reveal: plays the box sound, shows the large slot and its animation, then the buttons
	/// with the cost icon and amount, and hides the function panel.
	/// </summary>
	private IEnumerator ShowItem(int resType, int resCount) {

		AudioManager.GetInstance ().PlayOpenBoxAudio (MainUI.GetInstance().mainScene.audioEffectSource);
		yield return new WaitForSeconds(0.2f);

		oneItemOBJ.SetActive (true);
		oneItemOBJ.GetComponent<OpenBoxItem>().uiSpitAdm.gameObject.SetActive(true);

		yield return new WaitForSeconds(0.1f);
		btnObj.SetActive (true);
		conBtnObj.SetActive (true);
		if (resType == Game.GOLD) {
			icon.spriteName = "jingbi";
		} else {
			icon.spriteName = "zuanshi";
		}

		dimonLabel.text = resCount.ToString("N0");

		UserGride.GetInstance().ShowFuncPanel(false);
	}

	/// <summary>
	/// Every 0.4 s one slot moves into the grid and is shown, and the grid is shifted. For the
	/// first five slots, x is -width*i/2, so the third slot (i 2) puts the grid at -width. From the
	/// sixth slot on, x stays at -2*width and y is raised by height/5.
	/// </summary>
	private IEnumerator ShowItem(int itemCnt, int resType, int resCount) {

		AudioManager.GetInstance ().PlayOpenBoxAudio (MainUI.GetInstance().mainScene.audioEffectSource);
		for (int i = 0; i < itemCnt; i++) {
			yield return new WaitForSeconds(0.2f);
			itemList[i].transform.parent = grid.transform;
			float deepth = grid.transform.localPosition.z;
			Vector3 temPosition = tempPosi.transform.localPosition;
			float totalWidth = 0f;
			float totalHeight = 0f;
			if (i + 1 > 5) {
				totalHeight = (float)(temPosition.y + height / 5f);
				totalWidth = (float)(width * 4f);
			} else {
				totalHeight = (float)temPosition.y;
				totalWidth = (float)(width * i);
			}
			Vector3 nowpostion = new Vector3(-totalWidth / 2f, totalHeight, deepth);
			Common.ObjectReSet(itemList[i]);
			itemList[i].SetActive (true);
			itemList[i].GetComponent<OpenBoxItem>().uiSpitAdm.gameObject.SetActive(true);
			grid.Reposition();
			grid.transform.localPosition = nowpostion;
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(0.1f);
		btnObj.SetActive (true);
		conBtnObj.SetActive (true);
		if (resType == Game.GOLD) {

			icon.spriteName = "jingbi";

		} else {
			icon.spriteName = "zuanshi";

		}

		dimonLabel.text = resCount.ToString("N0");
		
		UserGride.GetInstance().ShowFuncPanel(false);
	}

	public void CloseObj() {
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Repeats the last draw. It requires strictly more Gold or Diamond than the stored cost, then
	/// sends lottery type 1 for GOLD costs or 2 otherwise, with 1 for single or 2 for multi, and
	/// hides this panel. Too little currency opens the gold purchase or top-up box instead.
	/// </summary>
	public void BuyAgain() {

		if (drawResType == Game.GOLD) {
			if (GameData.GetInstance().Gold > drawResCount) {
				Common.ShowConnectUI(true, false);
				if (isSingleDraw) {
					GameServerNetProcess.GetInstance().SendLotteryRequest(1, 1);	
				} else {
					GameServerNetProcess.GetInstance().SendLotteryRequest(1, 2);
				}
				gameObject.SetActive(false);
			}
			else {
				MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.BUYGOLD);
			}
		} else {
			if (GameData.GetInstance().Diamond > drawResCount) {
				Common.ShowConnectUI(true, false);
				if (isSingleDraw) {
					GameServerNetProcess.GetInstance().SendLotteryRequest(2, 1);	
				} else {
					GameServerNetProcess.GetInstance().SendLotteryRequest(2, 2);
				}
				gameObject.SetActive(false);
			}
			else {
				MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI);

			}
		}			
	}
}
