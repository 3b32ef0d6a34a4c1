using UnityEngine;

/// <summary>
/// A notice payload carrying only a command and a player id. FieldFriendItem sends it as command
/// 10015.
/// </summary>
public class FieldFriendItemReflctive : IMessageReflectiveParaInterface {

    #region Private Fields

    private int cmd;

    private string pid;

    #endregion

    #region Prototol businessProcess Methods

    /// <summary>
    /// 业务
    /// </summary>
    /// <value>The CMD.</value>
    public int CMD
    {
        set
        {
            cmd = value;
        }

        get
        {
            return cmd;
        }
    }

    #endregion

    #region Public Fields

    public string PID
    {
        set
        {
            pid = value;
        }

        get
        {
            return pid;
        }
    }

    #endregion
}
