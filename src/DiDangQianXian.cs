/*
 * Runs one round-based defence battle scene: it sets up the enemy commander and monster wave,
 * keeps the player's build points, and lets the player spend those points to deploy their own
 * units. Awake sets up state. Init loads the wave from LevelData. StartGame or StartRound then
 * plays a countdown and starts spawning. Unit portraits are built once in Start, then re-sorted
 * into four panels each time a panel opens. BuildArmy spends points and places units at up to five
 * rotating born points. Round end goes to the server through EndingRound or FightRes, and RoundRes
 * shows a win or loss panel based on LevelData's result response.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CSProtoData;

public class DiDangQianXian : MonoBehaviour
{
	/// <summary>
	/// One deployable unit type: its type id, its decrypted build cost (iPoint), the same cost
	/// still encrypted (buildPoint, passed to SubPoint), and its portrait widget.
	/// </summary>
	private struct DiBiArmyInfo
	{
		public int id;

		public int iPoint;

		public byte[] buildPoint;

		public GameObject protraitUI;
	}

	private struct TieBiItem
	{
		public int id;

		public int iconID;

		public int number;
	}

	/// <summary>
	/// Set by Awake and returned by GetInstance, so it refers to the most recently awakened
	/// instance.
	/// </summary>
	private static DiDangQianXian diKangQianXian;

	/// <summary>
	/// The current build points, held only as encrypted text; GetPoint decrypts it, and AddPoint
	/// and SubPoint write it back re-encrypted.
	/// </summary>
	private static byte[] point;

	public Hashtable FightPointList;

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

	public UILabel CurrentPointLabel;

	public UILabel CurrentBoCountLabel;

	public GameObject topInfo;

	public GameObject bInfo;

	public BornUnit[] bornUnitList;

	public GameObject caption;

	public UILabel scoring;

	public List<Transform> bornPoints;

	public UILabel pauseText;

	public UILabel nextGouPai;

	public UILabel nextSupplyLabel;

	public UILabel nextIronLabel;

	public GameObject nextDimSprite;

	public GameObject closeBtn;

	public GameObject continueBtn;

	public UILabel fightNumber;

	public Transform fightWin;

	public Transform fightFall;

	public GameObject destoryCaption;

	public GameObject uiHitEffect;

	public UITexture hitTexture;

	public GameObject[] captionBombEffectList;

	private const string ArmyItemPath = "Art/UI/Army/ArmyInfo6";

	private const int MaxBornPointNumber = 5;

	private const int MaxPoint = 99;

	/// <summary>
	/// Portrait lists per panel, filled in CreateArmyProtrait by the unit's type_detail and
	/// reordered in place by SortArmy.
	/// </summary>
	private List<DiBiArmyInfo> TLList;

	private List<DiBiArmyInfo> TMList;

	private List<DiBiArmyInfo> THList;

	private List<DiBiArmyInfo> SList;

	/// <summary>
	/// Unit type ids already deployed this round; it blocks re-deploying a type and caps
	/// deployments at 5 in BuildArmy.
	/// </summary>
	private List<int> bornArmyIDList;

	private List<int> friendArmyIDList;

	/// <summary>
	/// Next born point to use, 0..4; it is post-incremented on each spawn and wrapped back to 0 at
	/// 5.
	/// </summary>
	private int index;

	private int captionID;

	/// <summary>
	/// Which list BuildArmy searches (1 heavy, 2 middle, 3 light, 4 the S list); it is set by
	/// UpdateArmy when a panel is shown.
	/// </summary>
	private int selectType;

	private int currBoTime;

	private int accumulateGouPai;

	private long accumulateSupply;

	private long accumulateIron;

	private int currRoundGouPai;

	private long currRoundSupply;

	private long currRoundIron;

	private bool armyPanelOpened;

	/// <summary>
	/// Seconds left before UnShowHitEffect may hide the hit overlay; Update counts it down.
	/// </summary>
	private float currShowHitEffectTime;

	private const float ShowHitEffectTime = 1.2f;

	private bool useUserGuide;

	public ResistFightResultResponse resistFightResultResponse;

	private List<int> deadUnitIDList;

	private void Awake()
	{
		diKangQianXian = this;
		// Points start at 0, stored encrypted like every later value.
		string data = "0";
		point = Common.Encrypt(data, Game.GetInstance().key, Game.GetInstance().IV);
		TLList = new List<DiBiArmyInfo>();
		TMList = new List<DiBiArmyInfo>();
		THList = new List<DiBiArmyInfo>();
		SList = new List<DiBiArmyInfo>();
		bornArmyIDList = new List<int>();
		friendArmyIDList = new List<int>();
		deadUnitIDList = new List<int>();
		currBoTime = LevelData.GetInstance().pataInfo.currBoTime;
		CurrentPointLabel.text = "0";
		// English shows the round word before the number, with a space; other languages wrap the
		// number in two localized parts.
		if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.ENGLISH))
		{
			CurrentBoCountLabel.text = GameLangrage.GetCharactor("386") + " " + currBoTime;
		}
		else
		{
			CurrentBoCountLabel.text = GameLangrage.GetCharactor("155") + currBoTime + GameLangrage.GetCharactor("386");
		}
		scoring.text = "0";
	}

	public static DiDangQianXian GetInstance()
	{
		return diKangQianXian;
	}

	private void Start()
	{
		// Registers UpdateProtocol for incoming messages and wires the close and continue buttons
		// before building portraits.
		Common.AdjustScreenAspect(pataUI.transform);
		ProtocolMessage.GetInstance().Register(base.gameObject, UpdateProtocol);
		UIEventListener.Get(closeBtn).onClick = Close;
		UIEventListener.Get(continueBtn).onClick = Continue;
		BornUnitManager.GetInstance().SetBoCount(1);
		// The commander's ArmyData calls ShowHitEffect when it is hit.
		caption.GetComponent<ArmyData>().hitEvent = ShowHitEffect;
		CreateArmyProtrait();
		MainUI.GetInstance().fightUI.SetWinConditionText(GameLangrage.GetCharactor("321"));
		SetBKTextureAspect();
	}

	private void SetBKTextureAspect()
	{
		Common.AdjustScreenAspect2(uiHitEffect.transform);
	}

	public void Init()
	{
		// The first round of a run reads its wave from the start response, and later rounds read
		// it from the last fight-result response.
		PataInfo pataInfo = LevelData.GetInstance().pataInfo;
		ResistWaveInfo resistWaveInfo = null;
		if (pataInfo.startRound)
		{
			resistWaveInfo = LevelData.GetInstance().startResistResponse.wave;
		}
		else
		{
			resistWaveInfo = LevelData.GetInstance().resistFightResultResponse.wave;
		}
		captionID = resistWaveInfo.command;
		caption.SetActive(true);
		// Setting the commander's hp and defence must precede registering monster abilities and
		// spawn positions for this wave.
		UpdateCaptionProperty(captionID, resistWaveInfo.hp, resistWaveInfo.defence);
		FightLevel.GetInstance().SetMonsterAbilityList(resistWaveInfo.monsters);
		caption.GetComponent<ArmyData>().ShowUpperSprite();
		RandomEmenyPosition(resistWaveInfo.monsters);
		// Copies the run totals and this round's rewards from pataInfo so that Pause can show
		// them.
		accumulateGouPai = pataInfo.accumulateGouPai;
		accumulateIron = pataInfo.accumulateIron;
		accumulateSupply = pataInfo.accumulateSupply;
		currRoundSupply = pataInfo.currRoundSupply;
		currRoundIron = pataInfo.currRoundIron;
		currRoundGouPai = pataInfo.currRoundGouPai;
		MiniMap.GetInstance().UpdateMiniMap();
	}

	public void Close(GameObject obj)
	{
		// Asks for confirmation, passing this object and the name CloseTieBi, which matches the
		// method below that leaves the scene.
		MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "CloseTieBi", base.gameObject, GameLangrage.GetCharactor("383"));
	}

	public void ShowHitEffect()
	{
		// Each hit restarts the full 1.2 s window, so repeated hits keep the overlay on.
		currShowHitEffectTime = 1.2f;
		if (!uiHitEffect.activeSelf)
		{
			uiHitEffect.SetActive(true);
		}
	}

	public void UnShowHitEffect()
	{
		// Hides the overlay only once the 1.2 s window has run out; calls made earlier leave it
		// on.
		if (currShowHitEffectTime <= 0f)
		{
			uiHitEffect.SetActive(false);
		}
	}

	public void CloseTieBi()
	{
		// Time scale is reset first, because the scene may be left while paused.
		Time.timeScale = 1f;
		Game.GetInstance().nextSceneName = "MainScene2";
		Application.LoadLevel("LoadingScene");
	}

	public void Pause()
	{
		// Both Chinese variants build the round text without spaces; other languages put spaces
		// around the number.
		if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJIAN) || GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJFAN))
		{
			pauseText.text = GameLangrage.GetCharactor("362") + GameLangrage.GetCharactor("155") + currBoTime + GameLangrage.GetCharactor("386");
		}
		else
		{
			pauseText.text = GameLangrage.GetCharactor("362") + " " + currBoTime + " " + GameLangrage.GetCharactor("386");
		}
		nextGouPai.text = currRoundGouPai.ToString();
		nextSupplyLabel.text = currRoundSupply.ToString();
		nextIronLabel.text = currRoundIron.ToString();
		// When this round gives no iron, its label and sprite are hidden rather than showing 0.
		if (currRoundIron <= 0)
		{
			nextIronLabel.enabled = false;
			nextDimSprite.SetActive(false);
		}
		else
		{
			nextIronLabel.enabled = true;
			nextDimSprite.SetActive(true);
		}
	}

	private void RandomEmenyPosition(List<MonsterInfo> monsterInfoList)
	{
		List<int> firstSpawnerIDList = new List<int>();
		List<int> secondSpawnerIDList = new List<int>();
		List<int> thirdSpawnerIDList = new List<int>();
		List<int> fourthSpawnerIDList = new List<int>();
		// Random.Range(int,int) excludes the max, so roll is 1..99 and roll/25+1 gives 1..4.
		// Example: 1..24 gives 1, 25..49 gives 2, 50..74 gives 3, 75..99 gives 4. The group is
		// picked once per call, not per monster.
		int roll = UnityEngine.Random.Range(1, 100);
		int spawnerGroup = roll / 25 + 1;
		// Because spawnerGroup is fixed, every monster id goes into the same one of the four
		// lists, and the other three stay empty.
		for (int i = 0; i < monsterInfoList.Count; i++)
		{
			int id = monsterInfoList[i].id;
			if (spawnerGroup == 1)
			{
				firstSpawnerIDList.Add(id);
			}
			else if (spawnerGroup == 2)
			{
				secondSpawnerIDList.Add(id);
			}
			else if (spawnerGroup == 3)
			{
				thirdSpawnerIDList.Add(id);
			}
			else
			{
				fourthSpawnerIDList.Add(id);
			}
		}
		// Every spawner is cleared first, so spawners from the last wave don't spawn again.
		for (int j = 0; j < bornUnitList.Length; j++)
		{
			bornUnitList[j].ClearBornUnit();
			bornUnitList[j].SetBornTimes(1);
		}
		List<GameObject> spawnerObjectList = new List<GameObject>();
		// Only spawners that got ids are passed to BornUnitManager, as the single entry of wave 0.
		if (firstSpawnerIDList.Count > 0)
		{
			bornUnitList[0].SetBornTimes(1);
			bornUnitList[0].SetIDList(0, firstSpawnerIDList);
			spawnerObjectList.Add(bornUnitList[0].gameObject);
		}
		if (secondSpawnerIDList.Count > 0)
		{
			bornUnitList[1].SetBornTimes(1);
			bornUnitList[1].SetIDList(0, secondSpawnerIDList);
			spawnerObjectList.Add(bornUnitList[1].gameObject);
		}
		if (thirdSpawnerIDList.Count > 0)
		{
			bornUnitList[2].SetBornTimes(1);
			bornUnitList[2].SetIDList(0, thirdSpawnerIDList);
			spawnerObjectList.Add(bornUnitList[2].gameObject);
		}
		if (fourthSpawnerIDList.Count > 0)
		{
			bornUnitList[3].SetBornTimes(1);
			bornUnitList[3].SetIDList(0, fourthSpawnerIDList);
			spawnerObjectList.Add(bornUnitList[3].gameObject);
		}
		BornUnitManager.GetInstance().Clear();
		BornUnitManager.GetInstance().SetBoCount(1);
		BornUnitManager.GetInstance().SetBoBornUnitList(0, spawnerObjectList);
	}

	public void CreateGiftArmy()
	{
		// Each gift army takes the next born point in turn. The index is wrapped before use here,
		// so five gifts fill points 0..4 and a sixth reuses point 0.
		for (int i = 0; i < friendArmyIDList.Count; i++)
		{
			if (index >= 5)
			{
				index = 0;
			}
			FightUI fightUI = MainUI.GetInstance().fightUI;
			int armyID = friendArmyIDList[i];
			List<Transform> bornPointList = bornPoints;
			int pointIndex = index;
			index = pointIndex + 1;
			List<GameObject> giftArmyList = fightUI.BornPataGiftArmy(armyID, bornPointList[pointIndex].position, Quaternion.identity);
			for (int j = 0; j < giftArmyList.Count; j++)
			{
				ArmyData armyData = giftArmyList[j].GetComponent<ArmyData>();
				// Only player-side units get the 1.2 material power setting, but every spawned
				// object is added to the actor manager.
				if (armyData != null && armyData.armyType == ArmyType.Player)
				{
					Common.SetArmyMatPower(giftArmyList[j].transform, 1.2f);
				}
				MainUI.GetInstance().fightUI.AddActorToActorManager(giftArmyList[j]);
			}
			ActorManager.GetInstance().CheckLeader(ArmyType.Player);
		}
	}

	private void Continue(GameObject obj)
	{
		MainUI.GetInstance().fightUI.ResumeGame(obj);
	}

	private void Update()
	{
		// Only counts down; UnShowHitEffect does the hiding once this reaches zero or below.
		if (currShowHitEffectTime > 0f)
		{
			currShowHitEffectTime -= Time.deltaTime;
		}
	}

	private bool friendHasDead()
	{
		// Returns false as soon as any friend id still has a living army in ActorManager; an empty
		// list gives true.
		for (int i = 0; i < friendArmyIDList.Count; i++)
		{
			if (ActorManager.GetInstance().HasArmy(friendArmyIDList[i].ToString()))
			{
				return false;
			}
		}
		return true;
	}

	public void UpdateCaptionProperty(int id, int hp, int defense)
	{
		ArmyData captionData = caption.GetComponent<ArmyData>();
		captionData.hp = hp;
		captionData.currentHP = hp;
		captionData.defence = Common.Encrypt(defense.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
		// An id of 0 means the commander has not been set up yet. The first call sets its id,
		// blood bar and actor entry, and later waves only add hp.
		if (captionData.id == 0)
		{
			captionData.id = id;
			HurtCalculate.GetInstance().AddHp(caption.name, hp);
			captionData.CreateBloodBarSprite();
			MainUI.GetInstance().fightUI.AddActorToActorManager(caption);
		}
		else
		{
			HurtCalculate.GetInstance().AddHp(caption.name, hp);
		}
	}

	public bool IsCaptionID(int id)
	{
		return id == captionID;
	}

	public void UpdateScoring()
	{
		// Reads the score back from the label and adds 5..9, since the int Random.Range excludes
		// 10; for example, 0 becomes between 5 and 9.
		int score = int.Parse(scoring.text);
		score += UnityEngine.Random.Range(5, 10);
		scoring.text = score.ToString();
	}

	private void CreateArmyProtrait()
	{
		List<Unit> campUnitList = CampData.GetInstance().GetCampUnitList();
		for (int i = 0; i < campUnitList.Count; i++)
		{
			Unit unit = campUnitList[i];
			int tid = unit.tid;
			UnitInfo unitInfo = CampBuildingData.GetInstance().GetUnitInfo(tid);
			// Only non-building units with a fightCount of at least 9 get a portrait;
			// DecreaseFightCount later takes 9 from a unit that died.
			if (!unitInfo.isBuilding && unitInfo.fightCount >= 9)
			{
				DiBiArmyInfo armyInfo = default(DiBiArmyInfo);
				armyInfo.buildPoint = unit.emergy;
				armyInfo.id = tid;
				armyInfo.protraitUI = ResourceLoadManage.GetInstance().CloneResource("Art/UI/Army/ArmyInfo6", Vector3.zero, Quaternion.identity) as GameObject;
				// The cost is decrypted once for sorting and display, while the encrypted copy is
				// kept for SubPoint.
				armyInfo.iPoint = int.Parse(Common.Decrypt(unit.emergy, Game.GetInstance().key, Game.GetInstance().IV));
				// type_detail 1/11 goes to the heavy list, 2/12 to middle, 3/13 to light, and any
				// other value to the S list.
				if (unit.type_detail == 1 || unit.type_detail == 11)
				{
					THList.Add(armyInfo);
					armyInfo.protraitUI.transform.parent = THGrid.gameObject.transform;
				}
				else if (unit.type_detail == 2 || unit.type_detail == 12)
				{
					TMList.Add(armyInfo);
					armyInfo.protraitUI.transform.parent = TMGrid.gameObject.transform;
				}
				else if (unit.type_detail == 3 || unit.type_detail == 13)
				{
					TLList.Add(armyInfo);
					armyInfo.protraitUI.transform.parent = TLGrid.gameObject.transform;
				}
				else
				{
					SList.Add(armyInfo);
					armyInfo.protraitUI.transform.parent = SGrid.gameObject.transform;
				}
				armyInfo.protraitUI.transform.localScale = Vector3.one;
				UnitRes unitRes = ResourceLoadManage.GetInstance().GetUnitRes(tid);
				armyInfo.protraitUI.GetComponent<UISprite>().spriteName = unitRes.IconID.ToString();
				UILabel pointLabel = Common.GetChild(armyInfo.protraitUI.transform, "Point").gameObject.GetComponent<UILabel>();
				pointLabel.text = armyInfo.iPoint.ToString();
				UILabel powerLabel = Common.GetChild(armyInfo.protraitUI.transform, "Zhanli").gameObject.GetComponent<UILabel>();
				powerLabel.text = GameLangrage.GetCharactor("98") + unit.power;
				// The portrait's name is set to the type id, which BuildArmy parses back out on
				// click.
				UIEventListener.Get(armyInfo.protraitUI).onClick = BuildArmy;
				armyInfo.protraitUI.name = tid.ToString();
				armyInfo.protraitUI.SetActive(true);
			}
		}
	}

	private void UpdateArmy(int type)
	{
		// Each case re-sorts its list and reattaches the portraits in that order. Reattaching
		// makes them the last children in list order before the grid repositions. It also records
		// the type for BuildArmy.
		switch (type)
		{
		case 1:
		{
			THList = SortArmy(THList);
			for (int j = 0; j < THList.Count; j++)
			{
				THList[j].protraitUI.transform.parent = THGrid.gameObject.transform;
			}
			THGrid.Reposition();
			selectType = 1;
			break;
		}
		case 2:
		{
			TMList = SortArmy(TMList);
			for (int k = 0; k < TMList.Count; k++)
			{
				TMList[k].protraitUI.transform.parent = TMGrid.gameObject.transform;
			}
			TMGrid.Reposition();
			selectType = 2;
			break;
		}
		case 3:
		{
			TLList = SortArmy(TLList);
			for (int l = 0; l < TLList.Count; l++)
			{
				TLList[l].protraitUI.transform.parent = TLGrid.gameObject.transform;
			}
			TLGrid.Reposition();
			selectType = 3;
			break;
		}
		case 4:
		{
			SList = SortArmy(SList);
			for (int i = 0; i < SList.Count; i++)
			{
				SList[i].protraitUI.transform.parent = SGrid.gameObject.transform;
			}
			SGrid.Reposition();
			selectType = 4;
			break;
		}
		}
	}

	private List<DiBiArmyInfo> SortArmy(List<DiBiArmyInfo> armyList)
	{
		List<DiBiArmyInfo> affordableList = new List<DiBiArmyInfo>();
		List<DiBiArmyInfo> blockedList = new List<DiBiArmyInfo>();
		// A unit is affordable when its cost is at most the current points and its type has not
		// yet been deployed this round. Example: at 6 points, costs 4 and 6 are affordable and
		// cost 7 is blocked.
		int point = GetPoint();
		for (int i = 0; i < armyList.Count; i++)
		{
			if (point >= armyList[i].iPoint && !bornArmyIDList.Contains(armyList[i].id))
			{
				affordableList.Add(armyList[i]);
			}
			else
			{
				blockedList.Add(armyList[i]);
			}
		}
		// Affordable units come first, from the highest cost down, and blocked units follow, from
		// the lowest cost up.
		affordableList = SortCanBuildPoint(affordableList);
		blockedList = SortCantBuildPoint(blockedList);
		// armyList is cleared and refilled in place, so the returned list is the same instance
		// that was passed in.
		armyList.Clear();
		for (int j = 0; j < affordableList.Count; j++)
		{
			// Child 0 is the blocked overlay: it is hidden and the click restored for affordable
			// units, and shown for blocked ones.
			affordableList[j].protraitUI.transform.GetChild(0).gameObject.SetActive(false);
			// Detached here so that UpdateArmy's reattach puts the portraits in sorted order.
			affordableList[j].protraitUI.transform.parent = null;
			UIEventListener.Get(affordableList[j].protraitUI).onClick = BuildArmy;
			armyList.Add(affordableList[j]);
		}
		affordableList.Clear();
		for (int k = 0; k < blockedList.Count; k++)
		{
			blockedList[k].protraitUI.transform.GetChild(0).gameObject.SetActive(true);
			blockedList[k].protraitUI.transform.parent = null;
			armyList.Add(blockedList[k]);
			Transform child;
			// The PointMsg text uses key 385 for types already deployed and key 384 for units that
			// cost too much.
			if (bornArmyIDList.Contains(blockedList[k].id))
			{
				child = Common.GetChild(blockedList[k].protraitUI.transform, "PointMsg");
				if (child != null)
				{
					child.gameObject.GetComponent<UILabel>().text = GameLangrage.GetCharactor("385");
				}
			}
			else
			{
				child = Common.GetChild(blockedList[k].protraitUI.transform, "PointMsg");
				if (child != null)
				{
					child.gameObject.GetComponent<UILabel>().text = GameLangrage.GetCharactor("384");
				}
			}
			// Blocked portraits lose their click handler until a later sort makes them affordable.
			UIEventListener.Get(blockedList[k].protraitUI).onClick = null;
		}
		blockedList.Clear();
		return armyList;
	}

	private List<DiBiArmyInfo> SortCanBuildPoint(List<DiBiArmyInfo> armyList)
	{
		// Descending by cost.
		armyList.Sort((DiBiArmyInfo left, DiBiArmyInfo right) => right.iPoint.CompareTo(left.iPoint));
		return armyList;
	}

	private List<DiBiArmyInfo> SortCantBuildPoint(List<DiBiArmyInfo> armyList)
	{
		// Ascending by cost.
		armyList.Sort((DiBiArmyInfo left, DiBiArmyInfo right) => left.iPoint.CompareTo(right.iPoint));
		return armyList;
	}

	public void RemoveBornArmyIDList(int id)
	{
		// Removing an id lets that type be deployed again and frees one of the five deployment
		// slots.
		if (bornArmyIDList.Contains(id))
		{
			bornArmyIDList.Remove(id);
		}
	}

	private void BuildArmy(GameObject army)
	{
		int armyID = int.Parse(army.name);
		// Once 5 types are deployed, the click only shows the limit message and closes the panel.
		if (bornArmyIDList.Count >= 5)
		{
			Message.ShowMessage(string.Format(GameLangrage.GetCharactor("392"), 5));
			CloseUnitPanel();
		}
		else
		{
			// Clicking a type already deployed does nothing and leaves the panel open.
			if (bornArmyIDList.Contains(armyID))
			{
				return;
			}
			if (selectType == 1)
			{
				for (int i = 0; i < THList.Count; i++)
				{
					if (!THList[i].id.Equals(armyID))
					{
						continue;
					}
					FightUI fightUI = MainUI.GetInstance().fightUI;
					List<Transform> bornPointList = bornPoints;
					int pointIndex = index;
					index = pointIndex + 1;
					// Spawns at the current born point, then moves the index on and deducts the
					// encrypted cost before recording the type.
					fightUI.CreatePlayerActor(bornPointList[pointIndex].position, armyID, true);
					SubPoint(THList[i].buildPoint);
					bornArmyIDList.Add(armyID);
					break;
				}
			}
			else if (selectType == 2)
			{
				for (int j = 0; j < TMList.Count; j++)
				{
					if (!TMList[j].id.Equals(armyID))
					{
						continue;
					}
					FightUI fightUI2 = MainUI.GetInstance().fightUI;
					List<Transform> bornPointList = bornPoints;
					int pointIndex = index;
					index = pointIndex + 1;
					fightUI2.CreatePlayerActor(bornPointList[pointIndex].position, armyID, true);
					SubPoint(TMList[j].buildPoint);
					bornArmyIDList.Add(armyID);
					break;
				}
			}
			else if (selectType == 3)
			{
				for (int k = 0; k < TLList.Count; k++)
				{
					if (!TLList[k].id.Equals(armyID))
					{
						continue;
					}
					FightUI fightUI3 = MainUI.GetInstance().fightUI;
					List<Transform> bornPointList = bornPoints;
					int pointIndex = index;
					index = pointIndex + 1;
					fightUI3.CreatePlayerActor(bornPointList[pointIndex].position, armyID, true);
					SubPoint(TLList[k].buildPoint);
					bornArmyIDList.Add(armyID);
					break;
				}
			}
			else
			{
				for (int l = 0; l < SList.Count; l++)
				{
					if (!SList[l].id.Equals(armyID))
					{
						continue;
					}
					FightUI fightUI4 = MainUI.GetInstance().fightUI;
					List<Transform> bornPointList = bornPoints;
					int pointIndex = index;
					index = pointIndex + 1;
					fightUI4.CreatePlayerActor(bornPointList[pointIndex].position, armyID, true);
					SubPoint(SList[l].buildPoint);
					bornArmyIDList.Add(armyID);
					break;
				}
			}
			// Wrapped after the spawn, so the next click uses point 0 again once all five points
			// are used.
			if (index >= 5)
			{
				index = 0;
			}
			CloseUnitPanel();
		}
	}

	public void EndingRound()
	{
		// Shows the round label with a localized suffix and the connect UI, then reports the next
		// round number with true.
		Message.ShowMessage(CurrentBoCountLabel.text + " " + GameLangrage.GetCharactor("229"));
		Common.ShowConnectUI(true);
		GameServerNetProcess.GetInstance().SendResistFightResultRequest(currBoTime + 1, true);
	}

	public void SubPoint(byte[] bPoint)
	{
		// The cost is subtracted as is, then the result is capped at 99. Example: 10 points with
		// cost 7 leaves 3.
		int cost = int.Parse(Common.Decrypt(bPoint, Game.GetInstance().key, Game.GetInstance().IV));
		int points = GetPoint();
		points -= cost;
		if (points >= 99)
		{
			points = 99;
		}
		point = Common.Encrypt(points.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
		CurrentPointLabel.text = points.ToString();
	}

	public void AddPoint(int iPoint)
	{
		int points = GetPoint();
		points += iPoint;
		// Capped at 99. Example: 95 plus 8 gives 99, not 103.
		if (points >= 99)
		{
			points = 99;
		}
		point = Common.Encrypt(points.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
		CurrentPointLabel.text = points.ToString();
	}

	public void CheckUserGuide()
	{
		// Moves the guide on only once, the first time points rise above 0 while the guide is
		// running.
		if (UserGride.GetInstance().IsStart && !useUserGuide)
		{
			int point = GetPoint();
			if (point > 0)
			{
				useUserGuide = true;
				UserGride.GetInstance().ContinueGuide();
			}
		}
	}

	public int GetPoint()
	{
		string s = Common.Decrypt(point, Game.GetInstance().key, Game.GetInstance().IV);
		// Parsed as a float and rounded up, so "2.3" would read as 3.
		return Mathf.CeilToInt(float.Parse(s));
	}

	public void StartGame()
	{
		// The commander transform is handed to EmenyManager before the countdown starts spawning.
		EmenyManager.GetInstance().Caption = caption.transform;
		StartCoroutine(PlayPrepareAnimation(3));
	}

	public void CloseUnitPanel()
	{
		unitPanelObject.SetActive(false);
		armyPanelOpened = false;
	}

	private void OpenUnitPanel()
	{
		unitPanelObject.SetActive(true);
		armyPanelOpened = true;
	}

	public void ShowTankLow()
	{
		// Any Show call on an open panel only closes it. A closed panel opens only if its list has
		// units, and it is sorted before it is shown.
		if (armyPanelOpened)
		{
			CloseUnitPanel();
		}
		else if (TLList.Count > 0)
		{
			UpdateArmy(3);
			OpenUnitPanel();
			unitTMPanel.SetActive(false);
			unitTHPanel.SetActive(false);
			unitSPanel.SetActive(false);
			unitTLPanel.SetActive(true);
			TLGrid.gameObject.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		}
	}

	public void ShowTankMiddle()
	{
		if (armyPanelOpened)
		{
			CloseUnitPanel();
		}
		else if (TMList.Count > 0)
		{
			UpdateArmy(2);
			OpenUnitPanel();
			unitTHPanel.SetActive(false);
			unitSPanel.SetActive(false);
			unitTLPanel.SetActive(false);
			unitTMPanel.SetActive(true);
			TMGrid.gameObject.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		}
	}

	public void ShowTankHeavy()
	{
		if (armyPanelOpened)
		{
			CloseUnitPanel();
		}
		else if (THList.Count > 0)
		{
			UpdateArmy(1);
			OpenUnitPanel();
			unitTMPanel.SetActive(false);
			unitTLPanel.SetActive(false);
			unitSPanel.SetActive(false);
			unitTHPanel.SetActive(true);
			THGrid.gameObject.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		}
	}

	public void ShowSolider()
	{
		if (armyPanelOpened)
		{
			CloseUnitPanel();
		}
		else if (SList.Count > 0)
		{
			UpdateArmy(4);
			OpenUnitPanel();
			unitTHPanel.SetActive(false);
			unitTLPanel.SetActive(false);
			unitTMPanel.SetActive(false);
			unitSPanel.SetActive(true);
			SGrid.gameObject.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		}
	}

	private IEnumerator PlayPrepareAnimation(int second, bool canBuildFriend = true)
	{
		// Timeline for second = 3: 1 s wait, round label for 0.8 s, three 1 s counts, then 1 s;
		// spawning starts about 5.8 s after the call.
		yield return new WaitForSeconds(1f);
		fightNumber.gameObject.SetActive(true);
		if (Game.GAME_CHANNELID == Game.BANSHU_ID)
		{
			fightNumber.text = currBoTime.ToString();
		}
		else
		{
			fightNumber.text = "ROUND" + currBoTime;
		}
		yield return new WaitForSeconds(0.8f);
		for (int i = second; i > 0; i--)
		{
			fightNumber.text = i.ToString();
			// Turning the label off and resetting both tweens replays the alpha and scale
			// animation for each number.
			fightNumber.gameObject.SetActive(false);
			fightNumber.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
			fightNumber.gameObject.GetComponent<TweenScale>().ResetToBeginning();
			fightNumber.gameObject.GetComponent<TweenAlpha>().enabled = true;
			fightNumber.gameObject.GetComponent<TweenScale>().enabled = true;
			fightNumber.gameObject.SetActive(true);
			yield return new WaitForSeconds(1f);
		}
		yield return new WaitForSeconds(1f);
		fightNumber.gameObject.SetActive(false);
		// The section starts first, and then the spawners start.
		FightLevel.GetInstance().StartSection();
		BornUnitManager.GetInstance().StartBorn();
	}

	public void PlayCaptionDestoryEffect()
	{
		for (int i = 0; i < captionBombEffectList.Length; i++)
		{
			captionBombEffectList[i].SetActive(true);
		}
		// The bomb effects are turned on now, and the intact model is swapped for the destroyed
		// one 0.6 s later.
		StartCoroutine(ShowDestoryModel());
	}

	private IEnumerator ShowDestoryModel()
	{
		yield return new WaitForSeconds(0.6f);
		caption.SetActive(false);
		destoryCaption.SetActive(true);
	}

	public void FightRes()
	{
		Common.ShowConnectUI(true);
		// Reports the current round with false, while EndingRound sends the next round number with
		// true.
		GameServerNetProcess.GetInstance().SendResistFightResultRequest(currBoTime, false);
	}

	public void StartRound()
	{
		Debug.Log("start round");
		StartCoroutine(PlayPrepareAnimation(3, false));
	}

	public void ShowPaTaWin()
	{
		PataFightWin winPanel = fightWin.gameObject.GetComponent<PataFightWin>();
		PataFightResInfo info = default(PataFightResInfo);
		// The win panel takes its token count from the last fight-result response, with a fixed 3
		// stars and no items.
		info.GoupaiCount = LevelData.GetInstance().resistFightResultResponse.token;
		info.StarCount = 3;
		info.itemList = new List<PataFightResInfo.ItemInfo>();
		winPanel.SetFightInfo(info);
		fightWin.gameObject.SetActive(true);
		winPanel.SetInfo();
		// The dead unit ids are passed on before the win coroutine starts.
		winPanel.SetDeadUnitIDList(deadUnitIDList);
		StartCoroutine(winPanel.ShowFightWin());
		FightLevel.GetInstance().SectionOver();
	}

	public void DecreaseFightCount(List<string> deadUnitSIDList)
	{
		if (deadUnitSIDList == null)
		{
			return;
		}
		for (int i = 0; i < deadUnitSIDList.Count; i++)
		{
			Unit unitInfo = CampData.GetInstance().GetUnitInfo2(deadUnitSIDList[i]);
			// A unit whose id is "0" is skipped.
			if (unitInfo.id != "0")
			{
				int fightCount = CampBuildingData.GetInstance().GetUnitInfo(unitInfo.tid).fightCount;
				// Takes 9 from the template's fightCount and stores the result encrypted in the
				// unit's number field and in CampBuildingData. Example: 20 becomes 11.
				fightCount -= 9;
				unitInfo.number = Common.Encrypt(fightCount.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
				CampData.GetInstance().SetUnitInfo(unitInfo);
				CampBuildingData.GetInstance().UpdateFightCount(unitInfo.id, fightCount);
			}
		}
	}

	public void RoundRes()
	{
		// The level is reset and player audio stopped in both the win and the loss case.
		FightLevel.GetInstance().Reset();
		ActorManager.GetInstance().StopAudio(ArmyType.Player);
		if (LevelData.GetInstance().resistFightResultResponse.win)
		{
			// On a win the round number is refreshed from pataInfo and the label is rebuilt in the
			// same format as in Awake.
			currBoTime = LevelData.GetInstance().pataInfo.currBoTime;
			if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.ENGLISH))
			{
				CurrentBoCountLabel.text = GameLangrage.GetCharactor("386") + " " + currBoTime;
			}
			else
			{
				CurrentBoCountLabel.text = GameLangrage.GetCharactor("155") + currBoTime + GameLangrage.GetCharactor("386");
			}
			ShowPaTaWin();
			GameServerNetProcess.GetInstance().SendResRequestMessage();
		}
		else
		{
			fightFall.gameObject.SetActive(true);
		}
	}

	public void UpdateProtocol(IMessageReflectiveParaInterface para)
	{
		int cmd = para.CMD;
		// Only command 10010 is handled; it starts the next round's countdown.
		if (cmd == 10010)
		{
			StartRound();
		}
	}
}
