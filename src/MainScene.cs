/*
 * Runs the main hub scene: Awake resets protocol and resource state, creates the shared render
 * texture that the blur camera draws into, registers this object with MainUI and gathers the
 * direct children of the "Sence Model" and "Nature" nodes into sceneNodeList. Start fits the top
 * and bottom UI bars to the screen aspect, derives the UI scale, and registers audio callbacks,
 * button handlers and the protocol listener. It then either starts the Init coroutine or, if
 * GameData is already initialised, sends a batch of server requests and applies time-of-day
 * lighting through SetLightMap, which ends by calling InitNode. Panel-opening actions such as
 * GetGVGInfo pass through CanShowPanel, which enforces a minimum interval between accepted
 * requests.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
 
public partial class MainScene : MonoBehaviour {
	
	/// <summary>
	/// Created with the component, so each MainScene instance gets its own manager.
	/// </summary>
	public  RedPointManager redPointManager = new RedPointManager();


	const float WaitTime = 0.3f;
	const float LoadTime = 4f;
	/// <summary>
	/// Minimum gap CanShowPanel requires between two accepted requests, in whatever units Game.time
	/// counts.
	/// </summary>
	const float ShowPanelInterviewTime = 1f;
	/// <summary>
	/// Resource paths for UI prefabs, soldier animators, lightmaps and skyboxes; TIPSPATH is public
	/// so other classes can reach the tips prefab path.
	/// </summary>
	public const string TIPSPATH = "Art/UI/Tips/Tips";
	const string ZHANCHANGPATH = "Art/UI/UISystem/ZhanChangAnchor";
	const string SKILLPATH = "Art/UI/UISystem/SkillAnchor";
	const string CHARACTORPATH = "Art/UI/UISystem/CharactorInfoAnchor";
	const string BUYGOLDPATH = "Art/UI/UISystem/BuyGoldAnchor";
	const string BUYOILPATH = "Art/UI/UISystem/BuyOilAnchor";
	const string BUYSUPPLYPATH = "Art/UI/UISystem/BuySupplyAnchor";
	const string BUYIRONPATH = "Art/UI/UISystem/BuyIronAnchor";
	const string SCENEBASEPATH = "Art/UI/UISystem/LogisticBaseAnchor";
	const string SCENEPATH = "Art/UI/UISystem/SciCenterAnthor";
	const string DEPOTPATH = "Art/UI/UISystem/DepotAnchor";
	const string PATAPATH = "Art/UI/UISystem/PaTaAnchor";
	const string MAILPATH = "Art/UI/UISystem/MailNAnchor";
	const string DONTOUTPUTOBJECTSPATH = "Art/Prefab/MainScene";
	const string ZHENBAPATH = "Art/UI/UISystem/ZhenBaAnchor";
	const string FRIENDSPATH = "Art/UI/UISystem/FriendsAnchor";
	const string ACTIVEPATH = "Art/UI/UISystem/NewActAnchor";
	const string FirstPayPATH = "Art/UI/UISystem/FirstpayIn";
	const string KinGiftPATH = "Art/UI/UISystem/KingActAnchor";
	const string UseSpeedUpPATH = "Art/UI/UISystem/MakIngAnchor";
	const string CHATPATH = "Art/UI/UISystem/ChatAnchor";
	const string FACTORYPATH = "Art/UI/UISystem/UnLockAnchor";
	const string TASKPATH = "Art/UI/UISystem/TaskAnchor";
	const string SHOPPATH = "Art/UI/UISystem/ShopNewAnchor";
	const string VIPPATH = "Art/UI/UISystem/VipAnchor";
	const string CHONGZHiPATH = "Art/UI/UISystem/NewChongZhiAnchor";
	const string DUOQIPATH = "Art/UI/UISystem/DuoQiAnchor";
	const string PLAYERINFOPATH = "Art/UI/UISystem/PlayerInfoAnchor";
	const string RANKANCHOR = "Art/UI/UISystem/RanksAnchor";
	const string ARMYGROUPPATH = "Art/UI/UISystem/GroupAnchor";
	const string TEAMANCHOR = "Art/UI/UISystem/TeamAnchor";
	const string GROUPMEMInfoPATH = "Art/UI/ArmyGroup/GourpMemInfor";
	const string CONFIGANCHOR = "Art/UI/UISystem/ConfigAnchor";
	const string BUQIANGBINGAT = "Art/Prefab/Soliders/Animator/BuqaingBing";
	const string CHONGFENGQIANGAT = "Art/Prefab/Soliders/Animator/Chongfengqiang";
	const string QIQIANGAT = "Art/Prefab/Soliders/Animator/QiQiang";
	const string HUOJIANTONG = "Art/Prefab/Soliders/Animator/HuoJianTong";
	const string PENGHUOBING = "Art/Prefab/Soliders/Animator/PengHuoBing";
	const string PVPANCHOR = "Art/UI/UISystem/PVPAnchor";
	const string SINGLECHALLENGEANCHOR = "Art/UI/UISystem/SingleChallengeAnchor";
	const string DAYSANCHOR = "Art/UI/UISystem/DaysAnchor";
	const string MOREPLAYMODELANCHOR = "Art/UI/UISystem/MorePlayModelAnchor";
	const string TIANTIANCHOR = "Art/UI/UISystem/TianTiAnchor";
	const string CROWDCOOPERATIONANCHOR = "Art/UI/UISystem/CrowdCooperationAnchor";
	const string PVPCROWDMODELANCHOR = "Art/UI/UISystem/PVPCrwodModelAnchor";
	const string BEACHHEADANCHOR = "Art/UI/UISystem/BeachHeadAnchor";
	const string PVPBEACHHEADANCHOR = "Art/UI/UISystem/PVPBeachHeadAnchor";
	const string USEITEMANCHOR = "Art/UI/UISystem/UseItemAnchor";
	const string UNLUCKUNITANCHOR = "Art/UI/CampBuilding/UnlockAnchor";
	const string CHESTVIEWANCHOR = "Art/UI/ChestView/ChestContentViewAnchor";
	const string SIGNCHANOR = "Art/UI/GroupFight/SignAnchor";
	const string ONLINEAWARDANCHOR = "Art/UI/UISystem/OnlineAwardAnchor";
	const string LANGUAGEANCHOR = "Art/UI/UISystem/LanguageAnchor";
	const string CDKEYCHOR = "Art/UI/UISystem/CDKeyContainer";
	const string GAMECONFIGEANCHOR = "Art/UI/UISystem/GameConfigAnchor";
	const string RESTANCHOR = "Art/UI/UISystem/RestAnchor";
	const string DRAWANCHOR = "Art/UI/UISystem/ChouJiangAnchor";
	const string TWENTYHOURS = "Art/UI/UISystem/AllDaySignAnchor";
	const string RESTITUTIONANCHOR = "Art/UI/UISystem/RestitutionAnchor";
	const string BESTRONGANCHOR = "Art/UI/UISystem/BeStrongAnchor";
	const string ZHOUCHANGANCHOR = "Art/UI/UISystem/ZhouChangAnchor";
	const string PVPLINEUPANCHOR = "Art/UI/UISystem/10LinupAnchor";
	const string MAINGUIDEANCHOR = "Art/UI/UISystem/MainGuideAnchor";
	const string SkillUPGRADEANCHOR = "Art/UI/UISystem/SkillUpgradeAnchor";
	const string PVPCENTERANCHOR = "Art/UI/UISystem/PVPCenterAnchor";
	const string PVPINVITEDHINTANCHOR = "Art/UI/PVPCenter/PVPInviteHintAnchor";
	/// <summary>
	/// SetLightMap spells out its lightmap file paths literally, so changing these three folder
	/// constants alone does not change which textures it loads.
	/// </summary>
	const string NightLightMapPath = "LightMap/Night/";
	const string DuskLightMapPath = "LightMap/Dusk/";
	const string DayLightMapPath = "LightMap/Day/";
	const string DuskSkyBoxPath = "Art/SkyBox/DownDusk/DawnDusk Skybox";
	/// <summary>
	/// SetLightMap reads the night and day skybox paths through MainScene.NightSkyBoxPath and
	/// MainScene.DaySkyBoxPath.
	/// </summary>
	const string NightSkyBoxPath = "Art/SkyBox/Night/sky09";
	const string DaySkyBoxPath = "Art/SkyBox/Day/DaySun";
	const string NOTICEPATH = "Art/UI/UISystem/NoticeAchor";

	public UILabel noticeLabel;
	public GameObject noticeObject;
	public GameObject noticeEndObject;
	public GameObject Menu;
	public GameObject showMenuBtn;
	public UILabel userName;
	public UILabel userLevel;
	public UILabel userMoney;
	public UILabel userDiamond;
	public UILabel userOil;
	public UILabel userVIPLevel;
	public UILabel userSupply;
	public UILabel userIron;
	public UILabel otherSceneName;
	public UILabel userMoney2;
	public UILabel userDiamond2;
	public UILabel userOil2;
	public UILabel userSupply2;
	public UILabel userIron2;
	public UILabel mailCount;
	public UILabel timeLabel;
	public UISprite mailsprite;

	public GameObject topAnchor;
	public GameObject mainSceneTop;
	public Transform mainSceneBottom;
	public GameObject otherSceneTop; //科研中心.....  .
	public GameObject leftAnchor;
	public GameObject brAnchor;
	public GameObject campAnchor;
	public GameObject armyUpgradeAnchor;
	public GameObject lineUpAnchor;
	public GameObject otherLineUpAnchor;
    public GameObject fightAnchor;
    public GameObject charactorAnchor;
    public GameObject skillBuyAnchor;
	public GameObject factoryAnchor;
	public GameObject buyGoldAnchor;
	public GameObject buyOilAnchor;
	public GameObject buySupplyAnchor;
	public GameObject buyIronAnchor;
	public GameObject depotAnchor;
	public GameObject battleMacketAnchor;
	public GameObject duoqiAnchor;
	public GameObject rAnchor;
	public GameObject playerInfoAnchor;
	int playerInfoType=1;
	public GameObject getAwardAnchor;
	public GameObject rankAnchor;
	public GameObject singleChallengeAnchor;

	public GameObject daysAnchor;
	public GameObject morePlayModelAnchor;
	public GameObject tianTiAnchor;
	public GameObject crowdCooperationAnchor;
	public GameObject pvpCrowdModelAnchor;
	public GameObject beachHeadAnchor;
	public GameObject chestViewAnchor;
	public GameObject signAnchor;
	public GameObject languageAnchor;
	public GameObject cdKeyAnchor;
	public GameObject gameConfigAnchor;
	public GameObject restAnchor;
	public GameObject drawAnchor;
	public GameObject restitutionAnchor;
	public GameObject ZhouChangAnchor;
	public GameObject PVPLinueUpAnchor;
	public GameObject pvpCenterAnchor;
	public GameObject pvpInviteHintAnchor;
	public UISprite iconSprite;
	public UISprite rightMenuSprite;
	public GameObject sceneKeyan;
	public GameObject sceneBase;
  	public GameObject NatureScene;
	public GameObject ZhanChangAnchor;
	public GameObject ZhenBaAnchor;
    public GameObject pvpAnchor;
    public GameObject pvpBeachHeadAnchor;
    public GameObject useSpeedUpItemAnchor;
	public GameObject unlockUnitAnchor;
	public GameObject mainGuideAnchor;


	bool initNode = false;
	private bool showTankCamera = false;
	public Transform mainSceneTopStart;
	public Transform mainSceneTopEnd;
	public Transform mainSceneOtherTopStart;
	public Transform mainSceneOtherTopEnd;

	public Transform headQuarter;//指挥部
	public Transform headQuarterUI;

	public Transform scienceCenter;//科研中心
	public Transform scienceCenterUI;

	public Transform baseCenter;//物流中心
	public Transform baseCenterUI;

	public Transform factory;//兵工厂
	public Transform factoryUI;

	public Transform camp;//兵营
	public Transform campUI;

	public Transform skillUpgrade;
	public Transform skillUpgradeUI;

	public Transform activity;//活动
	public Transform activityUI;

	public Transform firstPay;//首充
	public Transform firstPayUI;

	public Transform repireFactory;//修理工厂
	public Transform repireFactoryUI;

	public Transform onlineAward;//在线领奖
	public Transform onlineAwardUI;
	public Transform ServiceUI;
	public UIProgressBar loadingProgress;
	public GameObject loadingContainer;
	public UIGrid2 allActivityGrid;
    public GameObject tankCamera;
    public GameObject mainCamera;
    bool showTeamCamera = false;
	public GameObject tips;
	/// <summary>
	/// Static so other classes can reach it; Awake replaces it with a new texture sized to the main
	/// camera each time the scene starts, and the blur camera renders into it.
	/// </summary>
	public static RenderTexture RT;
	public AudioSource audioSouce;
	public GameObject campBtn;
	public GameObject depotBtn;
	public GameObject taskBtn;
	public GameObject zhenbaBtn;
	public GameObject zhanchangBtn;
	public GameObject LineUpBtn;
	public GameObject armyGroupBtn;
	public GameObject shopBtn;
	public GameObject friendsBtn;
	public GameObject firstPayBtn;
	public GameObject twentyHoursBtn;
	public GameObject strongerBtn;
	public GameObject pvpCenterBtn;
	public GameObject invitedBtn;
	public GameObject drewBtn;
	public GameObject giftBtn;
	public GameObject actCenterBtn;
	public GameObject chongzhiBtn;
	public GameObject noticeAnchor;
	public GameObject hoursSignAnchor;
	public GameObject activeAnchor;
	public GameObject firstPayAnchor;
	public GameObject kinGiftAnchor;
	public GameObject pataAnchor;
	public GameObject mailAchor;
	public GameObject chatAchor;
	public GameObject taskAnchor;
	public GameObject ShopAnchor;
	public GameObject VipAnchor;
	public GameObject RechargeAnchor;
	public GameObject userGetAchor ;
	public GameObject friendsAnchor;
	public GameObject juntuanAchor;
	public GameObject GroupMemInfoAchor;
	public GameObject configAnchor;
	public GameObject useItemAnchor;
	public GameObject reasearchAnchor;
	public GameObject onlineAwardAnchor;
	public GameObject skillUpgradeAnchor;
	public GameObject showSoliderCamera;
	public Transform showSoliderPoint;
	public Transform showSoliderPoint1;
	public Transform showSoliderPoint2;
	public Transform showSoliderPos;
	public Transform showTankPos;
	public AudioSource audioEffectSource;
	/// <summary>
	/// Captured from noticeLabel in SetLightMap, whereas noticeEndPos is read from noticeEndObject
	/// in Start.
	/// </summary>
	private Vector3 noticeStartPos;//公告到屏幕上时的节点
	private Vector3 noticeEndPos = Vector3.zero;//公告在屏幕外的节点
	public short SceneType;
	public GameObject taskRedPoint;//任务的红点提醒
	public GameObject mailRedPoint;//邮件红点提醒
	public GameObject teamRedPoint;//军团的红点提醒
	public GameObject drawRedPoint;//抽奖的红点
	public GameObject skillUpgradeRedPoint;//技能的红点提醒
	public UILabel fightNumber;//主场景的战力显示
	public GameObject hoursRedPoint;//每日签到的红点
	public UILabel hoursTime;//每日签到的倒计时
	public GameObject repireFactoryRedPoint;
	public GameObject mainGuideEffect;
	/// <summary>
	/// Emptied in Start, so it begins each visit to the scene with nothing on it.
	/// </summary>
	Stack<GameObject> openSystems = new Stack<GameObject>();
	public Transform blurCameraTrans;
	public GameObject TeamCamera;
	public GameObject friendHongdian;
	public GameObject baseHongdian;
	public GameObject firstPayHongdian;
	public GameObject factoryHongdian;
	public GameObject ScienceHongdian;
	public GameObject actRedPoingt;
	public GameObject chongzhiRedPoint;
	public UILabel mainTaskTipsContentLabel;
	public GameObject activityBtn;
	public GameObject newMailBtn;
	public GameObject vipBtn;
	public GameObject healthGameLabel;
	public GameObject loadingBarObj;
	public UILabel tipsLabel;
	public ChatBar chatBar;
	private ResetLanguage resetLanguage;

	public GameObject nightlightOBJ;
	public GameObject windowLightOBJ;
	public DeluxeTonemapper mainCameraDeluxeTonemapper;
	public DeluxeTonemapper tankCameraDeluxeTonemapper;
	public GameObject baseOBJ;
	public GameObject campBuildingRedPoint;
	public Light mainLight;
	public GameObject spotLight;
	
	public List<Renderer> trackRenders;
	public List<Renderer> carRenders;
	public List<Renderer> tankRenders;
	public List<SkinnedMeshRenderer> soliderRenders;
	public GameObject beStrongAnchor;

	/// <summary>
	/// Set in Start from the UIRoot manual height and the UI camera's pixel size; see the worked
	/// example there.
	/// </summary>
	private float uiHeight;
	private float uiScale;
	private float uiWidth;
	/// <summary>
	/// Holds the direct children of "Sence Model" followed by those of "Nature", in that order, as
	/// collected in Awake.
	/// </summary>
	private List<GameObject> sceneNodeList;
	private int activiisShow;

	public int ActiviIsShow
	{
		get
		{
			return activiisShow;
		}
		set
		{
			activiisShow = value;
		}
	}

	private void Awake()
	{
		loadingOver = false;
		// StartCoroutine runs Loading at once up to its first yield, so at that point fields
		// assigned later in Awake, such as sceneNodeList, RT and blurCamera, still hold their
		// earlier values.
		StartCoroutine (Loading());
		ProtocolMessage.GetInstance().Reset();
		sceneNodeList = new List<GameObject>();
		ResourceLoadManage.GetInstance().ClearResource();
		// Sized to the main camera's pixels, e.g. a 1920x1080 view gives a 1920x1080 RGB565
		// texture; depth 0 means it has no depth buffer. A camera tagged MainCamera must exist, or
		// Camera.main is null and this line throws.
		RT = new RenderTexture(Camera.main.pixelWidth, Camera.main.pixelHeight, 0, RenderTextureFormat.RGB565);
		// Overwrites whatever was assigned in the inspector with the camera tagged MainCamera.
		mainCamera = Camera.main.gameObject;
		resetLanguage =  this.GetComponent<ResetLanguage>();
		MainUI.GetInstance ().mainScene = this;
		// Resets the global time scale to normal speed, whatever the previous scene left it at.
		Time.timeScale = 1f;
		MessageBox.GetInstance().SetAudioSource(this.audioEffectSource);
		blurCamera = blurCameraTrans.gameObject.GetComponent<Camera>();
		// Makes the blur camera draw into RT instead of the screen.
		blurCamera.targetTexture = RT;
		Common.AdjustScreenAspect(healthGameLabel.transform);
		Common.AdjustScreenAspect(loadingBarObj.transform);
		// The label is shown only when the language is CHANESEJIAN and hidden for every other
		// language.
		if( GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJIAN)){
			healthGameLabel.SetActive(true);
		}else{
			healthGameLabel.SetActive(false);
		}
		// Called only to touch the VIPData singleton; the returned instance is discarded.
		VIPData.GetInstance ();
		// Looked up by exact name, spelling included; GameObject.Find returns only active objects,
		// and a node that is not found simply adds nothing to sceneNodeList.
		GameObject sceneNode = GameObject.Find ("Sence Model");
		GameObject natureNode = GameObject.Find("Nature");
		if (sceneNode != null) {
			for(int i = 0; i < sceneNode.transform.childCount; i ++)
			{
				sceneNodeList.Add (sceneNode.transform.GetChild(i).gameObject);
			}
		}
		
		if(natureNode != null)
		{
			for(int i = 0; i < natureNode.transform.childCount; i ++)
			{
				sceneNodeList.Add(natureNode.transform.GetChild(i).gameObject);
			}
		}
	}
	/// <summary>
	/// RegisterBackFunc appends to backFuncList and RegifterBackAfterFunc to backAfterList;
	/// List.Add keeps duplicates, so registering the same delegate twice stores it twice, and
	/// ClearBackFunc empties both lists.
	/// </summary>
	List<BackFunc> backFuncList = new List<BackFunc>();
	List<BackFunc> backAfterList = new List<BackFunc>();
	public delegate void BackFunc();

	public void RegisterBackFunc(BackFunc backFunc)
	{
		this.backFuncList.Add (backFunc);
	}
	
	public void ClearBackFunc()
	{
		this.backFuncList.Clear ();
		this.backAfterList.Clear ();
	}

	public void RegifterBackAfterFunc(BackFunc backFunc)
	{
		this.backAfterList.Add (backFunc);
	}
	bool topBarisMoving=false;
	public bool TopBarMoving{
		set{topBarisMoving = value;}
	}
	/// <summary>
	/// Toggles only the Camera component, leaving the GameObject active; mainCamera must carry a
	/// Camera or GetComponent returns null and this throws.
	/// </summary>
	public void EnableMainCamera(bool enabled = true)
	{
		mainCamera.GetComponent<Camera>().enabled = enabled;
	}
	private long currShowPanelTime;
	/// <summary>
	/// Accepts a request when at least ShowPanelInterviewTime has passed since the last accepted
	/// one and stamps the new time; a rejected call leaves the stamp alone, so rapid repeated calls
	/// do not push the wait further out. Example: stamped at 100, a call at 100 returns false and a
	/// call at 101 returns true and stamps 101; the stamp starts at 0.
	/// </summary>
	public bool CanShowPanel()
	{
		if(Game.GetInstance().time - currShowPanelTime>= ShowPanelInterviewTime)
		{
			currShowPanelTime = Game.GetInstance().time;
			return true;
		}
		return false;
	}


	/// <summary>
	/// The destination scene name is stored on the Game singleton first, and the scene loaded
	/// directly is always LoadingScene.
	/// </summary>
	public void OpenJunTuanScene()
	{
		Game.GetInstance().nextSceneName = "juntuan";
		Application.LoadLevel("LoadingScene");
	}
	public void GetGVGInfo()
	{
		// Throttled by CanShowPanel, so a call inside the interval does nothing and shows no
		// message.
		if (CanShowPanel()) {
			// Being in a PVP center room blocks the group fight entirely and shows message 1473.
			if(PVPCenterData.GetInstance().CheckMyRoom()){
				Message.ShowMessage(GameLangrage.GetCharactor("1473"));
			}else{
				// A null party id shows message 1035 and goes no further.
				if(ArmyGroupData.GetInstance().partyDetailInfo.id != null)
				{	
					// While the group fight connection is down, this only sends a GVG info request
					// and does not change scene.
					if (!GameServerNetProcess.GetInstance().IsGroupFightIsConnect())
					{
						GameServerNetProcess.GetInstance().SendGVGInfoRequest();
					}else{
						// The server time in milliseconds is compared directly with endTime, so
						// both must be in the same units; once the server time is past endTime,
						// message 1098 is shown, otherwise the scene switches.
						long currentTime = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
						if( currentTime>GroupFightData.GetInstance().endTime ){
							Message.ShowMessage(GameLangrage.GetCharactor("1098"));
						}else{
							OpenJunTuanScene();
						}
					}
				}else
				{
					Message.ShowMessage(GameLangrage.GetCharactor("1035"));
				}
			}
		}
	}

	public void UpdateChatBar(){
		// Redraws the chat bar for whichever chat type ChatData currently has selected.
		chatBar.UpdateChatBar(ChatData.GetInstance().selectType);
	}

	void SetLightMap(){
		
		// Uses the device's local clock, not server time. Hours 19 to 23 and 0 to 5 pick night,
		// e.g. 5 gives night and 6 gives day.
		int currentHour = System.DateTime.Now.Hour;
		int lenth=0;
		Texture2D[] _lightmaps =null;
		if(currentHour >= 19  || currentHour <= 5){//夜间的
			// Night uses four lightmap textures and day uses three; lenth sizes both the texture
			// array and the LightmapData array built below.
			lenth=4;

			_lightmaps =new Texture2D[lenth];

			Texture2D _lightmap0 = ResourceLoadManage.GetInstance().GetResource("LightMap/Night/Lightmap-0_comp_light") as Texture2D;
			Texture2D _lightmap1 = ResourceLoadManage.GetInstance().GetResource("LightMap/Night/Lightmap-1_comp_light") as Texture2D;
			Texture2D _lightmap2 = ResourceLoadManage.GetInstance().GetResource("LightMap/Night/Lightmap-2_comp_light") as Texture2D;
			Texture2D _lightmap3 = ResourceLoadManage.GetInstance().GetResource("LightMap/Night/Lightmap-3_comp_light") as Texture2D;
			_lightmaps[0] = _lightmap0;
			_lightmaps[1] = _lightmap1;
			_lightmaps[2] = _lightmap2;
			_lightmaps[3] = _lightmap3;
			// Only the night branch refreshes the tips label here; Start has already set it once.
			tipsLabel.text = Table.GetTipsTableData();
			StartCoroutine(Common.LoadSceneModel("MainSceneNight",false));
			RenderSettings.fogColor = new Color32(43,107,161,119);
			RenderSettings.skybox = ResourceLoadManage.GetInstance().GetResource(MainScene.NightSkyBoxPath) as Material;
			nightlightOBJ.SetActive(true);
			windowLightOBJ.SetActive(true);
			
			// Renderer.material gives this renderer its own material copy, so the _Power change
			// affects only baseOBJ.
			Material baseMaterial = 	baseOBJ.GetComponent<MeshRenderer>().material;

			// The night branch sets only intensities; mainLight's color, the tonemappers and the
			// renderer lists keep whatever values they already had.
			mainLight.intensity = 2.2f;
			spotLight.GetComponent<Light>().intensity = 0.66f;
			baseMaterial.SetFloat("_Power", 2.46f);
		}else{//白天的
			lenth=3;
			_lightmaps =new Texture2D[lenth];
			Texture2D _lightmap0 = ResourceLoadManage.GetInstance().GetResource("LightMap/Day/Lightmap-0_comp_light") as Texture2D;
			Texture2D _lightmap1 = ResourceLoadManage.GetInstance().GetResource("LightMap/Day/Lightmap-1_comp_light") as Texture2D;
			Texture2D _lightmap2 = ResourceLoadManage.GetInstance().GetResource("LightMap/Day/Lightmap-2_comp_light") as Texture2D;
			_lightmaps[0] = _lightmap0;
			_lightmaps[1] = _lightmap1;
			_lightmaps[2] = _lightmap2;

			StartCoroutine(Common.LoadSceneModel("MainSceneDay",false));
			RenderSettings.fogColor = new Color32(193,211,246,255);
			RenderSettings.skybox = ResourceLoadManage.GetInstance().GetResource(MainScene.DaySkyBoxPath) as Material;

			// Colour channels are divided by 255 because Color takes components from 0 to 1.
			mainCameraDeluxeTonemapper.m_Tint = new Color(255/255f, 249/255f, 238/255f);
			mainCameraDeluxeTonemapper.m_MainCurve.SetBrightIntensity(0.22f);
			mainCameraDeluxeTonemapper.m_MainCurve.SetMinBrightIntensity(0.04f);
			mainCameraDeluxeTonemapper.m_MainCurve.SetCrowssOverPoint(0);

			tankCameraDeluxeTonemapper.m_Tint = new Color(248/255f, 248/255f, 248/255f);

			Material baseMaterial = 	baseOBJ.GetComponent<MeshRenderer>().material;
			baseMaterial.SetFloat("_Power", 3.5f);
			spotLight.GetComponent<Light>().intensity = 0.5f;
			mainLight.color = new Color(153/255f,166/255f,204/255f);
			mainLight.intensity = 1f;
			// Track renderers use .material, so each gets its own copy; the car, tank and soldier
			// loops below use sharedMaterial, which changes the material asset itself and so every
			// renderer that shares it.
			for(int i = 0; i < trackRenders.Count; i++){
				trackRenders[i].material.SetFloat("_Power", 1.31f);
			}


			for(int i = 0; i < carRenders.Count; i++){
				carRenders[i].sharedMaterial.SetFloat("_Power", 1.21f);
			}


			for(int i = 0; i < tankRenders.Count; i++){
				tankRenders[i].sharedMaterial.SetFloat("_Power", 1.63f);
			}

			for(int i = 0; i < soliderRenders.Count; i++){
				soliderRenders[i].sharedMaterial.SetFloat("_Power", 1.43f);
			}





		}


		// Each slot gets the loaded texture as its far lightmap and no near lightmap; a texture
		// that failed to load or was of the wrong type leaves null in its slot, because the as
		// cast yields null.
		LightmapData[] _lightmapData=new LightmapData[lenth];
		
		for (int i =0;i<lenth;i++){
			LightmapData _Data=new LightmapData();
			_Data.lightmapFar =_lightmaps[i];
			_Data.lightmapNear =null;
			_lightmapData[i] =_Data;
		}
		
		// Replaces the scene's whole lightmap array, so renderers look up their lightmapIndex in
		// this new, night- or day-sized list.
		LightmapSettings.lightmaps =_lightmapData;

		noticeStartPos = noticeLabel.transform.localPosition;
		// InitNode runs only after the lightmaps and the notice start position are set.
		InitNode();
	}

	private void OnApplicationFocus(bool isFocus)
	{
		// On regaining focus, deltaTime goes back to 0 and timer and nowTime are read again from
		// the clock manager, the same way Start first sets them.
		if (isFocus)
		{
			deltaTime = 0;
			timer = ClockTimerManager.GetInstance().ServerTime;
			nowTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
		}
	}

	/// <summary>
	/// Holds the clock manager's ServerTime, which the existing comment in Start calls the player's
	/// offline time; nowTime holds the current server time.
	/// </summary>
	private long timer;
	private float deltaTime;
	private long nowTime;
	private float currLoadingTime;
	private bool isShowMenu = false;

	private bool startAnim = false;
	
	private bool canShowNotice = false;
	private bool showingNotice = false;
	private bool canShowTimeupNotifyMsg = false; // 是否可以显示离线时间超时通知消息。

	public bool CanShowTimeupNotifyMsg
	{
		get
		{
			return canShowTimeupNotifyMsg;
		}
	}

	private bool loadingOver;

	private bool canGoGroupFightScene;

	public bool CanGoGroupFightScene
	{
		set
		{
			canGoGroupFightScene = value;
		}
	}

	private bool isGettingGVGInfo;

	public bool IsGettingGVGInfo
	{
		set
		{
			this.isGettingGVGInfo = value;
		}
	}

	Camera blurCamera;

	void Start () 
	{
		// The bars and their start and end marker transforms all get the same aspect adjustment.
		Common.AdjustScreenAspect(mainSceneTop.transform);
		Common.AdjustScreenAspect(mainSceneTopStart);
		Common.AdjustScreenAspect(mainSceneTopEnd);
		Common.AdjustScreenAspect(mainSceneBottom);
		
		Common.AdjustScreenAspect(otherSceneTop.transform);
		Common.AdjustScreenAspect(mainSceneOtherTopStart);
		Common.AdjustScreenAspect(mainSceneOtherTopEnd);
		Common.AdjustScreenAspect(this.tipsLabel.gameObject.transform);
		CampUpdateTeX.GetInstance(); 
		tipsLabel.text = Table.GetTipsTableData();
		LoadTips();
		Tips.GetInstance().UICameras = this.GetComponent<UICamera>(); 
		// Vertical offset for the menu: (aspect - 1) * 76. For example, if GetScreenAspect returns
		// 1.2 the menu moves up 15.2 units, 1 leaves it in place, and values below 1 move it down.
		float aspect = (Common.GetScreenAspect()  - 1) * 76;
		
		Menu.transform.localPosition = Menu.transform.localPosition + new Vector3 (0, aspect, 0);
		AdjustMainTopBarPos ();
		// Read here, while noticeStartPos is set in SetLightMap.
		noticeEndPos = noticeEndObject.transform.localPosition;
		openSystems.Clear();
		// Requires a UIRoot on the parent and a Camera on this object. Example: manualHeight 640
		// and pixelHeight 1080 give uiScale ≈ 0.5926; with pixelWidth 1920, 0.5926 * 1920 ≈ 1137.8
		// floors to 1137, and adding 1 makes uiWidth 1138.
		uiHeight = this.gameObject.transform.parent.gameObject.GetComponent<UIRoot>().manualHeight;
		float x = this.gameObject.GetComponent<Camera>().pixelHeight;
		uiScale = this.uiHeight / x; 
		
		uiWidth = Mathf.FloorToInt(this.uiScale * this.gameObject.GetComponent<Camera>().pixelWidth) + 1;

		// Music mute and volume go to audioSouce through the methods below; clip volume goes to
		// SetAudioClipVolume.
		AudioManager.GetInstance().ResigerMuteFunc(SetMusicMute,AudioManager.AudioType.MUSIC);
		AudioManager.GetInstance().RegisterVolumeFunc(SetMusicVolume,AudioManager.AudioType.MUSIC);
		AudioManager.GetInstance().RegisterVolumeFunc(SetAudioClipVolume,AudioManager.AudioType.AUDIOCLIP);
		UIEventListener.Get(shopBtn).onClick = ShowShopAnchor;
		UIEventListener.Get(friendsBtn).onClick = ShowFriendsAnchor;
		// The protocol listener is registered under this GameObject, with UpdateProtocol as its
		// handler.
		ProtocolMessage.GetInstance().Register(this.gameObject,this.UpdateProtocol);
		Tips.GetInstance().Clear();
		UserGride.GetInstance().Init();
        CrowdCooperationData.GetInstance().Init();
		PVPCenterData.GetInstance().Clear();
		// While GameData is not yet initialised, the Init coroutine is started instead of the data
		// requests and lighting in the else branch; CheckGuide runs in both branches, after the
		// coroutine has reached its first yield.
		if(!GameData.GetInstance().Init)
		{
			StartCoroutine(this.Init());
			UserGride.GetInstance().CheckGuide();
		}
		else
		{
			// With data already loaded, fresh resource, camp, mainline, ladder, week, transport
			// and pattern data are requested before the scene name is set, the lighting is applied
			// and the fight number is updated.
			GameServerNetProcess.GetInstance().SendResRequestMessage();
			GameServerNetProcess.GetInstance().SendCampInfoMessage();
			GameServerNetProcess.GetInstance().SendMainlineRequest();
            GameServerNetProcess.GetInstance().SendGetLadderInfoRequest();
            GameServerNetProcess.GetInstance().SendWeekInfoRequest();
			GameServerNetProcess.GetInstance().SendGetTransportInfoRequest();
			GameServerNetProcess.GetInstance().SendGetPatternInfoRequest();
			UserGride.GetInstance().CheckGuide();
			Game.GetInstance().sceneName = "MainScene2";
			SetLightMap();
			
			
			
			this.UpdateFightNumber();
		}
		// These red-point checks run after either branch, whichever one was taken.
		TaskData.GetInstance().CheckRedPoint ();
		MailData.GetInstance().CheckRedPoint();
		FriendsData.GetInstance().CheckRedPoint();
		timer = ClockTimerManager.GetInstance().ServerTime;//玩家的离线时间
		nowTime = ClockTimerManager.GetInstance().GetCurrentServerTime();//现在的服务器的时间

		LogisticBaseData.GetInstance().CheckRedPoint();
		AddRedPoint();
	}
	/// <summary>
	/// Called back by AudioManager after Start registers it; it changes only the music source
	/// audioSouce, not audioEffectSource, which Awake hands to MessageBox.
	/// </summary>
	public void SetMusicMute(bool mute)
	{
		audioSouce.mute = mute;
	}

	public void SetMusicVolume(float volume)
	{
		audioSouce.volume = volume;
	}
}
