/// <summary>
/// Drives a ranked PVP screen made of a main panel and three sub-panels: award rules, battle
/// history and a rank list. Start registers for protocol messages and builds the rule award items
/// once from PVPData. OpenUI fills in the player's point, rank and rank awards, and re-registers
/// tip names after clearing Tips. History is requested from the game server on first open and built
/// when UpdateProtocol receives command 602. The rank list is downloaded over HTTP by a coroutine
/// on every open. Fight checks the lineup before Match hands over to the PVP screen.
/// </summary>
public class TianTiUI : UnityEngine.MonoBehaviour, ISystemInterfaceUI
{
	private const int OIL = 12;

	private const string RuleAwardItem = "Art/UI/Award/TianTiAwardItem";

	private const string HistoryItem = "Art/UI/TianTi/TianTiResItem";

	private const string RankItem = "Art/UI/TianTi/TianTiRankItem";

	private string systemName;

	public UITexture BKTexture;

	public UISprite ruleBK;

	public UISprite historyBK;

	public UISprite junxianSprite;

	public UILabel junxianLabel;

	public UILabel pointLabel;

	public UILabel nextJunxianLabel;

	public UILabel needOilCountLable;

	public System.Collections.Generic.List<UISprite> awardSpriteList;

	public System.Collections.Generic.List<UILabel> awardLabelList;

	public UnityEngine.GameObject mainPanel;

	public UnityEngine.GameObject rulePanel;

	public UnityEngine.GameObject historyPanel;

	public UnityEngine.GameObject rankPanel;

	public TweenScale ruleTS;

	public UIGrid ruleGrid;

	public UIScrollView ruleScrollView;

	public TweenScale historyTS;

	public UIGrid historyGrid;

	public UIScrollView historyScrollView;

	public UIPanel historyUIPanel;

	public UnityEngine.GameObject closeAwardPanelBtn;

	public UnityEngine.GameObject closeHistoryPanelBtn;

	public UILabel myRankLabel;

	public UIGrid rankGrid;

	public UIScrollView rankScrollView;

	public UIPanel rankUIPanel;

	public UnityEngine.GameObject loadingRankDataSpriteOBJ;

	private System.Collections.Generic.List<UnityEngine.GameObject> ruleAwardItems;

	private System.Collections.Generic.List<UnityEngine.GameObject> historyItems;

	private System.Collections.Generic.List<UnityEngine.GameObject> rankItems;

	private bool hasTianTiHistoryData;

	private void Start()
	{
		ProtocolMessage.GetInstance().Register(base.gameObject, new UpdateProtocol(this.UpdateProtocol));
		Common.AdjustScreenAspect(base.transform);
		this.SetBKTextureAspect();
		// Shows the literal 12, the same value as the OIL constant.
		needOilCountLable.text = 12.ToString();
		this.SetRuleAnchor();
		UIEventListener.Get(closeAwardPanelBtn).onClick = new UIEventListener.VoidDelegate(this.CloseAwardPanel);
		UIEventListener.Get(closeHistoryPanelBtn).onClick = new UIEventListener.VoidDelegate(this.CloseHistoryPanel);
		this.systemName = GameLangrage.GetCharactor("657");
	}

	private void Update()
	{
	}

