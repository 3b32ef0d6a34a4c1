using UnityEngine;

/// <summary>
/// Passes trigger entries from this collider on to noticeTarget.
/// </summary>
public class NoticeWander : MonoBehaviour {

	public SoliderWander noticeTarget;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider collider)
	{
        // noticeTarget must be assigned, or every trigger entry fails.
        noticeTarget.Rotate(collider.gameObject, this.gameObject);
	}
}
