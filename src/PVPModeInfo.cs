/*
 * Describes one PVP mode, with the type, count and difficulty passed in; difficulty defaults to 0.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class PVPModeInfo 
{
    public int type;
    public int diff;
    public string name;
    public int level;
    public int count;
    public PVPModeInfo(int id, int type, int count, int diff = 0)
    {
        this.type = type;
        this.diff = diff;
        this.count = count;
        // Name and level are filled by reference from the function-open table row for id.
        Table.GetFuncOpenTableData(id, ref name, ref level);
    }
}
