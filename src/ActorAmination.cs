/*
 * Drives the actor's Animator by state name: some methods jump straight into a state with Play,
 * others set a trigger and let the Animator's transitions decide when to switch. Layer 0 is the
 * only layer queried.
 */
using UnityEngine;

public class ActorAmination : MonoBehaviour {
	private const string RunName = "Base Layer.Run";
	private const string IdleName = "Base Layer.Idle";

	/// <summary>
	/// Fetched in Awake, so every method expects an Animator on the same GameObject and must not be
	/// called before Awake runs.
	/// </summary>
	Animator actorAnimator;
	// Use this for initialization
	void Awake () {
		actorAnimator = GetComponent<Animator>();
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void NeedAnimRun()
	{
		// Restarts Run only when layer 0 is not already in it, so calling this every frame does
		// not keep resetting the clip to its start.
		if(actorAnimator.GetCurrentAnimatorStateInfo(0).IsName(RunName) == false )
		{
			PlayRun();
		}
	}

	public bool CheckIdle()
	{
		if(actorAnimator.GetCurrentAnimatorStateInfo(0).IsName(IdleName) == true)
		{
			return true;
		}
		
		return false;
	}

	public void PlayIdle() { actorAnimator.Play("Idle"); }

	public void PlayRunIdle() { actorAnimator.SetTrigger("Idle"); }

	public void PlayDie(){ actorAnimator.Play("Die"); }

	public void PlayStandShoot() { actorAnimator.SetTrigger("StandShoot"); }

	public void PlayStandShootImmediately() { actorAnimator.Play("StandShoot"); }

	public void PlayDownShootImmediately() { actorAnimator.Play("DownShoot"); }

	public void PlayDownShoot() { actorAnimator.SetTrigger("DownShoot"); }

	public void ClearWarning()
	{
		actorAnimator.ResetTrigger("Warning");
		actorAnimator.ResetTrigger("Warning2");
	}
	public void PlayWarning() { actorAnimator.Play("Warning"); }

	public void PlayWarning2() { actorAnimator.SetTrigger("Warning2"); }
	
	public void RunWarning() { actorAnimator.Play("Warning"); }

	/// <summary>
	/// Both branches play Run; the non-immediate path first clears any pending Idle trigger so it
	/// cannot pull the actor back out of Run.
	/// </summary>
	public void PlayRun(bool immediate = false) 
	{
		if(immediate)
			actorAnimator.Play("Run");
		else
		{	
			actorAnimator.ResetTrigger("Idle");
			actorAnimator.Play("Run");
		}
	}

	public void PlayEndSShoot() 
	{ 
		Debug.Log("EndingSShoot"); 
		actorAnimator.SetTrigger("EndingSShoot"); 
	}

	public void PlayEndDShoot() 
	{ 
		Debug.Log("EndingDShoot");
		actorAnimator.SetTrigger("EndingDShoot"); 
	}

	public string GetAnimationName()
	{
		AnimatorClipInfo[] currClip = actorAnimator.GetCurrentAnimatorClipInfo(0);
		return currClip[0].clip.name;
	}
}
