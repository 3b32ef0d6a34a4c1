/*
 * Behavior-tree tasks that drive a PVP tank. Each task fetches the tank component from its own
 * game object in OnAwake and reports Success, Failure or Running from OnUpdate. Conditionals test
 * state, such as whether a target is selected or the tank is a puppet. Actions call into the tank
 * to find enemies, pick positions, move, aim and fire. Two tasks throttle themselves with a
 * countdown fed by RealTime.deltaTime, so each instance keeps its own timer, and OnAwake must run
 * before OnUpdate because every OnUpdate dereferences the cached component.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;


/// <summary>
/// Succeeds when the selected target is in range, the tank is off cooldown and an attack is
/// allowed; it stays Running while reloading and fails otherwise.
/// </summary>
public class PVPTankAttackContidion : Action
{
    PVPTank tank;

    private float attDis;

    public PVPTankAttackContidion()
    {
        
    }

    public override void OnAwake()
    {
        tank = this.gameObject.GetComponent<PVPTank>();
    }

    public override TaskStatus OnUpdate()
    {
        Transform target = tank.GetSelectTarget();
        if(target != null)
        {
            float dis = Common.GetTargetPointDistanceSqr(transform, target.position, 0, 0);
           
            // Squared distances are compared so no square root is needed: with armyData.distance
            // 10, a target more than 100 squared units away fails.
            if (dis > Mathf.Pow(tank.armyData.distance,2))
            {
                return TaskStatus.Failure; 
            }
                // While on cooldown the task stays Running and turns the turret only if the target
                // is outside the firing arc, so the tree keeps this branch during the reload.
                if (tank.InCD())
                {
                    if (!tank.isTargetInFiringArc())
                    { 
                        tank.MoveTurretAndGun();
                    }
                    return TaskStatus.Running;
                }

            // Puppet tanks ask PuppetCanAttack and local ones ask CanAttack on the target; a false
            // answer from either falls through to Failure.
            if (tank.Puppet)
            {
                //other pvp puppet tank
                if(tank.PuppetCanAttack())
                return TaskStatus.Success;
            }
            else
            {
                //local pvp tank
                if (tank.CanAttack(target, true))
                return TaskStatus.Success;   
            }

        }

        return TaskStatus.Failure;
    }

}

public class PVPTankCanFindEmeny: Conditional
{
    PVPTank tank;

    /// <summary>
    /// Starts at zero so the first tick can succeed at once.
    /// </summary>
    float checkTime = 0f; 
    public PVPTankCanFindEmeny()
    {
    
    }

    public override void OnAwake()
    {
        tank = this.gameObject.GetComponent<PVPTank>();
    }

    public override TaskStatus OnUpdate()
    {
        checkTime -= RealTime.deltaTime; 
        // Succeeds only when the target may be changed, none is selected and the timer has run
        // out; each success rearms it for 0.5 seconds, so with no target the search runs at most
        // about twice a second.
        if(!tank.cantChangeTarget && tank.GetSelectTarget() == null && checkTime <= 0f)
        {
            checkTime = 0.5f; 
           return TaskStatus.Success; 
        }
        return TaskStatus.Failure; 
    }
}

public class PVPTankFindEmeny : Action
{
    PVPTank tank;

    public PVPTankFindEmeny()
    {
    
    }

    public override void OnAwake()
    {
        tank = this.gameObject.GetComponent<PVPTank>();
    }

    public override TaskStatus OnUpdate()
    {
        if(tank.FindEmeny())
        {
            return TaskStatus.Success; 
        }
        return TaskStatus.Failure; 
    }
}

public class PVPTankFindNextPosition : Action
{
    PVPAutoFightTank tank; 
    private float checkTime = 0f;
    public PVPTankFindNextPosition()
    {
    
    }

    public override void OnAwake()
    {
        tank = this.gameObject.GetComponent<PVPAutoFightTank>();
    }

    public override TaskStatus OnUpdate()
    {
       // Unlike the enemy check, this timer counts down only while above zero and is rearmed only
       // on success, so failed searches retry every tick while a success pauses the next search
       // for about 0.5 seconds.
       if(checkTime <= 0f)
       {
        if(tank.FindNextTargetPosition())
        {
            checkTime = 0.5f; 
             return TaskStatus.Success; 
        }
        }
        else
        {
            checkTime -= RealTime.deltaTime;
        }

        return TaskStatus.Failure; 
    }
}
public class PVPTankHasAttackTarget : Conditional
{
    PVPTank tank;

    public PVPTankHasAttackTarget()
    {

    }

    public override void OnAwake()
    {
        tank = this.gameObject.GetComponent<PVPTank>();
    }

    public override TaskStatus OnUpdate()
    {
        if (tank.GetSelectTarget() != null)
        {
            return TaskStatus.Success; 
        }
        else
        {
            return TaskStatus.Failure; 
        }
    }
}

public class PVPTankMove : Action
{
    PVPTank tank;

    public PVPTankMove()
    {
    
    }

    public override void OnAwake()
    {
        tank = this.gameObject.GetComponent<PVPTank>();
    }

    public override TaskStatus OnUpdate()
    {
        // Always reports Success, so the tank moves once on every tick that reaches this task.
        tank.Move();
        return TaskStatus.Success; 
    }
}

public class PVPTankMovePoints : Action
{
    PVPAutoFightTank tank;

    public PVPTankMovePoints()
    {

    }

    public override void OnAwake()
    {
        tank = this.gameObject.GetComponent<PVPAutoFightTank>();
    }

    public override TaskStatus OnUpdate()
    {
       // Vector3.zero marks the absence of a next point, so a real waypoint at the world origin
       // would read as Failure.
       if(!tank.GetNextMovePoint().Equals(Vector3.zero))
      {
         return TaskStatus.Success; 
      }
      return TaskStatus.Failure; 
        
    }
}


public class PVPTankMoveTurret : Action
{
    PVPTank tank; 
    public PVPTankMoveTurret()
    {
    
    }

    public override void OnAwake()
    {
        tank = this.gameObject.GetComponent<PVPTank>();
    }

    public override TaskStatus OnUpdate()
    {
       // Always succeeds, so the turret turns once on every tick that reaches this task.
       tank.MoveTurretAndGun();
       return TaskStatus.Success;
    }
}

public class PVPTankPuppet : Conditional
{
    PVPTank tank;

    public PVPTankPuppet()
    {
    
    }

    public override void OnAwake()
    {
         tank = this.gameObject.GetComponent<PVPTank>();
    }

    public override TaskStatus OnUpdate()
    {
        if(tank.Puppet)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}

public class PVPTankSendFire : Action
{
    PVPAutoFightTank tank;
    public PVPTankSendFire()
    {
    
    }

    public override void OnAwake()
    {
        tank = this.gameObject.GetComponent<PVPAutoFightTank>(); 
    }

    public override TaskStatus OnUpdate()
    {
        // The fire request is sent without any check and the task always succeeds; any gating has
        // to come from tasks earlier in the tree.
        tank.SendFire(); 
        return TaskStatus.Success; 
    }
}
