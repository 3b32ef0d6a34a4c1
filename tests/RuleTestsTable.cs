// Table: the shipped tables, put where the patch puts them, load through Table.GetInstance() with the schema in
// Resources/TableRes.txt, and the readers jobs use find their rows; a missing table file stops the launch.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TableTests : IDisposable
{
    string dataRoot;

    public void Dispose() => RuleHost.End(dataRoot);

    [Fact]
    public void ShippedTablesLoadAndTheReadersJobsUseFindTheirRows()
    {
        StandInPlayer.DataRoot = dataRoot = RuleHost.NewDataRoot();
        StandInPlayer.ResourcesRoot = StandInHost.Program.FindResources();
        RuleHost.ForgetTables();
        Table.GetInstance();
        // A failed request shows the text of the code the server sends (every job's error path).
        Assert.Equal("货币不足，无法购买", Table.GetErrorCodeTableData("1019"));
        Assert.Equal("", Table.GetErrorCodeTableData("99999"));
        // Shop and bag rows (K4, E-jobs): an unknown id comes back with ID 0.
        ItemInfo item;
        Table.GetItemInfo(42020001, out item);
        Assert.Equal((2, 5, false, 999), (item.BagType, item.price, item.CanUse, item.OverlapNumber));
        Table.GetItemInfo(1, out item);
        Assert.Equal(0, item.ID);
        // VIP pages (K5): level, privileges and the gift price.
        var vip = new List<VIPTableItem>();
        Table.GetVIPDescTableInfo(ref vip);
        Assert.Equal(10, vip.Count);
        Assert.Equal((3, 150, 100), (vip[2].vipLevel, vip[2].price, vip[2].valueList[0]));
        // Feature gates: the open level, -1 for an unknown feature.
        Assert.Equal(1, Table.GetFuncOpenTableData(2));
        Assert.Equal(-1, Table.GetFuncOpenTableData(999));
        // Every campaign level (E1) has the scene setting its fight reads (FightUI: the row's fight info file).
        foreach (int type in new[] { 1, 2 })
            for (int chapter = 1; chapter <= 2; chapter++)
            {
                Table.GetLevelList(type, chapter, out var levels);
                foreach (var level in levels)
                {
                    Table.GetLevelInfo(level.LevelID, out var row);
                    Assert.True(Resources.Load("SceneSetting/" + row.SceneFightInfoFielName) is TextAsset, row.SceneFightInfoFielName);
                }
            }
    }

    [Fact]
    public void AMissingTableFileStopsTheLaunchBeforeTheLoginScreen()
    {
        string logged = "";
        Application.LogCallback log = (m, t, type) => { if (type == LogType.Exception) logged += m; };
        Application.logMessageReceived += log;
        try
        {
            using (var host = new LoginHost { Version = "1,1.0.0" })
            {
                RuleHost.ForgetTables();
                RuleHost.Launch(host, dataRoot = RuleHost.NewDataRoot("ErrorCodeTable.bytes"));
                Assert.True(RuleHost.Until(() => logged.Length > 0), "no exception logged");
                Assert.Contains("ErrorCodeTable.bytes", logged);
                StandInPlayer.Step();
                Assert.Equal("Loading", Application.loadedLevelName);
            }
        }
        finally
        {
            Application.logMessageReceived -= log;
            RuleHost.ForgetTables();
        }
    }
}
