/*
 * Draws a 2D minimap with several layers: small marker sprites for actors, friends, enemies and
 * escort targets, larger spinning field icons, and a four-bar outline of the terrain area the main
 * camera sees. UpdateMiniMap starts a coroutine that runs every 0.1 seconds. On each pass it reads
 * group positions from the manager singletons and raycasts the camera's screen corners onto the
 * Terrain layer, storing each outline edge's midpoint, scale and rotation. Update then copies
 * those stored values onto the p0–p3 transforms every frame. World x and z become map x and y
 * after subtracting half of MiniMapSize. The loop only moves and toggles markers that the Create
 * and Add methods have already built.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MiniMap : MonoBehaviour
{

	/// <summary>
	/// Seconds between passes of the UpdatePanel loop.
	/// </summary>
	const float UpdateDeltaTime = 0.1f;
    /// <summary>
    /// Half of this value (125) is subtracted from world x and z to get minimap coordinates. For
    /// example, world x 200 and z 50 land at map (75, -75).
    /// </summary>
    const float MiniMapSize = 250.0f; //小地图大小

	public Transform fightCamera; 
	/// <summary>
	/// Bars of the camera outline. Each bar takes its position, x-scale and z-rotation from one
	/// slot of terrainCameraInterPoints.
	/// </summary>
	public Transform p0;
	public Transform p1;
	public Transform p2;
	public Transform p3;

    /// <summary>
    /// Per-edge results of CalcuCameraFrustum: x and y hold the edge midpoint on the map, and z
    /// holds the bar length used as x-scale. All slots stay zero until the first calculation in
    /// which every ray hits.
    /// </summary>
    Vector3[] terrainCameraInterPoints = new Vector3[4];
	
	int layerMask;
	
    public UIAtlas uiAtlas;

    public List<GameObject> actorPosSprite;
    public List<GameObject> fieldPosSprite;
    public List<GameObject> enemyPosSprite;
    public List<GameObject> transportPosSprite;
    public List<GameObject> friendPosSprite;

    public Transform miniMap; //小地图对象

    private int actorNumber = 5;  
    private static MiniMap sMiniMap;

    private const string MapPath = "Art/UI/MiniMap/";


	void Awake()
	{
		// Replaces any camera assigned in the inspector with the main camera, whose position is
		// the ray origin in CalcuCameraFrustum.
		fightCamera = Camera.main.transform;

        // Bit mask holding only the Terrain layer, so the corner rays hit terrain colliders alone.
        layerMask = 1 << LayerMask.NameToLayer("Terrain");
		
        // The lists are recreated here, so anything assigned in the inspector is dropped and the
        // Create methods start from empty lists.
        enemyPosSprite = new List<GameObject>();
        actorPosSprite = new List<GameObject>();
        fieldPosSprite = new List<GameObject>();
        transportPosSprite = new List<GameObject>();
        friendPosSprite = new List<GameObject>();

        // The MiniMap that most recently ran Awake becomes the instance that GetInstance returns;
        // before any Awake, GetInstance returns null.
        sMiniMap = this;
	}

    /// <summary>
    /// 获取小地图对象
    /// </summary>
    /// <returns></returns>
    public static MiniMap GetInstance()
    {
        return sMiniMap;
    }
    /// <summary>
    /// 设置小地图
    /// </summary>
    /// <param name="id"></param>
    public void SetMiniMap(int id)
    {
        LevelTableRecord levelTableRecord;
        Table.GetLevelInfo(id, out levelTableRecord);
        // A LevelID of 0 is treated as no record for this id, and the current minimap texture is
        // left as it is.
        if (levelTableRecord.LevelID != 0)
        {
            Texture resMap = ResourceLoadManage.GetInstance().GetResource((MapPath + levelTableRecord.MiniMapName)) as Texture;
            // If the resource is missing or is not a Texture, the previous texture stays in place.
            if (resMap != null)
            {
                this.miniMap.gameObject.GetComponent<UITexture>().mainTexture = resMap;
            }
        }
    }

	

	// Use this for initialization
	void Start()
	{
      
	}

    /// <summary>
    /// 根据地面和相机的交点来绘制小地图相机框
    /// </summary>
    void DrawCameraFrustumField()
    {
        // Runs every frame from Update, but the values only change when the coroutine
        // recalculates, so between passes the bars repeat the same placement.
        p0.localPosition = new Vector3(terrainCameraInterPoints[0].x, terrainCameraInterPoints[0].y, 0);
        // The bar's x-scale comes from the z slot, which CalcuCameraFrustum fills with a length
        // derived from the edge length.
        p0.localScale = new Vector3(terrainCameraInterPoints[0].z, 1, 1) ;
        p1.localPosition = new Vector3(terrainCameraInterPoints[1].x, terrainCameraInterPoints[1].y, 0);
        p1.localScale = new Vector3(terrainCameraInterPoints[1].z, 1, 1);
        p2.localPosition = new Vector3(terrainCameraInterPoints[2].x, terrainCameraInterPoints[2].y, 0); ;
        p2.localScale = new Vector3(terrainCameraInterPoints[2].z, 1, 1);
        p3.localPosition = new Vector3(terrainCameraInterPoints[3].x, terrainCameraInterPoints[3].y, 0); ;
        p3.localScale = new Vector3(terrainCameraInterPoints[3].z, 1, 1);
    }

	void Update()
	{
        DrawCameraFrustumField();
	}

    /// <summary>
    /// 设置角色点数量
    /// </summary>
    /// <param name="number"></param>

    public void SetActorNumber(int number)
    {
        this.actorNumber = number;
    }
    /// <summary>
    /// 创建护送目标点精灵
    /// </summary>
    /// <param name="count"></param>
    public void CreateTransportPosSprite(int count)
    {
        // A count of zero or less adds no markers. The list order matches the index in the
        // position array that UpdatePanel reads for this group.
        for (int i = 0; i < count; ++i)
        {
            // Each marker is a 10x10 sprite at depth 10 under the minimap object. It stays at the
            // parent's origin until the loop places it.
            UISprite item = NGUITools.AddSprite(miniMap.gameObject, uiAtlas, "lvdian");
            item.depth = 10;
            item.height = item.width = 10;
            transportPosSprite.Add(item.gameObject);
        }
    }

    public void CreateFriendPosSprite(int count)
    {
        for (int i = 0; i < count; ++i)
        {
            UISprite item = NGUITools.AddSprite(miniMap.gameObject, uiAtlas, "lvdian");
            item.depth = 10;
            item.height = item.width = 10;
            friendPosSprite.Add(item.gameObject);
        }
    }


    /// <summary>
    /// Adds one actor marker to the end of actorPosSprite, after any made by CreateActorPosSprite.
    /// </summary>
    public void AddActorPosSprite()
    {
        UISprite item = NGUITools.AddSprite(miniMap.gameObject, uiAtlas, "lvdian");
        item.depth = 10;
        item.height = item.width = 10;
        actorPosSprite.Add(item.gameObject);
    }

    /// <summary>
    /// 创建角色点精灵
    /// </summary>
    /// <param name="count"></param>
	public void CreateActorPosSprite(int count)
    {
        for (int i = 0; i < count; i++)
        {
            UISprite item = NGUITools.AddSprite(miniMap.gameObject, uiAtlas, "lvdian");
            item.depth = 10;
            item.height = item.width = 10;
            actorPosSprite.Add(item.gameObject);
        }

	}

    /// <summary>
    /// 开始更新小地图
    /// </summary>
    public void UpdateMiniMap()
    {
        // Each call starts another endless loop. The loops run until Unity stops this behaviour's
        // coroutines, for example when the object is deactivated or destroyed.
        StartCoroutine(UpdatePanel());
    }

    /// <summary>
    /// 创建敌人点精灵
    /// </summary>
    public void CreateEmenyPosSprite()
    {
        // Uses the "hvdian" sprite, unlike the other unit markers. One call adds one marker.
        UISprite item = NGUITools.AddSprite(miniMap.gameObject, uiAtlas, "hvdian");
        item.height = item.width = 10;
        item.depth = 10;
        enemyPosSprite.Add(item.gameObject);
    }

    /// <summary>
    /// 清空敌人点精灵
    /// </summary>
    public void ClearEmenyPosSprite()
    {
        for (int i = 0; i < enemyPosSprite.Count; i++)
        {
            if (enemyPosSprite[i]!=null)
            {
                // Destroy takes effect at the end of the frame. The slot is nulled and the list
                // emptied at once, so the loop no longer reaches these markers.
                GameObject.Destroy(enemyPosSprite[i]);
            }
            enemyPosSprite[i] = null;
        }
        enemyPosSprite.Clear();
    }

    /// <summary>
    /// 协程小地图
    /// </summary>
    /// <returns></returns>
    IEnumerator UpdatePanel()
    {
        while (true)
        {

            // Refreshes terrainCameraInterPoints, which Update draws every frame.
            CalcuCameraFrustum();  //计算相机矩形
            // The position arrays are fetched fresh on each pass, and marker i follows entry i.
            Vector3[] actorList = ActorManager.GetInstance().GetActorGroupPosition();//获得角色集合位置信息
            Vector3[] friendList = FriendActorManager.GetInstance().GetFriendGroupList();
            Vector3[] enemyList = EmenyManager.GetInstance().GetEmenyGroupPosition(); //获得敌人集合位置信息
            Vector3[] transportList = FriendActorManager.GetInstance().GetTransportGroupList();
            #region 创建角色点
            if (actorPosSprite != null)
            {
                // Markers past the end of the array are hidden, not destroyed. For example, with 5
                // markers and 3 actors, markers 0–2 are shown and 3–4 are hidden.
                for (int i = 0; i < actorPosSprite.Count; ++ i )
                {
                    if (i < actorList.Length)
                    {
                        // Uses world x as map x and world z as map y, then shifts both by half the
                        // map size.
                        Vector3 pos = new Vector3(actorList[i].x, actorList[i].z, 0);
                        pos.x -= MiniMapSize / 2;
                        pos.y -= MiniMapSize / 2;
                        pos.z = 0;
                        if (actorPosSprite[i]!=null)
                        {
                            actorPosSprite[i].transform.localPosition = pos;
                            actorPosSprite[i].SetActive(true);
                        }
                    }
                    else
                    {
                        actorPosSprite[i].SetActive(false);
                    }
                }
            }

            //根据关卡类型创建不同类型的角色点
            if (((FightLevel.LevelType)FightLevel.GetInstance().levelType).Equals(FightLevel.LevelType.PVP))
            {
                // Friend markers are moved or toggled only in PVP levels. In other level types
                // they keep whatever state they last had.
                if (friendPosSprite != null)
                {
                    for (int i = 0; i < friendPosSprite.Count; i++)
                    {
                        if (i < friendList.Length)
                        {
                            Vector3 pos = new Vector3(friendList[i].x, friendList[i].z, 0);
                            pos.x -= MiniMapSize / 2;
                            pos.y -= MiniMapSize / 2;
                            pos.z = 0;
                            if (friendPosSprite[i] != null)
                            {
                                friendPosSprite[i].transform.localPosition = pos;
                                friendPosSprite[i].SetActive(true);
                            }
                        }
                        else
                        {
                            friendPosSprite[i].SetActive(false);
                        }
                    }
                }
            }

                #endregion

            #region 创建敌点
            //创建敌点
            if(enemyPosSprite.Count > 0)
            {
                // Enemy markers follow the same index rule: entries past the end of enemyList are
                // hidden.
                for(int i = 0;i < enemyPosSprite.Count;++i)
                {
                    if(i < enemyList.Length)
                    {
                        Vector3 pos = new Vector3(enemyList[i].x, enemyList[i].z, 0);
                        pos.x -= MiniMapSize / 2;
                        pos.y -= MiniMapSize / 2;
                        pos.z = 0;
                        enemyPosSprite[i].transform.localPosition = pos;
                        enemyPosSprite[i].SetActive(true);
                    }
                    else
                    {
                        enemyPosSprite[i].SetActive(false);
                    }
                    
                }

            }

            #endregion

            #region 创建护送目标点
            // Escort target markers take their positions from the transport list of the friend
            // manager.
            if (transportPosSprite != null)
            {
                for (int i = 0; i < transportPosSprite.Count; i++)
                {
                    if (i < transportList.Length)
                    {
                        Vector3 pos = new Vector3(transportList[i].x, transportList[i].z, 0);
                        pos.x -= MiniMapSize / 2;
                        pos.y -= MiniMapSize / 2;
                        pos.z = 0;
                        if (transportPosSprite[i] != null)
                        {
                            transportPosSprite[i].transform.localPosition = pos;
                            transportPosSprite[i].SetActive(true);
                        }
                    }
                    else
                    {
                        transportPosSprite[i].SetActive(false);
                    }
                }
            }
            #endregion
            // The loop pauses here so that positions refresh every UpdateDeltaTime seconds rather
            // than every frame.
            yield return new WaitForSeconds(UpdateDeltaTime);
        }

       
    }

    public void ClearFieldPosition()
    {
        if (fieldPosSprite!=null)
        {
            for (int i = 0; i < fieldPosSprite.Count; i++)
			{
                // Removes every field icon, including both halves of the PVP flag icons.
                GameObject.Destroy(fieldPosSprite[i]);
			}
            fieldPosSprite.Clear();
        }
    }
    /// <summary>
    /// 清空制定名字的战场点图标
    /// </summary>
    /// <param name="fieldName"></param>
    public void ClearFieldPosition(string fieldName)
    {
        if (fieldPosSprite!=null)
        {
            for (int i = 0; i < fieldPosSprite.Count; i++)
            {
                if (fieldPosSprite[i]!= null && fieldPosSprite[i].name.Equals(fieldName))
                {
                    // The sprite is destroyed immediately and its slot set to null rather than
                    // removed, so the other icons keep their indices, which the half split in
                    // UpdatePVPGrabFlagSprite depends on. Only the first match is cleared.
                    GameObject.DestroyImmediate(fieldPosSprite[i]);
                    fieldPosSprite[i] = null;
                    break;
                }
            }
        }
    }
    /// <summary>
    /// 创建战场点
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="isEnemy"></param>
    void CreateFieldSprite(Vector3 pos, bool isEnemy, string name = "")
    {
        UISprite item = null;
        if (isEnemy)
        {
            // Enemy fields use "red_map" and friendly fields use "green_map". Both are 36x36 at
            // depth 10.
            item =  NGUITools.AddSprite(miniMap.gameObject, uiAtlas, "red_map");
        }
        else
        {
            item = NGUITools.AddSprite(miniMap.gameObject, uiAtlas, "green_map");
        }
        // Only x and z are shifted, and z becomes the map y in the final position.
        pos.x -= MiniMap.MiniMapSize / 2;
        pos.z -= MiniMap.MiniMapSize / 2;
        item.depth = 10;
        item.height = item.width = 36;
        // With the default empty name the sprite keeps its default name, so
        // ClearFieldPosition(string) can only find icons that were given a name.
        if (!name.Equals(string.Empty))
        {
            item.gameObject.name = name;
        }
    
        //添加旋转动画组件
        TweenRotation com = item.gameObject.AddComponent<TweenRotation>();
        // The icon spins on the z axis toward 360 degrees in a loop lasting 6 seconds.
        com.duration = 6.0f;
        com.to = new Vector3(0, 0, 360);
        com.style = UITweener.Style.Loop;
      

        item.gameObject.transform.localPosition = new Vector3(pos.x,pos.z,0);
        // Icons are appended in creation order, and the PVP flag logic relies on that order.
        fieldPosSprite.Add(item.gameObject);
    }

    /// <summary>
    /// 外界调用绘制战场位置图标(敌方)
    /// </summary>
    public void DrawEmenyFieldPosition()
    {
        // fieldCount drives the indexing of both lists, so each list must hold at least that many
        // entries.
        int fieldCount = EmenyManager.GetInstance().GetFieldCount();
        if (fieldCount > 0)
        {
            List<Vector3> list = EmenyManager.GetInstance().GetFieldsPosition();
            List<string> nameList = EmenyManager.GetInstance().GetFieldNameList();
            for (int i = 0; i < fieldCount; i++)
            {
                //绘制战场图标
                CreateFieldSprite(list[i],true, nameList[i]);
            }
        }
        
    }

    /// <summary>
    /// 绘制夺旗玩法战旗在地图上的位置
    /// </summary>
    /// <param name="flagsPos"></param>
    public void DrawDuoQiFlagsPosition(List<Transform> flagsPos)
    {
        for (int i = 0; i < flagsPos.Count;++i )
        {
            //绘制战场图标
            CreateFieldSprite(flagsPos[i].position, true, string.Empty);
        }
    }

    public void DrawPVPGrabFlagsPosition(List<Transform>flagsPos,List<StrongPoint>strongPoints)
    {
       
        //创建绿白旗图标
        for (int i = 0; i < flagsPos.Count; i++)
        {
            // Green icons for all flags are appended first, then red ones. If fieldPosSprite was
            // empty beforehand, the first half is green and the second half red. strongPoints
            // needs at least as many entries as flagsPos.
            CreateFieldSprite(flagsPos[i].position, false, strongPoints[i].pvpStrongPointID.ToString());
        }
        //创建红白旗图标
        for (int i = 0; i < flagsPos.Count; i++)
        {
            CreateFieldSprite(flagsPos[i].position, true, strongPoints[i].pvpStrongPointID.ToString());
        }
        //全部关闭红绿旗
        for (int i = 0; i < fieldPosSprite.Count; i++)
        {
            // Hides every field icon in the list, including any created before the flags.
            fieldPosSprite[i].SetActive(false);
        }
    }
    /// <summary>
    /// 更新旗帜的状态
    /// </summary>
    /// <param name="strongPoints"></param>
    public void UpdatePVPGrabFlagSprite(List<StrongPoint> strongPoints)
    {
        // Each stronghold ID names two icons, one green and one red. An untaken point hides both,
        // and a taken point shows only the icon in the half that matches takenType.
        for (int i = 0; i < strongPoints.Count;++ i )
        {
            if (!strongPoints[i].isTaken)//加载白旗
            {
                for (int j = 0; j < fieldPosSprite.Count;++j )
                {
                    if (fieldPosSprite[j].name.Equals(strongPoints[i].pvpStrongPointID.ToString()))
                    {
                        fieldPosSprite[j].SetActive(false);
                    }
                }
            }
            else//显示红色或绿色
            {
                for (int j = 0; j < fieldPosSprite.Count; ++j)
                {
                    if (fieldPosSprite[j].name.Equals(strongPoints[i].pvpStrongPointID.ToString()))
                    {
                        //红色0,绿色1
                        if (strongPoints[i].takenType == 1)
                        {
                            // For example, with 3 flags the list holds 6 icons. Count/2 is 3, so
                            // takenType 1 shows the green icon below index 3 and hides the red one
                            // at 3 or above.
                            if (j < fieldPosSprite.Count/2)
                            {
                                fieldPosSprite[j].SetActive(true);
                            }
                            else
                            {
                                fieldPosSprite[j].SetActive(false);
                            }
                            
                        }
                        else
                        {
                            if (j >= fieldPosSprite.Count/2)
                            {
                                fieldPosSprite[j].SetActive(true);
                            }
                            else
                            {
                                fieldPosSprite[j].SetActive(false);
                            }
                            
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 外界调用添加战场点
    /// </summary>
    public void DrawEmenyFieldPosition(Vector3 pos, string name)
    {
        // Adds a single red field icon under the given name, so ClearFieldPosition(string) can
        // remove it later.
        CreateFieldSprite(pos,true, name);
    }

    public void DrawFriendFieldPosition(Vector3 pos)
    {
        // The icon gets no name, so only ClearFieldPosition() can remove it.
        CreateFieldSprite(pos, false);
    }

    //计算摄像机范围
    void CalcuCameraFrustum()
    {
        // World-space corners of the main camera's view, each aimed at from the camera position to
        // find its terrain hit.
        Vector3[] screenCorners = NGUITools.GetWorldCorners(Camera.main);
        
        // Raw hits go into this local array, and the field is written only at the end. If any ray
        // misses the terrain, the method returns early and the outline keeps its previous values.
        Vector3[] terrainCameraInterPoints = new Vector3[4];
		// The screen aspect divides the bar lengths computed below.
		float aspect = Common.GetScreenAspect();
		
        for (int i = 0; i < screenCorners.Length; ++i)
        {
			Ray ray = new Ray(fightCamera.position, (screenCorners[i] - fightCamera.position).normalized);
			RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask) == true)
            {
				terrainCameraInterPoints[i] = hit.point;
                terrainCameraInterPoints[i] *= 1.0f;
                // Shifts the hit point so the terrain's origin sits at the map origin, the same
                // shift the markers use.
                terrainCameraInterPoints[i].x -= MiniMap.MiniMapSize / 2;
                // Height is dropped, so the edge lengths below are measured on the ground plane
                // only.
                terrainCameraInterPoints[i].y = 0;
                terrainCameraInterPoints[i].z -= MiniMap.MiniMapSize / 2;   //使Terrain位置为(0,0,0)           
            }
            else
            {
                return;
            }
        }
        //调整射线坐标位置
        terrainCameraInterPoints[1].z = Mathf.Min(terrainCameraInterPoints[1].z, terrainCameraInterPoints[2].z);
        terrainCameraInterPoints[2].z = Mathf.Min(terrainCameraInterPoints[1].z, terrainCameraInterPoints[2].z);
        terrainCameraInterPoints[0].z = Mathf.Min(terrainCameraInterPoints[0].z, terrainCameraInterPoints[3].z);
        terrainCameraInterPoints[3].z = Mathf.Min(terrainCameraInterPoints[0].z, terrainCameraInterPoints[3].z);
        // Edge midpoints become the bar positions.
        Vector3 leftCenter = (terrainCameraInterPoints[0] + terrainCameraInterPoints[3]) / 2;
        Vector3 topCenter = (terrainCameraInterPoints[0] + terrainCameraInterPoints[1]) / 2;
        Vector3 rightCenter = (terrainCameraInterPoints[1] + terrainCameraInterPoints[2]) / 2;
        Vector3 bottomCenter = (terrainCameraInterPoints[2] + terrainCameraInterPoints[3]) / 2;
        //计算角度
		float leftRotAngle = Common.GetVectorAngle(Vector3.forward, (terrainCameraInterPoints[0] - terrainCameraInterPoints[3]).normalized);
		float topRotAngle = Common.GetVectorAngle(Vector3.forward, (terrainCameraInterPoints[0] - terrainCameraInterPoints[1]).normalized);
		float rightRotAngle = Common.GetVectorAngle(Vector3.forward, (terrainCameraInterPoints[1] - terrainCameraInterPoints[2]).normalized);
		float bottomRotAngle = Common.GetVectorAngle(Vector3.forward, (terrainCameraInterPoints[2] - terrainCameraInterPoints[3]).normalized);        
		
        // Each bar is rotated by 90 degrees minus the angle that Common.GetVectorAngle reports
        // between world forward and that edge's direction.
        p0.localRotation = Quaternion.AngleAxis(90 - leftRotAngle, Vector3.forward);
        p1.localRotation = Quaternion.AngleAxis(90 - topRotAngle, Vector3.forward);
        p2.localRotation = Quaternion.AngleAxis(90 - rightRotAngle, Vector3.forward);
        p3.localRotation = Quaternion.AngleAxis(90 - bottomRotAngle, Vector3.forward);
        // Each midpoint moves from map x/z into x/y, which frees z to carry the bar scale.
        leftCenter.y = leftCenter.z;
        leftCenter.z = 0;
        topCenter.y = topCenter.z;
        topCenter.z = 0;
        rightCenter.y = rightCenter.z;
        rightCenter.z = 0;
        bottomCenter.y = bottomCenter.z;
        bottomCenter.z = 0; 

        Vector3 leftVector = terrainCameraInterPoints[0] - terrainCameraInterPoints[3];
        // Scale is (edge length + 1) / (4 × aspect). For example, an edge of 99 with aspect 1.25
        // gives 100 / 5 = 20.
        leftCenter.z = (leftVector.magnitude + 1)/(4 * aspect);
        Vector3 topVector = terrainCameraInterPoints[0] - terrainCameraInterPoints[1];
        topCenter.z = (topVector.magnitude + 1)/(4 * aspect);

        Vector3 rightVector = terrainCameraInterPoints[1] - terrainCameraInterPoints[2];
        rightCenter.z = (rightVector.magnitude + 1)/(4 * aspect);
        bottomCenter.z = ((terrainCameraInterPoints[2] - terrainCameraInterPoints[3]).magnitude+1)/(4 * aspect);
        // The field receives the results only after all four rays have hit the terrain.
        this.terrainCameraInterPoints[0] = leftCenter;
        this.terrainCameraInterPoints[1] = topCenter;
        this.terrainCameraInterPoints[2] = rightCenter;
        this.terrainCameraInterPoints[3] = bottomCenter;
        
    }
}
