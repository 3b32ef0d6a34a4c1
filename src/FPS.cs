/*
 * Counts frames in half-second windows of real time, turns each count into frames per second, and
 * shows and stores the result.
 */
using UnityEngine;

public class FPS : MonoBehaviour 
{
    private const float fpsMeasurePeriod = 0.5f;
    private const string display = "FPS:{0}";

    public UILabel FPSText;

    private int m_FpsAccumulator = 0;
    private float m_FpsNextPeriod = 0;
    private int m_CurrentFps = 0;
    
    // Use this for initialization
	void Start () 
    {
        m_FpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;
	}

    void Update()
    {  
        m_FpsAccumulator++;

        if (Time.realtimeSinceStartup > m_FpsNextPeriod)
        {
            // A count of 31 frames in 0.5 s gives 62.
            m_CurrentFps = (int)(m_FpsAccumulator / fpsMeasurePeriod);
            m_FpsAccumulator = 0;
            // Adding the period to the last deadline, rather than to the current time, keeps the
            // windows back to back.
            m_FpsNextPeriod += fpsMeasurePeriod;
            FPSText.text = string.Format(display, m_CurrentFps);
        }
    }

    public int GetFPS()
    {
        return m_CurrentFps;
    }
}
