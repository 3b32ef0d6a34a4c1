/*
 * Test script: Start wires a click handler onto the server object, and a click swaps the sprite to
 * "Sign" and sizes it to that atlas entry. OnAddServer instead clones 20 server prefabs under the
 * grid and lays them out.
 */
using UnityEngine;

public class TestAddServer : MonoBehaviour {

	public UIGrid grid;
	public UIAtlas uiAltas;
	public UISprite sprite;
	public GameObject server;
	// Use this for initialization
	void Start () {
		OnAddServer2();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnAddServer()
	{
		for(int i =0;i<20;i++)
		{
			 GameObject go =ResourceLoadManage.GetInstance().CloneResource("Art/UI/Landing/Server",Vector3.zero,Quaternion.identity) as GameObject;
			 go.transform.parent =grid.gameObject.transform;
			 // Scale is reset after reparenting so each clone keeps unit scale under the grid.
			 go.transform.localScale =Vector3.one;
		}
		// Repositioning once after all 20 children are added lays them out in a single pass.
		grid.Reposition();


	}



	public void OnAddServer2()
	{
		UIEventListener.Get(server).onClick =TestServer;
	}

	void TestServer(GameObject gameObject)
	{
		string spriteName ="Sign";


		sprite.spriteName =spriteName;		
		// Taking the size from the atlas entry shows the sprite at its native pixel size.
		sprite.height =uiAltas.GetSprite(spriteName).height;
		sprite.width =uiAltas.GetSprite(spriteName).width;


	}
}
