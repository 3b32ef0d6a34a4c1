/*
 * Builds and drives modal message boxes for an NGUI interface through one shared MessageBox
 * instance. Each Show method first destroys any box still open via ResetMsgBox. It then clones a
 * prefab under Art/UI/MessageBox, wires its buttons, parents it under the given camera object and
 * writes the body through SetText. Confirm handling takes one of two routes. The string-named
 * overloads store a target object, method name and optional parameter in fields that EnterMsgBox,
 * Func1MsgBox and Func2MsgBox later deliver with SendMessage. The delegate overloads attach the
 * caller's handler straight to the confirm button, and when no target object is stored,
 * EnterMsgBox instead turns the stored special type into a numeric command posted through
 * ProtocolMessage.
 */
using UnityEngine;
using System;
using System.Text;

public class MessageBox
{
    //消息框坐标偏移
    private const float m_offsetX = -10.0f;
    private const float m_offsetY = 33.0f;
    //表情宽高
    private const int faceWH = 40;
    //表情标签长度
    private const int faceNamelength = 4;
    //空白字符
    private const char spaceChar2 = '　';

    /// <summary>
    /// Created lazily by GetInstance and shared by every caller.
    /// </summary>
    private static MessageBox messageBox;

    /// <summary>
    /// Set by every Show call and cleared only by ResetMsgBox; a Show call that finds it true
    /// destroys the previous box first.
    /// </summary>
    private bool isShow = false;

    /// <summary>
    /// Method name that EnterMsgBox sends to enterObject; only the string-named ShowMessageBox
    /// assigns it.
    /// </summary>
    private string enterFuncName = string.Empty;

    /// <summary>
    /// Current clone. Confirm handlers only deactivate it; it is destroyed and nulled only in
    /// ResetMsgBox.
    /// </summary>
    GameObject msgBox = null;

    /// <summary>
    /// Receiver of SendMessage callbacks. When it is null, EnterMsgBox falls back to specialMsgID
    /// instead.
    /// </summary>
    private GameObject enterObject = null;

    private GameObject resMsgBox = null;

    /// <summary>
    /// Optional argument forwarded with SendMessage; null selects the parameterless form.
    /// ResetMsgBox does not clear it and ShowMessageBoxFunc does not set it, so the Func handlers
    /// forward whatever the last ShowMessageBox or ShowMessageBox2 call stored.
    /// </summary>
    private object funcPara = null;

    /// <summary>
    /// Chooses the command EnterMsgBox posts when enterObject is null; reset to NULL by
    /// ResetMsgBox.
    /// </summary>
    private SpeckalMessageBoxType specialMsgID = SpeckalMessageBoxType.NULL;

    /// <summary>
    /// Method names for the two buttons of ShowMessageBoxFunc, read by Func1MsgBox and Func2MsgBox.
    /// </summary>
    private string msgFunc1Name = string.Empty;

    private string msgFunc2Name = string.Empty;

    /// <summary>
    /// Handed to AudioManager for button sounds; stays null until SetAudioSource is called.
    /// </summary>
    private AudioSource currAudioSource = null;

    /// <summary>
    /// One notice object reused by all the Show...UI methods, each overwriting CMD before posting
    /// it.
    /// </summary>
    private MessageBoxReflctive messageBoxReflctive;

    /// <summary>
    /// Reused for every tag: replaceFace4 overwrites it per tag, so after a call it holds only the
    /// last tag's ID and position.
    /// </summary>
    private ImagePostion imagePosition = new ImagePostion();

    /// <summary>
    /// Start index of the last tag found by replaceFace4; -1 until one has been found.
    /// </summary>
    private int faceIndex = -1;

    /// <summary>
    /// Private, so the only instance is the one GetInstance creates.
    /// </summary>
    private MessageBox()
    {
        messageBoxReflctive = new MessageBoxReflctive();
    }

    /// <summary>
    /// Creates the instance on first use and returns that same object on every later call.
    /// </summary>
    public static MessageBox GetInstance()
    {
        if (messageBox == null)
        {
            messageBox = new MessageBox();
        }

        return messageBox;
    }

