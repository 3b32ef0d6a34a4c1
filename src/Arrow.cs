/*
 * Points a stretched mesh from this object at a target. SetTarget and ShowArrow restart a
 * three-second countdown and aim it at once, LateUpdate re-aims it every frame after movement, and
 * Update hides the object when the countdown reaches zero.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
	private const float showArrowTime = 3;
	public GameObject target;
	public Material mat;
	private float distance;
	private bool isActor;
	private float actorOffsetHeight = 0.96f;
	private float currShowArrowTime;

	/// <summary>
	/// With no target, AdjustArrowDir does nothing, so the zero y and z scale set here keeps the
	/// arrow flat and collapsed until SetTarget is called.
	/// </summary>
	public void Reset()
	{
		target = null;
		distance = 1;
		mat.SetFloat("_UVs", -1);
		transform.localScale = new Vector3(1, 0, 1);
	}

	public bool IsActor
	{
		set { isActor = value; }
	}

	public void SetTarget(GameObject targetObj)
	{
		target = targetObj;
		currShowArrowTime = showArrowTime;
		AdjustArrowDir();
		gameObject.SetActive(true);
	}

	public void ShowArrow(bool show)
	{
		AdjustArrowDir();
		gameObject.SetActive(show);
        currShowArrowTime = showArrowTime;
	}

	void Awake()
	{
		mat = GetComponent<MeshRenderer>().material;
	}

	// Use this for initialization
	void Start()
	{

	}

	/// <summary>
	/// Stretches the mesh's z scale to a multiple of the distance and sets _UVs to a matching
	/// negative value. For example, a non-stadium actor at distance 5 gets a z scale of 14.2 and
	/// _UVs of -14.1.
	/// </summary>
	void AdjustArrowDir()
	{
		if (target != null)
		{
			Vector3 selfPos = transform.position;
			Vector3 targetPos = target.transform.position;
			Vector3 dir = (targetPos - selfPos).normalized;
			distance = Vector3.Distance(targetPos, selfPos);
			if (FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.STADIUM))
			{
				mat.SetFloat("_UVs", -distance * 2);
				transform.localScale = new Vector3(1, 0, distance * 2);
			}
			else
			{
				if (isActor)
				{
					mat.SetFloat("_UVs", -distance * 2.82f);
					transform.localScale = new Vector3(1, 0, distance * 2 * 1.42f);
				}
				else
				{
					mat.SetFloat("_UVs", -distance * 3.32f);
					transform.localScale = new Vector3(1, 0, distance * 2 * 1.66f);
				}

			}
			transform.LookAt(target.transform);
		}
	}

	// Update is called once per frame
	void Update()
	{
        currShowArrowTime -= Time.deltaTime;
        if (currShowArrowTime <= 0)
        {
            gameObject.SetActive(false);
        }
	}

	void LateUpdate()
	{
		AdjustArrowDir();
	}
}
