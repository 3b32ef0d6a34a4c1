using UnityEngine;

/// <summary>
/// Scrolls the texture of this object's material (the click ripple effect); Reset starts it over.
/// </summary>
public class ScrollUV : MonoBehaviour
{
    public float speed = 1f;
    private float offset;

    void Update()
    {
        offset = (offset + speed * Time.deltaTime) % 1f;
        Renderer r = GetComponent<Renderer>();
        if (r != null)
        {
            r.material.SetFloat("_UVOffset", offset);
        }
    }

    public void Reset()
    {
        offset = 0f;
    }
}
