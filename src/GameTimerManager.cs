/*
 * Tracks named countdowns against the server clock and calls each one's callback once its end time
 * passes. Every frame, Update copies the current server time in seconds and milliseconds from
 * ClockTimerManager. RemoveAll then runs removeOverTimeTimer, which fires the callback of each
 * expired timer and drops it. Other code reads a timer's progress by name through GetTimerInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameTimer{
	public string name;
	public long startServerTime;
	public long endServerTime;
	public long allSeconds;
	public SendRefreshTimerRequest sendRefreshTimerRequest;

	public delegate void SendRefreshTimerRequest();
}

public class GameTimerManager : MonoBehaviour {
	
	static GameTimerManager gameTimerManager;
	List<GameTimer> gameTimerList = new List<GameTimer>();
	long serverTime;
	long serverMiliTime;
	public static GameTimerManager GetInstance()
	{
		return gameTimerManager;	
	}
	
	void Awake()
	{
		gameTimerManager = this;	
	}
	
	// Use this for initialization
	void Start () {
		StartCoroutine(CheckTimer());
	}
	
	public void AddGameTimer(string name,long endServerTime,long allSeconds,GameTimer.SendRefreshTimerRequest func)
	{
		GameTimer gameTimer = new GameTimer();
		gameTimer.name = name;
		gameTimer.endServerTime = endServerTime;
		gameTimer.allSeconds = allSeconds;
		// endServerTime is in milliseconds while allSeconds and startServerTime are in seconds;
		// for example an end of 120000 ms with 60 seconds gives a start of 60.
		gameTimer.startServerTime = gameTimer.endServerTime/1000 - gameTimer.allSeconds;
		gameTimer.sendRefreshTimerRequest = func;
		gameTimerList.Add(gameTimer);
	}
	
	public void ChangeEndTime(string name,long allSeconds,long endServerTime)
	{
		// With duplicate names only the first match is changed; an unknown name does nothing.
		for(int i =0;i<gameTimerList.Count;i++)
		{
			if(gameTimerList[i].name.Equals(name))
			{
				gameTimerList[i].endServerTime = endServerTime;
				gameTimerList[i].allSeconds = allSeconds;
				gameTimerList[i].startServerTime = gameTimerList[i].endServerTime / 1000 - gameTimerList[i].allSeconds;
				break;
			}	
		}	
	}
	
	public void GetTimerInfo(string name,ref long allseconds,ref long elapseSeconds)
	{
		allseconds = 0;
		elapseSeconds = 0;
		for(int i =0;i<gameTimerList.Count;i++)
		{
			if(gameTimerList[i].name.Equals(name)){
				allseconds = gameTimerList[i].allSeconds;
				// Uses the seconds clock refreshed in Update; an unknown name leaves both outputs
				// at 0.
				elapseSeconds = serverTime - gameTimerList[i].startServerTime;
				break;
			}
		}	
	}
	
	public bool HasTimer(string name)
	{
		// Find yields null when no name matches, so this is true only when a timer with that name
		// exists.
		return gameTimerList.Contains(gameTimerList.Find(a=>a.name.Equals(name)));
	}
	
	public void RemoveGameTimer(string name)
	{
		for(int i =0;i<gameTimerList.Count;i++)
		{
			if(gameTimerList[i].name.Equals(name))
			{
				gameTimerList.RemoveAt(i);
				break;
			}	
		}	
	}
	
	IEnumerator  CheckTimer()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);
		}
	}
	
	bool removeOverTimeTimer(GameTimer gameTimer)
	{	
		// Compared in milliseconds; returning true makes RemoveAll drop the timer, so each
		// callback fires once.
		if(serverMiliTime > gameTimer.endServerTime)
		{
			Debug.Log("send timeout msg");
			gameTimer.sendRefreshTimerRequest();
			return true;
		}
		return false;
	}
	
	void Update()
	{
		serverTime              = ClockTimerManager.GetInstance().GetCurrentServerTime();
		serverMiliTime          = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
		if(gameTimerList.Count > 0)
			gameTimerList.RemoveAll(removeOverTimeTimer);
	}
	
	public void Clear()
	{
		gameTimerList.Clear();	
	}
	
}
