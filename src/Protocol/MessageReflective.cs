using UnityEngine;

/// <summary>
/// The payload ProtocolMessage.Notice hands to every registered listener. CMD says what happened:
/// a reply's command id, or a signal number of the screen that sent it.
/// </summary>
public interface IMessageReflectiveParaInterface
{
    int CMD { get; set; }
}

/// <summary>
/// One ProtocolMessage registration: the listener's GameObject (its notices stop when it is inactive
/// or destroyed) and the method that receives them.
/// </summary>
public struct MessageReflective
{
    public GameObject classObject;
    public UpdateProtocol noticeFunc;
}
