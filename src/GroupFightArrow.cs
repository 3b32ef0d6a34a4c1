/*
 * Aims a wide mesh from this object at a target and stretches it to the distance. It has no
 * countdown and is re-aimed only when SetTarget or ShowArrow is called.
 */
using UnityEngine;

public class GroupFightArrow : MonoBehaviour
{
	public GameObject target;
	public Material mat;
	private float distance;
	private float actorOffsetHeight = 0.96f;

	public void SetTarget(GameObject targetObj)
	{
		target = targetObj;
		AdjustArrowDir();
	}

	public void ShowArrow(bool show)
	{
		AdjustArrowDir();
		gameObject.SetActive(show);
	}

	void Awake()
	{
		mat = GetComponent<MeshRenderer>().material;
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	void LateUpdate()
	{

	}

	void AdjustArrowDir()
	{
		if (target != null)
		{
			Vector3 selfPos = transform.position;
			Vector3 targetPos = target.transform.position;
			Vector3 dir = (targetPos - selfPos).normalized;
			distance = Vector3.Distance(targetPos, selfPos);

			// At distance 8, the z scale becomes 16 and _UVs becomes -2, while x stays fixed at 8.
			mat.SetFloat("_UVs", -distance / 4);
			transform.localScale = new Vector3(8, 0, distance * 2);
			transform.LookAt(target.transform);
		}
	}
}
