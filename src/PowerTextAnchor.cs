/*
 * Pools at most ten PowerTextUI instances under mParent. GetPowerTextUI first destroys the oldest
 * instance when the pool is full. It then returns an idle, inactive instance if there is one, and
 * otherwise clones mPrefab and gives the clone the top and bottom positions. DestroyALL destroys
 * every instance and empties the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerTextAnchor : MonoBehaviour {
    public GameObject mParent;
    public GameObject mPrefab;
    public GameObject topPos;
    public GameObject bottomPos;

    private List<PowerTextUI> powerTextList;

    private int maxCount = 10;
    void Awake() {
        powerTextList = new List<PowerTextUI>();
    }
    
    public PowerTextUI GetPowerTextUI() {
        // Eviction runs before the search, so a full pool drops entry 0 even when an idle entry
        // exists, and the list never grows past maxCount.
        if (powerTextList.Count >= maxCount)
        {
            Destroy(powerTextList[0].gameObject);
            powerTextList.RemoveAt(0);
        }

        for (int i = 0; i < powerTextList.Count; i++) {
            // An instance is reused only when IsUse is false and its GameObject is inactive.
            if (powerTextList[i].IsUse == false && powerTextList[i].gameObject.activeSelf == false) {
                return powerTextList[i];
            }
        }
        GameObject child = Instantiate(mPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        child.transform.parent = mParent.transform;
        child.transform.localScale = Vector3.one;
        PowerTextUI powerTextUI = child.GetComponent<PowerTextUI>();
        powerTextUI.TopPos = topPos.transform.localPosition;
        powerTextUI.BottomPos = bottomPos.transform.localPosition;
        powerTextList.Add(powerTextUI);
        return powerTextUI;
    }

    /// <summary>
    /// 銷毀所有PowerTextUI
    /// </summary>
    public void DestroyALL()
    {
        for (int i = 0; i < powerTextList.Count; i++)
        {
            Destroy(powerTextList[i].gameObject);
        }
        powerTextList.Clear();
    }
}
