/*
 * Drives a scripted tutorial battle as a linear state machine over OPERATESTEP. Input handlers
 * from the fight UI (SelectSolider, ClickSkill, UseSkill and so on) act only when the current step
 * matches. They either advance the step at once or start a timer that Update checks before calling
 * Finish. Each advance logs the finished step to the game server and raises textNumber, which
 * indexes the hint text. ShowStep then activates that step's hint panel and block masks.
 * showHintUI and blockUI hold the panels for the current step, so ShowStep must run before
 * CloseHintUI or a later advance uses them.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewPlayerSectionUI : MonoBehaviour
{
    /// <summary>
    /// Values start at 1, so a step value minus 1 indexes logText, and adding 1 to the value gives
    /// the next step.
    /// </summary>
    public enum OPERATESTEP
    {
        SELECTSOLIDER = 1,//选择士兵
        MOVECAMERA,//移动镜头
        MOVESUB1,//移动士兵
        CLICKSKILL,//选择技能
        USESKILL,//使用技能
        RESETCAMERAPOS,//重置镜头位置
        SELECTALLPLAYER, //全选
        KillALLENEMY, //全员进攻
    }
    /// <summary>
    /// Indexed by step value minus 1; the ninth entry lies past KillALLENEMY.
    /// </summary>
    public string[] logText = new string[] { "选择士兵", "选择士兵", "移动士兵到指定地点", "选择技能", "使用技能", "镜头复位", "全选", "全员进攻", "引导战斗胜利" };

    private OPERATESTEP stepNumber = OPERATESTEP.SELECTSOLIDER;

    /// <summary>
    /// Seconds measured by Update from StartTick before the timed steps call Finish.
    /// </summary>
    private const float moveCameraTime = 1.5f;
    private const float selectSoliderTime = 0.3f;
    private const float skillTime = 6f;

    public List<Transform> blockList;
    public List<Transform> aspectUIList;
    public List<GameObject> noAspectUIList;

    public Transform selectSolider;
    public Transform selectTank;
    public Transform selectEmeny;
    public Transform selectStrongField;
    public Transform selectPlayerEffect;
    public Transform selectEmenyEffect;
    public Transform cameraMovePos1;
    public GameObject zhiOBJ;
    public GameObject quanOBJ;


    /// <summary>
    /// Hint panel activated by the last ShowStep; CloseHintUI hides whatever this holds.
    /// </summary>
    GameObject showHintUI;
    /// <summary>
    /// Input mask hidden by ShowStep for the current step; Finish and TaskOver show it again when
    /// leaving the step.
    /// </summary>
    GameObject blockUI;
    bool isStartTick;
    float elapseTime;
    /// <summary>
    /// Index into piotTextList, raised once per step advance so it follows stepNumber.
    /// </summary>
    int textNumber;

    List<string> piotTextList;

    /// <summary>
    /// Set in Awake, so GetInstance returns null until this component has woken.
    /// </summary>
    static NewPlayerSectionUI newPlayerSectionUI;
    public List<GameObject> selectActorTypeBlockList;

    public static NewPlayerSectionUI GetInstance()
    {
        return newPlayerSectionUI;
    }

    void Awake()
    {
        newPlayerSectionUI = this;
    }

    public OPERATESTEP GetStep()
    {
        return stepNumber;
    }

    const string iconName = "14001";
    const int itemID = 40000001;
    /// <summary>
    /// Installed by ShowStep at KillALLENEMY as the fight UI clock callback; it hides both guide
    /// images, logs the step and removes itself so it runs once.
    /// </summary>
    public void UnShowGuideImage()
    {
        zhiOBJ.SetActive(false);
        quanOBJ.SetActive(false);
        // Log id is 1 plus step times 0.001, e.g. KillALLENEMY (8) gives 1.008.
        GameServerNetProcess.GetInstance().SendLogGuideRequest(1 + (int)stepNumber * 0.001f, logText[(int)stepNumber - 1]);
        MainUI.GetInstance().fightUI.clockEventFunc = null;
    }

    /// <summary>
    /// Tells the camera code whether dragging is allowed: true only in MOVECAMERA, MOVESUB1 and
    /// KillALLENEMY. The first drag in MOVECAMERA hides the hint and starts the 1.5 s timer; later
    /// drags in that step do not restart it.
    /// </summary>
    public bool MoveFightCamera()
    {
        if (stepNumber == OPERATESTEP.MOVECAMERA)
        {
            if (!isStartTick)
            {
                CloseHintUI();
                StartTick();
            }

            return true;
        }
        else if (stepNumber == OPERATESTEP.MOVESUB1)
        {
            return true;
        }
        else if (stepNumber == OPERATESTEP.KillALLENEMY)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Filters what a touch may hit for the current step. All targets are blocked in the camera,
    /// reset, skill-click and select-all steps. Only players can be hit in SELECTSOLIDER and only
    /// terrain in USESKILL. Other steps allow all three.
    /// </summary>
    public void GetHitRes(out bool hitEmeny, out bool hitPlayer, out bool hitTerrain)
    {
        hitEmeny = true;
        hitPlayer = true;
        hitTerrain = true;

        if (stepNumber == OPERATESTEP.MOVECAMERA || stepNumber == OPERATESTEP.RESETCAMERAPOS ||
            stepNumber == OPERATESTEP.CLICKSKILL || stepNumber == OPERATESTEP.SELECTALLPLAYER)
        {
            hitEmeny = false;
            hitPlayer = false;
            hitTerrain = false;

        }
        else if (stepNumber == OPERATESTEP.SELECTSOLIDER)
        {
            hitEmeny = false;
            hitTerrain = false;
        }
        else if (stepNumber == OPERATESTEP.USESKILL)
        {
            hitPlayer = false;
            hitEmeny = false;
        }

        return;
    }

    public void SelectSolider()
    {
        if (stepNumber.Equals(OPERATESTEP.SELECTSOLIDER))
        {
            selectPlayerEffect.gameObject.SetActive(false);
            CloseHintUI();
            StartTick();
        }

        return;
    }

    /// <summary>
    /// Places a highlight marker: types 1 and 3 move the player marker one unit above the soldier
    /// or tank, while 2, 4 and 5 move the enemy marker half a unit above the move target, enemy or
    /// strong field. Other values do nothing.
    /// </summary>
    public void ShowEffect(int type)
    {
        if (type == 1)
        {
            selectPlayerEffect.position = selectSolider.position + Vector3.up;
            selectPlayerEffect.gameObject.SetActive(true);
        }
        else if (type == 2)
        {//移动 移动到此处
            selectEmenyEffect.position = cameraMovePos1.position + Vector3.up * 0.5f;
            selectEmenyEffect.gameObject.SetActive(true);
        }
        else if (type == 3)
        {
            selectPlayerEffect.position = selectTank.position + Vector3.up;
            selectPlayerEffect.gameObject.SetActive(true);
        }
        else if (type == 4)
        {
            selectEmenyEffect.position = selectEmeny.position + Vector3.up * 0.5f;
            selectEmenyEffect.gameObject.SetActive(true);
        }
        else if (type == 5)
        {
            selectEmenyEffect.position = selectStrongField.position + Vector3.up * 0.5f;
            selectEmenyEffect.gameObject.SetActive(true);
        }
        return;
    }

    void Start()
    {
        // Both lists are aspect-adjusted once here, before ShowStep activates any of their panels.
        for (int a = 0; a < aspectUIList.Count; a++)
        {
            Common.AdjustScreenAspect(aspectUIList[a]);
        }

        for (int a = 0; a < blockList.Count; a++)
        {
            Common.AdjustScreenAspect(blockList[a]);
        }

        piotTextList = Table.GetNewPlayerHintData();

        // Lets the fight level advance the tutorial through TaskOver when a scripted task
        // completes.
        FightLevel.GetInstance().taskOverFunc = TaskOver;
    }

    /// <summary>
    /// Finish is the full advance: SDK event, server log, step+1, message, mask restore, then
    /// ShowStep for the new step.
    /// </summary>
    public void Finish()
    {
        // Event value is step/10 + 9, e.g. leaving MOVECAMERA (2) sends "9.2".
        SDKManager.SendEventGuide((((int)this.stepNumber / 10.0f) + 9).ToString());
        GameServerNetProcess.GetInstance().SendLogGuideRequest(1 + (int)stepNumber * 0.001f, logText[(int)stepNumber - 1]);
        stepNumber = (OPERATESTEP)((int)stepNumber + 1);
        Message.ShowMessage(GameLangrage.GetCharactor("411"));

        if (blockUI != null)
        {//屏蔽不必要的操作
            blockUI.SetActive(true);
        }

        textNumber++;

        ShowStep();

        return;
    }

    public void CloseHintUI()
    {
        showHintUI.SetActive(false);

        return;
    }

    /// <summary>
    /// Advances like Finish but sends no SDK event and does not call ShowStep; the next step's UI
    /// appears only when TaskStart is called. No log is sent when leaving KillALLENEMY.
    /// </summary>
    public void TaskOver()
    {
        selectEmenyEffect.gameObject.SetActive(false);

        CloseHintUI();
        if (stepNumber != OPERATESTEP.KillALLENEMY)
        {
            GameServerNetProcess.GetInstance().SendLogGuideRequest(1 + (int)stepNumber * 0.001f, logText[(int)stepNumber - 1]);
        }
        stepNumber = (OPERATESTEP)((int)stepNumber + 1);

        if (blockUI != null)
        {//屏蔽不必要的操作
            blockUI.SetActive(true);
        }

        textNumber++;
    }

    public void TaskStart()
    {
        ShowStep();
    }

    public void ClickCameraResetPosition()
    {
        if (stepNumber.Equals(OPERATESTEP.RESETCAMERAPOS))
        {
            CloseHintUI();
            Finish();
        }

        return;
    }

    /// <summary>
    /// Advances inline rather than through Finish, so no SDK event or message is shown. It restores
    /// blockList[1], which ShowStep hid for this step.
    /// </summary>
    public void ClickSkill()
    {
        if (stepNumber.Equals(OPERATESTEP.CLICKSKILL))
        {
            CloseHintUI();
            blockUI.SetActive(true);
            GameServerNetProcess.GetInstance().SendLogGuideRequest(1 + (int)stepNumber * 0.001f, logText[(int)stepNumber - 1]);
            stepNumber = (OPERATESTEP)((int)stepNumber + 1);
            textNumber++;
            ShowStep();
        }

        return;
    }

    public void ClickMiniMap()
    {
    }

    public void SelectAllPlayer()
    {
        if (stepNumber.Equals(OPERATESTEP.SELECTALLPLAYER))
        {
            CloseHintUI();
            StartTick();
        }
    }

    /// <summary>
    /// Runs with no step check; the timer only ends the step in Update while the step is USESKILL,
    /// after 6 s.
    /// </summary>
    public void UseSkill()
    {
        CloseHintUI();
        selectEmenyEffect.gameObject.SetActive(false);
        StartTick();

        return;
    }

    public void ShowStep()
    {
        switch (stepNumber)
        {
            // Each case activates one panel, records it in showHintUI and fills its text. Panels
            // are opened by index, so the list order in the scene must match these cases.
            case OPERATESTEP.SELECTSOLIDER://选择士兵
                aspectUIList[1].gameObject.SetActive(true);
                showHintUI = aspectUIList[1].gameObject;
                ShowPiot();
                ShowEffect(1);
                MainUI.GetInstance().fightUI.CameraResetPosition();
                break;
            case OPERATESTEP.MOVECAMERA://滑动屏幕
                aspectUIList[0].gameObject.SetActive(true);
                showHintUI = aspectUIList[0].gameObject;
                ShowPiot();
                break;
            case OPERATESTEP.MOVESUB1://士兵移动
                MainUI.GetInstance().fightUI.LookAt(cameraMovePos1.position);
                aspectUIList[2].gameObject.SetActive(true);
                showHintUI = aspectUIList[2].gameObject;
                ShowPiot();

                ShowEffect(2);
                break;
            case OPERATESTEP.RESETCAMERAPOS://点击回归镜头
                noAspectUIList[2].gameObject.SetActive(true);
                showHintUI = noAspectUIList[2].gameObject;
                // Opening this step's hole: block 2 is hidden so the reset button can be pressed,
                // and it is remembered so Finish can restore it.
                blockList[2].gameObject.SetActive(false);
                blockUI = blockList[2].gameObject;
                ShowPiot();
                break;
            case OPERATESTEP.CLICKSKILL://选择技能
                // Restores the reset-step mask before opening mask 1 for the skill button.
                blockList[2].gameObject.SetActive(true);
                noAspectUIList[1].gameObject.SetActive(true);
                showHintUI = noAspectUIList[1].gameObject;
                blockList[1].gameObject.SetActive(false);
                blockUI = blockList[1].gameObject;
                MainUI.GetInstance().fightUI.LookAt(selectEmeny.position);
                ShowPiot();
                break;
            case OPERATESTEP.USESKILL://使用技能
                aspectUIList[5].gameObject.SetActive(true);
                showHintUI = aspectUIList[5].gameObject;
                ShowPiot();
                break;
            case OPERATESTEP.SELECTALLPLAYER://全选
                noAspectUIList[0].gameObject.SetActive(true);
                showHintUI = noAspectUIList[0].gameObject;

                for (int a = 0; a < blockList.Count; a++)
                {//减少不必要的操作
                    blockList[a].gameObject.SetActive(false);
                }
                // Every mask is hidden and mask 0 becomes blockUI, so only mask 0 returns on the
                // next advance.
                blockUI = blockList[0].gameObject;
                ShowPiot();
                break;
            // Final step: all masks and actor-type blocks are cleared. blockUI is not reassigned
            // here, so TaskOver after this step re-shows the mask stored by SELECTALLPLAYER.
            case OPERATESTEP.KillALLENEMY:
                aspectUIList[6].gameObject.SetActive(true);
                showHintUI = aspectUIList[6].gameObject;
                for (int a = 0; a < blockList.Count; a++)
                {//减少不必要的操作
                    blockList[a].gameObject.SetActive(false);
                }
                ShowPiot();
                MainUI.GetInstance().fightUI.LookAt(selectEmeny.position);
                for (int i = 0; i < selectActorTypeBlockList.Count; i++)
                {
                    selectActorTypeBlockList[i].SetActive(false);
                }
                MainUI.GetInstance().fightUI.clockEventFunc = UnShowGuideImage;
                break;
            default:
                break;
        }

        return;
    }

    public void ShowPiot()
    {
        // A panel without a child named Text is left unchanged; textNumber must stay below the
        // hint table's length.
        Transform txt = Common.GetChild(showHintUI.transform.gameObject.transform, "Text");
        if (txt != null)
        {
            UILabel label = txt.gameObject.GetComponent<UILabel>();
            label.text = piotTextList[textNumber];
        }

        return;
    }

    public void StartTick()
    {
        isStartTick = true;
        elapseTime = 0f;

        return;
    }

    /// <summary>
    /// Builds a fixed victory result: no resources, three stars and one reward item looked up by
    /// itemID. Fight info is set before the window is activated, and SetInfo runs after. The log id
    /// 1.009 follows the 1 + step*0.001 pattern for a ninth step.
    /// </summary>
    public void SectionOver()
    {
        FightResInfo fightResInfo = new FightResInfo();
        fightResInfo.gold = 0;
        fightResInfo.Exp = 0;
        fightResInfo.iron = 0;
        fightResInfo.supply = 0;
        fightResInfo.StarCount = 3;

        {//设置战斗结算道具
            fightResInfo.itemList = new List<FightResInfo.ItemInfo>();
            FightResInfo.ItemInfo pItemInfo = new FightResInfo.ItemInfo();
            pItemInfo.iconName = iconName;
            pItemInfo.count = 1;

            ItemInfo tableItemInfo = new ItemInfo();
            Table.GetItemInfo(itemID, out tableItemInfo);

            pItemInfo.name = tableItemInfo.ItemName;
            pItemInfo.itemID = tableItemInfo.ID;

            fightResInfo.itemList.Add(pItemInfo);
        }

        MainUI.GetInstance().fightUI.fightWin.gameObject.GetComponent<FightWin>().SetFightInfo(fightResInfo);
        MainUI.GetInstance().fightUI.fightWin.gameObject.SetActive(true);
        MainUI.GetInstance().fightUI.fightWin.gameObject.GetComponent<FightWin>().SetInfo();

        GameServerNetProcess.GetInstance().SendLogGuideRequest(1.009f, "引导战斗结束");
    }

    /// <summary>
    /// Timed steps end here: the timer runs only after StartTick, and it is cleared before Finish
    /// so one expiry advances only once.
    /// </summary>
    void Update()
    {
        if (isStartTick == true)
        {
            elapseTime += Time.deltaTime;

            if (stepNumber.Equals(OPERATESTEP.MOVECAMERA))
            {
                if (elapseTime >= moveCameraTime)
                {
                    isStartTick = false;
                    Finish();
                }
            }
            else if (stepNumber.Equals(OPERATESTEP.SELECTSOLIDER) || stepNumber.Equals(OPERATESTEP.SELECTALLPLAYER))
            {
                // Step and text index are raised in the first ticking frame. On later frames the
                // MOVECAMERA branch runs, so the step finishes once elapseTime reaches 1.5 s
                // counted from SelectSolider, unless the first frame's delta already reached 0.3
                // s.
                if (stepNumber.Equals(OPERATESTEP.SELECTSOLIDER))
                {
                    stepNumber = (OPERATESTEP)((int)stepNumber + 1);
                    textNumber++;
                }

                if (elapseTime >= selectSoliderTime)
                {
                    isStartTick = false;
                    Finish();
                }
            }
            else if (stepNumber.Equals(OPERATESTEP.USESKILL))
            {
                if (elapseTime >= skillTime)
                {
                    isStartTick = false;

                    // Clears the target decal left by the skill before moving on.
                    ActorManager.GetInstance().ShowSelectDecal(false, string.Empty, 1);
                    Finish();
                }
            }
        }

        return;
    }
}
