using UnityEngine;

/// <summary>
/// Base of the stacked main-scene panels that only need a title: MainScene reads SystemName from
/// the ISystemInterfaceUI of the panel it brings back.
/// </summary>
public class vPanel : MonoBehaviour, ISystemInterfaceUI
{
    public string SystemName { get; set; }
}