    ///<summary>
    ///是否有图标
    ///</summary>
    ///<paramname="text">要显示的字符串</param>
    private bool ContainsImage(string text)
    {
        // Text counts as tagged only when it contains "#0", so a tag such as "#123" alone does not
        // trigger replaceFace4.
        return text.Contains("#0");
    }
    ///<summary>
    ///是否是图片标签
    ///</summary>
    ///<paramname="text">要显示的字符串</param>
    ///<paramname="index">标签起始下标</param>
    private bool IsImageLabel(string text, int index)
    {
        // Requires '#' at index and at least three characters after it. For "ab#012", index 2
        // passes because 2 + 3 = 5 < 6. The index must already be inside the string, since
        // text[index] is read first.
        return text[index] == '#' && index + 3 < text.Length;
    }
    ///<summary>
    ///绘制图片
    ///</summary>
    ///<paramname="image">图片对象</param>
    ///<paramname="IP">包含有图片的开始绘制位置的信息</param>
    ///<paramname="label">所绘制文字的宽度信息</param>
    private void DrawImage(GameObject image, ImagePostion IP, UILabel label)
    {
        // When the printed text is narrower than the label, X is moved left by half the printed
        // width and the label pivot is set to Top. Otherwise the position is used as given.
        // IP.posX is changed in place.
        float lablelength = label.printedSize.x;
        if (lablelength < label.width)
        {//设置样式
            IP.posX = IP.posX - lablelength / 2;
            label.pivot = UIWidget.Pivot.Top;

            image.gameObject.SetActive(true);
            image.transform.localPosition = new Vector3(IP.posX, IP.posY);
        }
        else
        {
            image.gameObject.SetActive(true);
            image.transform.localPosition = new Vector3(IP.posX, IP.posY);
        }
    }

    ///<summary>
    ///文本添加表情
    ///</summary>
    ///<paramname="text">可随时变化的文本</param>
    private void replaceFace4(ref string text, UILabel mLabel, bool flag)
    {
        // Replaces each tag with a full-width space and records in imagePosition where an emoticon
        // faceWH pixels wide should go. Null, empty or tag-free text is left unchanged.
        if (!string.IsNullOrEmpty(text) && ContainsImage(text))
        {
            // Makes a line plus its spacing 40 pixels tall. For example, fontSize 24 gives
            // spacingY 16, leaving room for a 40-pixel emoticon.
            mLabel.spacingY = (int)((40 - mLabel.fontSize));
            // NGUIText measures with this font, so it must be set before CalculatePrintedSize is
            // called below.
            NGUIText.dynamicFont = mLabel.trueTypeFont;

            //控件的宽度
            int defaultWidth = mLabel.width;
            //图片的位置
            float posX = 0;
            float posY = 0;

            //遍历字符串，查找标签
            for (int i = 0; i < text.Length; i++)
            {
                //如果发现表情标签,进行检测
                if (IsImageLabel(text, i))
                {
                    //构造替换字符
                    StringBuilder spaceBulider = new StringBuilder();

                    //记录待替换标签的位置
                    int tempIndex = i;

                    faceIndex = i;

                    //根据表情标签前的字符串长度计算判断是否需要换行
                    Vector2 v2 = new Vector2();
                    // Measures only the text before the tag, wrapped to the label width. v2.x is
                    // the printed width and v2.y the printed height.
                    v2 = NGUIText.CalculatePrintedSize(text.Substring(0, i), defaultWidth, mLabel.fontSize);

                    //如果在现在前面文字基础上打印表情超过预定宽度则换行
                    if ((v2.x + faceWH) > defaultWidth)
                    {
                        spaceBulider.Append("\n");
                        i++;
                        posX = 0;
                        posY = v2.y + 1;
                    }
                    else
                    {
                        posX = v2.x;
                        posY = v2.y;
                    }
                    // Takes the two characters after the character following '#', so "#012" yields
                    // "12".
                    imagePosition.faceID = text.Substring(tempIndex + 2, 2);
                    imagePosition.posX = posX + m_offsetX; ;
                    if (flag)
                    {
                        // Y is computed only when flag is set; otherwise posY keeps its earlier
                        // value. Example: fontSize 20 and posY 1 give -(0) * 35 - 33 = -33.
                        imagePosition.posY = -1 * (posY - 1) * (mLabel.fontSize + 15) - m_offsetY;
                    }
                    //替换
                    for (int tabCount = 0; tabCount < 1; tabCount++)
                    {
                        // The loop runs once, so each tag becomes exactly one spaceChar2, preceded
                        // by the newline when one was added.
                        spaceBulider.Append(spaceChar2);
                    }

                    text = text.Remove(tempIndex, faceNamelength);
                    text = text.Insert(tempIndex, spaceBulider.ToString());

                    // Points i at the last inserted character, so the loop's i++ resumes right
                    // after the replacement and the inserted text is never rescanned.
                    i = tempIndex + spaceBulider.Length - 1;
                }
            }
        }
    }

    /// <summary>
    /// Stored for all later button sounds; it is not reset when a box closes.
    /// </summary>
    public void SetAudioSource(AudioSource AS)
    {
        currAudioSource = AS;
    }

