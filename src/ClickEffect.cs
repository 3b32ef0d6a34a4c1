using UnityEngine;

public class ClickEffect : MonoBehaviour
{
	public ScrollUV click1;
	public ScrollUV click2;
	public ScrollUV click3;
	public ScrollUV click4;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Returns all four scroll effects to their start state; every click field must be assigned.
	/// </summary>
	public void Reset()
	{
		click1.Reset();
		click2.Reset();
		click3.Reset();
		click4.Reset();
	}
}
