/*
 * Tracks red-dot objects so they can be hidden together and restored. Add records each object's
 * current visibility. Close saves each object's visibility and then hides it, and ReSetView
 * reactivates only those saved as visible.
 */
using System.Collections.Generic;
using UnityEngine;

internal class RedPointObj
{
	public GameObject obj;

	public bool isShow;
}

public class RedPointManager
{
	private List<RedPointObj> redPointList = new List<RedPointObj>();

	public void Add(GameObject obj)
	{
		RedPointObj redPointObj = new RedPointObj();
		redPointObj.obj = obj;
		redPointObj.isShow = obj.activeSelf;
		redPointList.Add(redPointObj);
	}

	public void Remove(GameObject obj)
	{
		// Only the first matching entry is removed. An object that was never added leaves the list
		// unchanged.
		RedPointObj item = redPointList.Find((RedPointObj point) => point.obj == obj);
		redPointList.Remove(item);
	}

	public void Clear()
	{
		redPointList.Clear();
	}

	public void Close()
	{
		for (int i = 0; i < redPointList.Count; i++)
		{
			// Visibility is saved before hiding. Calling Close twice in a row would overwrite it
			// with false.
			redPointList[i].isShow = redPointList[i].obj.activeSelf;
			redPointList[i].obj.SetActive(false);
		}
	}

	public void ReSetView()
	{
		for (int i = 0; i < redPointList.Count; i++)
		{
			if (redPointList[i].isShow)
			{
				redPointList[i].obj.SetActive(true);
			}
		}
	}

	public void DebugName()
	{
		for (int i = 0; i < redPointList.Count; i++)
		{
			UnityEngine.Debug.Log(redPointList[i].obj.name);
		}
	}
}
