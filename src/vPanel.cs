using UnityEngine;

/// <summary>
/// Base of the stacked main-scene panels that only need a title and a refresh when shown:
/// MainScene reads SystemName from the ISystemInterfaceUI of the panel it brings back, and each
/// time the panel becomes active OpenFuc lets the subclass redraw.
/// </summary>
public class vPanel : MonoBehaviour, ISystemInterfaceUI
{
    public string SystemName { get; set; }

    void OnEnable()
    {
        OpenFuc();
    }

    protected virtual void OpenFuc()
    {
    }
}
