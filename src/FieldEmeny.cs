/*
 * Wraps the Field component of one battlefield object and forwards member, army and AI calls to
 * it, mostly behind a check that the component exists. The over flag is a cached copy of the
 * field's own IsOver result. It changes only when Over runs, which Die does right after reporting
 * a death, so IsOver reflects the state as of the last death or explicit Over call.
 */
using UnityEngine;

class FieldEmeny
{
    public GameObject fieldObject;
    Field field;

    public bool over; // 戦場が終わっているかどうか

    public FieldEmeny(GameObject emeny)
    {
        fieldObject = emeny;
        // The component is looked up once here, and every later call reuses this reference.
        field = fieldObject.GetComponent<Field>();
        over = false;
    }

    public void CheckLeader()
    {
        field.army.ChangeLeader(1);
    }

    public void DeleteAttackTarget(GameObject actor)
    {
        // A Unity object tests false when missing or destroyed, so this call and the other guarded
        // forwards do nothing instead of throwing.
        if (field)
        {
            field.DeleteEmeny(actor);
        }
    }
    
    public void AddEmeny(GameObject emeny, string pID, string ID, int type, bool isLeaf)
    {
        if (field)
        {
            field.CreateMember(emeny, pID, ID, type, isLeaf);
        }
    }

    public void Clear()
    {
        if (field)
        {
            field.Clear();
        }
    }

    public void Die(string name)
    {
        if (fieldObject != null)
        {
            field.MemberDie(name);
            // Refreshes the cached flag so IsOver tells whether this death ended the field.
            Over();
        }
    }

    // この戦場に所属する分隊の軍団を取得する
    public Army GetArmy(string ID)
    {
        if (field)
        {
            return field.GetArmy().GetArmy(ID);
        }
        return null;
    }

    public int GetArmyCount()
    {
        if (field)
        {
            return field.army.GetFightArmyUnitList().Count;
        }
        return 0;
    }

    /// <summary>
    /// 戦闘の相手を見つける
    /// </summary>
    public GameObject GetFightEnemy()
    {
        var list = field.army.GetFightArmyUnitList();
        if (list.Count > 0)
        {
            // Always the head of the fighting list, so repeated calls return the same unit until
            // that list changes.
            return list[0];
        }

        return null;
    }

    public bool IsOver()
    {
        return over;
    }

    public void Over()
    {
        if (fieldObject != null)
        {
            if (field.IsOver())
            {
                over = true;
            }
            else
            {
                over = false;
            }
        }
    }

    public Field GetField()
    {
        return field;
    }

    public void StopAI()
    {
        if (field)
        {
            field.StopAI();
        }
    }

    public void StartAI()
    {
        if (field)
        {
            field.StartAI();
        }
    }
}
