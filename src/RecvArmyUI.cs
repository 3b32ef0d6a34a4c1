/*
 * Animates the army panel and lets the player spin the army model by dragging. Start picks the tip
 * sprite by language and starts a coroutine that reveals the panel parts in sequence. Update turns
 * a held left-mouse drag into rotation about the y axis of the model passed through SetArmy.
 */
using UnityEngine;
using System.Collections;

public class RecvArmyUI : MonoBehaviour
{
    public UILabel armyName;
    public UISprite bkSprite;
    public GameObject uiContainer;
    public GameObject tint;
    public GameObject xunhuanEffect;
    public GameObject confirmBtn;

    Vector3 mousePos = Vector3.zero;
    float moveSpeed = 100;
    float moveAngle = 0f;

    bool mouseDown = false;		//鼠标按下

    float addMove = 0;
    GameObject army;

    void Start()
    {
        // Simplified and traditional Chinese each get their own tip sprite; every other language
        // gets the English one.
        if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJIAN))
        {
            tint.GetComponent<UISprite>().spriteName = "tishi";
        }
        else if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJFAN))
        {
            tint.GetComponent<UISprite>().spriteName = "tishi(fan)";
        }
        else
        {
            tint.GetComponent<UISprite>().spriteName = "tishi(En)";
        }
        StartCoroutine(UpdateAnimation());
    }

    public void SetArmyInfo(string name, string iconName)
    {
        armyName.text = name;
        bkSprite.spriteName = iconName;
    }
    public void SetArmy(GameObject showArmy)
    {
        army = showArmy;
    }

    /// <summary>
    /// The waits add up: the tip appears at 0.75 s, the container at 0.9 s, the loop effect at 1.0
    /// s and the confirm button at 1.2 s after Start.
    /// </summary>
    IEnumerator UpdateAnimation()
    {
        yield return new WaitForSeconds(0.75f);
        tint.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.15f);
        uiContainer.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        xunhuanEffect.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        confirmBtn.SetActive(true);
    }

    void Update()
    {
        // Dragging does nothing until SetArmy has supplied a model.
        if (army != null)
        {
            if (Input.GetMouseButtonDown(0))
            {
                mouseDown = true;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                mouseDown = false;
                mousePos = Vector2.zero;
            }

            if (mouseDown)
            {
                // A zero mousePos means no drag origin is stored yet, so the first held frame only
                // records the position.
                if (mousePos.Equals(Vector3.zero))
                {
                    mousePos = Input.mousePosition;
                }
                //鼠标滑动量
                else
                {
                    Vector3 move = Input.mousePosition - mousePos;

                    // Moves with a squared length below 5, about 2.24 pixels, are ignored and the
                    // origin is kept, so small jitters add up until they pass the threshold.
                    if (move.sqrMagnitude >= 5f)
                    {
                        float angle = move.magnitude;                      //获取向量长度
                        float t = angle / 50f;								//计算插值系数
                        if (move.x > 0f)									//确定旋转方向
                        {
                            addMove = Mathf.Lerp(0f, moveSpeed, t);

                            // The turn speed is the drag length capped at 100, and the model turns
                            // by that speed times 2.4 degrees per second. For example, a 40-pixel
                            // drag in one frame gives 96 degrees per second. Rightward drags
                            // reduce the y angle.
                            moveSpeed = 100f;
                            if (angle < 100f)	//修正
                            {
                                moveSpeed = angle;
                            }

                            Vector3 angles = army.transform.localEulerAngles;
                            angles.y += -moveSpeed * 2.4f * Time.deltaTime;
                            army.transform.localEulerAngles = angles;
                        }
                        else
                        {
                            addMove = Mathf.Lerp(0f, -moveSpeed, t);
                            moveSpeed = 100f;
                            //修正
                            if (angle < 100f)
                            {
                                moveSpeed = angle;
                            }
                            Vector3 angles = army.transform.localEulerAngles;

                            // Leftward drags increase the y angle, mirroring the rightward branch.
                            angles.y += moveSpeed * 2.4f * Time.deltaTime;
                            army.transform.localEulerAngles = angles;
                        }
                        // The origin moves to the current position, so each step measures only the
                        // newest movement.
                        mousePos = Input.mousePosition;
                    }
                }
            }
        }
    }
}
