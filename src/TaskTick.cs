/*
 * Countdown timer for the fight UI. StartTime resets the elapsed time, fetches the timer object
 * and label from MainUI and shows them. Update then adds frame time and writes the remaining time
 * as mm:ss. Once TicketTime is reached, it stops, hides the timer object and calls the timeOver
 * delegate.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("")]
public class TaskTick : MonoBehaviour {
    public delegate void TimeOver();
    public float TicketTime;
    public GameObject tickAnthor;
    public UILabel timeLabel;
    public TimeOver timeOver;

    private bool start;
    public float currTime;

    // Use this for initialization
    void Start () {
        tickAnthor = MainUI.GetInstance().fightUI.tickAnthor;
        timeLabel = MainUI.GetInstance().fightUI.timeLabel;
	}
	
	// Update is called once per frame
	void Update () {
		if(start)
        {
            // The label is drawn before time advances, so it shows the value from the start of
            // this frame.
            UpdateUI();
            currTime += Time.deltaTime;
            if (currTime >= TicketTime)
            {
                start = false;
                tickAnthor.SetActive(false);
                // timeOver must be assigned before the timer runs out, as it is called directly
                // here.
                timeOver();
            }
        }
	}

    void UpdateUI()
    {
        // A TicketTime of 125 and a currTime of 0.4 give 124 seconds, which is shown as 02:04.
        int  totalSecond = Mathf.FloorToInt(TicketTime - currTime);
        int minute = totalSecond / 60;
        int second = totalSecond - minute * 60;
        string m = string.Empty;
        string s = string.Empty;
        if (minute < 10)
        {
            m = "0" + minute.ToString();
        }
        else
        {
            m = minute.ToString();
        }
        if (second < 10)
        {
            s = "0" + second.ToString();
        }
        else
        {
            s = second.ToString();
        }
        timeLabel.text = m + ":" + s;
    }

    public void StartTime()
    {
        currTime = 0;
        start = true;
        // The UI references are fetched again here, so StartTime works even if Start has not run
        // yet.
        tickAnthor = MainUI.GetInstance().fightUI.tickAnthor;
        timeLabel = MainUI.GetInstance().fightUI.timeLabel;
        tickAnthor.SetActive(true);
    }
}
