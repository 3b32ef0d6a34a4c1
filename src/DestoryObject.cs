/*
 * Counts an object's lifetime down, optionally sinks it near the end, and then returns it to
 * ResourceLoadManage with its file name.
 */
using UnityEngine;

public class DestoryObject : MonoBehaviour
{
    public bool needDown = false;
    public float downTime = 0.0f;

    public float destoryTime = 3.0f;
    private string objectFileName = string.Empty;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update ()
	{
	    // Uses a fixed step per frame, not elapsed time, so 3.0 lasts about 91 frames whatever the
	    // frame rate.
	    destoryTime -= 0.033f;
        if (needDown&&destoryTime<=downTime)
        {
            // Sinks at 1.5 units per second once the remaining count reaches downTime.
            gameObject.transform.position += Vector3.down * 1.5f * Time.deltaTime;
        }
	    if (destoryTime <= 0.0f)
	    {
            ResourceLoadManage.GetInstance().DestoryObject(gameObject, objectFileName);
	    }
	}

    public void SetDestoryTime(float destorytime)
    {
        this.destoryTime = destorytime;
    }

    public void SetObjectFileName(string filepath)
    {
        this.objectFileName = filepath;
    }
}
