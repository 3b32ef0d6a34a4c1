using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Main-city camera that shows a unit: once started it circles the focus at natureMoveSpeed
/// degrees per second; MoveFocus swings it to one of the preset focus points instead.
/// </summary>
public class TankCameraTrack : MonoBehaviour
{
    public Transform target;
    public List<Transform> focusPoints;
    public float natureMoveSpeed = 10f;

    private float defaultSpeed;
    private bool isMoving;
    private float angle;
    private Vector3 offset;

    void Awake()
    {
        defaultSpeed = natureMoveSpeed;
        if (target != null)
        {
            offset = transform.position - target.position;
        }
    }

    public void StartMove()
    {
        natureMoveSpeed = defaultSpeed;
        angle = 0;
        isMoving = true;
    }

    public void StopMove()
    {
        isMoving = false;
        if (target != null)
        {
            transform.position = target.position + offset;
            transform.LookAt(target);
        }
    }

    /// <summary>
    /// type indexes focusPoints; the camera jumps to that point and looks at the unit.
    /// </summary>
    public void MoveFocus(int type)
    {
        if (focusPoints == null || type < 0 || type >= focusPoints.Count)
        {
            return;
        }
        transform.position = focusPoints[type].position;
        if (target != null)
        {
            transform.LookAt(target);
        }
    }

    void Update()
    {
        if (!isMoving || target == null || natureMoveSpeed == 0)
        {
            return;
        }
        angle += natureMoveSpeed * Time.deltaTime;
        transform.position = target.position + Quaternion.AngleAxis(angle, Vector3.up) * offset;
        transform.LookAt(target);
    }
}