	private void SetRuleAnchor()
	{
		System.Collections.Generic.List<TianTiTableItem> tianTiTableInfo = PVPData.GetInstance().GetTianTiTableInfo();
		this.ruleAwardItems = new System.Collections.Generic.List<UnityEngine.GameObject>();
		if (tianTiTableInfo != null)
		{
			for (int i = 0; i < tianTiTableInfo.Count; i++)
			{
				// One award item is cloned per table row, in table order, and parented under
				// ruleGrid. The grid is laid out later, in OpenAwardPanel.
				UnityEngine.GameObject awardItemObject = ResourceLoadManage.GetInstance().CloneResource("Art/UI/Award/TianTiAwardItem", UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
				awardItemObject.transform.parent = this.ruleGrid.gameObject.transform;
				Common.ObjectReSet(awardItemObject);
				awardItemObject.GetComponent<TianTiAwardItem>().SetData(tianTiTableInfo[i]);
				this.ruleAwardItems.Add(awardItemObject);
			}
			// Tip names are registered here once and again in OpenUI, because OpenUI clears Tips
			// before registering everything it shows.
			for (int j = 0; j < this.ruleAwardItems.Count; j++)
			{
				TianTiAwardItem awardItem = this.ruleAwardItems[j].GetComponent<TianTiAwardItem>();
				for (int k = 0; k < awardItem.itemSpriteList.Count; k++)
				{
					Tips.GetInstance().Register(awardItem.itemSpriteList[k].gameObject.name);
				}
			}
		}
	}

	public string SystemName
	{
		get
		{
			return this.systemName;
		}
		set
		{
			this.systemName = value;
		}
	}

	private void SetBKTextureAspect()
	{
		float screenAspect = Common.GetScreenAspect();
		// The Screen.height factors cancel, so height comes to about 720 divided by the screen
		// aspect and width to about 1280. An aspect of 1.25 gives a height of about 576. The rule
		// and history backgrounds copy this size.
		this.BKTexture.height = UnityEngine.Mathf.CeilToInt(720f / UnityEngine.Screen.height * UnityEngine.Screen.height / screenAspect);
		this.BKTexture.width = UnityEngine.Mathf.CeilToInt(1280f / UnityEngine.Screen.width * UnityEngine.Screen.width);
		this.ruleBK.width = this.BKTexture.width;
		this.ruleBK.height = this.BKTexture.height;
		this.historyBK.width = this.BKTexture.width;
		this.historyBK.height = this.BKTexture.height;
	}

	public void OpenUI()
	{
		this.pointLabel.text = string.Format(GameLangrage.GetCharactor("675"), GameData.GetInstance().TianTiPoint);
		this.junxianSprite.spriteName = PVPData.GetInstance().GetTianTiIcon(GameData.GetInstance().MilitaryRank);
		this.junxianLabel.text = PVPData.GetInstance().GetTianTiLevelName(GameData.GetInstance().MilitaryRank);
		// After this clear, every tip target on this screen must be registered again below,
		// including the rule award items built in Start.
		Tips.GetInstance().Clear();
		// At the top rank there is no next rank, so the label is hidden. Otherwise GetNextRankInfo
		// fills pointsToNextRank and nextRankName through ref.
		if (PVPData.GetInstance().IsTopstRank(GameData.GetInstance().MilitaryRank))
		{
			this.nextJunxianLabel.gameObject.SetActive(false);
		}
		else
		{
			int pointsToNextRank = 0;
			string nextRankName = string.Empty;
			PVPData.GetInstance().GetNextRankInfo(GameData.GetInstance().TianTiPoint, GameData.GetInstance().MilitaryRank, ref pointsToNextRank, ref nextRankName);
			this.nextJunxianLabel.text = string.Format(GameLangrage.GetCharactor("676"), pointsToNextRank, nextRankName);
			this.nextJunxianLabel.gameObject.SetActive(true);
		}
		// All award slots are hidden first and only those with an award ID are shown again, so a
		// rank with fewer awards leaves the extra slots hidden.
		for (int i = 0; i < this.awardSpriteList.Count; i++)
		{
			this.awardSpriteList[i].gameObject.SetActive(false);
		}
		System.Collections.Generic.List<int> rankAwardIDList = PVPData.GetInstance().GetRankAwardIDList(GameData.GetInstance().MilitaryRank);
		if (rankAwardIDList != null)
		{
			System.Collections.Generic.List<int> rankAwardIDNumberList = PVPData.GetInstance().GetRankAwardIDNumberList(GameData.GetInstance().MilitaryRank);
			// The label list, the sprite list and the number list are all indexed with the same j,
			// so each must have at least as many entries as rankAwardIDList.
			for (int j = 0; j < rankAwardIDList.Count; j++)
			{
				this.awardLabelList[j].text = "x" + Common.GetNumberText(rankAwardIDNumberList[j], true, false);
				ItemInfo jsonTableDataByID = default(ItemInfo);
				Table.GetItemInfo(rankAwardIDList[j], out jsonTableDataByID);
				// An ID of zero after the lookup means no table entry was found. The slot is still
				// shown with its count but keeps its previous sprite and name.
				if (jsonTableDataByID.ID != 0)
				{
					this.awardSpriteList[j].spriteName = jsonTableDataByID.Icon.ToString();
					this.awardSpriteList[j].gameObject.name = rankAwardIDList[j].ToString();
					Tips.GetInstance().Register(this.awardSpriteList[j].gameObject.name);
				}
				this.awardSpriteList[j].gameObject.SetActive(true);
			}
		}
		if (this.ruleAwardItems != null)
		{
			for (int k = 0; k < this.ruleAwardItems.Count; k++)
			{
				TianTiAwardItem awardItem = this.ruleAwardItems[k].GetComponent<TianTiAwardItem>();
				for (int l = 0; l < awardItem.itemSpriteList.Count; l++)
				{
					Tips.GetInstance().Register(awardItem.itemSpriteList[l].gameObject.name);
				}
			}
		}
		this.mainPanel.SetActive(true);
		this.rulePanel.SetActive(false);
		this.historyPanel.SetActive(false);
		this.rankPanel.SetActive(false);
	}

	public void OpenAwardPanel()
	{
		// The tween is enabled on each open and rewound in CloseAwardPanel, so the scale animation
		// plays again every time. Grid and scroll view are reset after the panel is active.
		this.rulePanel.SetActive(true);
		this.ruleTS.enabled = true;
		this.ruleGrid.Reposition();
		this.ruleScrollView.ResetPosition(true);
	}

	public void CloseAwardPanel(UnityEngine.GameObject obj)
	{
		this.ruleTS.ResetToBeginning();
		this.rulePanel.SetActive(false);
	}

	public void OpenHistoryPanel()
	{
		// On first open this only shows the connect indicator and sends the request.
		// UpdateProtocol later calls CreateHistoryItem, which sets the flag, and then calls this
		// method again, so the second call takes the opening branch.
		if (!this.hasTianTiHistoryData)
		{
			Common.ShowConnectUI(true, false);
			GameServerNetProcess.GetInstance().SendGetLadderHistoryRequest();
		}
		else
		{
			// Items that already exist are not rebuilt; only their shown fight time is refreshed.
			this.UpdateHistoryItemsTime();
			this.historyPanel.SetActive(true);
			this.historyTS.enabled = true;
			this.historyGrid.Reposition();
			this.historyScrollView.ResetPosition(true);
		}
	}

	public void CloseHistoryPanel(UnityEngine.GameObject obj)
	{
		this.historyTS.ResetToBeginning();
		this.historyPanel.SetActive(false);
	}

	public void CreateHistoryItem()
	{
		this.hasTianTiHistoryData = true;
		if (this.historyItems == null)
		{
			this.historyItems = new System.Collections.Generic.List<UnityEngine.GameObject>();
		}
		// Old items are destroyed before rebuilding, so a second reply does not duplicate rows.
		for (int i = 0; i < this.historyItems.Count; i++)
		{
			UnityEngine.Object.Destroy(this.historyItems[i]);
		}
		this.historyItems.Clear();
		if (PVPData.GetInstance().getLadderHistoryResponse.battles != null)
		{
			for (int j = 0; j < PVPData.GetInstance().getLadderHistoryResponse.battles.Count; j++)
			{
				UnityEngine.GameObject historyItemObject = ResourceLoadManage.GetInstance().CloneResource("Art/UI/TianTi/TianTiResItem", UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
				if (historyItemObject != null)
				{
					historyItemObject.transform.parent = this.historyGrid.gameObject.transform;
					Common.ObjectReSet(historyItemObject);
					historyItemObject.GetComponent<TianTiHsiItem>().SetData(PVPData.GetInstance().getLadderHistoryResponse.battles[j]);
					this.historyItems.Add(historyItemObject);
				}
			}
			// With fewer than three battles the panel fill range is set to the battle count; three
			// or more leave it unchanged.
			if (PVPData.GetInstance().getLadderHistoryResponse.battles.Count < 3)
			{
				Common.SetPanelFillRange(this.historyUIPanel, this.historyGrid, 1, PVPData.GetInstance().getLadderHistoryResponse.battles.Count, false);
			}
		}
	}

	private void UpdateHistoryItemsTime()
	{
		if (this.historyItems != null)
		{
			for (int i = 0; i < this.historyItems.Count; i++)
			{
				this.historyItems[i].GetComponent<TianTiHsiItem>().UpdateFightTime();
			}
		}
	}

	public void OpenRankPanel()
	{
		this.mainPanel.SetActive(false);
		this.rulePanel.SetActive(false);
		this.historyPanel.SetActive(false);
		this.rankPanel.SetActive(true);
		this.myRankLabel.text = string.Format(GameLangrage.GetCharactor("685"), GameLangrage.GetCharactor("483"));
		this.loadingRankDataSpriteOBJ.SetActive(true);
		// Rank items are cleared on every open, so the list always shows the latest download, and
		// the label shows a placeholder until the reply arrives.
		if (this.rankItems != null)
		{
			for (int i = 0; i < this.rankItems.Count; i++)
			{
				UnityEngine.Object.Destroy(this.rankItems[i]);
			}
			this.rankItems.Clear();
		}
		else
		{
			this.rankItems = new System.Collections.Generic.List<UnityEngine.GameObject>();
		}
		base.StartCoroutine(this.GetRankData());
		// CloseRankPanel is passed to the main scene as this panel's back function. It restores
		// the main panel and hides the three sub-panels.
		MainUI.GetInstance().mainScene.RegisterBackFunc(new MainScene.BackFunc(this.CloseRankPanel));
	}

	private System.Collections.IEnumerator GetRankData()
	{
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		string url = Game.GetInstance().tianTiServerUrl;
		UnityEngine.Debug.Log(url);
		// Passing a byte array makes WWW send a POST with that one-byte body to tianTiServerUrl.
		UnityEngine.WWW www = new UnityEngine.WWW(url, new byte[1]);
		yield return www;
		// The loading sprite is hidden whether the request failed or succeeded.
		this.loadingRankDataSpriteOBJ.SetActive(false);
		if (www.error != null)
		{
			Message.ShowMessage(www.error);
		}
		else
		{
			string recvMsg = System.Text.Encoding.UTF8.GetString(www.bytes);
			// The reply is read as a JSON array of objects. LitJson's explicit casts below require
			// pid, name, icon and serName to be strings and the other fields to be integers.
			LitJson.JsonData recvData = LitJson.JsonMapper.ToObject(recvMsg);
			int rankListCount = recvData.Count;
			for (int i = 0; i < rankListCount; i++)
			{
				string pid = (string)recvData[i]["pid"];
				string name = (string)recvData[i]["name"];
				string icon = (string)recvData[i]["icon"];
				int score = (int)recvData[i]["score"];
				int mrank = (int)recvData[i]["mrank"];
				int rank = (int)recvData[i]["rank"];
				int level = (int)recvData[i]["level"];
				int vip = (int)recvData[i]["vip"];
				string serverName = (string)recvData[i]["serName"];
				// If the player's own pid appears, the placeholder set in OpenRankPanel is
				// replaced by the rank from the reply; otherwise the placeholder stays.
				if (pid == Game.GetInstance().Pid)
				{
					this.myRankLabel.text = string.Format(GameLangrage.GetCharactor("685"), rank.ToString());
				}
				this.CreateRankItem(name, icon, score, mrank, rank, level, vip, serverName);
			}
			// Below five rows the fill range is set to the row count. The scroll view and grid are
			// reset after all rows exist.
			if (this.rankItems.Count < 5)
			{
				Common.SetPanelFillRange(this.rankUIPanel, this.rankGrid, 1, this.rankItems.Count, false);
			}
			this.rankScrollView.ResetPosition(true);
			this.rankGrid.Reposition();
		}
	}

	private void CreateRankItem(string name, string icon, int score, int mrank, int rank, int level, int vip, string serverName)
	{
		UnityEngine.GameObject rankItemObject = ResourceLoadManage.GetInstance().CloneResource("Art/UI/TianTi/TianTiRankItem", UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
		if (rankItemObject != null)
		{
			rankItemObject.transform.parent = this.rankGrid.gameObject.transform;
			Common.ObjectReSet(rankItemObject);
			rankItemObject.GetComponent<TianTiRankItem>().SetData(rank, icon, vip, name, level, score, serverName);
			this.rankItems.Add(rankItemObject);
		}
	}

	public void CloseRankPanel()
	{
		this.mainPanel.SetActive(true);
		this.rulePanel.SetActive(false);
		this.historyPanel.SetActive(false);
		this.rankPanel.SetActive(false);
	}

	/// <summary>
	/// allSlotsEmpty is true when every lineup slot is empty, including when there are no slots. noSlotEmpty is
	/// true when no slot is empty. All empty: the player is only offered the lineup. Some empty:
	/// the player can open the lineup or match anyway. Full: matching starts at once.
	/// </summary>
	public void Fight()
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		System.Collections.Generic.List<string> selectedPVPArmyList = ArmyListData.GetInstance().GetSelectedPVPArmyList();
		bool allSlotsEmpty = true;
		bool noSlotEmpty = true;
		for (int i = 0; i < selectedPVPArmyList.Count; i++)
		{
			if (selectedPVPArmyList[i] != string.Empty)
			{
				allSlotsEmpty = false;
			}
			else if (selectedPVPArmyList[i] == string.Empty)
			{
				noSlotEmpty = false;
			}
		}
		if (allSlotsEmpty)
		{
			MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, UnityEngine.GameObject.Find("UICamera"), "OpenLineUpAnchor", base.gameObject, GameLangrage.GetCharactor("1372"), null, string.Empty, GameLangrage.GetCharactor("1374"), string.Empty, SpeckalMessageBoxType.NULL);
		}
		else if (!noSlotEmpty)
		{
			// The dialog gets this object together with the names of this class's OpenLineUpAnchor
			// and Match methods.
			MessageBox.GetInstance().ShowMessageBoxFunc(UnityEngine.GameObject.Find("UICamera"), "OpenLineUpAnchor", "Match", base.gameObject, GameLangrage.GetCharactor("1374"), GameLangrage.GetCharactor("680"), GameLangrage.GetCharactor("1373"));
		}
		else
		{
			this.Match();
		}
	}

	public void Match()
	{
		// The open-panel type and PVP type are set before this UI is deactivated and the PVP
		// anchor is opened.
		Game.SetOpenPanel(Game.OpenPanelType.PVPPanel);
		PVPData.GetInstance().SetPVPType(PVPData.PVPTYPE.SINGLETIANTI);
		base.gameObject.SetActive(false);
		MainUI.GetInstance().mainScene.OpenPVPAnchor();
	}

	public void OpenLineUpAnchor()
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		MainUI.GetInstance().mainScene.ShowPVPLineUpAnchor();
	}

	public void UpdateProtocol(IMessageReflectiveParaInterface para)
	{
		switch (para.CMD)
		{
		case 602:
			this.CreateHistoryItem();
			this.OpenHistoryPanel();
			break;
		}
	}
}
