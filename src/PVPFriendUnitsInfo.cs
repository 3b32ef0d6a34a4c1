/*
 * Groups one player's pid with that player's PVP battle units.
 */
using System.Collections.Generic;
using CSProtoData;

public class PVPFriendUnitsInfo
{
	public string pid;
	public List<PVPBattleUnitInfo> pvpBattleUnitInfo;
}
