/*
 * Runs the screen-space UI of the group-fight scene. On Start it registers audio callbacks and a
 * protocol listener, shows a timed loading bar that waits for the player's own base before
 * revealing the map, and fills the resource labels and the countdown. Each frame, Update turns
 * touches into camera pans, pinch zooms or taps. A tap that misses the UI layer is raycast into
 * the scene to request tank, base or resource-point details, and UpdateProtocol opens the matching
 * panel when the server's command arrives. Panels are cloned from prefab paths on first use and
 * reactivated after that.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using System.Collections;
using System.Collections.Generic;

public class GroupFightSceneUI : MonoBehaviour
{
    /// <summary>
    /// Serves two purposes: the length in seconds of the timed part of the loading bar, and the
    /// interval at which Update calls ResetRemainTime.
    /// </summary>
    private const float LoadTime = 1f;

    private const string ConfigAnchor = "Art/UI/UISystem/ConfigAnchor";//设置界面
    private const string ChatPath = "Art/UI/UISystem/ChatAnchor";//聊天界面
    private const string PlayerInfoPath = "Art/UI/UISystem/PlayerInfoAnchor";//玩家信息界面

    public AudioSource audioSource;
    public AudioSource audioEffectSource;

    public UIProgressBar loadingProgress;//加载进度条
    public GameObject plane;
    public GameObject loadingContainer;

    public GameObject configAnchor;

    public GameObject tips;

    public GameObject mailAnchor;
    public GameObject chatAnchor;
    public GameObject rankAnchor;
    public GameObject recordAnchor;
    public GameObject targetInfoAnchor;

    public GameObject buyGoldAnchor;
    private const string BuyGoldPath = "Art/UI/UISystem/BuyGoldAnchor";//界面

    public GameObject messageBoard;
    public GameObject messageBoardAnchor;
    public GameObject groupInfoAnchor;
    public GameObject allGroupInfoAnchor;
    public GameObject groupFightMemberInfoAnchor;
    public GameObject playerInfoAnchor;

    public Transform centerAnchor;

    public UILabel targetName;
    public UIProgressBar targetProgressBar;

    public UILabel timeLabel;//倒计时
    public UILabel diomondLabel;//钻石数量
    public UILabel goldLabel;//金币数量
    public UILabel militaryLabel;//军粮数量
    public UILabel ironLabel;//银币数量
    public UILabel metalLabel;//军团资金
    public UILabel gGongLabel;//军团贡献
    public UILabel gloryLabel;//个人荣耀

    public ChatBar chatBar;

    public GameObject mainCamera;
    public GameObject blurCamera;

    public UISprite rightMenuSprite;
    public GameObject rMenu;

    /// <summary>
    /// Tracks whether the right-hand menu is slid out. ShowMenu flips it after starting the slide
    /// in the matching direction.
    /// </summary>
    private bool isShowMenu = false;

    public GameObject chestViewAnchor;
    private const string ChestViewAnchor = "Art/UI/ChestView/ChestContentViewAnchor";
    private const string TroopAnchor = "Art/UI/GroupFight/MyTroopAnchor";
    public GameObject myTroopAnchor;//军团防卫界面
    public GameObject msgRedPointOBJ;//新消息提示
    public GameObject fightRecordAnchor;//战斗记录界面
    public GameObject selfInfoAnchor;//自己的行军信息
    public GameObject otherInfoAnchor;//敌军或者友军信息
    public GameObject fightRecordRedPointOBJ;//战斗记录提示
    public GameObject resPointInfoAnchor;
    public GameObject groupBuildingAnchor;//军团建筑信息
    public GameObject groupFightRankAnchor;//军团排行

    public GameObject useItemAnchor;
    private const string UseItemPath = "Art/UI/UISystem/UseItemAnchor";

    public GameObject buySupplyAnchor;
    public GameObject buyIronAnchor;

    private const string BuySupplyPath = "Art/UI/UISystem/BuySupplyAnchor";//界面
    private const string BuyIronPath = "Art/UI/UISystem/BuyIronAnchor";//界面

    public GameObject VipAnchor;
    private const string VipPath = "Art/UI/UISystem/NewChongZhiAnchor";//界面
    private const string MessageBoard = "Art/UI/GroupFight/MessageBoard";
    private const string AllGroupInfoAnchor = "Art/UI/GroupFight/GroupAllInfo";//军团列表界面
    private const string GroupInfoAnchor = "Art/UI/GroupFight/GroupInfo";//军团信息界面
    private const string MemberInfoAnchor = "Art/UI/GroupFight/GroupMemberInfo";
    private const string MessageBoardAnchor = "Art/UI/GroupFight/MessageBoardAnchor";//消息面板
    private const string FightRecordAnchor = "Art/UI/GroupFight/FightRecordAnchor";//战斗记录界面
    private const string SelfInfoAnchor = "Art/UI/GroupFight/SelfInfoAnchor";//自己的行军信息路径
    private const string OtherInfoAnchor = "Art/UI/GroupFight/OtherInfoAnchor";//敌军或者友军信息路径
    private const string ResPointInfoAnchor = "Art/UI/GroupFight/ResPointInfoAnchor";//资源信息面板
    private const string GroupBuildingAnchor = "Art/UI/GroupFight/GroupBuildingAnchor";//军团建筑面板
    private const string GroupFightRankAnchor = "Art/UI/GroupFight/GroupFightRankAnchor";//军团排行面板

    /// <summary>
    /// Multiplies every one-finger pan, along with the fixed 0.25 factor, before the offset reaches
    /// fightCamera.AddToPosition.
    /// </summary>
    private float moveSensitivity = 1.35f;
    public FightCamera fightCamera;

    /// <summary>
    /// While blur is true, Update ramps BlurOptimized.blurSize from blurTime. ShowRT sets blur and
    /// resets blurTime at the start of each panel-opening blur and clears blur again after its
    /// short wait.
    /// </summary>
    private bool blur = false;
    private float blurTime = 0.0f;

    public delegate void LoadingOver();//加载完成委托定义
    public LoadingOver loadingOver;//加载完成通知
    /// <summary>
    /// Accumulates frame time until it passes LoadTime. Update then resets it to zero and calls
    /// ResetRemainTime, so the countdown check runs about once per second rather than every frame.
    /// </summary>
    private float elapseTime = 0.0f;

    public UILabel tipsLabel;//TIPS文字
    public UILabel explainName;
    public UILabel explainContent;
    public GameObject exlainOBJ;//tips字面

    /// <summary>
    /// Vector2.zero means that no start position has been recorded yet. The touch code tests for it
    /// before measuring a drag and writes zero back when a finger lifts.
    /// </summary>
    private Vector2 touchPositon;//第一个手指上次位置
    private Vector2 touchPosition2;//第二个手指上次位置
    private int fingerID;
    private Vector2 oldPosition1;
    private Vector2 oldPosition2;
    private bool touchMove;
    private Camera uiCamera;
    /// <summary>
    /// Set once a pinch has passed the movement threshold. While it is set, one-finger movement
    /// does not pan, and a lift clears the flag instead of counting as a tap.
    /// </summary>
    private bool zoom;
    /// <summary>
    /// Latches after the first expiry, so ResetRemainTime shows the end-of-season message box only
    /// once.
    /// </summary>
    private bool seasonOver;
    /// <summary>
    /// Only OpenGroupBuildingAnchor and OpenMyTroopAnchor store a panel here. Back reactivates it
    /// and DisableCurrentAnchor hides it.
    /// </summary>
    private GameObject currentOpenAnchor;

    void Awake()
    {
        // Registering in Awake puts this instance on MainUI before any Start method runs, so other
        // objects can reach it during their own initialisation.
        MainUI.GetInstance().groupFightSceneUI = this;
    }

    // Use this for initialization
    void Start()
    {
        // The AudioManager calls these three methods back when the music mute, music volume or
        // clip volume changes. Loading later calls UseMute and UseVolume so the stored settings
        // are applied once the scene is ready.
        AudioManager.GetInstance().ResigerMuteFunc(new AudioManager.SetMute(SetMusicMute), AudioManager.AudioType.MUSIC);
        AudioManager.GetInstance().RegisterVolumeFunc(new AudioManager.SetVolume(SetMusicVolume), AudioManager.AudioType.MUSIC);
        AudioManager.GetInstance().RegisterVolumeFunc(new AudioManager.SetVolume(SetAudioClipVolume), AudioManager.AudioType.AUDIOCLIP);

        MessageBox.GetInstance().SetAudioSource(audioEffectSource);

        tipsLabel.text = Table.GetTipsTableData();
        // The loading coroutine starts before the tips panel, the protocol listener and the
        // RenderTexture are set up. Its first yield lets the rest of Start finish before any
        // progress is shown.
        StartCoroutine(Loading());

        LoadTips();
        // Gives the Tips singleton this object's UICamera and then clears it. Tips left over from
        // an earlier scene are discarded before this scene uses it.
        Tips.GetInstance().UICameras = GetComponent<UICamera>();
        uiCamera = GetComponent<Camera>();
        // After this call, server commands for this object arrive in UpdateProtocol. Each reply
        // that matches a request sent from this class opens its panel there.
        ProtocolMessage.GetInstance().Register(gameObject, new UpdateProtocol(UpdateProtocol));
        Tips.GetInstance().Clear();
        UpdateRes();
        // RT is sized to the main camera's pixel dimensions and has no depth buffer (0). The
        // RGB565 format has no alpha channel. Panels receive it through SetRenderTexture, and
        // ShowRT points blurCamera at it.
        RT = new RenderTexture(Camera.main.pixelWidth, Camera.main.pixelHeight, 0);
        RT.format = RenderTextureFormat.RGB565;
    }


    // Update is called once per frame
    void Update()
    {
        // With LoadTime at 1, a frame where elapseTime reaches 1.01 resets the counter and runs
        // the countdown check. Every other frame only adds Time.deltaTime.
        if (elapseTime > LoadTime)
        {
            elapseTime = 0.0f;
            ResetRemainTime();
        }
        else
        {
            elapseTime += Time.deltaTime;
        }
        if (blur)
        {
            // Mathf.Lerp clamps its factor to 0..1, so blurSize would reach 2.75 once blurTime
            // passes about 0.3 s. ShowRT switches blur off after about 0.033 s, when the factor is
            // near 0.11 and the size near 0.30.
            float currentSize = Mathf.Lerp(0f, 2.75f, blurTime * 3.33f);
            mainCamera.GetComponent<BlurOptimized>().blurSize = currentSize;
            blurTime += Time.deltaTime;
        }
        // Rewrites the countdown label every frame through Common.GetTimeFormat, converting
        // milliseconds to seconds. It uses the same endTime as ResetRemainTime, which only needs
        // to run once a second to spot expiry.
        timeLabel.text = Common.GetTimeFormat((GroupFightData.GetInstance().endTime - ClockTimerManager.GetInstance().GetCurrentServerMiliTime()) / 1000, true);
        if (Time.deltaTime > 0)
        {
            // Touch input is skipped on frames where Time.deltaTime is zero, for example while
            // time is paused.
            if (Input.touchCount > 0)
            {
                var numTouches = Input.touchCount;
                // Exactly one finger means pan or tap. Two or more fingers fall through to the
                // pinch handling, which reads only touches 0 and 1.
                if (numTouches == 1)
                {
                    Touch t = Input.GetTouch(0);

                    // Panning needs a Moved phase and no pinch in progress. A finger that pinched
                    // and then kept moving alone does not drag the camera until it lifts.
                    if (t.phase == TouchPhase.Moved && !zoom)
                    {
                        // On the first Moved frame the current position becomes the start, so
                        // delta is zero on that frame.
                        if (touchPositon.Equals(Vector2.zero))
                        {
                            touchPositon = t.position;
                        }

                        Vector2 delta = touchPositon - t.position;
                        float position = delta.sqrMagnitude;
                        // A drag starts only after the finger has moved at least 20 pixels
                        // (squared distance 400) from its start. Smaller wobbles stay taps.
                        if (position >= 20 * 20 && !touchMove)
                        {
                            touchMove = true;
                        }
                        if (touchMove)
                        {
                            // Once dragging, the camera moves only when the finger has travelled
                            // more than 5 pixels (squared 25) since the last applied step. The
                            // start position is then moved to the finger, so each step pans by the
                            // distance since the previous step.
                            if (position > 5 * 5)
                            {
                                // The ray from the UI camera checks whether the finger is over an
                                // element on the UI layer. A drag that passes over UI still
                                // advances touchPositon but does not move the camera.
                                Ray ray = uiCamera.ScreenPointToRay(new Vector3(t.position.x, t.position.y, 8.0f));
                                float xPer = 0, yPer = 0;
                                // Converts screen pixels into world distance on the terrain. A
                                // drag covers about the same ground at any camera height.
                                GetScreenPixelToWorldDistance(ref xPer, ref yPer);
                                if (!Physics.Raycast(ray, Mathf.Infinity, 1 << LayerMask.NameToLayer("UI")))
                                {
                                    // The screen x delta drives world x and the screen y delta
                                    // drives world z, with no vertical change. For example, a 40
                                    // px x-delta with xPer 0.05 gives 40 × 0.05 × 0.25 × 1.35 =
                                    // 0.675 units. The delta is start minus current, so the camera
                                    // moves against the finger.
                                    fightCamera.AddToPosition(delta.x * xPer * 0.25f * moveSensitivity, 0.0f, delta.y * yPer * 0.25f * moveSensitivity);
                                }
                                touchPositon = t.position;
                            }
                        }
                    }
                    else if (t.phase == TouchPhase.Ended)
                    {
                        // A lift counts as a tap only if no pinch and no drag happened. After a
                        // pinch, the lift only clears the zoom flag.
                        if (!zoom && !touchMove)
                        {
                            // A start position of zero means the finger never reported Moved, so
                            // the lift is treated as a tap at once. Otherwise the lift must be
                            // within 20 pixels of the recorded start.
                            if (touchPositon.Equals(Vector2.zero))
                            {
                                DealWithTouchClick(new Vector3(t.position.x, t.position.y, 8.0f));
                            }
                            else
                            {
                                Vector3 delta = touchPositon - t.position;
                                if (delta.sqrMagnitude < 20 * 20)
                                {
                                    DealWithTouchClick(new Vector3(t.position.x, t.position.y, 8.0f));
                                }
                            }
                        }
                        else
                        {
                            zoom = false;
                        }
                        // Resets the drag state and the first pinch reference so the next touch
                        // starts fresh.
                        touchPositon = Vector2.zero;
                        oldPosition1 = Vector2.zero;
                        touchMove = false;
                    }
                }
                else
                {
                    // Only the first two touches are read. Any extra fingers are ignored.
                    Touch t1 = Input.GetTouch(0);
                    Touch t2 = Input.GetTouch(1);

                    // A pinch is handled only on frames where both fingers report Moved. Frames
                    // where one finger is stationary or lifting go to the per-finger branch below.
                    if (t1.phase == TouchPhase.Moved && t2.phase == TouchPhase.Moved)
                    {
                        // Each finger records its own start position the first time both move.
                        // These starts are not advanced while pinching, so the 20-pixel test
                        // measures total travel from where the pinch began.
                        if (touchPositon.Equals(Vector2.zero))
                        {
                            touchPositon = t1.position;
                        }

                        if (touchPosition2.Equals(Vector2.zero))
                        {
                            touchPosition2 = t2.position;
                        }

                        Vector2 delta1 = touchPositon - t1.position;
                        Vector2 delta2 = touchPosition2 - t2.position;

                        Touch oneFinger = Input.GetTouch(0);//第一指针  
                        Vector2 oneFingerPos = oneFinger.position;
                        Vector2 twoFingerPos = Input.GetTouch(1).position;//第二指针 
                        //判断放大缩小  
                        if (delta1.sqrMagnitude >= 20 * 20 && delta2.sqrMagnitude >= 20 * 20)
                        {
                            // Once both fingers have each moved at least 20 pixels from their
                            // starts, every further Moved frame zooms one step. The direction
                            // comes from comparing this frame's finger spacing with the previous
                            // frame's.
                            if (isEnlarge(oldPosition1, oldPosition2, oneFingerPos, twoFingerPos))
                            {
                                fightCamera.Zoom(true);
                                fightCamera.ZoomRotate(true);
                            }
                            else
                            {
                                fightCamera.Zoom(false);
                                fightCamera.ZoomRotate(false);
                            }
                            // Setting zoom here stops the single-finger code from panning or
                            // tapping until a finger lifts.
                            zoom = true;
                        }

                        // The previous positions are updated on every frame where both fingers
                        // move, even before the threshold is met. The first zoom comparison
                        // therefore normally uses real positions rather than zero.
                        oldPosition1 = oneFingerPos;
                        oldPosition2 = twoFingerPos;
                    }
                    else
                    {
                        //第一个手指
                        if (!zoom)
                        {
                            // When the pinch is not both-moving, the first finger behaves like the
                            // single-touch path, with the same 20-pixel drag start, 5-pixel step
                            // and UI-layer check.
                            if (t1.phase == TouchPhase.Moved)
                            {
                                if (touchPositon.Equals(Vector2.zero))
                                {
                                    touchPositon = t1.position;
                                }

                                Vector2 delta = touchPositon - t1.position;
                                float position = delta.sqrMagnitude;
                                if (position >= 20 * 20 && !touchMove)
                                {
                                    touchMove = true;
                                }
                                if (touchMove)
                                {
                                    if (position > 5 * 5)
                                    {
                                        Ray ray = uiCamera.ScreenPointToRay(new Vector3(t1.position.x, t1.position.y, 8.0f));
                                        float xPer = 0, yPer = 0;
                                        GetScreenPixelToWorldDistance(ref xPer, ref yPer);
                                        if (!Physics.Raycast(ray, Mathf.Infinity, 1 << LayerMask.NameToLayer("UI")))
                                        {
                                            fightCamera.AddToPosition(delta.x * xPer * 0.25f * moveSensitivity, 0.0f, delta.y * yPer * 0.25f * moveSensitivity);
                                        }
                                        touchPositon = t1.position;
                                    }
                                }
                            }
                            else if (t1.phase == TouchPhase.Ended)
                            {
                                // The first finger's lift is tested only for distance from its
                                // start. This branch does not check touchMove before treating the
                                // lift as a tap.
                                if (touchPositon.Equals(Vector2.zero))
                                {
                                    DealWithTouchClick(new Vector3(t1.position.x, t1.position.y, 8.0f));
                                }
                                else
                                {
                                    Vector3 delta = touchPositon - t1.position;
                                    if (delta.sqrMagnitude < 20 * 20)
                                    {
                                        DealWithTouchClick(new Vector3(t1.position.x, t1.position.y, 8.0f));
                                    }
                                }
                                // Clears the first finger's start and previous pinch position
                                // after it lifts.
                                touchPositon = Vector2.zero;
                                oldPosition1 = Vector2.zero;
                            }
                        }
                        //第二个手指
                        if (t2.phase == TouchPhase.Ended)
                        {
                            // Lifting the second finger is sent straight to DealWithTouchClick
                            // unless a pinch has happened. Its travel is not measured.
                            if (!zoom)
                            {
                                DealWithTouchClick(new Vector3(t2.position.x, t2.position.y, 8.0f));
                            }
                            // Clears the second finger's start and previous pinch position after
                            // it lifts.
                            touchPosition2 = Vector2.zero;
                            oldPosition2 = Vector2.zero;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 判断双指手势是否是放大，还是缩小
    /// </summary>
    /// <param name="oP1">上一帧第一个手指的坐标1</param>
    /// <param name="oP2">上一帧第二个手指的坐标2</param>
    /// <param name="nP1">当前帧，第一个手指的坐标1</param>
    /// <param name="nP2">当前帧，第二个手指的坐标2</param>
    private bool isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        //函数传入上一次触摸两点的位置与本次触摸两点的位置计算出用户的手势  
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        // Compares the Euclidean spacing of the two fingers in the previous frame with the current
        // one. For example, a spacing of 100 then 120 returns true and zooms in. Equal spacing
        // returns false and zooms out.
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        if (leng1 < leng2)
        {
            //这个与方法里其他逻辑判断的不同之处在于两个点的距离是逐步增长的  
            //放大手势  
            return true;
        }

        return false;
    }

    /// <summary>
    /// Static, so every instance of this UI shares one texture. It is replaced each time Start
    /// runs, and panels opened afterwards receive the newest one.
    /// </summary>
    public static RenderTexture RT;

    /// <summary>
    /// Returns world units per screen pixel along the terrain's x and z axes. Panning uses these
    /// values to scale finger movement.
    /// </summary>
    void GetScreenPixelToWorldDistance(ref float xWorldDis, ref float yWorldDis)
    {
        // Takes the world-space corners of the main camera's view from NGUITools and uses them
        // only as directions from the fight camera.
        Vector3[] pointList = NGUITools.GetWorldCorners(Camera.main);
        List<Vector3> pointWorld = new List<Vector3>();
        int layerMask = 1 << LayerMask.NameToLayer("Terrain");
        int sw = Screen.width, sh = Screen.height;
        for (int i = 0; i < pointList.Length; i++)
        {
            // Casts from the fight camera through each corner onto the Terrain layer. Corners
            // whose ray misses the terrain are left out of pointWorld.
            Ray ray = new Ray(fightCamera.gameObject.transform.position, (pointList[i] - fightCamera.gameObject.transform.position).normalized);
            RaycastHit rayHit;
            // At least one ray must hit the terrain, because pointWorld[0] is read below without
            // checking the count.
            if (Physics.Raycast(ray, out rayHit, Mathf.Infinity, layerMask))
            {
                pointWorld.Add(rayHit.point);
            }
        }
        // Four sorts place the largest x, the smallest x, the largest z and the smallest z first
        // in turn. Each extreme is read from index 0 right after its sort.
        pointWorld.Sort(delegate (Vector3 left, Vector3 right)
        {
            return right.x.CompareTo(left.x);
        });
        float xMax = pointWorld[0].x;
        pointWorld.Sort(delegate (Vector3 left, Vector3 right)
        {
            return left.x.CompareTo(right.x);
        });
        float xMin = pointWorld[0].x;
        pointWorld.Sort(delegate (Vector3 left, Vector3 right)
        {
            return right.z.CompareTo(left.z);
        });
        float zMax = pointWorld[0].z;
        pointWorld.Sort(delegate (Vector3 left, Vector3 right)
        {
            return left.z.CompareTo(right.z);
        });
        float zMin = pointWorld[0].z;
        // Abs keeps the spans positive whatever the sort order.
        float xDis = Mathf.Abs(xMax - xMin);
        float zDis = Mathf.Abs(zMax - zMin);
        // Screen height is paired with the terrain's z span because vertical drags move the camera
        // along z. For example, a 30-unit x span on a 1920-pixel-wide screen gives about 0.0156
        // units per pixel.
        xWorldDis = xDis / sw;
        yWorldDis = zDis / sh;
    }

    /// <summary>
    /// Hides the panel remembered by OpenGroupBuildingAnchor or OpenMyTroopAnchor but keeps the
    /// reference, so Back can show it again.
    /// </summary>
    private void DisableCurrentAnchor()
    {
        if (currentOpenAnchor != null)
        {
            currentOpenAnchor.SetActive(false);
        }
    }

    /// <summary>
    /// Tests what lies under the tap in priority order: any UI, then tanks, then buildings. Only
    /// the first hit sends a request.
    /// </summary>
    private void DealWithTouchClick(Vector3 pos)//处理点击
    {
        RaycastHit hit;
        Ray ray = uiCamera.ScreenPointToRay(pos);
        // Any hit on the UI layer ends the method, so a tap on a panel never also selects a scene
        // object behind it.
        RaycastHit[] hits = Physics.RaycastAll(ray,Mathf.Infinity,1 << LayerMask.NameToLayer("UI"));
        if (hits.Length > 0)
        {
            return;
        }

        // Scene objects are picked with the main camera's ray. The UI test above used the UI
        // camera.
        ray = Camera.main.ScreenPointToRay(pos);
        // A tank hit sends an army detail request with the tank's PID. The info panel opens later,
        // when UpdateProtocol receives GROUPFIGHT_ARMY_INFO.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Tank")))//点击军队
        {
            string pid = hit.collider.gameObject.GetComponent<GroupFightTank>().PID;
            GameServerNetProcess.GetInstance().SendArmyDetailRequest(pid);
        }
        else if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("base")))//点击基地
        {
            // Bases and resource points share the "base" layer and the GroupFightSceneBuilding
            // component. They are told apart by whether GroupFightData holds a group base entry
            // for the ID.
            string id = hit.collider.gameObject.GetComponent<GroupFightSceneBuilding>().ID;
            GroupBaseInfo groupBaseInfo = GroupFightData.GetInstance().GetGroupBaseinfo(id);
            // With a group base entry the ID belongs to a guild base, so the guild detail request
            // is sent and GroupFightData is told to show its base info.
            if (groupBaseInfo != null)
            {
                GameServerNetProcess.GetInstance().SendGuildDetailRequest(id);
                GroupFightData.GetInstance().ShowGroupBaseInfo(id);
            }
            else
            {
                // With no group base entry the ID is treated as a resource point, and its request
                // and display call are used instead.
                GameServerNetProcess.GetInstance().SendResPointRequest(id);
                GroupFightData.GetInstance().ShowResPointInfo(id);
            }

        }
    }

    /// <summary>
    /// Splits the remaining season time into days, hours, minutes and seconds for timeLabel. When
    /// the time runs out it reports the season end once.
    /// </summary>
    void ResetRemainTime()
    {
        long miliNow = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
        // endTime and the server clock are both in milliseconds, and integer division truncates to
        // whole seconds.
        long remainTime = (GroupFightData.GetInstance().endTime - miliNow) / 1000;
        if (remainTime > 0)
        {
            // For example, 93784 s gives day 1 and hour (93784 − 86400) / 3600 = 2. Minutes are
            // (93784 − 86400 − 7200) / 60 = 3 and seconds are 93784 % 60 = 4, so the label reads
            // "1d 02:03:04".
            long day = remainTime / 86400;
            long hour = (remainTime - day * 86400) / 3600;
            long min = (remainTime - day * 86400 - hour * 3600) / 60;
            // Taking the remainder by 60 from the total gives the same seconds as subtracting the
            // larger units first.
            long sec = remainTime % 60;

            string hourStr;
            if (hour < 10)
            {
                hourStr = "0" + hour.ToString();
            }
            else
            {
                hourStr = hour.ToString();
            }

            string minStr;
            if (min < 10)
            {
                minStr = "0" + min.ToString();
            }
            else
            {
                minStr = min.ToString();
            }

            string secStr;
            if (sec < 10)
            {
                secStr = "0" + sec.ToString();
            }
            else
            {
                secStr = sec.ToString();
            }

            // The day prefix appears only for a full day or more. Shorter times show only
            // hh:mm:ss.
            if (day > 0)
            {
                timeLabel.text = string.Format("{0}d {1}:{2}:{3}", day, hourStr, minStr, secStr);
            }
            else
            {
                timeLabel.text = string.Format("{0}:{1}:{2}", hourStr, minStr, secStr);
            }
        }
        else
        {
            // Zero or negative remaining time shows a message box and pins the label at 00:00:00.
            // seasonOver stops the box from being shown again on later calls.
            if (!seasonOver)
            {
                // The box receives this gameObject and the name "Close", which matches the public
                // Close method that leaves the scene. The text comes from language key 1097.
                MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTER, GameObject.Find("UICamera"), "Close", gameObject, 
                    GameLangrage.GetCharactor("1097"), null,string.Empty,string.Empty,string.Empty, SpeckalMessageBoxType.NULL);
                timeLabel.text = string.Format("{0}:{1}:{2}", "00", "00", "00");
                seasonOver = true;
            }
        }
    }

    public void Close()
    {
        AudioManager.GetInstance().PlayCancel(audioEffectSource);
        // nextSceneName is stored on the Game instance before LoadLevel, so it is already set when
        // LoadingScene is entered.
        Game.GetInstance().nextSceneName = "MainScene2";
        Application.LoadLevel("LoadingScene");
    }

    /// <summary>
    /// Switches the main camera's blur on and points blurCamera at RT for about one frame at 30
    /// fps, then switches both off. Update ramps blurSize while blur is set.
    /// </summary>
    IEnumerator ShowRT()
    {
        mainCamera.GetComponent<BlurOptimized>().enabled = true;
        blurCamera.GetComponent<Camera>().targetTexture = RT;
        blurCamera.SetActive(true);
        blurTime = 0;
        blur = true;
        // For the length of this wait, Update grows blurSize each frame from the reset blurTime.
        yield return new WaitForSeconds(0.033f);
        blur = false;
        mainCamera.GetComponent<BlurOptimized>().enabled = false;
        blurCamera.SetActive(false);
    }

    /// <summary>
    /// Redraws the chat bar for the chat type currently selected in ChatData. Loading calls it when
    /// loading ends and UpdateProtocol calls it on REFRESH_CHAT_CALLBACK.
    /// </summary>
    public void UpdateChatBar()
    {
        chatBar.UpdateChatBar(ChatData.GetInstance().selectType);
    }

    /// <summary>
    /// 音乐mute
    /// </summary>
    /// <param name="mute"></param>
    public void SetMusicMute(bool mute)
    {
        audioSource.mute = mute;
    }

    /// <summary>
    /// 音乐音量
    /// </summary>
    /// <param name="volume"></param>
    public void SetMusicVolume(float volume)
    {
        audioSource.volume = volume;
    }

    /// <summary>
    /// Moves the bar for LoadingTime in unscaled time, then waits for the own base before revealing
    /// the scene.
    /// </summary>
    IEnumerator Loading()//加载场景
    {
        // Counts down from LoadTime using RealTime.deltaTime, so the bar advances at the same pace
        // even when Time.timeScale is changed.
        for (float loadingTime = LoadTime; loadingTime > 0.0f; loadingTime -= RealTime.deltaTime)
        {
            yield return new WaitForSeconds(RealTime.deltaTime);
            // InverseLerp maps the remaining time from LoadTime to 0 onto 0..1. For example, 0.5 s
            // left gives 0.25 + 0.5 × 0.8 = 0.65.
            loadingProgress.value = 0.25f + Mathf.InverseLerp(LoadTime, 0.0f, loadingTime) * 0.8f;
        }
        // The map's answer (SetGVGMapResponse) may come after the bar: LoadingOver shows the map and reads the own base it sets.
        while (GroupFightData.GetInstance().OwnGroupBaseinfo == null) yield return null;
        // Filled only after the own base exists. The half-second pause lets the full bar show
        // before the container is hidden.
        loadingProgress.value = 1f;
        yield return new WaitForSeconds(0.5f);
        loadingContainer.SetActive(false);
        // The stored mute and volume settings are applied before the music starts. The callbacks
        // registered in Start set audioSource first.
        AudioManager.GetInstance().UseMute();
        AudioManager.GetInstance().UseVolume();
        if (audioSource != null)
        {
            audioSource.Play();
        }
        plane.SetActive(true);
        UpdateChatBar();
        // loadingOver is called with no null check, so a handler must be assigned before loading
        // reaches this point.
        loadingOver();
    }

    /// <summary>
    /// 加载Tips界面
    /// </summary>
    void LoadTips()
    {
        // Clones the tips prefab under this UI and hands it to the Tips singleton. It is hidden
        // until Tips shows it.
        GameObject tipsOBJ = ResourceLoadManage.GetInstance().CloneResource("Art/UI/Tips/Tips", Vector3.zero, Quaternion.identity) as GameObject;
        if (tipsOBJ != null)
        {
            // Reparenting keeps the clone's world scale, so localScale is set back to one to match
            // the parent UI. Every panel clone below repeats this step.
            tipsOBJ.transform.parent = transform;
            tipsOBJ.transform.localScale = Vector3.one;
            tips = tipsOBJ;
            Tips.GetInstance().TipsUI = tips;
            tips.SetActive(false);
        }
    }

    /// <summary>
    /// 音效音量
    /// </summary>
    /// <param name="volume"></param>
    public void SetAudioClipVolume(float volume)
    {
        audioEffectSource.volume = volume;
    }

    #region UpdateRes

    /// <summary>
    /// Copies the current resource totals from GameData and GroupFightData into their labels.
    /// UpdateProtocol calls it on every command that may change them.
    /// </summary>
    void UpdateRes()
    {
        // The "N0" format adds group separators without decimals, for example 1234567 becomes
        // "1,234,567" under an English culture.
        diomondLabel.text = GameData.GetInstance().Diamond.ToString("N0");
        goldLabel.text = Common.GetNumberText(GameData.GetInstance().Gold, true, false);
        militaryLabel.text = Common.GetNumberText(GameData.GetInstance().Military, true, false);
        ironLabel.text = Common.GetNumberText(GameData.GetInstance().Iron, true, false);
        metalLabel.text = Common.GetNumberText(GroupFightData.GetInstance().Metal, true, false);
        gGongLabel.text = GroupFightData.GetInstance().Feat.ToString("N0");
        gloryLabel.text = GroupFightData.GetInstance().Glory.ToString("N0");
        // The countdown is written here only once an end time is known. endTime is in
        // milliseconds, so it is divided by 1000 before the server time in seconds is subtracted.
        if (GroupFightData.GetInstance().endTime > 0)
        {
            long time = GroupFightData.GetInstance().endTime / 1000 - ClockTimerManager.GetInstance().GetCurrentServerTime();
            timeLabel.text = Common.GetTimeFormat(time, true);
        }
    }
    #endregion
    #region updateProtocol
    /// <summary>
    /// Routes each server command, by para.CMD, to a label refresh or a panel opener. Commands not
    /// listed reach default and are ignored.
    /// </summary>
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int cmd = para.CMD;
        switch (cmd)
        {
            // These four commands only refresh the resource labels and countdown.
            case (int)ProtoCMD.SEASON_INFORMATION:
            case (int)ProtoCMD.ATTACKCITY_ARMY_INFORMATION:
            case (int)ProtoCMD.ARMY_GO_TO_FIGHT:
            case (int)ProtoCMD.RANK_LEVEL:
                {
                    UpdateRes();
                }
                break;
            // Commands that carry an ID cast para to GroupFightDataReflctive. That cast throws if
            // they arrive with a different parameter type.
            case (int)ProtoCMD.GROUPFIGHT_GROUP_INFO:
                {
                    OpenGroupInfoAnchor(((GroupFightDataReflctive)para).ID);
                }
                break;
            case (int)ProtoCMD.GROUPFIGHT_ARMY_INFO:
                {
                    OpenArmyinfo(((GroupFightDataReflctive)para).ID);
                }
                break;
            case (int)ProtoCMD.GROUPFIGHT_ALL_TROOP:
                {
                    OpenMyTroopAnchor();
                }
                break;
            case (int)ProtoCMD.GROUPFIGHT_READ_MESSAGEBOARD:
                {
                    msgRedPointOBJ.SetActive(false);
                }
                break;
            case (int)ProtoCMD.GROUPFIGHT_RESPOINT_INFO:
                {
                    OpenResPointInfoAnchor(((GroupFightDataReflctive)para).ID);
                }
                break;
            case (int)ProtoCMD.GROUPFIGHT_ALLGROUPINFO:
                {
                    OpenAllGroupInfoAnchor();
                }
                break;
            case (int)ProtoCMD.GETMEMBERINFOCALLBACK:
                {
                    OpenMemberInforAnchor();
                }
                break;
            case (int)ProtoCMD.GUILD_BUILD_INFOR_SHOW:
                {
                    OpenGroupBuildingAnchor();
                }
                break;
            // A new fight record turns the record red point on and refreshes resources.
            // OpenFightRecordAnchor turns the red point off again.
            case (int)ProtoCMD.GROUPFIGHT_READ_RECORD:
                {
                    fightRecordRedPointOBJ.SetActive(true);
                    UpdateRes();
                    break;
                }
            case (int)ProtoCMD.GROUPFIGHT_RANK_CALLBACK:
                {
                    OpenGroupFightRankAnchor();
                    break;
                }
            case (int)ProtoCMD.REFRESH_CHAT_CALLBACK:
                {
                    UpdateChatBar();
                    break;
                }
            // Requests from the chat panel open the use-item panel with GameData.UseResCount.
            // AddSupplyRes and AddIronRes pass 0 instead.
            case (int)ProtoCMD.MILITARY_FROM_CHATPANEL:
                {
                    ShowUseItemAnchor();
                    useItemAnchor.GetComponent<UseItemAnchor>().SetData(UseItemAnchor.UseItemType.USEMILITARY, GameData.UseResCount);
                }
                break;
            case (int)ProtoCMD.IRON_FROM_CHATPANEL:
                {
                    ShowUseItemAnchor();
                    useItemAnchor.GetComponent<UseItemAnchor>().SetData(UseItemAnchor.UseItemType.USEIRON, GameData.UseResCount);
                }
                break;
            // A diamond update or a not-enough-money check opens the top-up panel. It closes the
            // three purchase panels and any remembered panel so they do not stay behind it.
            case (int)ProtoCMD.DIAMOND_UPDATE:
            case (int)ProtoCMD.CHECK_MONEY_NOT_ENOUGH:
                {
                    ShowVipAnchor();
                    CloseBuyGoldUI();
                    CloseBuyIronUI();
                    CloseBuySupplyUI();
                    // Hides the remembered panel but keeps it in currentOpenAnchor, so Back can
                    // still restore it.
                    DisableCurrentAnchor();
                    break;
                }
            case (int)ProtoCMD.VIP_BUYGOLD:
                {
                    OpenBuyGoldAnchor();
                }
                break;
            case (int)ProtoCMD.VIP_BUY_SUPPLY:
                {
                    OpenBuySupplyAnchor();
                }
                break;
            case (int)ProtoCMD.VIP_BUY_IRON:
                {
                    OpenBuyIronAnchor();
                }
                break;
            case (int)ProtoCMD.VIP_REFRESH:
                {
                    UpdateRes();
                    break;
                }
            case (int)ProtoCMD.SHOWPLAYER_INFO:
                {
                    ShowPlayerInfoAnchor();
                }
                break;
            case (int)ProtoCMD.ITEM_RANDOM_DATA_SHOW:
                {
                    OpenChestViewAnchor();
                    break;
                }
            default:
                break;
        }

    }

    /// <summary>
    /// The purchase panels are created only when first opened, so each close helper checks for null
    /// first.
    /// </summary>
    private void CloseBuyGoldUI()
    {
        if (buyGoldAnchor != null)
        {
            buyGoldAnchor.SetActive(false);
        }
    }

    private void CloseBuySupplyUI()
    {
        if (buySupplyAnchor != null)
        {
            buySupplyAnchor.SetActive(false);
        }
    }
    private void CloseBuyIronUI()
    {
        if (buyIronAnchor != null)
        {
            buyIronAnchor.SetActive(false);
        }
    }
    #endregion

    #region Chat界面
    /// <summary>
    /// 休闲聊天按钮点击事件
    /// </summary>
    public void ShowChatAnchor()
    {
        // On first use the chat panel is cloned and starts without the world tab. Later calls
        // reactivate it and choose the tab from ChatData.selectType.
        if (chatAnchor == null)
        {
            chatAnchor = ResourceLoadManage.GetInstance().CloneResource(ChatPath, Vector3.zero, Quaternion.identity) as GameObject;
            if (chatAnchor != null)
            {
                chatAnchor.GetComponent<Chat>().SetAudioEffectSource(audioEffectSource);
                chatAnchor.GetComponent<Chat>().SetRenderTexture(RT);
                chatAnchor.GetComponent<Chat>().ShowWorldChat(false);
                chatAnchor.transform.parent = transform;
                chatAnchor.transform.localScale = Vector3.one;
            }
        }
        else
        {
            chatAnchor.SetActive(true);
            // selectType 0 shows world chat, 2 shows the party chat and 3 shows private chat. Any
            // other value reactivates the panel without switching tabs.
            if (ChatData.GetInstance().selectType == 0)
            {
                chatAnchor.GetComponent<Chat>().ShowWorldChat(true);
            }
            else if (ChatData.GetInstance().selectType == 2)
            {
                chatAnchor.GetComponent<Chat>().ShowPartchat();
            }
            else if (ChatData.GetInstance().selectType == 3)
            {
                chatAnchor.GetComponent<Chat>().ShowChatToPerson();
            }
        }
    }

    /// <summary>
    /// 私聊界面
    /// </summary>
    public void OpenPersonChatAchor(string pid, string name)
    {
        if (chatAnchor == null)
        {
            chatAnchor = ResourceLoadManage.GetInstance().CloneResource(ChatPath, Vector3.zero, Quaternion.identity) as GameObject;
            if (chatAnchor != null)
            {
                chatAnchor.GetComponent<Chat>().SetAudioEffectSource(audioEffectSource);
                chatAnchor.GetComponent<Chat>().SetRenderTexture(RT);
                chatAnchor.GetComponent<Chat>().ShowWorldChat(false);
                chatAnchor.transform.parent = transform;
                chatAnchor.transform.localScale = Vector3.one;
            }
        }
        else
        {
            chatAnchor.SetActive(true);
        }
        // Unlike ShowChatAnchor, this always ends on the private conversation with the given pid
        // and name, whether the panel was just created or reopened.
        chatAnchor.GetComponent<Chat>().ShowChatPerson(pid, name);
    }
    #endregion
    #region
    /// <summary>
    /// Only plays a sound, shows the connection indicator and sends the rank request. The panel
    /// opens when GROUPFIGHT_RANK_CALLBACK reaches UpdateProtocol.
    /// </summary>
    public void SendOpenGroupFightRankMsg()
    {
        PlayConfirmAudio();
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendGuildRankRequest();
    }
    #endregion
    #region 使用道具
    /// <summary>
    /// 显示UI
    /// </summary>
    public void ShowUseItemAnchor()
    {
        // Lazily creates or reactivates the use-item panel. The callers set its mode through
        // SetData right afterwards.
        if (useItemAnchor == null)
        {
            useItemAnchor = ResourceLoadManage.GetInstance().CloneResource(UseItemPath, Vector3.zero, Quaternion.identity) as GameObject;
            if (useItemAnchor != null)
            {
                useItemAnchor.transform.parent = transform;
                useItemAnchor.transform.localScale = Vector3.one;
                useItemAnchor.GetComponent<UseItemAnchor>().SetAudioEffectSource(audioEffectSource);
            }
        }
        else
        {
            useItemAnchor.SetActive(true);
        }
    }

    /// <summary>
    /// 关闭使用道具界面
    /// </summary>
    public void CloseUseitemAnchor()
    {
        if (useItemAnchor != null && useItemAnchor.activeSelf)
        {
            useItemAnchor.SetActive(false);
        }
    }

    public void AddSupplyRes()
    {
        ShowUseItemAnchor();
        // Opens the use-item panel in military mode with a count of 0. The chat route uses
        // GameData.UseResCount instead.
        useItemAnchor.GetComponent<UseItemAnchor>().SetData(UseItemAnchor.UseItemType.USEMILITARY, 0);
    }

    public void AddIronRes()
    {
        ShowUseItemAnchor();
        useItemAnchor.GetComponent<UseItemAnchor>().SetData(UseItemAnchor.UseItemType.USEIRON, 0);
    }
    #endregion

    #region
    /// <summary>
    /// 显示界面
    /// </summary>
    public void OpenGroupFightRankAnchor()
    {
        // Hides the small info panels and starts the blur before showing the rank panel.
        UnShowAnchor();
        StartCoroutine(ShowRT());
        if (groupFightRankAnchor == null)
        {
            groupFightRankAnchor = ResourceLoadManage.GetInstance().CloneResource(GroupFightRankAnchor, Vector3.zero, Quaternion.identity) as GameObject;
            if (groupFightRankAnchor != null)
            {
                groupFightRankAnchor.GetComponent<GroupFightRankAnchor>().SetRenderTexture(RT);
                groupFightRankAnchor.transform.parent = centerAnchor;
                groupFightRankAnchor.transform.localScale = Vector3.one;
            }
        }
        else
        {
            // A reopened panel gets RT again because RT is static and may have been replaced since
            // it was first created.
            groupFightRankAnchor.GetComponent<GroupFightRankAnchor>().SetRenderTexture(RT);
            groupFightRankAnchor.SetActive(true);
        }
        // SetData runs on every opening, so the rank list reflects the data from the latest
        // callback.
        groupFightRankAnchor.GetComponent<GroupFightRankAnchor>().SetData();
    }
    #endregion
    #region 聊天界面
    /// <summary>
    /// Opened through a button. Unlike the network-driven panels it also plays the confirm sound
    /// before hiding the info panels and blurring.
    /// </summary>
    public void OpenChatAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        UnShowAnchor();
        StartCoroutine(ShowRT());
        ShowChatAnchor();
    }
    #endregion
    #region
    /// <summary>
    /// Follows the same hide, blur, clone-or-reactivate and RenderTexture steps as the rank panel,
    /// then resets the building panel.
    /// </summary>
    public void OpenGroupBuildingAnchor()
    {
        UnShowAnchor();
        StartCoroutine(ShowRT());
        if (groupBuildingAnchor == null)
        {
            groupBuildingAnchor = ResourceLoadManage.GetInstance().CloneResource(GroupBuildingAnchor, Vector3.zero, Quaternion.identity) as GameObject;
            if (groupBuildingAnchor != null)
            {
                groupBuildingAnchor.GetComponent<GroupBuildingAnchorUI>().SetRenderTexture(RT);
                groupBuildingAnchor.transform.parent = centerAnchor;
                groupBuildingAnchor.transform.localScale = Vector3.one;
            }
        }
        else
        {
            groupBuildingAnchor.GetComponent<GroupBuildingAnchorUI>().SetRenderTexture(RT);
            groupBuildingAnchor.SetActive(true);
        }
        groupBuildingAnchor.GetComponent<GroupBuildingAnchorUI>().Reset();
        // Remembered so that a diamond update can hide it and Back can bring it back.
        currentOpenAnchor = groupBuildingAnchor;
    }
    #endregion
    /// <summary>
    /// 右按钮展开菜单
    /// </summary>
    public void ShowMenu()
    {
        // The slide direction is chosen from the old value before isShowMenu is flipped. Each
        // press reverses the previous slide.
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        if (!isShowMenu)
        {
            StartCoroutine(ShoeMenuAnimation(true));
        }
        else
        {
            StartCoroutine(ShoeMenuAnimation(false));
        }
        isShowMenu = !isShowMenu;
    }

    /// <summary>
    /// Slides rMenu along x by exactly the sprite's width: left to show and right to hide.
    /// </summary>
    IEnumerator ShoeMenuAnimation(bool show)
    {
        int width = rightMenuSprite.width;
        float movepixel = 0;

        while (movepixel < width)
        {
            // Moves eight sprite widths per second, so a full slide takes about 1/8 s. For
            // example, a 200 px width at 0.02 s per frame moves 32 px a frame.
            float delta = rightMenuSprite.width * Time.deltaTime * 8;
            // The last step is clamped so the total equals the width. With 192 px already moved,
            // the step is cut from 32 to 8.
            if (movepixel + delta > rightMenuSprite.width)
            {
                delta = rightMenuSprite.width - movepixel;
            }
            if (show)
            {
                Vector3 vec = new Vector3(-1, 0, 0) * delta;
                rMenu.transform.localPosition += vec;
            }
            else
            {
                Vector3 vec = new Vector3(1, 0, 0) * delta;
                rMenu.transform.localPosition += vec;
            }
            movepixel += delta;
            // Waits about one frame, using the same delta that scaled this step.
            yield return new WaitForSeconds(Time.deltaTime);
        }


    }
    #region 左菜单
    public void GoToMyCity()
    {
        PlayConfirmAudio();
        // Centres the scene on the player's own base. This relies on OwnGroupBaseinfo being set,
        // which Loading waits for before revealing the scene.
        GroupFightScene.GetInstance().LookTargetPos(GroupFightData.GetInstance().OwnGroupBaseinfo.pos);
    }

    /// <summary>
    /// 设置界面
    /// </summary>
    public void OpenConfigAnchor()
    {
        // The settings panel opens under this object rather than centerAnchor, and OpenUI is
        // called on it on every path.
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);

        UnShowAnchor();
        if (configAnchor == null)//设置界面为空，创建界面
        {
            configAnchor = ResourceLoadManage.GetInstance().CloneResource(ConfigAnchor, Vector3.zero, Quaternion.identity) as GameObject;
            if (configAnchor != null)
            {
                configAnchor.transform.parent = transform;
                configAnchor.transform.localScale = Vector3.one;
                configAnchor.GetComponent<ConfigUI>().SetAudioEffectSource(audioEffectSource);
            }
        }
        else//界面不为空，显示界面
        {
            configAnchor.SetActive(true);
        }
        configAnchor.GetComponent<ConfigUI>().OpenUI();

    }
    #endregion

    #region ResPointInfoAnchor

    public void OpenResPointInfoAnchor(string id)
    {
        UnShowAnchor();
        // The resource-point data is read before the panel is created, then passed to it on every
        // opening.
        ResPointInfo resPointInfo = GroupFightData.GetInstance().GetResPointInfo(id);
        if (resPointInfoAnchor == null)//resPointInfoAnchor界面为空，创建界面
        {
            resPointInfoAnchor = ResourceLoadManage.GetInstance().CloneResource(ResPointInfoAnchor, Vector3.zero, Quaternion.identity) as GameObject;
            if (resPointInfoAnchor != null)
            {
                resPointInfoAnchor.transform.parent = centerAnchor;
                resPointInfoAnchor.transform.localScale = Vector3.one;
            }
        }
        else//界面不为空，显示界面
        {
            resPointInfoAnchor.SetActive(true);
        }
        resPointInfoAnchor.GetComponent<ResPointUI>().SetData(resPointInfo);
    }
    #endregion

    #region BuyGoldAnchor


    /// <summary>
    /// 购买金币界面
    /// </summary>
    public void OpenBuyGoldAnchor()
    {
        // All three purchase panels share this pattern: they are parented under this object, take
        // the effects AudioSource on creation, and are refreshed each time they open.
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);

        UnShowAnchor();
        if (buyGoldAnchor == null)//buyGoldAnchor界面为空，创建界面
        {
            buyGoldAnchor = ResourceLoadManage.GetInstance().CloneResource(BuyGoldPath, Vector3.zero, Quaternion.identity) as GameObject;
            if (buyGoldAnchor != null)
            {
                buyGoldAnchor.transform.parent = transform;
                buyGoldAnchor.transform.localScale = Vector3.one;
                buyGoldAnchor.GetComponent<BuyGoldUI>().SetAudioSource(audioEffectSource);
            }
        }
        else//界面不为空，显示界面
        {
            buyGoldAnchor.SetActive(true);
        }
        // Refresh is sent by name with true. DontRequireReceiver keeps Unity from logging an error
        // if no component on the panel defines it.
        buyGoldAnchor.SendMessage("Refresh", true, SendMessageOptions.DontRequireReceiver);
    }
    #endregion

    #region BuySupplyAnchor


    /// <summary>
    /// 购买军粮界面
    /// </summary>
    public void OpenBuySupplyAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);

        UnShowAnchor();
        if (buySupplyAnchor == null)//buySupplyAnchor界面为空，创建界面
        {
            buySupplyAnchor = ResourceLoadManage.GetInstance().CloneResource(BuySupplyPath, Vector3.zero, Quaternion.identity) as GameObject;
            if (buySupplyAnchor != null)
            {
                buySupplyAnchor.transform.parent = transform;
                buySupplyAnchor.transform.localScale = Vector3.one;
                buySupplyAnchor.GetComponent<BuySupplyUI>().SetAudioSource(audioEffectSource);
            }
        }
        else//界面不为空，显示界面
        {
            buySupplyAnchor.SetActive(true);
        }
        buySupplyAnchor.SendMessage("Refresh", true, SendMessageOptions.DontRequireReceiver);
    }
    #endregion

    #region BuyIronAnchor


    /// <summary>
    /// 购买银币界面
    /// </summary>
    public void OpenBuyIronAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);

        UnShowAnchor();
        if (buyIronAnchor == null)//buyIronAnchor界面为空，创建界面
        {
            buyIronAnchor = ResourceLoadManage.GetInstance().CloneResource(BuyIronPath, Vector3.zero, Quaternion.identity) as GameObject;
            if (buyIronAnchor != null)
            {
                buyIronAnchor.transform.parent = transform;
                buyIronAnchor.transform.localScale = Vector3.one;
                buyIronAnchor.GetComponent<BuyIronUI>().SetAudioSource(audioEffectSource);
            }
        }
        else//界面不为空，显示界面
        {
            buyIronAnchor.SetActive(true);
        }
        buyIronAnchor.SendMessage("Refresh", true, SendMessageOptions.DontRequireReceiver);
    }
    #endregion

    #region
    /// <summary>
    /// Shows the chest contents from GameData.itemRandomInfoResponse without the blur step.
    /// </summary>
    public void OpenChestViewAnchor()
    {
        UnShowAnchor();
        if (chestViewAnchor == null)
        {
            chestViewAnchor = ResourceLoadManage.GetInstance().CloneResource(ChestViewAnchor, Vector3.zero, Quaternion.identity) as GameObject;
            if (chestViewAnchor != null)
            {
                chestViewAnchor.transform.parent = transform;
                chestViewAnchor.transform.localScale = Vector3.one;
                // A fresh clone is activated and filled at once.
                chestViewAnchor.SetActive(true);
                chestViewAnchor.GetComponent<ChestContentViewUI>().SetData(GameData.GetInstance().itemRandomInfoResponse.ress, GameData.GetInstance().itemRandomInfoResponse.itemIds, GameData.GetInstance().PressItemName,
                    GameData.GetInstance().itemRandomInfoResponse.ressCnt, GameData.GetInstance().itemRandomInfoResponse.itemCnt, GameData.GetInstance().itemRandomInfoResponse.all);
            }
        }
        else if (!chestViewAnchor.activeSelf)
        {
            // A hidden panel is reactivated and refilled. If the panel is already visible nothing
            // is updated.
            chestViewAnchor.SetActive(true);
            chestViewAnchor.GetComponent<ChestContentViewUI>().SetData(GameData.GetInstance().itemRandomInfoResponse.ress, GameData.GetInstance().itemRandomInfoResponse.itemIds, GameData.GetInstance().PressItemName,
                   GameData.GetInstance().itemRandomInfoResponse.ressCnt, GameData.GetInstance().itemRandomInfoResponse.itemCnt, GameData.GetInstance().itemRandomInfoResponse.all);
        }
    }
    #endregion
    #region
    /// <summary>
    /// 显示军队信息界面
    /// </summary>
    public void ShowMyTroopAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        // Only sends the player detail request. OpenMyTroopAnchor runs when GROUPFIGHT_ALL_TROOP
        // reaches UpdateProtocol.
        GameServerNetProcess.GetInstance().SendPlayerDetailRequest();
    }

    public void ShowGroupBuildingAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        // Requests building info for the player's own base, so OwnGroupBaseinfo must already be
        // set. The reply command GUILD_BUILD_INFOR_SHOW opens the panel.
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendGuildBuildingInfoRequest(GroupFightData.GetInstance().OwnGroupBaseinfo.ID);
    }

    /// <summary>
    /// 显示军队信息
    /// </summary>
    public void OpenMyTroopAnchor()
    {
        // Hides the info panels, blurs, and rebuilds the troop list every time the troop panel
        // opens.
        UnShowAnchor();
        StartCoroutine(ShowRT());
        if (myTroopAnchor == null)
        {
            myTroopAnchor = ResourceLoadManage.GetInstance().CloneResource(TroopAnchor, Vector3.zero, Quaternion.identity) as GameObject;
            if (myTroopAnchor != null)
            {
                myTroopAnchor.GetComponent<MyTroopUI>().SetRenderTexture(RT);
                // CreateTroop runs as a coroutine on this component rather than on the panel, so
                // it is not tied to the panel's active state.
                StartCoroutine(myTroopAnchor.GetComponent<MyTroopUI>().CreateTroop());
                myTroopAnchor.transform.parent = centerAnchor;
                myTroopAnchor.transform.localScale = Vector3.one;
            }
        }
        else
        {
            // On reopening, the coroutine starts before the panel is reactivated, which works
            // because this component hosts it.
            myTroopAnchor.GetComponent<MyTroopUI>().SetRenderTexture(RT);
            StartCoroutine(myTroopAnchor.GetComponent<MyTroopUI>().CreateTroop());
            myTroopAnchor.SetActive(true);
        }
        // Remembered so that a diamond update can hide it and Back can restore it.
        currentOpenAnchor = myTroopAnchor;
    }
    #endregion
    #region MessageBoard
    /// <summary>
    /// 消息版面
    /// </summary>
    public void OpenMessageBoard(GroupBaseInfo groupBaseInfo)
    {
        // Does not call UnShowAnchor itself, but UnShowAnchor does hide this board when other info
        // panels open.
        if (messageBoard == null)//界面创建
        {
            messageBoard = ResourceLoadManage.GetInstance().CloneResource(MessageBoard, Vector3.zero, Quaternion.identity) as GameObject;
            if (messageBoard != null)
            {
                messageBoard.transform.parent = centerAnchor;
                messageBoard.transform.localScale = Vector3.one;
            }
        }
        else
        {
            messageBoard.SetActive(true);
        }
        // Passes the group's icon, short name, full name, leader name and ID. groupBaseInfo must
        // not be null.
        messageBoard.GetComponent<MessageBoard>().SetData(
            groupBaseInfo.icon, groupBaseInfo.contractionName, groupBaseInfo.name, groupBaseInfo.leaderName, groupBaseInfo.ID);
    }

    /// <summary>
    /// 显示消息面板
    /// </summary>
    public void OpenMessageBoardAnchor()
    {
        // Opening the message panel marks messages as seen by hiding msgRedPointOBJ, as
        // GROUPFIGHT_READ_MESSAGEBOARD does.
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        UnShowAnchor();
        StartCoroutine(ShowRT());

        if (messageBoardAnchor == null)
        {
            messageBoardAnchor = ResourceLoadManage.GetInstance().CloneResource(MessageBoardAnchor, Vector3.zero, Quaternion.identity) as GameObject;
            if (messageBoardAnchor != null)
            {
                messageBoardAnchor.GetComponent<MessageBoardAnchorUI>().SetRenderTexture(RT);
                messageBoardAnchor.transform.parent = centerAnchor;
                messageBoardAnchor.transform.localScale = Vector3.one;
            }
        }
        else
        {
            messageBoardAnchor.GetComponent<MessageBoardAnchorUI>().SetRenderTexture(RT);
            messageBoardAnchor.SetActive(true);
        }
        messageBoardAnchor.GetComponent<MessageBoardAnchorUI>().SetData();
        msgRedPointOBJ.SetActive(false);
    }
    #endregion

    #region

    /// <summary>
    /// Reads the group base info after the panel is ready and passes it on. A gid with no entry
    /// passes the lookup's result unchanged.
    /// </summary>
    public void OpenGroupInfoAnchor(string gid)
    {
        UnShowAnchor();
        if (groupInfoAnchor == null)//界面创建
        {
            groupInfoAnchor = ResourceLoadManage.GetInstance().CloneResource(GroupInfoAnchor, Vector3.zero, Quaternion.identity) as GameObject;
            if (groupInfoAnchor != null)
            {
                groupInfoAnchor.transform.parent = centerAnchor;
                groupInfoAnchor.transform.localScale = Vector3.one;
            }
        }
        else
        {
            groupInfoAnchor.SetActive(true);
        }
        GroupBaseInfo groupBaseInfo = GroupFightData.GetInstance().GetGroupBaseinfo(gid);
        groupInfoAnchor.GetComponent<GroupInfoUI>().SetData(groupBaseInfo);
    }

    /// <summary>
    /// Hides the six small info panels that any of them can replace: resource point, own army,
    /// other army, group, all groups and the message board. The larger panels are not touched.
    /// </summary>
    void UnShowAnchor()
    {
        if (resPointInfoAnchor != null)
        {
            resPointInfoAnchor.SetActive(false);
        }
        if (selfInfoAnchor != null)
        {
            selfInfoAnchor.SetActive(false);
        }
        if (otherInfoAnchor != null)
        {
            otherInfoAnchor.SetActive(false);
        }
        if (groupInfoAnchor != null)
        {
            groupInfoAnchor.SetActive(false);
        }
        if (allGroupInfoAnchor != null)
        {
            allGroupInfoAnchor.SetActive(false);
        }
        if (messageBoard != null)
        {
            messageBoard.SetActive(false);
        }
    }

    public void OpenArmyinfo(string pid)
    {
        FightUnit fightUnit = GroupFightData.GetInstance().GetFightUnit(pid);

        UnShowAnchor();
        // The player's own army uses selfInfoAnchor and any other army uses otherInfoAnchor. Both
        // receive the same fields from the FightUnit looked up for pid.
        if (pid == Game.GetInstance().Pid)
        {
            if (selfInfoAnchor == null)//界面创建
            {
                selfInfoAnchor = ResourceLoadManage.GetInstance().CloneResource(SelfInfoAnchor, Vector3.zero, Quaternion.identity) as GameObject;
                if (selfInfoAnchor != null)
                {
                    selfInfoAnchor.transform.parent = centerAnchor;
                    selfInfoAnchor.transform.localScale = Vector3.one;
                }
            }
            else
            {
                selfInfoAnchor.SetActive(true);
            }
            // fightUnit is read without a null check, so pid must already exist in GroupFightData
            // when GROUPFIGHT_ARMY_INFO arrives.
            selfInfoAnchor.GetComponent<ArmyInfoUI>().SetData(fightUnit.PID,
                fightUnit.icon,
                fightUnit.armyName,
                fightUnit.might,
                fightUnit.groupName,
                fightUnit.targetPos,
                fightUnit.armyList,
                fightUnit.armyDeedList,
                fightUnit.endTime);
        }
        else
        {
            if (otherInfoAnchor == null)//界面创建
            {
                otherInfoAnchor = ResourceLoadManage.GetInstance().CloneResource(OtherInfoAnchor, Vector3.zero, Quaternion.identity) as GameObject;
                if (otherInfoAnchor != null)
                {
                    otherInfoAnchor.transform.parent = centerAnchor;
                    otherInfoAnchor.transform.localScale = Vector3.one;
                }
            }
            else
            {
                otherInfoAnchor.SetActive(true);
            }
            otherInfoAnchor.GetComponent<ArmyInfoUI>().SetData(fightUnit.PID,
                fightUnit.icon,
                fightUnit.armyName,
                fightUnit.might,
                fightUnit.groupName,
                fightUnit.targetPos,
                fightUnit.armyList,
                fightUnit.armyDeedList,
                fightUnit.endTime);
        }
        // Turned off after the panel is filled, matching the Common.ShowConnectUI(true, false)
        // calls made before requests elsewhere in this class.
        Common.ShowConnectUI(false, false);
    }
    #endregion

    #region
    /// <summary>
    /// Opens the list of all groups over the group info panel.
    /// </summary>
    public void OpenAllGroupInfoAnchor()
    {
        UnShowAnchor();
        if (allGroupInfoAnchor == null)//界面创建
        {
            allGroupInfoAnchor = ResourceLoadManage.GetInstance().CloneResource(AllGroupInfoAnchor, Vector3.zero, Quaternion.identity) as GameObject;
            if (allGroupInfoAnchor != null)
            {
                allGroupInfoAnchor.transform.parent = centerAnchor;
                allGroupInfoAnchor.transform.localScale = Vector3.one;
            }
        }
        else
        {
            allGroupInfoAnchor.SetActive(true);
        }
        // groupInfoAnchor is dereferenced without a null check, so the group info panel must have
        // been created before this list is opened.
        groupInfoAnchor.SetActive(false);
        allGroupInfoAnchor.GetComponent<GroupAllInfoUI>().SetData();
    }
    #endregion
    public void ShowPlayerInfoAnchor()
    {
        if (playerInfoAnchor == null)
        {
            playerInfoAnchor = ResourceLoadManage.GetInstance().CloneResource(PlayerInfoPath, Vector3.zero, Quaternion.identity) as GameObject;
            if (playerInfoAnchor != null)
            {
                playerInfoAnchor.transform.parent = transform;
                playerInfoAnchor.transform.localScale = Vector3.one;
                // A new clone is left inactive. Every call, new or reused, then fills it from
                // GroupFightData.showPlayerResponse and calls OpenUI.
                playerInfoAnchor.SetActive(false);
            }
        }
        // The integer argument 2 and the effects AudioSource are passed through to
        // ShowPersonInformation unchanged.
        playerInfoAnchor.GetComponent<ShowChatInformation>().ShowPersonInformation(GroupFightData.GetInstance().showPlayerResponse.name, GroupFightData.GetInstance().showPlayerResponse.level, GroupFightData.GetInstance().showPlayerResponse.legionName,
            GroupFightData.GetInstance().showPlayerResponse.power, GroupFightData.GetInstance().showPlayerResponse.vip, GroupFightData.GetInstance().showPlayerResponse.icon,
            GroupFightData.GetInstance().showPlayerResponse.pid, GroupFightData.GetInstance().showPlayerResponse.isfriend, 2, audioEffectSource);
        playerInfoAnchor.GetComponent<ShowChatInformation>().IsGroupFightScene = true;
        // IsGroupFightScene is set before OpenUI on every call.
        playerInfoAnchor.GetComponent<ShowChatInformation>().OpenUI();
    }

    #region
    /// <summary>
    /// Replaces the group info panel with the member list. This calls neither UnShowAnchor nor the
    /// confirm sound, and needs groupInfoAnchor to exist.
    /// </summary>
    public void OpenMemberInforAnchor()
    {
        StartCoroutine(ShowRT());
        groupInfoAnchor.SetActive(false);
        if (groupFightMemberInfoAnchor == null)//界面创建
        {
            groupFightMemberInfoAnchor = ResourceLoadManage.GetInstance().CloneResource(MemberInfoAnchor, Vector3.zero, Quaternion.identity) as GameObject;
            if (groupFightMemberInfoAnchor != null)
            {
                groupFightMemberInfoAnchor.GetComponent<GroupFightMemberInfoAnchor>().SetRenderTexture(RT);
                groupFightMemberInfoAnchor.transform.parent = centerAnchor;
                groupFightMemberInfoAnchor.transform.localScale = Vector3.one;
            }
        }
        else
        {
            groupFightMemberInfoAnchor.GetComponent<GroupFightMemberInfoAnchor>().SetRenderTexture(RT);
            groupFightMemberInfoAnchor.SetActive(true);
        }
        groupFightMemberInfoAnchor.GetComponent<GroupFightMemberInfoAnchor>().SetData();
    }
    #endregion
    #region 战斗记录界面
    /// <summary>
    /// Opening the record panel clears the red point that GROUPFIGHT_READ_RECORD turned on, then
    /// resets the panel's list.
    /// </summary>
    public void OpenFightRecordAnchor()
    {
        StartCoroutine(ShowRT());
        if (fightRecordAnchor == null)//界面创建
        {
            fightRecordAnchor = ResourceLoadManage.GetInstance().CloneResource(FightRecordAnchor, Vector3.zero, Quaternion.identity) as GameObject;
            if (fightRecordAnchor != null)
            {
                fightRecordAnchor.GetComponent<FightRecordAnchor>().SetRenderTexture(RT);
                fightRecordAnchor.transform.parent = centerAnchor;
                fightRecordAnchor.transform.localScale = Vector3.one;
            }
        }
        else
        {
            fightRecordAnchor.GetComponent<FightRecordAnchor>().SetRenderTexture(RT);
            fightRecordAnchor.SetActive(true);
        }
        fightRecordRedPointOBJ.SetActive(false);
        fightRecordAnchor.GetComponent<FightRecordAnchor>().Reset();
    }
    #endregion
    #region VipAnchor


    /// <summary>
    /// 充值界面
    /// </summary>
    public void ShowVipAnchor()
    {
        // ShowAchor runs only when the panel is first cloned. Later calls just reactivate it.
        PlayConfirmAudio();
        if (VipAnchor == null)//界面为空，创建界面
        {
            VipAnchor = ResourceLoadManage.GetInstance().CloneResource(VipPath, Vector3.zero, Quaternion.identity) as GameObject;
            if (VipAnchor != null)
            {
                VipAnchor.transform.parent = transform;
                VipAnchor.transform.localScale = Vector3.one;
                VipAnchor.GetComponent<NewChongZhi>().SetAudioSource(audioEffectSource);
                VipAnchor.GetComponent<NewChongZhi>().ShowAchor();
            }
        }
        else//界面不为空，显示界面
        {
            VipAnchor.SetActive(true);
        }
    }
    #endregion
    /// <summary>
    /// Brings back the panel remembered in currentOpenAnchor and then clears it. Later calls do
    /// nothing until another building or troop panel is opened.
    /// </summary>
    public void Back()
    {
        if (currentOpenAnchor != null)
        {
            currentOpenAnchor.SetActive(true);
            currentOpenAnchor = null;
        }
    }

    #region tips栏解释
    public void ShowMetalExplain()
    {
        // The three explain buttons map to types 2, 3 and 4 of ShowExplain.
        ShowExplain(2);
    }
    public void ShowMilitaryExplain()
    {
        ShowExplain(3);
    }
    public void ShowHonorExplain()
    {
        ShowExplain(4);
    }

    /// <summary>
    /// Each type from 1 to 11 fills the title and body from a pair of language keys. Any other
    /// value keeps the previous texts, and the box is still shown.
    /// </summary>
    public void ShowExplain(int type)//显示的类型
    {
        switch (type)
        {
            case 1://生命值
                explainName.text = GameLangrage.GetCharactor("955");
                explainContent.text = GameLangrage.GetCharactor("1125");
                break;
            case 2://军团资金
                explainName.text = GameLangrage.GetCharactor("1126");
                explainContent.text = GameLangrage.GetCharactor("1127");
                break;
            case 3://军团后勤
                explainName.text = GameLangrage.GetCharactor("1128");
                explainContent.text = GameLangrage.GetCharactor("1129");
                break;
            case 4://个人荣耀
                explainName.text = GameLangrage.GetCharactor("941");
                explainContent.text = GameLangrage.GetCharactor("1130");
                break;
            case 5://个人贡献
                explainName.text = GameLangrage.GetCharactor("1037");
                explainContent.text = GameLangrage.GetCharactor("1131");
                break;
            case 6://军团贡献
                explainName.text = GameLangrage.GetCharactor("598");
                explainContent.text = GameLangrage.GetCharactor("1132");
                break;
            case 7://后勤
                explainName.text = GameLangrage.GetCharactor("979");
                explainContent.text = GameLangrage.GetCharactor("1133");
                break;
            case 8://银币
                explainName.text = GameLangrage.GetCharactor("937");
                explainContent.text = GameLangrage.GetCharactor("1134");
                break;
            case 9://金币
                explainName.text = GameLangrage.GetCharactor("981");
                explainContent.text = GameLangrage.GetCharactor("1135");
                break;
            case 10://钻石
                explainName.text = GameLangrage.GetCharactor("931");
                explainContent.text = GameLangrage.GetCharactor("1136");
                break;
            case 11://活动
                explainName.text = GameLangrage.GetCharactor("474");
                explainContent.text = GameLangrage.GetCharactor("1137");
                break;
        }
        // Shown after the texts are set. CloseExplain hides it again.
        exlainOBJ.SetActive(true);
    }


    public void CloseExplain()
    {
        exlainOBJ.SetActive(false);
    }
    #endregion
    /// <summary>
    /// Button helpers that play the cancel or confirm sound on the shared effects AudioSource.
    /// </summary>
    public void PlayCancelAudio()
    {
        AudioManager.GetInstance().PlayCancel(audioEffectSource);
    }
    public void PlayConfirmAudio()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
    }
}
