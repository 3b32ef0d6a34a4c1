using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 敌军游荡
/// </summary>
public class SoliderWander : MonoBehaviour 
{
	/// <summary>
	/// 敌军列表
	/// </summary>
	public List<GameObject> SoliderList;
	
	/// <summary>
	/// 游荡点列表
	/// </summary>
	public List<GameObject> WanderPointList;
	
	/// <summary>
	/// 移动速度
	/// </summary>
	public float Speed;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		for(int i = 0; i < SoliderList.Count; i ++)
		{
			// Every soldier moves along its own forward at Speed units per second, every frame;
			// they never stop, and only Rotate turns them.
			SoliderList[i].transform.position += SoliderList[i].transform.forward * Speed * Time.deltaTime;
		}
	}
	
	/// <summary>
	/// 敌军结束移动，开始转身的方法
	/// </summary>
	/// <param name="solider">敌军</param>
	/// <param name="point">终止的点</param>
	public void Rotate(GameObject solider, GameObject point)
	{
		// Soldiers not in the list are ignored.
		if(SoliderList.Contains(solider))
		{
			for(int i = 0; i < WanderPointList.Count; i ++)
			{
				// Waypoints are matched by name, so names must be unique; the first match is used.
				if(WanderPointList[i].name.Equals(point.name))
				{
					int nextIndex = 0;
					// Wraps round: with 4 points, reaching index 3 turns the soldier toward index
					// 0.
					if(i == WanderPointList.Count - 1)
					{
						nextIndex = 0;
					}
					else
					{
						nextIndex = i + 1;
					}
					
					Quaternion q = Quaternion.LookRotation((WanderPointList[nextIndex].transform.position
						 - WanderPointList[i].transform.position).normalized);
					
					solider.transform.rotation = q;
					break;
				}
			}
		}
	}
}
