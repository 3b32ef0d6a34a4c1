/*
 * Holds the payloads LogisticBaseData posts through ProtocolMessage, one with the command and the
 * latest reply of each kind, one with the command and the red point flag, plus
 * LogisticBaseTableItem, a row of the logistic table for one type and level.
 */
using UnityEngine;
using CSProtoData;

public class LogisticBaseDataReflctive : IMessageReflectiveParaInterface {
    public StartBuildResponse     startBuildResponse;
    public CancelBuildResponse     cancelBuildResponse;
    public BuildSpdUpResponse buildSpdUpResponse;
    public RecvFactoryResResponse recvFactoryResResponse;
    private int cmd;
    public int CMD {
        get {
            return cmd;
        }
        set {
            cmd = value;
        }
    }
}

public class LogisiticBaseRedpointReflective : IMessageReflectiveParaInterface {
    private int cmd;
    public int CMD {
        get {
            return cmd;
        }
        set {
            cmd = value;
        }
    }

    private bool isShow;
    public bool IsShow {
        get {
            return isShow;
        }
        set {
            isShow = value;
        }
    }
}

public class LogisticBaseTableItem {
    public int level;
    public int production;
    public int addProduction;
    /// <summary>
    /// A duration string, turned into seconds by Common.GetSeconds when build timers are set.
    /// </summary>
    public string time;
    public string levelupResType;
    public string levelupResCount;
    public int price;
}
