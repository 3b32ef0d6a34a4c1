// The code names the notice delegate both as UpdateProtocol and as ProtocolMessage.UpdateProtocol.
global using UpdateProtocol = ProtocolMessage.UpdateProtocol;
// Files importing both UnityEngine and CSProtoData mean the engine's Quaternion; the message is
// always written CSProtoData.Quaternion.
global using Quaternion = UnityEngine.Quaternion;
