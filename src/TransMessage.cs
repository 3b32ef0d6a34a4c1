/*
 * Raises its object by Height local units over Duration seconds using NGUI's unscaled RealTime,
 * then stops. For example, Height 60 and Duration 1 climb 60 units a second, and the last step is
 * clamped so the total rise is exactly 60.
 */
using UnityEngine;

public class TransMessage : MonoBehaviour
{
    public float Duration = 1;
    public float Height = 60f;

    private float currentHeight;
    private float secondMoveMete;

    void Start()
    {
        secondMoveMete = Height / Duration;
    }

    void Update()
    {
        float lastHeight = currentHeight;
        if (lastHeight >= Height)
            return;

        currentHeight += RealTime.deltaTime * secondMoveMete;
        if (currentHeight >= Height)
        {
            currentHeight = Height;
        }

        lastHeight = currentHeight - lastHeight;

        Vector3 postion = transform.localPosition;
        postion.y += lastHeight;
        transform.localPosition = postion;
    }

}
