/*
 * Holds only a command code, read and written through CMD, as a message parameter.
 */
using UnityEngine;

public class ChatReflctive : IMessageReflectiveParaInterface 
{
    private int cmd;

    public int CMD
    {
        get
        {
            return cmd;
        }
        set
        {
            cmd = value;
        }
    }
}
