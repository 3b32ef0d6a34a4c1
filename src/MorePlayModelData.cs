/*
 * Lazily created singleton whose only state is a reflective object carrying a command number;
 * nothing in this class sets that command or broadcasts it.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class MorePlayModelDataReflctive : IMessageReflectiveParaInterface
{
    private int cmd;

    public MorePlayModelDataReflctive()
    {
        
    }

	#region IMessageReflectiveParaInterface implementation
	public int CMD {
        get {
            return cmd;
        }
        set {
            cmd = value;
        }
    }
    #endregion
}

public class MorePlayModelData
{
    private static MorePlayModelData morePlayModelData;
    /// <summary>
    /// Created once in the private constructor and kept for the life of the singleton.
    /// </summary>
    private MorePlayModelDataReflctive morePlayModelDataReflctive;
    
    private MorePlayModelData()
    {
        morePlayModelDataReflctive = new MorePlayModelDataReflctive(); 
    }

    public static MorePlayModelData GetInstance()
    {
        if(morePlayModelData == null)
        {
            morePlayModelData = new MorePlayModelData();
        }

        return morePlayModelData;
    }
}
