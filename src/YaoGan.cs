/*
 * Virtual joystick that pans the fight camera. Press and drag events move the knob within 80 units
 * of its rest position and store a unit direction. Every frame, Update moves the camera by a
 * quarter of that direction while it is non-zero. In the new-player level type, the camera moves
 * only when NewPlayerSectionUI allows it.
 */
using UnityEngine;

public class YaoGan : MonoBehaviour {
	public Transform yaoganPoint;
	private const float movedis =80f;

	private Vector3 jockDir;//摇杆的方向
	private Vector3 jockItemLocalPos;//摇杆初始的位置，也是大圈的位置  
	private Vector3 tempJockPos;
	private bool isTouch = false;//判断是否按下有效
	
	FightCamera fightCamera;
	
	FightUI fightui;
	
	// Use this for initialization
	void Start () {
		jockItemLocalPos = yaoganPoint.localPosition;//初始化小圆点的位置，也是大圈的本地位置
		jockDir= Vector3.zero;
		tempJockPos = Vector3.zero;
		
		GameObject fightCameraObj=Camera.main.gameObject;
		fightCamera=fightCameraObj.GetComponent<FightCamera>();
	}
	//摇杆滑动检测
	// Update is called once per frame
	void Update () {
		if(!jockDir.Equals(Vector3.zero))
		{
			// Joystick y maps to camera z; dragging straight up gives the direction (0,1,0) and
			// moves the camera 0.25 along z each frame.
			Vector3 dir=new Vector3(jockDir.x/4,0,jockDir.y/4);
			if(((System.Enum)FightLevel.GetInstance().levelType).Equals(FightLevel.LevelType.NEWPLAYER))
			{
				bool b=NewPlayerSectionUI.GetInstance().MoveFightCamera();
				if(b)
				{
					fightCamera.AddToPosition(dir.x,0,dir.z);
				}
			}
			else{
				fightCamera.AddToPosition(dir.x,0,dir.z);
			}
		}
	}
	
	public void Reset()
	{
		yaoganPoint.localPosition = jockItemLocalPos;
		isTouch = false;
		jockDir = Vector3.zero;
	}
	
	/// <summary>
	/// Each call flips isTouch: the first centres the knob and starts a touch, and the next ends
	/// it, recentres the knob and clears the direction.
	/// </summary>
	void OnPress()
	{
		if (!isTouch) //代表刚进入按下状态
		{
			isTouch = true;
			Vector3 touchPosition=jockItemLocalPos;
			yaoganPoint.localPosition = touchPosition;//设置摇杆点的位置到大圆圈的位置
		}
		else{
			//让物体回到初始位置
			yaoganPoint.localPosition = jockItemLocalPos;
			isTouch = false;
			jockDir= Vector3.zero;
			tempJockPos = jockItemLocalPos;
		}
	}
	
	public void SetFightUI(FightUI fightUI)
	{
		fightui=fightUI;
	}

	void OnDrag(Vector2 delta)
	{
		if(isTouch)//在按下并且移动的情况下
		{
			tempJockPos+=(Vector3)delta;
			Vector3 tempPos=yaoganPoint.localPosition;//获得摇杆点当前的本地位置，自己到自己的位置是最小距离
			// Drags are ignored until the accumulated point is more than 5 units from the knob.
			if((tempJockPos - tempPos).sqrMagnitude > 25)
			{
				jockDir = (tempJockPos - jockItemLocalPos).normalized;
				float distance = (tempJockPos - jockItemLocalPos).sqrMagnitude;
				// Clamps the knob to the movedis radius. Example: rest at (0,0) with a total drag
				// of (120,0) gives 14400, above 6400, so the knob is placed at (80,0) and
				// tempJockPos snaps there too.
				if (distance > Mathf.Pow(movedis, 2))//temPos和jockItemLocalPos的距离大于（80）的平方
				{
					tempPos =jockItemLocalPos + movedis*jockDir;//摇杆点不能跑出最大半径的距离
				}
				else
				{
					tempPos = tempJockPos;
				}
				yaoganPoint.localPosition = tempPos;//设置摇杆点的位置
				tempJockPos = tempPos;//整整的摇杆点不能超过最大半径的距离
			}
		}
	}
	
}
