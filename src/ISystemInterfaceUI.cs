/// <summary>
/// A full-screen panel of the main scene; SystemName is the title shown in the top bar while it is open.
/// </summary>
public interface ISystemInterfaceUI
{
    string SystemName { get; }
}