    /// <summary>
    /// Two-button box built from MessageBox5, where each button sends its own method name to obj
    /// through SendMessage. Func1Btn and Func2Btn must exist in the prefab because their
    /// GameObjects are read without a null check; the two text labels are optional.
    /// </summary>
    public void ShowMessageBoxFunc(GameObject uiCamera, string func1Name, string func2Name, GameObject obj, string btnText1, string btnText2, string text)
    {
        if (isShow)
        {
            ResetMsgBox();
        }

        // Paired with the ShowFuncPanel(false) calls in CloseMsgBox, EnterMsgBox and the Func
        // handlers.
        UserGride.GetInstance().ShowFuncPanel(true);
        isShow = true;
     
     
        Transform msgBox1Btn = null;
        Transform msgBox2Btn = null;

        msgBox = ResourceLoadManage.GetInstance().CloneResource("Art/UI/MessageBox/MessageBox5", Vector3.zero, Quaternion.identity) as GameObject;

        msgBox1Btn = Common.GetChild(msgBox.transform, "Func1Btn", false);
        msgBox2Btn = Common.GetChild(msgBox.transform, "Func2Btn", false);

        Transform child = Common.GetChild(msgBox.transform, "Func1Text", false);
        if (child != null)
        {
            UILabel btntext = child.gameObject.GetComponent<UILabel>();
            btntext.text = btnText1;
        }

        Transform child0 = Common.GetChild(msgBox.transform, "Func2Text", false);
        if (child0 != null)
        {
            UILabel btnText = child0.gameObject.GetComponent<UILabel>();
            btnText.text = btnText2;
        }

        msgFunc1Name = func1Name;
        msgFunc2Name = func2Name;
        UIEventListener.Get(msgBox1Btn.gameObject).onClick = Func1MsgBox;
        UIEventListener.Get(msgBox2Btn.gameObject).onClick = Func2MsgBox;      
        enterObject = obj;

        msgBox.SetActive(true);
        // The clone is parented under the camera object and then passed to Common.ObjectReSet
        // before its text is set.
        msgBox.transform.parent = uiCamera.transform;
        Common.ObjectReSet(msgBox);

        // SetText needs msgBox assigned, so it must come after the clone is created.
        SetText(text);
    }

    /// <summary>
    /// Opens an ENTERCANCEL box through the string-named ShowMessageBox with no parameter, the
    /// default title and no hint, so confirming sends func1Name to obj.
    /// </summary>
    public void ShowImageMsgBox(GameObject uiCamera, string func1Name, GameObject obj, string btnText1, string text, SpeckalMessageBoxType smbt = SpeckalMessageBoxType.NULL)
    {
        ShowMessageBox(MessageBoxType.ENTERCANCEL, uiCamera, func1Name, obj, text, null, string.Empty, btnText1, string.Empty, smbt);
    }

