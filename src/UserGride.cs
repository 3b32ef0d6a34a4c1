/*
 * Runs a step-by-step tutorial built from a queue of Guide steps for the current level. CheckGuide
 * loads the queue and drops steps already passed; StartGuide then blocks the regular UI and calls
 * GotoNextStage. GotoNextStage shows each step's text, voice and head sprite and starts
 * FindGrideElementOBJ, which polls for the target object. Once found, the target moves to the
 * "gride" layer, gets GotoNextStage added to its click handlers and is marked by a finger sprite,
 * so clicking it advances the guide. Finished steps are dequeued and reported to the server. Init
 * must run first, since every path uses the widgets and camera it looks up.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UserGride:MonoBehaviour {
    private static UserGride userGuide;
    public LayerMask uiLayer;
    public LayerMask grideLayer;
    public UIAtlas atlas1;
    public UIAtlas atlas2;
    private UICamera uiCamera;
    private bool isStart;

    private GameObject guideOBJ;
    private GameObject guideParentElementOBJ;
    private GameObject guideElementOBJ;
    private GameObject clickSprite;

    private AudioSource audioSouce;
 
    private Queue<Guide> guideRecordList;//存储该关卡所应该记录的引导步骤
    private Transform guideSprite;
    
    private Transform guideSpriteParent;
    private UILabel guideText;
    private GameObject guideTextObj;
    private GameObject guideTextSpriteOBJ;
    private UISprite guideSp;
    private UISprite headOBJ;
    /// <summary>
    /// Selects the finger sprite's offset, rotation and atlas around the target: values 1 to 4 each
    /// have their own placement, and any other value uses the default.
    /// </summary>
    private int fingerType;
    private int headPos;
    /// <summary>
    /// Saved progress; CheckGuide drops every step whose progress is at or below it.
    /// </summary>
    private float guideProgress;
    /// <summary>
    /// Stays 0 until the first step is shown, which is how GotoNextStage tells a fresh start from a
    /// completed step. Afterwards it holds the highest step progress reached, which is the value
    /// sent when a step needs saving.
    /// </summary>
    private float currGuideProgress;
    /// <summary>
    /// Resting position of the text bubble, the base that step offsets are added to.
    /// </summary>
    private Vector3 textSpriteObjPos;
    /// <summary>
    /// Kept so the periodic re-placement in CheckGuideOBJLayer repeats the same extra finger
    /// offset; it is cleared when the step is clicked.
    /// </summary>
    private Vector2 guideSpriteOffset = Vector2.zero; 
    public static UserGride GetInstance()
    {
        return userGuide;
    }

    void Awake ()
    {
        userGuide = this;
        guideRecordList = new Queue<Guide>();
        currGuideProgress = 0;
    }

    public float GuideProgress
    {
        get { return guideProgress; }
        set { guideProgress = value; }
    }

    public bool IsStart
    {
        get { return isStart; }
    }
    

    public void Init()
    {     
        // Must be called before any other member. It also starts CheckGuideOBJLayer, which runs
        // for the life of this component.
        uiCamera = GameObject.Find("UICamera").GetComponent<UICamera>();
        guideOBJ = GameObject.Find("GuidePanel");
        StartCoroutine(CheckGuideOBJLayer());
        if (guideOBJ != null)
        {


            guideSprite = Common.GetChild(guideOBJ.transform, "GuideSprite");
            guideSp = guideSprite.GetComponent<UISprite>();
            guideTextObj = Common.GetChild(guideOBJ.transform, "GuideAnchor").gameObject;
            guideText = Common.GetChild(guideTextObj.transform, "Text").gameObject.GetComponent<UILabel>();
            headOBJ = guideOBJ.transform.Find("GuideAnchor/Sprite").GetComponent<UISprite>();

            guideTextSpriteOBJ = guideText.gameObject.transform.parent.gameObject;

          
            textSpriteObjPos = guideTextSpriteOBJ.transform.localPosition;
            guideTextObj.SetActive(false);
            guideOBJ.SetActive(false);
            guideSprite.gameObject.SetActive(false);


            if (guideSprite != null)
            {
                guideSpriteParent = guideSprite.parent;
            }
            

        }
        // In the main scene the voice plays through the guide panel's own AudioSource; elsewhere
        // it plays through the fight UI's army audio source.
        if (MainUI.GetInstance().mainScene != null)
        {
            audioSouce = guideOBJ.GetComponent<AudioSource>();
        }
        else
        {
            audioSouce = MainUI.GetInstance().fightUI.armyAudioSource;

        }
    }
    public void EnableUICamera(bool enable)
    {
        // Turning off the camera found as "UICamera" stops it from handling input while a guide
        // step is shown.
        uiCamera.enabled = enable;
    }
 
    // 引导开始或结束的时候
    public void ShowFuncPanel(bool show = true)
    {
        // Has effect only while a guide is running. Showing gives input back to the regular UI and
        // hides the guide panel, except when the next queued step's parent name contains
        // "MessageBox"; then the guide panel stays in control. Hiding does the reverse.
        if (isStart)
        {
            if (show)
            {
                if (guideRecordList.Count > 0)
                {
                    if (!guideRecordList.Peek().parentName.Contains("MessageBox"))
                    {
                        EnableUICamera(true);
                        guideOBJ.SetActive(false);
                    }
                }else
                {
                    EnableUICamera(true);
                    guideOBJ.SetActive(false);
                }
                
            }
            else
            {
                EnableUICamera(false);
                guideOBJ.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Waits 0.8 s, then polls every 0.2 s until the parent is found by name. Unless the child name
    /// equals the parent name, it also needs a child of that parent with that name, and a missing
    /// child restarts the search. The loop has no limit, so it keeps running until the object
    /// exists.
    /// </summary>
    IEnumerator FindGrideElementOBJ(string parentName, string name,Vector2 offset)
    {
        guideElementOBJ = null;
        bool find = false;
        yield return new WaitForSeconds(0.8f);
        while (!find)
        {
            // GameObject.Find only sees active objects, so an inactive parent keeps the loop
            // polling.
            guideParentElementOBJ = GameObject.Find(parentName);
            if (guideParentElementOBJ != null)
            {
                find = true;
                if (name.Equals(parentName))
                {
                    guideElementOBJ = guideParentElementOBJ;
                    ShowGrideElement(offset);
                }
                else
                {
                    Transform child = Common.GetChild(guideParentElementOBJ.transform, name,false);
                    if (child != null)
                    {
                        guideElementOBJ = child.gameObject;
                        ShowGrideElement(offset);
                    }
                    else
                    {
                        guideParentElementOBJ = null;
                        find = false;
                    }

                }
            }
            yield return new WaitForSeconds(0.2f);
        }
    }
    /// <summary>
    /// The offset string is parsed as a list of at least three floats, where the third value is a
    /// mode. Mode 1 shifts the text bubble by the first two values, other modes leave the bubble
    /// where it was, and an empty offset returns it to its resting position. Empty text shows
    /// nothing.
    /// </summary>
    private void ShowGuideText(string text, string offset)
    {
        if (text != String.Empty)
        {
            if (offset != String.Empty)
            {
                List<float> vp = Common.GetListFloatData(offset);
                if (vp[2] == 1)
                {
                    guideTextSpriteOBJ.transform.localPosition = textSpriteObjPos + new Vector3(vp[0], vp[1], 0f);
                }    
            }
            else
            {
                guideTextSpriteOBJ.transform.localPosition = textSpriteObjPos;
            }
            
            guideText.text = text;
            guideTextObj.SetActive(true);
        }
    }
    /// <summary>
    /// Lets other code put the current target back on the "gride" layer while a guide is running.
    /// </summary>
    public void ResetLayer()
    {
        if (isStart && guideElementOBJ != null)
        {
            guideElementOBJ.layer = LayerMask.NameToLayer("gride");
        }

    }
    /// <summary>
    /// Appends GotoNextStage to a UIButton's click list, or to a UIEventTrigger's list when there
    /// is no button; a target with neither gets no handler. GotoNextStage later removes the last
    /// entry, so nothing else may be appended to that list in between.
    /// </summary>
    private void ShowGrideElement(Vector2 offset)
    {
          
        if (guideElementOBJ != null)
        {
            guideElementOBJ.layer = LayerMask.NameToLayer("gride");
            UIButton b = guideElementOBJ.GetComponent<UIButton>();
            if (b == null)
            {
                UIEventTrigger eventTrigger = guideElementOBJ.GetComponent<UIEventTrigger>();
                if (eventTrigger != null)
                {
                    EventDelegate del = new EventDelegate(this, "GotoNextStage");
                    eventTrigger.onClick.Add(del);
                }
            }
            else
            {
                EventDelegate del = new EventDelegate(this, "GotoNextStage");
                b.onClick.Add(del);
            }

            // The finger starts at the target's world position and is then shifted in local units.
            // For example, type 1 moves it 42 left and 35 up and turns it 180 degrees, and types 3
            // and 4 draw from atlas2.
            guideSprite.position = guideElementOBJ.transform.position;
            if (fingerType == 1)
            {
                guideSprite.localPosition += new Vector3(-42, 35, 0);
                guideSprite.localRotation = Quaternion.Euler(0, 0, 180);
            }
            else if (fingerType == 2)
            {
                guideSprite.localPosition += new Vector3(48, 35, 0);
                guideSprite.localRotation = Quaternion.Euler(0, 0, 90);
            }
            else if (fingerType == 3)
            {
                guideSprite.localPosition += new Vector3(-42, -45, 0);
                guideSprite.localRotation = Quaternion.Euler(0, 0, 0);
            }
            else if (fingerType == 4)
            {
                guideSprite.localPosition += new Vector3(-48, 65, 0);
                guideSprite.localRotation = Quaternion.Euler(0, 0, 270);
            }
            else
            {
                guideSprite.localPosition += new Vector3(48, -45, 0);
                guideSprite.localRotation = Quaternion.Euler(0, 0, 0);
            }
            if (fingerType == 3 || fingerType == 4)
            {
                guideSp.atlas = atlas2;
            }else
            {
                guideSp.atlas = atlas1;
            }

            if (offset != Vector2.zero)
            {
                guideSprite.localPosition += new Vector3(offset.x, offset.y, 0);
                guideSpriteOffset = offset;
            }
            guideSprite.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Every second, reapplies the target's layer and the finger placement, so a target that moved
    /// or lost its layer is picked up again. The placement matches ShowGrideElement and must be
    /// kept in step with it.
    /// </summary>
    IEnumerator CheckGuideOBJLayer()
    {
        while (true)
        {
            if (isStart && guideElementOBJ != null)
            {
                guideElementOBJ.layer = LayerMask.NameToLayer("gride");
                guideSprite.position = guideElementOBJ.transform.position;
                if (fingerType == 1)
                {
                    guideSprite.localPosition += new Vector3(-42, 35, 0);
                    guideSprite.localRotation = Quaternion.Euler(0, 0, 180);
                }
                else if (fingerType == 2)
                {
                    guideSprite.localPosition += new Vector3(48, 35, 0);
                    guideSprite.localRotation = Quaternion.Euler(0, 0, 90);
                }
                else if (fingerType == 3)
                {
                    guideSprite.localPosition += new Vector3(-42, -45, 0);
                    guideSprite.localRotation = Quaternion.Euler(0, 0, 0);
                }
                else if (fingerType == 4)
                {
                    guideSprite.localPosition += new Vector3(-48, 65, 0);
                    guideSprite.localRotation = Quaternion.Euler(0, 0, 270);
                }
                else
                {
                    guideSprite.localPosition += new Vector3(48, -45, 0);
                    guideSprite.localRotation = Quaternion.Euler(0, 0, 0);
                }
                if (fingerType == 3 || fingerType == 4)
                {
                    guideSp.atlas = atlas2;
                }else
                {
                    guideSp.atlas = atlas1;
                }
                if (guideSpriteOffset != Vector2.zero)
                {
                    guideSprite.localPosition += new Vector3(guideSpriteOffset.x, guideSpriteOffset.y, 0);
                }
            }
            yield return new WaitForSeconds(1.0f);
        }
    }
    /// <summary>
    /// Called by StartGuide and by the target's click. If there is a previous target, it first
    /// removes the handler added by ShowGrideElement, resets the layer to "UI" and clears the
    /// stored offset. A currGuideProgress of 0 then means the guide has just started, so the head
    /// step is shown but not dequeued. Otherwise the head step is finished: it is dequeued,
    /// progress is saved if the step asks for it, a log entry is sent, and the next step is
    /// prepared. An empty queue ends the guide.
    /// </summary>
    public void GotoNextStage()
    {
        if (isStart)
        {

            guideSprite.gameObject.SetActive(false);
            guideTextObj.SetActive(false);
            if (guideElementOBJ != null)
            {
                UIButton b = guideElementOBJ.GetComponent<UIButton>();
                if (b == null)
                {
                    UIEventTrigger eventTrigger = guideElementOBJ.GetComponent<UIEventTrigger>();
                    if (eventTrigger != null)
                    {
                        eventTrigger.onClick.RemoveAt(eventTrigger.onClick.Count - 1);
                    }
                }
                else
                {
                    b.onClick.RemoveAt(b.onClick.Count - 1);
                }

                AudioManager.GetInstance().UseVolume();
                AudioManager.GetInstance().StopAllCoroutines();
                guideElementOBJ.layer = LayerMask.NameToLayer("UI");
                guideElementOBJ = null;
                guideParentElementOBJ = null;

                guideSpriteOffset = Vector2.zero;
            }
            
            if (currGuideProgress == 0)
            {
                Guide guide = guideRecordList.Peek();
                guideElementOBJ = null;
                guideParentElementOBJ = null;
                fingerType = guide.fingerType;
                headPos = guide.headPos;
                // headPos 0 shows the head sprite under GuideAnchor; any other value hides it.
                if (headPos == 0)
                {
                    headOBJ.enabled = true;
                }
                else
                {
                    headOBJ.enabled = false;
                }
                currGuideProgress = guide.progress;
                ShowGuideText(guide.grideText,guide.offset);
                if (guide.audioClipName != String.Empty)
                {
                    PlayAudio(guide.audioClipName);
                }
                StartCoroutine(FindGrideElementOBJ(guide.parentName, guide.name,Vector2.zero));
            }
            else
            {
                if (guideRecordList.Count > 0)
                {
                    Guide guide = guideRecordList.Dequeue();
                    //同步信息到服务器
                    if (guide.needSave)
                    {
                        // Sends currGuideProgress, the highest progress reached so far, rather
                        // than the dequeued step's own value.
                        GameServerNetProcess.GetInstance().SendGuideDoneRequest(currGuideProgress);
                    }
                    GameServerNetProcess.GetInstance().SendLogGuideRequest(guide.logID, guide.logText);

                    if (guideRecordList.Count > 0)
                    {
                        guide = guideRecordList.Peek();
                        guideElementOBJ = null;
                        guideParentElementOBJ = null;
                        fingerType = guide.fingerType;
                        headPos = guide.headPos;
                        if (headPos == 0)
                        {
                            headOBJ.enabled = true;
                        }
                        else
                        {
                            headOBJ.enabled = false;
                        }
                        if (guide.progress > currGuideProgress)
                        {
                            currGuideProgress = guide.progress;
                        }
                        // In the main scene, only steps outside a fight are shown, through
                        // CheckJump, which may skip steps first; a fight step is left at the queue
                        // head without being shown. In a fight, every step gets its target
                        // searched, but only fight steps get text and voice.
                        if (MainUI.GetInstance().mainScene != null)
                        {
                            
                            if (!guide.inFight)
                            {
                                StartCoroutine(CheckJump(guide));
                            }
                           
                        }
                        else
                        {
                            
                            if (guide.inFight)
                            {
                                ShowGuideText(guide.grideText, guide.offset);
                                if (guide.audioClipName != String.Empty)
                                {
                                    PlayAudio(guide.audioClipName);
                                }
                             
                            }
                            StartCoroutine(FindGrideElementOBJ(guide.parentName, guide.name,Vector2.zero));
                        }
                       
                    }
                }        
            }

             if (guideRecordList.Count == 0)
             {
                
                 Debug.Log("stop");
                 StopGuide();
             }
        }
    }
    public void ContinueGuide()
    {
        // Re-shows the current head step without dequeuing it and blocks the regular UI again
        // while the guide runs. It does nothing while the level-up window is open, and the queue
        // must not be empty, since Peek would throw.
        if (!LevelUpUI.GetInstance().IsShow)
        {
            ShowFuncPanel(false);
            Guide guide = guideRecordList.Peek();
            guideElementOBJ = null;
            guideParentElementOBJ = null;
            fingerType = guide.fingerType;
            headPos = guide.headPos;
            if (headPos == 0)
            {
                headOBJ.enabled = true;
            }
            else
            {
                headOBJ.enabled = false;
            }
            ShowGuideText(guide.grideText, guide.offset);
            if (guide.audioClipName != String.Empty)
            {
                PlayAudio(guide.audioClipName);
            }
            StartCoroutine(FindGrideElementOBJ(guide.parentName, guide.name,Vector2.zero));
        }
    }
    public string GetMapObjName()
    {
        // An empty queue makes Peek throw here.
        return guideRecordList.Peek().mapOBJName;
    }
    public string GetNextParentElementName()
    {
        // Scans from the head for the first step whose parent name differs from the head's; for
        // example, parents A, A, B give B. When all names match, or the queue is empty, it returns
        // an empty string.
        foreach (Guide guide in guideRecordList)
        {
            if (!guide.parentName.Equals(guideRecordList.Peek().parentName))
            {
                return guide.parentName;
            }
        }
        return string.Empty;
    }
    public void StopGuide()
    {

        // Restores the regular UI before clearing isStart, since ShowFuncPanel acts only while the
        // guide is running. Resetting currGuideProgress makes the next GotoNextStage treat its
        // step as the first.
        ShowFuncPanel(true);
        currGuideProgress = 0;
        isStart = false;
        guideSprite.gameObject.SetActive(false);
    }

    void PlayAudio(string audioName)
    {
        // Plays the clip once and mutes music for its length; a clip the audio manager does not
        // return is skipped.
        AudioClip clip = AudioManager.GetInstance().GetAudioClip(audioName);
       
        if (clip != null)
        {
            audioSouce.clip = clip;
            audioSouce.loop = false;
            StartCoroutine(AudioManager.GetInstance().MuteMusicForSeconds(clip.length));
            audioSouce.Play();
        }
    }
    /// <summary>
    /// 每次加载游戏的时候需要检测本地引导步骤
    /// </summary>
    public void CheckGuide()
    {
        if (guideRecordList != null)
        {
            guideRecordList.Clear();
        }
        // Replaces the queue with the level's steps from the table and drops those already done;
        // for example, saved progress 3 and steps 1 to 5 leave steps 4 and 5. An empty result
        // becomes null, which NeedGuide reports as no guide.
        guideRecordList = Table.GetGrideList(GameData.GetInstance().Level);
        if (guideRecordList != null)
        {
            while (guideRecordList.Count > 0)
            {
                if (guideRecordList.Peek().progress <= guideProgress)
                {
                    guideRecordList.Dequeue();
                }else
                {
                    break;
                }
            }
            if (guideRecordList.Count <= 0)
            {
                guideRecordList = null;
            }
        }
    }
    public void StartGuide()
    {
        // Reads Count on the queue, so it expects a non-null queue, the state in which NeedGuide
        // returns true. A second call while the guide is running is ignored.
        if (!isStart && guideRecordList.Count > 0)
        {
            isStart = true;
            ShowFuncPanel(false);
            GotoNextStage();
            
        }
    }
    public bool NeedGuide()
    {
        if (guideRecordList != null)
        {
            return true;
        }
        return false;
    }
    void Start ()
    {
  
    }
    void Update()
    {
       
    }

    /// <summary>
    /// Shows a main-scene step, first skipping ahead when its jump condition holds: jumpType 1
    /// checks SkillData.ResloveSkill, and 2 checks IsCarrySkill. On a jump, every queued step with
    /// progress below jumpProgress is dequeued, and CheckJump restarts on the new head without the
    /// 0.5 s delay, so chained jumps are followed. For example, jumpProgress 7 with queued progress
    /// 5, 6, 7, 8 leaves 7 at the head.
    /// </summary>
    IEnumerator CheckJump(Guide guide,bool isContinueJump = false)
    {
        float jumpProgress = 0;
        // currGuideProgress is only raised here, never lowered.
        if (guide.progress > currGuideProgress)
        {
            currGuideProgress = guide.progress;
        }
        fingerType = guide.fingerType;
        headPos = guide.headPos;
        if (headPos == 0)
        {
            headOBJ.enabled = true;
            
        }
        else
        {
            headOBJ.enabled = false;
        }
        if (guide.jumpType > 0)
        {
            if(!isContinueJump)
            {
                
                yield return new WaitForSeconds(0.5f);
            }
            if (guide.jumpType == 1)
            {
                if (SkillData.GetInstance().ResloveSkill())
                {
                    jumpProgress = guide.jumpProgress;
                }
            }else if (guide.jumpType == 2)
            {
                if (SkillData.GetInstance().IsCarrySkill())
                {
                    jumpProgress = guide.jumpProgress;
                }
            }
            if (jumpProgress > 0)
            {
                while (guideRecordList.Count > 0)
                {
                    guide = guideRecordList.Peek();
                    if (guide.progress < jumpProgress)
                    {
                        guideRecordList.Dequeue();
                    }else
                    {
                        break;
                    }
                }
            }
        }
        if (jumpProgress > 0)
        {
            StartCoroutine(CheckJump(guide, true));
        }
        else
        {
            
            yield return new WaitForSeconds(0.5f);
            ShowGuideText(guide.grideText, guide.offset);
            if (guide.audioClipName != String.Empty)
            {
                PlayAudio(guide.audioClipName);
            }
            // Offset mode 2 moves the finger by the first two offset values, while mode 1 is used
            // by ShowGuideText for the text bubble.
            if (guide.offset != String.Empty)
            {
                List<float> vp = Common.GetListFloatData(guide.offset);
                if (vp[2] == 2)
                {
                    StartCoroutine(FindGrideElementOBJ(guide.parentName, guide.name, new Vector2(vp[0], vp[1])));
                }
                else
                {
                    StartCoroutine(FindGrideElementOBJ(guide.parentName, guide.name, Vector2.zero));
                }
            }else
            {
                StartCoroutine(FindGrideElementOBJ(guide.parentName, guide.name, Vector2.zero));
            }
        }
    }
}
