/*
 * Counts down a connection wait and raises the reconnect path or hides the connect UI once it runs
 * out. The wait is 20 seconds by default and 100 once IsChongZhi is set.
 */
using UnityEngine;

public class Connecting : MonoBehaviour
{
    private const float Max_Connect_Time = 20.0f;
    private const float Max_ChongZhi_Connect_Time = 100.0f;

    /// <summary>
    /// Seconds left before giving up; Update lowers it by the real frame time.
    /// </summary>
    private float connectTime;
    /// <summary>
    /// Guards the non-ChongZhi timeout branch so the reconnect request and UI call happen once per
    /// component.
    /// </summary>
    private bool hasConnected = false;

    private bool isChongZhi = false;
    void Awake()
    {
        connectTime = Max_Connect_Time;
    } 

	// Use this for initialization
	void Start () {
	}

    public bool IsChongZhi
    {
        set
        {
            isChongZhi = value;
            // Any assignment, true or false, restarts the wait at 100 seconds, even part-way
            // through a running countdown.
            connectTime = Max_ChongZhi_Connect_Time;
        }
    }

    void Update()
    {
        if (connectTime > 0.0f)
        {
            connectTime -= Time.deltaTime;
        }
        else
        {
            // In the ChongZhi case there is no one-shot guard, so ShowConnectUI(false, false) is
            // called on every frame after the timeout.
            if (!isChongZhi)
            {
                if (connectTime <= 0.0f)
                {
                    if (!hasConnected)
                    { 
                        GameServerNetProcess.GetInstance().SetNeedReconnect(); 
                        hasConnected = true;
                        Common.ShowConnectUI(false, false);
                    }
                }
            }
            else
            {
                Common.ShowConnectUI(false, false);
            }
        }
    }
}
