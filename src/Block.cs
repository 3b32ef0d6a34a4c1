/*
 * Scenery that reacts to colliders on the Tank layer. Trees are swapped for a falling-tree effect
 * that tilts away from the tank and is destroyed after 5 seconds. Other blocks go through Hiting,
 * which hides them and, when AssetBundleConfig.isPack is false, spawns the prefab named by
 * blockObjectName in their place.
 */
using UnityEngine;
public class Block : MonoBehaviour {
	
	public enum BlockType{TREE,OTHERBLOCK};
	public BlockType blockType;
	public string blockObjectName=string.Empty;
	const string treeObject="Art/Prefab/Scene_animation/tree_destory";
	const string assetPath="Art/Prefab/BrokenObject/";
	private int hitLayer;
	void Start () {
		hitLayer=LayerMask.NameToLayer("Tank");
	}
	#region Hiting
	public void Hiting()
	{
		if(blockObjectName==string.Empty)
		{
			gameObject.SetActive(false);
		}
		else 
		{
			// With isPack true and a name set, the block is left as it is.
			if(!AssetBundleConfig.isPack)
			{
				if(assetPath.Equals(string.Empty))
				{
					gameObject.SetActive(false);
				}else
				{
					// The spawned object copies the block's position and rotation; if loading
					// fails, the block is still hidden.
					GameObject typeObj=ResourceLoadManage.GetInstance().GetResource(assetPath+blockObjectName) as GameObject;  
					if(typeObj!=null){
						GameObject actorGameObject=Instantiate(typeObj) as GameObject;
						actorGameObject.transform.position=transform.position;
						actorGameObject.transform.rotation=transform.rotation;
					}
					gameObject.SetActive(false);
				}
			}
		}
	}
	#endregion

	void OnTriggerEnter (Collider collider)
	{
		if(collider.gameObject.layer==hitLayer){
			if(blockType.Equals(BlockType.TREE)){	
				GameObject actorGameObject= ResourceLoadManage.GetInstance().CloneResource(treeObject,transform.position,Quaternion.identity) as GameObject; 
				if(actorGameObject!=null){
					actorGameObject.transform.position=Common.GetTerrainSurfacePoint(actorGameObject.transform.position);
					float angle=Common.GetVectorAngle(actorGameObject.transform.forward,(collider.gameObject.transform.position-actorGameObject.transform.position).normalized);
					// Adding 180 turns the fall away from the tank; the tween tilts the tree from
					// upright to 82 degrees on x.
					angle=angle+180;
					actorGameObject.GetComponent<TweenRotation>().from=new Vector3(0,angle,0);
					actorGameObject.GetComponent<TweenRotation>().to=new Vector3(82,angle,0);
					DestoryObject destory= actorGameObject.AddComponent<DestoryObject>();
					MainUI.GetInstance().fightUI.PlayPhysicsAudio("treedown");
					destory.SetDestoryTime(5f);
					// Hidden only when the clone succeeded; otherwise the tree stays.
					gameObject.SetActive(false);
				}
			}else{
				Hiting();
			}
		}
	}
}
