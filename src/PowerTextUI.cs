/*
 * Animates a floating power-change label: TextBoxShow sets the tween direction, activates the
 * object and starts JumpNumber, which counts up in steps, shows the exact gap, then rewinds the
 * tween and hides itself. StartPower, EndPower, TopPos and BottomPos must be set first; IsUse is
 * true while it runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class PowerTextUI : MonoBehaviour
{
    public UILabel powerUp;
    public UILabel powerDrop;
    public TweenPosition tweenPosition;
    /// <summary>
    /// With 10 jumps there are 9 pauses of this length before the exact value appears.
    /// </summary>
    public float stepTimes = 0.02f;
    public float finalTimes = 0.2f;

    //区间差，决定跳数
    int jumpTimes = 10;

    public Vector2 TopPos { get { return topPos; } set { topPos =value;}}
    public Vector2 BottomPos { get { return bottomPos; } set { bottomPos = value;} }

    Vector2 topPos;
    Vector2 bottomPos;

    float result;

    //开始和结束的值
    int startPower;
    public int StartPower
    {
        get { return startPower; }
        set { startPower = value; }
    }
    int endPower;
    public int EndPower
    {
        get { return endPower; }
        set { endPower = value; }
    }

    bool isUse;
    public bool IsUse {
        get { return isUse; }
        set { isUse = value; }
    }
    
    /// <summary>
    /// A rise moves up from BottomPos, a fall moves down from TopPos.
    /// </summary>
    public void TextBoxShow(bool isPowerUp)
    {
        if (isPowerUp)
        {
            transform.localPosition = bottomPos;
            tweenPosition.from = bottomPos;
            tweenPosition.to = topPos;
        }
        else
        {
            transform.localPosition = topPos;
            tweenPosition.from = topPos;
            tweenPosition.to = bottomPos;
        }

        gameObject.SetActive(true);
        isUse = true;
        StartCoroutine(JumpNumber());
    }

    public IEnumerator JumpNumber()
    {
        tweenPosition.PlayForward();
        // Integer division truncates, so a gap smaller than jumpTimes gives a delta of 0 and
        // the steps do not climb; the label follows the sign of the full gap. Example: 1000 to 1250 gives a delta of 25.
        int diff = endPower - startPower;
        int delta = diff / jumpTimes;
        result = 0;

        // A zero gap neither toggles nor writes either label.
        if (diff > 0)
        {
            powerUp.gameObject.SetActive(true);
            powerDrop.gameObject.SetActive(false);
        }
        else if (diff < 0)
        {
            powerUp.gameObject.SetActive(false);
            powerDrop.gameObject.SetActive(true);
        }

        for (int i = 0; i < jumpTimes - 1; i++)
        {
            result += delta;
            if (diff > 0)
            {
                // Shows the running total times a random 0.8 to 1, truncated: with delta 25 the
                // first step shows 20 to 25.
                powerUp.text = GameLangrage.GetCharactor("98") + "+" + ((int)(result * UnityEngine.Random.Range(0.8f, 1f))).ToString(); ;
            }
            if (diff < 0)
            {
                powerDrop.text = GameLangrage.GetCharactor("98") + ((int)(result * UnityEngine.Random.Range(0.8f, 1f))).ToString(); ;
            }
            yield return new WaitForSeconds(stepTimes);
        }

        // The exact gap is shown last, so 1000 to 1005 ends on +5 though each step added 0; a
        // negative value brings its own minus sign.
        result = endPower - startPower;

        if (diff > 0)
        {
            powerUp.text = GameLangrage.GetCharactor("98") + "+" + result.ToString(); ;
        }
        if (diff < 0)
        {
            powerDrop.text = GameLangrage.GetCharactor("98") + result.ToString();
        }

        yield return new WaitForSeconds(finalTimes);

        // Rewinding and clearing IsUse let the same object be shown again.
        tweenPosition.ResetToBeginning();
        isUse = false;
        gameObject.SetActive(false);
    }
}
