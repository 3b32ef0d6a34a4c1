using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads assets from Resources by path and keeps them until ClearResource, clones prefabs by path
/// (CloneResource) or by the prefab name the resource table maps to a path (CloneResource2), and
/// holds the unit art table (UnitRes by unit id) once LoadUnitRes has read it.
/// </summary>
public class ResourceLoadManage
{
    private static ResourceLoadManage resourceLoadManage;
    private Dictionary<string, Object> resources = new Dictionary<string, Object>();
    private Hashtable unitResTable = new Hashtable();

    public static ResourceLoadManage GetInstance()
    {
        if (resourceLoadManage == null)
        {
            resourceLoadManage = new ResourceLoadManage();
        }
        return resourceLoadManage;
    }

    /// <summary>
    /// Null for an empty path or an asset that cannot be loaded.
    /// </summary>
    public Object GetResource(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        Object res;
        if (resources.TryGetValue(path, out res) && res != null)
        {
            return res;
        }
        res = Resources.Load(path);
        if (res != null)
        {
            resources[path] = res;
        }
        return res;
    }

    /// <summary>
    /// True when the asset at this path is already loaded.
    /// </summary>
    public bool HasResource(string path)
    {
        Object res;
        return path != null && resources.TryGetValue(path, out res) && res != null;
    }

    public Object CloneResource(string path, Vector3 position, Quaternion rotation)
    {
        Object res = GetResource(path);
        if (res == null)
        {
            return null;
        }
        return Object.Instantiate(res, position, rotation);
    }

    /// <summary>
    /// Clones the prefab the resource table lists under this name.
    /// </summary>
    public Object CloneResource2(string prefabName, Vector3 position, Quaternion rotation)
    {
        string path;
        int isABFile;
        Table.GetResourceTableInfo(prefabName, out path, out isABFile);
        return CloneResource(path, position, rotation);
    }

    /// <summary>
    /// Destroys an object cloned from the asset at path; path may be empty.
    /// </summary>
    public void DestoryObject(GameObject obj, string path)
    {
        if (obj != null)
        {
            Object.Destroy(obj);
        }
    }

    /// <summary>
    /// Forgets the loaded assets when a scene starts, so the next scene loads only what it uses.
    /// </summary>
    public void ClearResource()
    {
        resources.Clear();
    }

    /// <summary>
    /// Reads the unit art table; the tables must be loaded.
    /// </summary>
    public void LoadUnitRes()
    {
        unitResTable = Table.GetUnitRes();
    }

    /// <summary>
    /// Null for a unit id the table does not list.
    /// </summary>
    public UnitRes GetUnitRes(int unitID)
    {
        return unitResTable[unitID] as UnitRes;
    }
}
