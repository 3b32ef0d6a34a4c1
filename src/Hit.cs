/*
 * Keeps track of which opposing units are inside a weapon's trigger volume. Its side comes from
 * the parent's tag: a parent tagged "Emeny" watches "Player" and "Friend" objects, any other
 * parent watches "Emeny" objects, and only colliders on the three layers resolved in Start count.
 * Entries are added on trigger enter if the matching manager says the unit is alive. They are
 * removed on exit with an ExitEmeny message to the parent. An optional whitelist,
 * CanInFieldObject, limits what enemy-side weapons may add.
 */
using UnityEngine;
using System.Collections.Generic;

public class Hit : MonoBehaviour
{

    /// <summary>
    /// Layer indexes are looked up by name in Start; NameToLayer returns -1 for a layer name that
    /// is not defined.
    /// </summary>
    private int hitLayer1;
    private int hitLayer2;
    private int hitLayer3;

    /// <summary>
    /// Units currently in range that were alive when they entered; the attack-target methods read
    /// from this list.
    /// </summary>
    public List<GameObject> InFieldObject;
    public List<GameObject> CanInFieldObject;
    /// <summary>
    /// Checked only when the parent is tagged "Emeny"; when true, only objects added through
    /// AddCanInFieldObject can enter InFieldObject.
    /// </summary>
    private bool needUseCanInFieldObject;

    void Start()
    {
        hitLayer1 = LayerMask.NameToLayer("Tank");
        hitLayer2 = LayerMask.NameToLayer("Unit");
        hitLayer3 = LayerMask.NameToLayer("StaticEmeny");
        InFieldObject = new List<GameObject>();
        CanInFieldObject = new List<GameObject>();
        needUseCanInFieldObject = false;
    }

    //是否在交火状态
    public bool InFight()
    {
        return InFieldObject.Count > 0 ? true : false;
    }

    public bool NEEDCANUSEINFIELDOBJECT
    {
        set {
            needUseCanInFieldObject = value;
        }
    }

    /// <summary>
    /// Checks death through ActorManager for "Player", FriendActorManager for "Friend", and
    /// EmenyManager with the ArmyData fieldID for any other tag, so those objects need ArmyData; a
    /// duplicate is never added.
    /// </summary>
    private void AddFieldObject(GameObject target)
    {
        if (target.tag.Equals("Player"))
        {
            if (!ActorManager.GetInstance().IsDie(target.name) && !InFieldObject.Contains(target))
            {
                InFieldObject.Add(target);
            }
        }
        else if (target.tag.Equals("Friend"))
        {
            if (!FriendActorManager.GetInstance().IsDie(target.name) && !InFieldObject.Contains(target))
            {
                InFieldObject.Add(target);
            }
        }
        else
        {
            ArmyData ad = target.GetComponent<ArmyData>();
            if (!EmenyManager.GetInstance().IsDie(target.name, ad.fieldID) && !InFieldObject.Contains(target))
            {
                InFieldObject.Add(target);
            }
        }
    }

    /// <summary>
    /// Needs a parent transform, since the side is taken from the parent's tag.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer == hitLayer1 || collider.gameObject.layer == hitLayer2 || collider.gameObject.layer == hitLayer3)
        {
            if (transform.parent.tag == "Emeny")
            {
                //如果是敌军武器碰到的部队
                if (collider.gameObject.tag.Equals("Player") || collider.gameObject.tag.Equals("Friend"))
                {
                    if (needUseCanInFieldObject)
                    {
                        if (CanInFieldObject.Contains(collider.gameObject))
                        {
                            AddFieldObject(collider.gameObject);
                        }
                    }
                    else
                    {
                        AddFieldObject(collider.gameObject);
                    }
                }
            }
            else
            {
                if (collider.gameObject.tag.Equals( "Emeny"))
                {
                    AddFieldObject(collider.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// ExitEmeny is sent only for objects that were tracked; DontRequireReceiver keeps a parent
    /// with no such handler from raising an error.
    /// </summary>
    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.layer == hitLayer1 || collider.gameObject.layer == hitLayer2 || collider.gameObject.layer == hitLayer3)
        {
            if (transform.parent.tag == "Emeny")
            {
                if (collider.gameObject.tag.Equals("Player") || collider.gameObject.tag.Equals("Friend"))
                {
                    if (InFieldObject.Contains(collider.gameObject))
                    {
                        InFieldObject.Remove(collider.gameObject);
                        transform.parent.gameObject.SendMessage("ExitEmeny", collider.gameObject.name, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            else
            {
                if (collider.gameObject.tag.Equals("Emeny"))
                {
                    if (InFieldObject.Contains(collider.gameObject))
                    {
                        InFieldObject.Remove(collider.gameObject);
                        transform.parent.gameObject.SendMessage("ExitEmeny", collider.gameObject.name, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first tracked object whose squared distance is at least 1, i.e. at least one
    /// unit away; one 0.8 units away gives 0.64 and is skipped, and null comes back if none
    /// qualify.
    /// </summary>
    public Transform GetAttackTarget()
    {
        for (int i = 0; i < InFieldObject.Count; i++)
        {
            if ((transform.position - InFieldObject[i].transform.position).sqrMagnitude >= 1)
            {
                return InFieldObject[i].transform;
            }
        }
        return null;
    }

    /// <summary>
    /// Removes at most one dead object per call; the break is needed because removing from a List
    /// during foreach makes the next step of the enumeration throw, and the live list itself is
    /// returned.
    /// </summary>
    public List<GameObject> GetAttackTargetList()
    {
        //判断单位的合法性
        if (InFieldObject.Count > 0)
        {
            foreach (GameObject obj in InFieldObject)
            {
                ArmyData ad = obj.GetComponent<ArmyData>();
                if (ad.IsDie())
                {
                    InFieldObject.Remove(obj);
                    break;
                }
            }
        }
        return InFieldObject;
    }

    public void DeleteTarget(GameObject target)
    {
        // Destroyed Unity objects compare equal to null, so they are purged before the given
        // target is removed.
        InFieldObject.RemoveAll(delegate(GameObject a) { return a == null; });
        if(target != null) 
        {
            InFieldObject.Remove(target);
        }
    }

    public void ClearTarget()
    {
        InFieldObject.Clear();
        CanInFieldObject.Clear();
    }

    public void AddCanInFieldObject(GameObject target)
    {
        if (!CanInFieldObject.Contains(target))
        {
            CanInFieldObject.Add(target);
        }
    }

    public void DeleteCanInFieldObject(GameObject target)
    {
        if (CanInFieldObject.Contains(target))
        {
            CanInFieldObject.Remove(target);
        }
    }

}
