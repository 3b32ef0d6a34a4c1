using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Area damage lookups and the hit / destruction effects of the battle scenes. Effects are cloned
/// from their prefab and handed back to ResourceLoadManage by DestoryObject after a few seconds.
/// </summary>
public class Bomb
{
    private const string TankDestoryEffect = "Art/Prefab/Effect/tanke_baozha";
    private const string BulletHitEffect = "Art/Prefab/Effect/tanke_hit";
    private const string OtherHitEffect = "Art/Prefab/Effect/tanke_dimianhit";

    private static Bomb bomb;

    public static Bomb GetInstance()
    {
        if (bomb == null)
        {
            bomb = new Bomb();
        }
        return bomb;
    }

    /// <summary>
    /// Units hit by a shell of a unit tagged shooterTag: the live units of the other side within
    /// radius of the impact. Shells from "Player" or "Friend" hit "Emeny", the rest hit both.
    /// </summary>
    public List<GameObject> Explosion(Vector3 pos, float radius, string shooterTag)
    {
        if (shooterTag == "Player" || shooterTag == "Friend")
        {
            return SkillExplosion(pos, radius, "Emeny");
        }
        List<GameObject> list = SkillExplosion(pos, radius, "Player");
        list.AddRange(SkillExplosion(pos, radius, "Friend"));
        return list;
    }

    /// <summary>
    /// Live units tagged targetTag within radius of pos.
    /// </summary>
    public List<GameObject> SkillExplosion(Vector3 pos, float radius, string targetTag)
    {
        List<GameObject> list = new List<GameObject>();
        Collider[] cols = Physics.OverlapSphere(pos, radius, (1 << LayerMask.NameToLayer("Unit")) | (1 << LayerMask.NameToLayer("Tank")) | (1 << LayerMask.NameToLayer("StaticEmeny")));
        for (int i = 0; i < cols.Length; i++)
        {
            GameObject go = cols[i].gameObject;
            ArmyData armyData = go.GetComponent<ArmyData>();
            if (go.CompareTag(targetTag) && armyData != null && !armyData.IsDie() && !list.Contains(go))
            {
                list.Add(go);
            }
        }
        return list;
    }

    public void ShowTankDestoryEffect(Vector3 pos)
    {
        ShowEffect(TankDestoryEffect, pos, Quaternion.identity);
    }

    public void ShowBulletHitEffect(GameObject hitOBJ, Vector3 pos, Vector3 normal)
    {
        ShowEffect(BulletHitEffect, pos, Quaternion.LookRotation(normal));
    }

    public void ShowOtherHitEffect(GameObject hitOBJ, Vector3 pos, Vector3 normal)
    {
        ShowEffect(OtherHitEffect, pos, Quaternion.LookRotation(normal));
    }

    private void ShowEffect(string path, Vector3 pos, Quaternion rot)
    {
        GameObject effect = ResourceLoadManage.GetInstance().CloneResource(path, pos, rot) as GameObject;
        if (effect != null)
        {
            effect.AddComponent<DestoryObject>().SetDestoryTime(Common.GetEffectDestoryTime(path));
        }
    }
}
