using UnityEngine;

/// <summary>
/// Battle camera. It looks down at a look point from a fixed direction and glides towards it,
/// moveDampening setting the speed. The look point follows drags (AddToPosition), jumps
/// (LookAt) or a followed unit; Zoom and ZoomRotate change distance and pitch.
/// </summary>
public class FightCamera : MonoBehaviour
{
    private const float ZoomStep = 2f;
    private const float RotateStep = 2f;
    private const float MinPitch = 30f;
    private const float MaxPitch = 70f;

    public float minDistance = 20f;
    public float maxDistance = 60f;
    public float moveDampening = 20f;
    public float distance = 40f;
    public float pitch = 50f;
    public float yaw = 0f;
    public AudioSource audioSource;

    private bool isGroupFightScene;
    private Vector3 lookPoint;
    private Vector3 bornPoint;
    private GameObject followTarget;

    public bool IsGroupFightScene
    {
        get { return isGroupFightScene; }
        set { isGroupFightScene = value; }
    }

    /// <summary>
    /// Point the camera looks at; setting it ends any unit follow.
    /// </summary>
    public Vector3 LookAt
    {
        get { return lookPoint; }
        set
        {
            followTarget = null;
            lookPoint = value;
        }
    }

    /// <summary>
    /// Start point of the battle; the camera is placed over it at once.
    /// </summary>
    public Vector3 BornPoint
    {
        get { return bornPoint; }
        set
        {
            bornPoint = value;
            LookAt = value;
            transform.position = GetCameraPosition();
            transform.LookAt(lookPoint);
        }
    }

    public void AddToPosition(float x, float y, float z)
    {
        followTarget = null;
        lookPoint = lookPoint + new Vector3(x, y, z);
    }

    public void Zoom(bool zoomIn)
    {
        distance = Mathf.Clamp(distance + (zoomIn ? -ZoomStep : ZoomStep), minDistance, Mathf.Max(minDistance, maxDistance));
    }

    public void ZoomRotate(bool zoomIn)
    {
        pitch = Mathf.Clamp(pitch + (zoomIn ? -RotateStep : RotateStep), MinPitch, MaxPitch);
    }

    public void Follow(GameObject target)
    {
        followTarget = target;
    }

    public void EndFollow()
    {
        followTarget = null;
    }

    public void PlayAudio(string name)
    {
        if (audioSource != null)
        {
            audioSource.clip = AudioManager.GetInstance().GetAudioClip(name);
            audioSource.Play();
        }
    }

    void LateUpdate()
    {
        if (followTarget != null)
        {
            lookPoint = followTarget.transform.position;
        }
        // Real time, so the camera still glides while the battle is paused for a plot.
        float t = Mathf.Clamp(RealTime.deltaTime * moveDampening * 0.1f, 0f, 1f);
        transform.position = Vector3.Lerp(transform.position, GetCameraPosition(), t);
        transform.LookAt(lookPoint);
    }

    private Vector3 GetCameraPosition()
    {
        return lookPoint + Quaternion.Euler(new Vector3(pitch, yaw, 0)) * new Vector3(0, 0, -distance);
    }
}
