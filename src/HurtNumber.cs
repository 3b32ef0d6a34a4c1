/*
 * Drives a floating hurt number. For one second it rises 80 local units per second, shown at 1.2x
 * scale for the first 0.15 seconds and then at normal scale, and afterwards it deactivates itself.
 * Reset restarts the timer and reactivates it.
 */
using UnityEngine;

public class HurtNumber : MonoBehaviour {
	private const float AllTime = 1f;
	private const float ScaleTime = 0.15f;
	private const float moveSpeed = 80f;						// 移动距离
	private float elapseTime;									// 持续的时间
	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// 重置
	/// </summary>
	public void Reset() {
		elapseTime = 0f;
		gameObject.SetActive(true);
	}
	public float ElapseTime{
		// Lets a caller start the animation part-way through, or push it past AllTime to hide it
		// on the next Update.
		set{ elapseTime = value;}
	}
	// Update is called once per frame
	void Update () {
		if (elapseTime < AllTime){
			if (elapseTime < ScaleTime){
				gameObject.transform.localScale = 1.2f * Vector3.one;
			}
			else {
				gameObject.transform.localScale = Vector3.one;
			}
			Vector3 pos = gameObject.transform.localPosition;
			pos.y += moveSpeed * Time.deltaTime;
			gameObject.transform.localPosition = pos;
		}
		else {
			gameObject.SetActive(false);
		}
		elapseTime += Time.deltaTime;
	}
}
