/*
 * Fires artillery shells from a pool of 20 objects and shows impacts from a pool of 5 effects,
 * both filled in Start and reused round-robin. CreateArtillery wraps the next pooled shell in a
 * GroupBullet and activates it. Each frame Update drops idle bullets, then casts a ray from each
 * shell along its facing for one frame's travel. A hit shows an effect and idles the bullet;
 * otherwise the bullet re-aims at its target and steps forward. Awake must run before GetInstance
 * returns anything but null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Vector3.zero in nextPosition means no step has been computed yet, so a new bullet stays where
/// CreateArtillery placed it until the manager's first CalcuNextPosition.
/// </summary>
public class GroupBullet
{
	public GameObject bulletEffect;
	public Vector3 targetPosition;
	public Vector3 nextPosition;
	public bool idle;
	
	public GroupBullet(GameObject effect, Vector3 startPos, Vector3 targetPos)
	{
		bulletEffect = effect;
		nextPosition = Vector3.zero;
		targetPosition = targetPos;
		idle = false;
	}
	
	public void SetIdle()
	{
		bulletEffect.SetActive(false);
		idle = true;
	}
	
	/// <summary>
	/// Turning to face targetPosition before moving changes transform.forward, which the next
	/// frame's ray uses, so the shell keeps homing on its target.
	/// </summary>
	public void Update()
	{						
		if(!nextPosition.Equals(Vector3.zero))
		{
			bulletEffect.transform.LookAt(targetPosition);
			// Mathf.Clamp(0,-15,15) is 0, so this multiplies by an identity rotation and adds no
			// tilt.
			bulletEffect.transform.rotation = bulletEffect.transform.rotation * Quaternion.Euler(Mathf.Clamp(0,-15,15), 0, 0);
			bulletEffect.transform.position = nextPosition;
		}
	}
}

public class GroupFightBulletManager : MonoBehaviour 
{	
	/// <summary>
	/// Units per second, since it is scaled by Time.deltaTime.
	/// </summary>
	private const float BulletSpeed = 50;
	
	private const string ArtilleryName = "Art/Prefab/Effect/artillery";	
	private const string ArtilleryHitTerrainEffectName = "Art/Prefab/Effect/tanke_dimianhit";
	
	/// <summary>
	/// Lifts the impact effect a little above the computed terrain point.
	/// </summary>
	private const float OffsetTerrainYAsix = 0.18f;
	
	private static GroupFightBulletManager groupFightBulletManager;
	
	private List< GroupBullet> bulletList;
	private List<GameObject> artillerys;
	
	private List<GameObject> ArtilleryHitTerrainEffectList;
		
	private int artilleryIndex;	
	
	private int ArtilleryHitTerrainEffectIndex;
	
	public static GroupFightBulletManager GetInstance()
	{
		return groupFightBulletManager;
	}
	
	void Awake()
	{
		bulletList = new List<GroupBullet>();	
		artillerys = new List<GameObject>();
		ArtilleryHitTerrainEffectList = new List<GameObject>();
		
		// Registers the static instance that GetInstance returns.
		groupFightBulletManager = this;
	}
	
	void CreateBullet()
	{
		// Clones that return null are skipped, so the pool can end up with fewer than 20 objects.
		for(int i=0; i<20; ++i)
		{
			GameObject bullet = ResourceLoadManage.GetInstance().CloneResource(ArtilleryName, Vector3.zero, Quaternion.identity) as GameObject;
			if(bullet!=null)
			{
				bullet.name = "Artillery " + i.ToString();
				artillerys.Add(bullet);
				bullet.SetActive(false);
			}
		}
	}
	
	void CreateArtilleryEffect()
	{
		for(int i=0; i<5; ++i)
		{
			GameObject effct = ResourceLoadManage.GetInstance().CloneResource(ArtilleryHitTerrainEffectName, Vector3.zero, Quaternion.identity) as GameObject;
		    if(effct!=null)
			{
                ArtilleryHitTerrainEffectList.Add(effct);
				effct.SetActive(false);
			}
		}
	}
	
	void Start () 
	{
		CreateBullet();
		CreateArtilleryEffect();
	}
	
	/// <summary>
	/// The index wraps after 20, so the 21st shot reuses the first pooled object even if the bullet
	/// that used it is still flying.
	/// </summary>
	public void CreateArtillery(Vector3 startPos, Quaternion rotate, Vector3 targetPos)
	{			
		if(artillerys[artilleryIndex]!=null)
		{
			GroupBullet gb = new GroupBullet(artillerys[artilleryIndex], startPos, targetPos);
			gb.bulletEffect.transform.position = startPos;
			gb.bulletEffect.transform.rotation = rotate;		
			gb.bulletEffect.SetActive(true);
			bulletList.Add(gb);
			
	    	artilleryIndex++;
			if(artilleryIndex>=20)
				artilleryIndex = 0;
		}
	}
	
	/// <summary>
	/// Leaves hitPos as Vector3.zero when nothing is hit, which Update treats as no hit. With speed
	/// 50 and a 0.02 s frame, the ray and the step are both 1 unit long.
	/// </summary>
	private void CalcuNextPosition(GroupBullet bullet, out Vector3 hitPos)
	{
		hitPos = Vector3.zero;		
		
		float moveDist = BulletSpeed * Time.deltaTime;	
			
		Ray ray = new Ray(bullet.bulletEffect.transform.position, bullet.bulletEffect.transform.forward);
		// Only the Terrain and Tank layers are tested.
		RaycastHit[] rayHitResult = Physics.RaycastAll(ray, moveDist, 1<<LayerMask.NameToLayer("Terrain") | 1<<LayerMask.NameToLayer("Tank"));		
		foreach(RaycastHit hit in rayHitResult)
		{	
			// The first result is taken and raised by 1 on y. nextPosition is not set, so the
			// bullet does not move on a hit frame.
			hitPos = hit.point;
			hitPos.y += 1;
			return;
		}
		
		if(bullet.bulletEffect!=null)
		{
		  bullet.nextPosition = bullet.bulletEffect.transform.position + bullet.bulletEffect.transform.forward * moveDist;
		}
	}
	
	public void ShowHitEffect(Vector3 hitPoint)
	{
		GameObject effect = null;
		Vector3 effectPos = Common.GetTerrainSurfacePoint(hitPoint);
		effectPos.y += OffsetTerrainYAsix;
		// A rotation from up to up is the identity.
		Quaternion quaternion = Quaternion.FromToRotation(Vector3.up, Vector3.up); 
			
		ArtilleryHitTerrainEffectList[ArtilleryHitTerrainEffectIndex].transform.position = effectPos;
		ArtilleryHitTerrainEffectList[ArtilleryHitTerrainEffectIndex].transform.rotation = quaternion;
		ArtilleryHitTerrainEffectList[ArtilleryHitTerrainEffectIndex].SetActive(true);
		// Its DisableObject component is told to start disabling it, so the effect can be reused
		// once the index comes round again.
		ArtilleryHitTerrainEffectList[ArtilleryHitTerrainEffectIndex].GetComponent<DisableObject>().StartDisable();
		
		ArtilleryHitTerrainEffectIndex ++;
		if(ArtilleryHitTerrainEffectIndex >= 5)
			ArtilleryHitTerrainEffectIndex = 0;
		
		if(GroupFightScene.GetInstance()!=null)
		{
			GroupFightScene.GetInstance().PlayExplodeAudio();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Runs before the loop, so a bullet idled this frame is removed on the next frame.
		bulletList.RemoveAll((GroupBullet a) => {bool result = true; return a.idle == result;});
		
		for(int i=0; i<bulletList.Count; ++i)
		{
			Vector3 hitPos = Vector3.zero;
			CalcuNextPosition(bulletList[i], out hitPos);
			
			if(hitPos != Vector3.zero)
			{
				ShowHitEffect(hitPos);
				bulletList[i].SetIdle();
			}
			else
			{
				bulletList[i].Update();
			}
		}
	}
}