    /// <summary>
    /// Picks the body text by type and opens an ENTERCANCEL box with no target object, so
    /// confirming reaches the specialMsgID branch of EnterMsgBox. An unlisted type, or VIP with
    /// showVIPType other than 1 or 2, leaves the message empty.
    /// </summary>
    public void ShowSpecialMsgBox(SpeckalMessageBoxType type, int showVIPType = 0)
    {
        string message = string.Empty;
        string title = GameLangrage.GetCharactor("222");

        if (type.Equals(SpeckalMessageBoxType.BUYGOLD))
        {
            message = GameLangrage.GetCharactor("148");
        }
        else if (type.Equals(SpeckalMessageBoxType.BUYOIL))
        {
            message = GameLangrage.GetCharactor("256");
        }
        else if (type.Equals(SpeckalMessageBoxType.CHONGZHI))
        {
            message = GameLangrage.GetCharactor("150");
        }
        else if (type.Equals(SpeckalMessageBoxType.SHOP))
        {
            message = GameLangrage.GetCharactor("423");
        }
        else if (type.Equals(SpeckalMessageBoxType.VIP))
        {
            if (showVIPType == 1)
            {
                message = GameLangrage.GetCharactor("859");
            }
            else if (showVIPType == 2)
            {
                message = GameLangrage.GetCharactor("856");
            }
        }
        else if (type.Equals(SpeckalMessageBoxType.SUPPLY))
        {
            message = GameLangrage.GetCharactor("393");
        }
        else if (type.Equals(SpeckalMessageBoxType.IRON))
        {
            message = GameLangrage.GetCharactor("282");
        }

        // Finds the camera object by its scene name on each call, so an object named UICamera must
        // exist when this runs.
        ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), string.Empty, null, message, null, title, string.Empty, string.Empty, type);
    }

    /// <summary>
    /// Delegate variant in which isClose decides whether confirming also hides the box. The CLOSE
    /// branch ignores func and wires both buttons to CloseMsgBox, and obj is never stored.
    /// </summary>
    public void ShowMessageBox2(MessageBoxType type, GameObject uiCamera, UIEventListener.VoidDelegate func, GameObject obj, string text, object para = null, string name = "", string btnText = "", string hintContent = "", SpeckalMessageBoxType smbt = SpeckalMessageBoxType.NULL, bool isClose = true)
    {
        if (isShow)
        {
            ResetMsgBox();
        }

        UserGride.GetInstance().ShowFuncPanel(true);
        isShow = true;

        Transform enterBtn = null;

        funcPara = para;
        specialMsgID = smbt;

        // Only these four types assign msgBox. CLOSE and ENTER clone MessageBox1, ENTERCANCEL
        // clones MessageBox2 and HINT clones MessageBox3.
        if (type.Equals(MessageBoxType.CLOSE))
        {
            msgBox = ResourceLoadManage.GetInstance().CloneResource("Art/UI/MessageBox/MessageBox1", Vector3.zero, Quaternion.identity) as GameObject;
            enterBtn = Common.GetChild(msgBox.transform, "Enter", false);
            Transform child = Common.GetChild(msgBox.transform, "EnterText", false);
            if (child != null)
            {
                UILabel btntext = child.gameObject.GetComponent<UILabel>();

                if (btnText != string.Empty)
                {
                    btntext.text = btnText;
                }
                else
                {
                    btntext.text = GameLangrage.GetCharactor("23");
                }

            }
            UIEventListener.Get(enterBtn.gameObject).onClick = CloseMsgBox;
            Transform closeBtn = Common.GetChild(msgBox.transform, "Close", false);
            UIEventListener.Get(closeBtn.gameObject).onClick = CloseMsgBox;
        }
        else if (type.Equals(MessageBoxType.ENTERCANCEL))
        {
            msgBox = ResourceLoadManage.GetInstance().CloneResource("Art/UI/MessageBox/MessageBox2", Vector3.zero, Quaternion.identity) as GameObject;

            Transform cancelBtn = Common.GetChild(msgBox.transform, "Cancel", false);
            UIEventListener.Get(cancelBtn.gameObject).onClick = CloseMsgBox;

            enterBtn = Common.GetChild(msgBox.transform, "Enter", false);

            Transform child = Common.GetChild(msgBox.transform, "EnterText", false);
            if (child != null)
            {
                UILabel btntext = child.gameObject.GetComponent<UILabel>();

                if (btnText != string.Empty)
                {
                    btntext.text = btnText;
                }
                else
                {
                    btntext.text = GameLangrage.GetCharactor("23");
                }

            }
          
            UIEventListener.Get(enterBtn.gameObject).onClick = func;

            // The local holds this particular clone, so the added handler hides the box it was
            // wired on even after msgBox points at a later box.
            GameObject shownMsgBox = msgBox;
            // Appended after func, so func runs first and the box is hidden afterwards. With
            // isClose false the box stays visible after confirming.
            if (isClose)
            UIEventListener.Get(enterBtn.gameObject).onClick += delegate(GameObject p)
            {
                shownMsgBox.SetActive(false);
            };
        }
        else if (type.Equals(MessageBoxType.ENTER))
        {
            msgBox = ResourceLoadManage.GetInstance().CloneResource("Art/UI/MessageBox/MessageBox1", Vector3.zero, Quaternion.identity) as GameObject;
            enterBtn = Common.GetChild(msgBox.transform, "Enter", false);

            Transform child = Common.GetChild(msgBox.transform, "EnterText", false);
            if (child != null)
            {
                UILabel btntext = child.gameObject.GetComponent<UILabel>();

                if (btnText != string.Empty)
                {
                    btntext.text = btnText;
                }
                else
                {
                    btntext.text = GameLangrage.GetCharactor("23");
                }

            }
            UIEventListener.Get(enterBtn.gameObject).onClick = func;

            GameObject shownMsgBox = msgBox;
            if(isClose)
            UIEventListener.Get(enterBtn.gameObject).onClick += delegate(GameObject p)
            {
                shownMsgBox.SetActive(false);
            };

        }
        else if (type.Equals(MessageBoxType.HINT))
        {
            msgBox = ResourceLoadManage.GetInstance().CloneResource("Art/UI/MessageBox/MessageBox3", Vector3.zero, Quaternion.identity) as GameObject;

            Transform cancelBtn = Common.GetChild(msgBox.transform, "Cancel", false);
            UIEventListener.Get(cancelBtn.gameObject).onClick = CloseMsgBox;

            enterBtn = Common.GetChild(msgBox.transform, "Enter", false);
            Transform child = Common.GetChild(msgBox.transform, "EnterText", false);
            if (child != null)
            {
                UILabel btntext = child.gameObject.GetComponent<UILabel>();

                if (btnText != string.Empty)
                {
                    btntext.text = btnText;
                }
                else
                {
                    btntext.text = GameLangrage.GetCharactor("23");
                }

            }

            // Only the HINT prefab is searched for HintLabel; a missing child leaves hintContent
            // unused.
            Transform hintLabel = Common.GetChild(msgBox.transform, "HintLabel", false);
            if (hintLabel != null)
            {
                UILabel hintLabelText = hintLabel.gameObject.GetComponent<UILabel>();
                hintLabelText.text = hintContent;
            }

            UIEventListener.Get(enterBtn.gameObject).onClick = func;

            GameObject shownMsgBox = msgBox;
            if (isClose)
            UIEventListener.Get(enterBtn.gameObject).onClick += delegate(GameObject p)
            {
                shownMsgBox.SetActive(false);
            };
        }

        // Every prefab must have a Title child with a UILabel. An empty name falls back to
        // GameLangrage.GetCharactor("222").
        Transform titleText = Common.GetChild(msgBox.transform, "Title", false);
        UILabel titleLabel = titleText.gameObject.GetComponent<UILabel>();

        if (name != string.Empty)
        {
            titleLabel.text = name;
        }
        else
        {
            titleLabel.text = GameLangrage.GetCharactor("222");
        }

        msgBox.transform.parent = uiCamera.transform;
        Common.ObjectReSet(msgBox);

        SetText(text);

    }

    /// <summary>
    /// For ENTER, ENTERCANCEL and HINT, confirming goes to EnterMsgBox, which hides the box and
    /// sends funcName to obj, or posts a special command when obj is null. CLOSE wires both of its
    /// buttons to CloseMsgBox and stores no target.
    /// </summary>
    public void ShowMessageBox(MessageBoxType type, GameObject uiCamera, string funcName, GameObject obj, string text, object para = null, string name = "", string btnText = "", string hintContent = "", SpeckalMessageBoxType smbt = SpeckalMessageBoxType.NULL)
    {
        if (isShow)
        {
            ResetMsgBox();
        }

        UserGride.GetInstance().ShowFuncPanel(true);
        isShow = true;

        Transform enterBtn = null;

        funcPara = para;
        specialMsgID = smbt;

        if (type.Equals(MessageBoxType.CLOSE))
        {
            msgBox = ResourceLoadManage.GetInstance().CloneResource("Art/UI/MessageBox/MessageBox1", Vector3.zero, Quaternion.identity) as GameObject;
            enterBtn = Common.GetChild(msgBox.transform, "Enter", false);
            Transform child = Common.GetChild(msgBox.transform, "EnterText", false);
            if (child != null)
            {
                UILabel btntext = child.gameObject.GetComponent<UILabel>();

                if (btnText != string.Empty)
                {
                    btntext.text = btnText;
                }
                else
                {
                    btntext.text = GameLangrage.GetCharactor("23");
                }

            }

            UIEventListener.Get(enterBtn.gameObject).onClick = CloseMsgBox;

            Transform closeBtn = Common.GetChild(msgBox.transform, "Close", false);

            UIEventListener.Get(closeBtn.gameObject).onClick = CloseMsgBox;
        }
        else if (type.Equals(MessageBoxType.ENTERCANCEL))
        {
            msgBox = ResourceLoadManage.GetInstance().CloneResource("Art/UI/MessageBox/MessageBox2", Vector3.zero, Quaternion.identity) as GameObject;
            
            Transform cancelBtn = Common.GetChild(msgBox.transform, "Cancel", false);
            UIEventListener.Get(cancelBtn.gameObject).onClick = CloseMsgBox;
            
            enterBtn = Common.GetChild(msgBox.transform, "Enter", false);

            Transform child = Common.GetChild(msgBox.transform, "EnterText", false);
            if (child != null)
            {
                UILabel btntext = child.gameObject.GetComponent<UILabel>();

                if (btnText != string.Empty)
                {
                    btntext.text = btnText;
                }
                else
                {
                    btntext.text = GameLangrage.GetCharactor("23");
                }

            }

            // EnterMsgBox reads enterObject and enterFuncName, which are assigned just below,
            // after the click is wired.
            UIEventListener.Get(enterBtn.gameObject).onClick = EnterMsgBox;

            enterObject = obj;
            enterFuncName = funcName;
        }
        else if (type.Equals(MessageBoxType.ENTER))
        {
            msgBox = ResourceLoadManage.GetInstance().CloneResource("Art/UI/MessageBox/MessageBox1", Vector3.zero, Quaternion.identity) as GameObject;
            enterBtn = Common.GetChild(msgBox.transform, "Enter", false);

            Transform child = Common.GetChild(msgBox.transform, "EnterText", false);
            if (child != null)
            {
                UILabel btntext = child.gameObject.GetComponent<UILabel>();

                if (btnText != string.Empty)
                {
                    btntext.text = btnText;
                }
                else
                {
                    btntext.text = GameLangrage.GetCharactor("23");
                }

            }

            UIEventListener.Get(enterBtn.gameObject).onClick = EnterMsgBox;

            enterObject = obj;
            enterFuncName = funcName;
        }
        else if (type.Equals(MessageBoxType.HINT))
        {
            msgBox = ResourceLoadManage.GetInstance().CloneResource("Art/UI/MessageBox/MessageBox3", Vector3.zero, Quaternion.identity) as GameObject;

            Transform cancelBtn = Common.GetChild(msgBox.transform, "Cancel", false);
            UIEventListener.Get(cancelBtn.gameObject).onClick = CloseMsgBox;
            enterBtn = Common.GetChild(msgBox.transform, "Enter", false);
            Transform child = Common.GetChild(msgBox.transform, "EnterText", false);

            if (child != null)
            {
                UILabel btntext = child.gameObject.GetComponent<UILabel>();

                if (btnText != string.Empty)
                {
                    btntext.text = btnText;
                }
                else
                {
                    btntext.text = GameLangrage.GetCharactor("23");
                }

            }

            Transform hintLabel = Common.GetChild(msgBox.transform, "HintLabel", false);

            if (hintLabel != null)
            {
                UILabel hintLabelText = hintLabel.gameObject.GetComponent<UILabel>();
                hintLabelText.text = hintContent;
            }

            UIEventListener.Get(enterBtn.gameObject).onClick = EnterMsgBox;

            enterObject = obj;
            enterFuncName = funcName;
        }

        // Shared by all four branches, so the title handling is identical whichever prefab was
        // cloned.
        Transform titleText = Common.GetChild(msgBox.transform, "Title", false);
        UILabel titleLabel = titleText.gameObject.GetComponent<UILabel>();

        if (name != string.Empty)
        {
            titleLabel.text = name;
        }
        else
        {
            titleLabel.text = GameLangrage.GetCharactor("222");
        }

        msgBox.transform.parent = uiCamera.transform;
        Common.ObjectReSet(msgBox);
        SetText(text);



    }

    /// <summary>
    /// Works like ShowMessageBox2 with isClose always true: confirming runs func, then hides the
    /// box. CLOSE ignores func, and para and smbt are only stored for the other handlers.
    /// </summary>
    public void ShowMessageBox(MessageBoxType type, GameObject uiCamera, UIEventListener.VoidDelegate func, GameObject obj, string text, object para = null, string name = "", string btnText = "", string hintContent = "", SpeckalMessageBoxType smbt = SpeckalMessageBoxType.NULL)
    {
        if (isShow)
        {
            ResetMsgBox();
        }

        UserGride.GetInstance().ShowFuncPanel(true);
        isShow = true;

        Transform enterBtn = null;

        funcPara = para;
        specialMsgID = smbt;

        if (type.Equals(MessageBoxType.CLOSE))
        {
            msgBox = ResourceLoadManage.GetInstance().CloneResource("Art/UI/MessageBox/MessageBox1", Vector3.zero, Quaternion.identity) as GameObject;
            enterBtn = Common.GetChild(msgBox.transform, "Enter", false);
            Transform child = Common.GetChild(msgBox.transform, "EnterText", false);
            if (child != null)
            {
                UILabel btntext = child.gameObject.GetComponent<UILabel>();

                if (btnText != string.Empty)
                {
                    btntext.text = btnText;
                }
                else
                {
                    btntext.text = GameLangrage.GetCharactor("23");
                }

            }
          

            UIEventListener.Get(enterBtn.gameObject).onClick = CloseMsgBox;

            Transform closeBtn = Common.GetChild(msgBox.transform, "Close", false);

            UIEventListener.Get(closeBtn.gameObject).onClick = CloseMsgBox;
        }
        else if (type.Equals(MessageBoxType.ENTERCANCEL))
        {
            msgBox = ResourceLoadManage.GetInstance().CloneResource("Art/UI/MessageBox/MessageBox2", Vector3.zero, Quaternion.identity) as GameObject;

            Transform cancelBtn = Common.GetChild(msgBox.transform, "Cancel", false);
            UIEventListener.Get(cancelBtn.gameObject).onClick = CloseMsgBox;

            enterBtn = Common.GetChild(msgBox.transform, "Enter", false);

            Transform child = Common.GetChild(msgBox.transform, "EnterText", false);
            if (child != null)
            {
                UILabel btntext = child.gameObject.GetComponent<UILabel>();

                if (btnText != string.Empty)
                {
                    btntext.text = btnText;
                }
                else
                {
                    btntext.text = GameLangrage.GetCharactor("23");
                }

            }

            UIEventListener.Get(enterBtn.gameObject).onClick = func;

            // Captures this clone so the hide handler still targets it after a later Show call
            // replaces msgBox.
            GameObject shownMsgBox = msgBox;
            UIEventListener.Get(enterBtn.gameObject).onClick += delegate(GameObject p)
            {
                shownMsgBox.SetActive(false);
            };
        }
        else if (type.Equals(MessageBoxType.ENTER))
        {
            msgBox = ResourceLoadManage.GetInstance().CloneResource("Art/UI/MessageBox/MessageBox1", Vector3.zero, Quaternion.identity) as GameObject;
            enterBtn = Common.GetChild(msgBox.transform, "Enter", false);

            Transform child = Common.GetChild(msgBox.transform, "EnterText", false);
            if (child != null)
            {
                UILabel btntext = child.gameObject.GetComponent<UILabel>();

                if (btnText != string.Empty)
                {
                    btntext.text = btnText;
                }
                else
                {
                    btntext.text = GameLangrage.GetCharactor("23");
                }

            }

            // Here += adds func to whatever handler the listener already carries, while the other
            // branches assign onClick outright.
            UIEventListener.Get(enterBtn.gameObject).onClick += func;

            GameObject shownMsgBox = msgBox;
            UIEventListener.Get(enterBtn.gameObject).onClick += delegate(GameObject p)
            {
                shownMsgBox.SetActive(false);
            };
        }
        else if (type.Equals(MessageBoxType.HINT))
        {
            msgBox = ResourceLoadManage.GetInstance().CloneResource("Art/UI/MessageBox/MessageBox3", Vector3.zero, Quaternion.identity) as GameObject;

            Transform cancelBtn = Common.GetChild(msgBox.transform, "Cancel", false);
            UIEventListener.Get(cancelBtn.gameObject).onClick = CloseMsgBox;
            enterBtn = Common.GetChild(msgBox.transform, "Enter", false);
            Transform child = Common.GetChild(msgBox.transform, "EnterText", false);

            if (child != null)
            {
                UILabel btntext = child.gameObject.GetComponent<UILabel>();

                if (btnText != string.Empty)
                {
                    btntext.text = btnText;
                }
                else
                {
                    btntext.text = GameLangrage.GetCharactor("23");
                }

            }

            Transform hintLabel = Common.GetChild(msgBox.transform, "HintLabel", false);

            if (hintLabel != null)
            {
                UILabel hintLabelText = hintLabel.gameObject.GetComponent<UILabel>();
                hintLabelText.text = hintContent;
            }

            UIEventListener.Get(enterBtn.gameObject).onClick = func;
            GameObject shownMsgBox = msgBox;
            UIEventListener.Get(enterBtn.gameObject).onClick += delegate(GameObject p)
            {
                shownMsgBox.SetActive(false);
            };
        }

        Transform titleText = Common.GetChild(msgBox.transform, "Title", false);
        UILabel titleLabel = titleText.gameObject.GetComponent<UILabel>();

        if (name != string.Empty)
        {
            titleLabel.text = name;
        }
        else
        {
            titleLabel.text = GameLangrage.GetCharactor("222");
        }

        msgBox.transform.parent = uiCamera.transform;
        Common.ObjectReSet(msgBox);
        SetText(text);
    }

    /// <summary>
    /// Destroys the clone and clears the routing fields so the next Show starts from a known state;
    /// funcPara and faceIndex are left untouched. Called before every new box and by CloseMsgBox.
    /// </summary>
    private void ResetMsgBox()
    {
        if (msgBox != null)
        {
            // Unity's Destroy takes effect at the end of the frame, so the field is nulled right
            // away rather than left pointing at a dying object.
            GameObject.Destroy(msgBox);
        }

        msgBox = null;
        enterObject = null;
        enterFuncName = string.Empty;
        isShow = false;
        msgFunc1Name = string.Empty;
        msgFunc2Name = string.Empty;
        specialMsgID = SpeckalMessageBoxType.NULL;
    }

    /// <summary>
    /// Cancel and close path: plays the cancel sound, hides the panel and destroys the box without
    /// sending any callback.
    /// </summary>
    private void CloseMsgBox(GameObject closeBtn)
    {
        AudioManager.GetInstance().PlayCancel(currAudioSource);

        UserGride.GetInstance().ShowFuncPanel(false);
        ResetMsgBox();
    }

    /// <summary>
    /// Each prefab must have a Text child with a UILabel, since the label is read without a null
    /// check.
    /// </summary>
    private void SetText(string text)
    {
        if (msgBox.Equals(null))
            return;

        Transform t = Common.GetChild(msgBox.transform, "Text", false);
        UILabel label = t.GetComponent<UILabel>();
        label.text = text;

        // Text printing 400 or more pixels wide is switched to Left pivot; narrower text keeps the
        // prefab's pivot.
        if (label.printedSize.x >= 400.0f)
        {
            label.pivot = UIWidget.Pivot.Left;
        }
    }

    /// <summary>
    /// Hides the box instead of destroying it and leaves isShow true. The clone is therefore
    /// destroyed by the next Show call's ResetMsgBox.
    /// </summary>
    private void EnterMsgBox(GameObject enterBtn)
    {
        AudioManager.GetInstance().PlayConfirm(currAudioSource);

        UserGride.GetInstance().ShowFuncPanel(false);
        msgBox.SetActive(false);

        // With no target, specialMsgID selects which notice to post; NULL or an unlisted type
        // sends nothing.
        if (enterObject == null)
        {
            if (specialMsgID == SpeckalMessageBoxType.BUYGOLD)
            {
                ShowBuyGoldUI();
            }
            else if (specialMsgID == SpeckalMessageBoxType.BUYOIL)
            {
                ShowBuyOilUI();
            }
            else if (specialMsgID == SpeckalMessageBoxType.SHOP)
            {
                ShowOpenShopUI();
            }
            else if (specialMsgID == SpeckalMessageBoxType.CHONGZHI)
            {
                ShowChongZhiUI();
            }
            else if (specialMsgID == SpeckalMessageBoxType.VIP)
            {
                ShowVIPUI();
            }
            else if (specialMsgID == SpeckalMessageBoxType.SUPPLY)
            {
                ShowUseItemSupplyUI();
            }
            else if (specialMsgID == SpeckalMessageBoxType.IRON)
            {
                ShowUseItemIronUI();
            }
        }
        else
        {
            // funcPara chooses the SendMessage form. DontRequireReceiver means a method missing
            // from the target raises no error.
            if (funcPara != null)
            {
                enterObject.SendMessage(enterFuncName, funcPara, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                enterObject.SendMessage(enterFuncName, SendMessageOptions.DontRequireReceiver);
            }
        }

    }

    /// <summary>
    /// Same flow as EnterMsgBox without the special-type branch. It depends on enterObject having
    /// been set from ShowMessageBoxFunc's obj argument.
    /// </summary>
    private void Func1MsgBox(GameObject enterBtn)
    {
        AudioManager.GetInstance().PlayConfirm(currAudioSource);

        UserGride.GetInstance().ShowFuncPanel(false);
        msgBox.SetActive(false);

        if (funcPara != null)
        {
            enterObject.SendMessage(msgFunc1Name, funcPara, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            enterObject.SendMessage(msgFunc1Name, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Mirrors Func1MsgBox for the second button, using msgFunc2Name.
    /// </summary>
    private void Func2MsgBox(GameObject enterBtn)
    {
        AudioManager.GetInstance().PlayConfirm(currAudioSource);

        UserGride.GetInstance().ShowFuncPanel(false);
        msgBox.SetActive(false);

        if (funcPara != null)
        {
            enterObject.SendMessage(msgFunc2Name, funcPara, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            enterObject.SendMessage(msgFunc2Name, SendMessageOptions.DontRequireReceiver);
        }
    }

    //发送消息显示
    private void ShowBuyGoldUI()
    {
        // Sets CMD on the shared notice object and posts it. The seven Show...UI methods differ
        // only in this value, which each call overwrites.
        messageBoxReflctive.CMD = 10001;
        ProtocolMessage.GetInstance().Notice(messageBoxReflctive);
    }

    private void ShowBuyOilUI()
    {
        // Reached when a BUYOIL box is confirmed with no target object.
        messageBoxReflctive.CMD = 10002;
        ProtocolMessage.GetInstance().Notice(messageBoxReflctive);
    }

    private void ShowOpenShopUI()
    {
        // Reached when a SHOP box is confirmed with no target object.
        messageBoxReflctive.CMD = 10003;
        ProtocolMessage.GetInstance().Notice(messageBoxReflctive);
    }

    private void ShowChongZhiUI()
    {
        // Reached when a CHONGZHI box is confirmed with no target object.
        messageBoxReflctive.CMD = 10004;
        ProtocolMessage.GetInstance().Notice(messageBoxReflctive);
    }

    private void ShowVIPUI()
    {
        // Posted for VIP whichever showVIPType chose the text, because only the type is stored.
        messageBoxReflctive.CMD = 10021;
        ProtocolMessage.GetInstance().Notice(messageBoxReflctive);
    }

    private void ShowUseItemSupplyUI()
    {
        // SUPPLY maps here and IRON maps below; each posts its own CMD value.
        messageBoxReflctive.CMD = 10040;
        ProtocolMessage.GetInstance().Notice(messageBoxReflctive);
    }

    private void ShowUseItemIronUI()
    {
        // Last of the special commands; no branch in EnterMsgBox exists for types not listed
        // there.
        messageBoxReflctive.CMD = 10041;
        ProtocolMessage.GetInstance().Notice(messageBoxReflctive);
    }
}
