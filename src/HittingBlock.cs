/*
 * Turns a breakable obstacle into its broken form: Hiting swaps this object for a prefab found
 * through the resource table, plays a destruction effect and hides the original, or just hides it
 * when no model is found.
 */
using UnityEngine;

//碰撞格挡物
public class HittingBlock : MonoBehaviour
{
    public string blockObjectName = string.Empty;

    // Use this for initialization
    void Start()
    {
    }

    //隐藏 障碍物，并且放置一个 破坏后的障碍物 player、friend 都可以被破坏
    /// <summary>
    /// 击打障碍物
    /// </summary>
    public void Hiting()
    {
        string mmodelResource = string.Empty;
        int mpicID = 0;

        // The table lookup runs before the name check, so the outputs are filled even when
        // blockObjectName is empty and the object is simply hidden.
        Table.GetResourceTableInfo(blockObjectName, out mmodelResource, out mpicID);

        if (blockObjectName == string.Empty)
        {
            this.gameObject.SetActive(false);
            return;
        }
        else if (mmodelResource.Equals(string.Empty))
        {
            this.gameObject.SetActive(false);
            return;
        }
        //增加了一个场景对象 
        GameObject prefab = ResourceLoadManage.GetInstance().GetResource(mmodelResource) as GameObject;
        // The broken model copies this object's position and rotation, so it replaces the block in
        // place.
        GameObject mcacheObj = (GameObject)Object.Instantiate(prefab);		//创建一个 实例
        mcacheObj.transform.position = this.transform.position;
        mcacheObj.transform.rotation = this.transform.rotation;
        //障碍物破碎播放特效
        Bomb.GetInstance().ShowTankDestoryEffect(transform.position);

        //当前对象隐藏
        this.gameObject.SetActive(false);
    }
}
