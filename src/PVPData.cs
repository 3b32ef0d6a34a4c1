/*
 * Holds PVP match and ladder (TianTi) state from the server in one lazily created instance. Each
 * Set handler deserializes a protobuf message from the stream. On success, some handlers store the
 * message in a public field and forward the command id through the shared PVPDataReflctive object
 * to ProtocolMessage.Notice; others call PVPSystem directly. On failure, they look up the error
 * text through Table and show a close-only message box on the UICamera object. The constructor
 * loads the TianTi table once, and the rank lookups search that list by rankLevel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using CSProtoData;

public class PVPData
{
	/// <summary>
	/// GetPVPType returns these values as ints, so the explicit numbers matter to callers.
	/// </summary>
	public enum PVPTYPE:int
	{
		SINGLENORMAL=0,
		SINGLETIANTI=1,
		BEACHHEAD=2,
	}
	
	private static PVPData pvpData;
	/// <summary>
	/// One object is reused for every notice and only CMD changes, so receivers should read CMD
	/// during the Notice call.
	/// </summary>
	private PVPDataReflctive pVPDataReflctive;
	public MatchSuccessNotify matchSuccessNotify;
	public MatchStartLoadingNotify matchStartLoadingNotify;
	public LadderBattleOverNotify ladderBattleOverNotify;
	public GetLadderHistoryResponse getLadderHistoryResponse;
	public MultiDefenceBattleOverNotify multiDefenceBattleOverNotify;
	public PVPNotify pvpNotify;
	/// <summary>
	/// Filled once in the constructor; every rank lookup below scans this list.
	/// </summary>
	private List<TianTiTableItem> tiantiTableItemlist;
	private PVPTYPE  PVPType;
	
	static Comparison<LadderBattleInfo> tt;

	/// <summary>
	/// Private, so the table is loaded only when GetInstance first creates the instance.
	/// </summary>
	private PVPData ()
	{
		pVPDataReflctive = new PVPDataReflctive();
		tiantiTableItemlist = new List<TianTiTableItem>();
		Table.GetTianTiTableInfo(ref tiantiTableItemlist);
	}
	
	public static PVPData GetInstance()
	{
		if(pvpData == null)
		{
			pvpData = new PVPData();
		}
		return pvpData;
	}
	
	/// <summary>
	/// The connecting UI is hidden before parsing, so it disappears on both the success and the
	/// failure path.
	/// </summary>
	public void SetMatchResponse(int cmd,MemoryStream stream)
	{
		Common.ShowConnectUI(false,false);
		MatchResponse matchResponse = Serializer.Deserialize<MatchResponse>(stream);
		if (matchResponse.success)
		{
			// CMD is set before Notice so receivers can tell which response arrived.
			pVPDataReflctive.CMD = cmd;
			ProtocolMessage.GetInstance().Notice(pVPDataReflctive);
		}
		else
		{
			// info carries the server's error code, which the table turns into display text.
			string errorCode = Table.GetErrorCodeTableData(matchResponse.info);
			MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE,GameObject.Find("UICamera"),
				string.Empty,null,errorCode,null,string.Empty,string.Empty,string.Empty,SpeckalMessageBoxType.NULL);
		}
	}

	public void SetMatchCancelResponse(int cmd,MemoryStream stream)
	{
		Common.ShowConnectUI(false,false);
		MatchCancelResponse matchCancelResponse = Serializer.Deserialize<MatchCancelResponse>(stream);
		if (matchCancelResponse.success)
		{
			pVPDataReflctive.CMD = cmd;
			ProtocolMessage.GetInstance().Notice(pVPDataReflctive);
		}
		else
		{
			string errorCode = Table.GetErrorCodeTableData(matchCancelResponse.info);
			MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE,GameObject.Find("UICamera"),
				string.Empty,null,errorCode,null,string.Empty,string.Empty,string.Empty,SpeckalMessageBoxType.NULL);
		}
	}

	/// <summary>
	/// Unlike the responses, this notify leaves the connecting UI alone, and on failure it keeps
	/// the previously stored matchSuccessNotify.
	/// </summary>
	public void SetMatchSuccessNotify(int cmd,MemoryStream stream)
	{
		MatchSuccessNotify matchSuccessNotify = Serializer.Deserialize<MatchSuccessNotify>(stream);
		if (matchSuccessNotify.success)
		{
			this.matchSuccessNotify = matchSuccessNotify;
			pVPDataReflctive.CMD = cmd;
			ProtocolMessage.GetInstance().Notice(pVPDataReflctive);
		}
		else
		{
			string errorCode = Table.GetErrorCodeTableData(matchSuccessNotify.info);
			MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE,GameObject.Find("UICamera"),
				string.Empty,null,errorCode,null,string.Empty,string.Empty,string.Empty,SpeckalMessageBoxType.NULL);
		}
	}
	public void SetMatchBattleConfirmResponse(int cmd,MemoryStream stream)
	{
		Debug.Log("123");
		MatchBattleConfirmResponse matchBattleConfirmResponse = Serializer.Deserialize<MatchBattleConfirmResponse>(stream);
		if (matchBattleConfirmResponse.success)
		{
		}
		else
		{
			string errorCode = Table.GetErrorCodeTableData(matchBattleConfirmResponse.info);
			MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE,GameObject.Find("UICamera"),
				string.Empty,null,errorCode,null,string.Empty,string.Empty,string.Empty,SpeckalMessageBoxType.NULL);
		}
	}
	
	public void SetMatchStartLoadingNotify(int cmd,MemoryStream stream)
	{
		MatchStartLoadingNotify matchStartLoadingNotify = Serializer.Deserialize<MatchStartLoadingNotify>(stream);
		Common.ShowConnectUI(false,false);
		Debug.Log ("124");
		if (matchStartLoadingNotify.success)
		{
			this.matchStartLoadingNotify = matchStartLoadingNotify;
			// Seeding Unity's global generator with the server value makes later
			// UnityEngine.Random calls repeat the same sequence for the same seed.
			UnityEngine.Random.seed = matchStartLoadingNotify.randomSeed;
			pVPDataReflctive.CMD = cmd;
			ProtocolMessage.GetInstance().Notice(pVPDataReflctive);
		}
		else
		{
			string errorCode = Table.GetErrorCodeTableData(matchStartLoadingNotify.info);
			MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE,GameObject.Find("UICamera"),
				string.Empty,null,errorCode,null,string.Empty,string.Empty,string.Empty,SpeckalMessageBoxType.NULL);
		}
	}
	/// <summary>
	/// The host flag goes to GameServerNetProcess while no fight UI exists and to PVPSystem once it
	/// does. It is true only when the notified pid equals this player's Pid.
	/// </summary>
	public void SetBattleHostNotify(int cmd,MemoryStream stream)
	{
		BattleHostNotify battleHostNotify = Serializer.Deserialize<BattleHostNotify>(stream);
		
		if (MainUI.GetInstance().fightUI == null)
		{
			if (battleHostNotify.pid == Game.GetInstance().Pid)
				GameServerNetProcess.GetInstance().IsHost = true;
			else
				GameServerNetProcess.GetInstance().IsHost = false;
		}
		else
		{
			if(battleHostNotify.pid == Game.GetInstance().Pid)
				PVPSystem.GetInstance().IsHost = true;
			else
				PVPSystem.GetInstance().IsHost = false;
		}
	}
	/// <summary>
	/// There is no success check here; the result fields go straight to PVPSystem when an instance
	/// exists.
	/// </summary>
	public void SetBattleEndNotify(int cmd,MemoryStream stream)
	{
		BattleEndNotify battleEndNotify = Serializer.Deserialize<BattleEndNotify>(stream);
		Debug.Log("129");	
		if(PVPSystem.GetInstance()!=null)
		{
			PVPSystem.GetInstance().DealFightResult(battleEndNotify.resultInfo.win,
				battleEndNotify.resultInfo.rewardInfo,battleEndNotify.resultInfo.reason,battleEndNotify.resultInfo.deadUnits);
		}
	}
	public void SetLadderBattleOverNotify(int cmd,MemoryStream stream)
	{
		LadderBattleOverNotify ladderBattleOverNotify = Serializer.Deserialize<LadderBattleOverNotify>(stream);
		if (ladderBattleOverNotify.success)
		{
			// The message is stored before DealTianTiFightResult runs, so it is already available
			// through the public field during that call.
			this.ladderBattleOverNotify = ladderBattleOverNotify;
			if(PVPSystem.GetInstance()!=null)
			{
				PVPSystem.GetInstance().DealTianTiFightResult();
			}
		}
		else
		{
			string errorCode = Table.GetErrorCodeTableData(ladderBattleOverNotify.info);
			MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE,GameObject.Find("UICamera"),
				string.Empty,null,errorCode,null,string.Empty,string.Empty,string.Empty,SpeckalMessageBoxType.NULL);
		}
	}
	public void SetGetLadderHistoryResponse(int cmd,MemoryStream stream)
	{
		Common.ShowConnectUI(false,false);
		GetLadderHistoryResponse getLadderHistoryResponse = Serializer.Deserialize<GetLadderHistoryResponse>(stream);
		if (getLadderHistoryResponse.success)
		{
			this.getLadderHistoryResponse = getLadderHistoryResponse;
			// A null battles list skips sorting. Comparing right to left sorts by descending time,
			// so times 100, 300, 200 become 300, 200, 100, newest first.
			if(this.getLadderHistoryResponse.battles != null)
			this.getLadderHistoryResponse.battles.Sort(
				delegate(LadderBattleInfo left,LadderBattleInfo right) {
				return right.battleOverTime.CompareTo(left.battleOverTime);
			});
			pVPDataReflctive.CMD = cmd;
			ProtocolMessage.GetInstance().Notice(pVPDataReflctive);
		}
		else
		{
			string errorCode = Table.GetErrorCodeTableData(getLadderHistoryResponse.info);
			MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE,GameObject.Find("UICamera"),
				string.Empty,null,errorCode,null,string.Empty,string.Empty,string.Empty,SpeckalMessageBoxType.NULL);
		}
	}
	public void SetMultiDefenceBattleOverNotify(int cmd,MemoryStream stream)
	{
		MultiDefenceBattleOverNotify multiDefenceBattleOverNotify = Serializer.Deserialize<MultiDefenceBattleOverNotify>(stream);
		// Stored unconditionally; this message has no success check.
		this.multiDefenceBattleOverNotify = multiDefenceBattleOverNotify;
		if(PVPSystem.GetInstance()!=null)
		{
			PVPSystem.GetInstance().DealBeachHeadFightResult();
		}
	}
	public void SetPVPNotify(int cmd,MemoryStream stream)
	{
		// Stored and announced without any success check.
		pvpNotify = Serializer.Deserialize<PVPNotify>(stream);
		pVPDataReflctive.CMD = cmd;
		ProtocolMessage.GetInstance().Notice(pVPDataReflctive);
	}
	public void SetPVPType(PVPTYPE type)
	{
		this.PVPType = type;
	}
	/// <summary>
	/// Before any SetPVPType call this returns 0, the field's default value SINGLENORMAL.
	/// </summary>
	public int GetPVPType()
	{
		return (int)PVPType;
	}
	
	/// <summary>
	/// Returns the name of the first entry whose rankLevel matches, or string.Empty when none does.
	/// </summary>
	public string GetTianTiLevelName(int level)
	{
		for(int i=0;i<tiantiTableItemlist.Count;i++)
		{
			TianTiTableItem tableItem = tiantiTableItemlist[i];
			if(tableItem.rankLevel.Equals(level))
				return tiantiTableItemlist[i].rankName;
		}
		return string.Empty;
	}
	/// <summary>
	/// The same first-match scan as GetTianTiLevelName, returning the icon instead.
	/// </summary>
	public string GetTianTiIcon(int level)
	{
		for(int i=0;i<tiantiTableItemlist.Count;i++)
		{
			TianTiTableItem tableItem = tiantiTableItemlist[i];
			if(tableItem.rankLevel.Equals(level))
				return tiantiTableItemlist[i].icon;
		}
		return string.Empty;
	}
	
	/// <summary>
	/// True when no entry has rankLevel level+1. With levels 1 to 5, level 5 gives true and level 3
	/// gives false; a level missing from the table with no successor also gives true.
	/// </summary>
	public bool IsTopstRank(int level)
	{
		for(int i=0;i<tiantiTableItemlist.Count;i++)
		{
			TianTiTableItem tableItem = tiantiTableItemlist[i];
			if(tableItem.rankLevel.Equals(level+1))
				return false;
		}
		return true;
	}
	
	/// <summary>
	/// Looks up the entry for currLevel+1. If the next rank needs 500 exp and currExp is 320, exp
	/// becomes 180. When no such entry exists, Find returns the type's default value.
	/// </summary>
	public void GetNextRankInfo(int currExp,int currLevel,ref int exp,ref string name)
	{
		TianTiTableItem item = tiantiTableItemlist.Find(
			delegate (TianTiTableItem a) {
			return a.rankLevel.Equals(currLevel+1);}
		);
		exp = item.rankExp - currExp;
		name =  item.rankName;
	}
	
	/// <summary>
	/// Matches the exact level and parses that entry's award id field through
	/// Common.GetListIntData.
	/// </summary>
	public List<int> GetRankAwardIDList(int level)
	{
		TianTiTableItem item = tiantiTableItemlist.Find(
			delegate (TianTiTableItem a) {
			return a.rankLevel.Equals(level);}
		);
		return Common.GetListIntData(item.reasonAwardShowIDList);
	}
	
	/// <summary>
	/// The same level match as GetRankAwardIDList, but it parses the award number field instead.
	/// </summary>
	public List<int> GetRankAwardIDNumberList(int level)
	{
		TianTiTableItem item = tiantiTableItemlist.Find(
			delegate (TianTiTableItem a) {
			return a.rankLevel.Equals(level);}
		);
		return Common.GetListIntData(item.reasonAwardShowNumberList);
	}
	
	/// <summary>
	/// Returns the live list rather than a copy, so a caller's changes affect every lookup above.
	/// </summary>
	public List<TianTiTableItem> GetTianTiTableInfo()
	{
		return tiantiTableItemlist;
	}
}
