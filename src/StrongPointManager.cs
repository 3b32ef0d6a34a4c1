/*
 * Tracks battlefield points by ID, each with a position and an occupied flag, and picks a random
 * uncaptured one as the next destination. A running count of unoccupied points is kept in step
 * with the list by AddStrongPoint, Occupy and Clear. GetNextStrongPointPos and HasStrongPoint read
 * that count instead of rescanning the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class StrongPointManager
{
    public struct StrongPointInfo
    {
        public string ID; // 戦場のIDを持っておく
        public Vector3 pos; // 引数として渡されてくる戦場の場所をポジションとしてもっておく
        public bool occupy; // 支配されているかどうか
    }

    List<StrongPointInfo> StrongPointList;

    /// <summary>
    /// Must equal the number of entries whose occupy is false; adding, flipping and clearing
    /// entries each adjust it.
    /// </summary>
    int notOccupyPointCount = 0; // 占領されていない戦場の数

    public StrongPointManager()
    {
        StrongPointList = new List<StrongPointInfo>();
    }

    /// <summary>
    /// 戦場の情報を覚える関数
    /// </summary>
    /// <param name="sID">軍団が覚えている戦場のID</param>
    /// <param name="pos">戦場の場所</param>
    public void AddStrongPoint(string sID, Vector3 pos)
    {
        for (int i = 0; i < StrongPointList.Count; i++)
        {
            // A repeated ID is ignored, so the first position given is kept and the count is not
            // raised twice.
            if (StrongPointList[i].ID.Equals(sID))
            {
                return;
            }
        }

        StrongPointInfo info = new StrongPointInfo();

        info.ID = sID;
        info.pos = pos;
        info.occupy = false;

        StrongPointList.Add(info);

        notOccupyPointCount++; // 占領されていない戦場を一increment
    }

    /// <summary>
    /// 戦場のリストなどを始末する関数
    /// </summary>
    public void Clear()
    {
        StrongPointList.Clear();
        notOccupyPointCount = 0;
    }

    /// <summary>
    /// 占領フラグのControl
    /// </summary>
    /// <param name="sID">対象のID</param>
    /// <param name="bOccupy">変更するフラグ</param>
    public void Occupy(string sID, bool bOccupy)
    {
        // Only the first matching entry changes; an unknown ID leaves both list and count
        // untouched.
        for (int i = 0; i < StrongPointList.Count; i++)
        {
            StrongPointInfo tmpInfo;
            if (StrongPointList[i].ID.Equals(sID))
            {
                // 構造体は参照渡しではないため、いったん移しかえて書き換える
                tmpInfo = StrongPointList[i];
                bool wasOccupied = tmpInfo.occupy;
                tmpInfo.occupy = bOccupy;
                StrongPointList[i] = tmpInfo;

                // 占領されたフラグがTrueだったら
                if (bOccupy == true && wasOccupied == false)
                {
                    // The count changes only when the flag actually changes.
                    notOccupyPointCount--;
                }
                else if (bOccupy == false && wasOccupied == true)
                {
                    notOccupyPointCount++;
                }

                break;
            }
        }
    }

    /// <summary>
    /// 次の戦場のポジションを返してくる
    /// </summary>
    public Vector3 GetNextStrongPointPos()
    {
        int index;
        int tmpCnt;

        // 残りの戦場が1つの時、バグが生じるので特別に処理する
        if (notOccupyPointCount == 1)
        {
            for (int i = 0; i < StrongPointList.Count; i++)
            {
                if (StrongPointList[i].occupy == false)
                {
                    // Offset by a random point inside a sphere of radius 3, so the result varies
                    // between calls.
                    return (StrongPointList[i].pos + Random.insideUnitSphere * 3.0f);
                }
            }
        }
        else
        {
            // index指定
            index = Random.Range(0, notOccupyPointCount);

            tmpCnt = 0;

            for (int i = 0; i < StrongPointList.Count; i++)
            {
                if (StrongPointList[i].occupy == false)
                {
                    if (tmpCnt == index)
                    {
                        return (StrongPointList[i].pos + Random.insideUnitSphere * 3.0f);
                    }
                    tmpCnt++;
                }
            }
        }


        // Reached when the scan finds no unoccupied entry, such as when every point is taken.
        return Vector3.zero;
    }

    /// <summary>
    /// 戦場を占領する候補が残っているかどうか知らせる
    /// </summary>
    public bool HasStrongPoint()
    {
        // True while any stored point is still uncaptured.
        return notOccupyPointCount > 0 ? true : false;
    }

}
