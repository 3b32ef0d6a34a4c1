using UnityEngine;

/// <summary>
/// Trigger in front of a soldier squad (child "DetectUnit"). While detection is on, the first
/// unit or obstacle it meets yields a detour point beside it in Dir; the soldier steers to it once
/// and clears Dir. Vector3.zero means no detour; one he does not take in the frame it is found (he stands, to fire) is dropped.
/// </summary>
public class DetectUnit : MonoBehaviour
{
    private const float DetourDistance = 3f;

    public Vector3 Dir = Vector3.zero;

    private bool needDeteck;

    public void NeedDeteck(bool need)
    {
        needDeteck = need;
        if (!need)
        {
            Dir = Vector3.zero;
        }
    }

    void LateUpdate()
    {
        Dir = Vector3.zero;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!needDeteck || Dir != Vector3.zero || transform.parent == null || other.gameObject == transform.parent.gameObject)
        {
            return;
        }
        int layer = other.gameObject.layer;
        if (layer != LayerMask.NameToLayer("Unit") && layer != LayerMask.NameToLayer("Tank") &&
            layer != LayerMask.NameToLayer("Obstacle") && layer != LayerMask.NameToLayer("StaticEmeny"))
        {
            return;
        }
        Transform owner = transform.parent;
        Vector3 forward = owner.forward;
        // Sidestep to the side away from the obstacle, then continue forward past it.
        Vector3 side = new Vector3(forward.z, 0, -forward.x);
        Vector3 toOther = other.transform.position - owner.position;
        if (side.x * toOther.x + side.z * toOther.z > 0)
        {
            side = side * -1f;
        }
        Dir = owner.position + (side + forward) * DetourDistance;
    }
}
