/*
 * Moves the character along an iTween path through controlPath. Update advances pathPosition by
 * speed per second. FindFloorAndRotation turns that into a path point and yaw. MoveCharacter then
 * places the character there, using ySpeed as vertical motion.
 */
using UnityEngine;

public class WayPoint : MonoBehaviour {
	public enum Direction {Forward, Reverse};
	
	public Transform[] controlPath;
	
	public Transform character;
	
	private float speed=0.2f;
	
	private float rayLength=5.0f;
	
	private float pathPosition;
	private float lookAheadAmount=0.01f;
	
	private RaycastHit hit;
	private Direction characterDirection;
	
	private Vector3 floorPosition;
	
	private float gravity = 0.5f;
	private float jumpForce = 0.12f;
	
	float ySpeed = 0;
	
	uint jumpState = 0;
	
	void OnDrawGizmos(){
		iTween.DrawPath(controlPath, Color.blue);
	}
	
	void Start () {
		
		characterDirection = Direction.Forward;
		
	}
	
	void Update () {
		pathPosition += Time.deltaTime * speed;
		FindFloorAndRotation();
		MoveCharacter();
	}
	
	void DetectKeys(){
		if (Input.GetKeyDown ("d")) 
		{
			characterDirection=Direction.Forward;
		}
		if (Input.GetKey ("d")) 
		{
			pathPosition += Time.deltaTime*speed;
		}
		
		if (Input.GetKeyDown ("a"))
		{
			characterDirection=Direction.Reverse;
		}	
		if (Input.GetKey ("a")) 
		{
			float temp=pathPosition-Time.deltaTime*speed;
			// Stepping back below the start wraps to the path end.
			if(temp<0)
			{
				pathPosition=1.0f;
			}
			else{
				pathPosition-=Time.deltaTime*speed;
			}
		}
		
		// MoveCharacter subtracts ySpeed from y, so a negative value lifts the character;
		// jumpState 1 blocks another jump until landing.
		if (Input.GetKeyDown ("space")&&jumpState==0) 
		{
			ySpeed-=jumpForce;
			jumpState=1;
		}
	}
	
	void FindFloorAndRotation(){
		
		// pathPosition keeps growing; modulo 1 wraps it to a path fraction, so 2.3 gives 0.3.
		float p = pathPosition % 1;
		
		Vector3 coordinates = iTween.PointOnPath(controlPath, p);
		
		//前方还是后方
		if (p - lookAheadAmount >= 0 && p + lookAheadAmount <= 1){
			
			Vector3 lookAtPos;
			//朝向 交替
			if (characterDirection == Direction.Forward){
				lookAtPos = iTween.PointOnPath (controlPath, p + lookAheadAmount);
				}
			else{
				lookAtPos = iTween.PointOnPath (controlPath, p - lookAheadAmount);
			}
			
			character.LookAt(lookAtPos);
			
			// Keeping only yaw keeps the character upright on slopes.
			float tmpY = character.eulerAngles.y;
			//delete behind component
			character.eulerAngles = new Vector3(0, tmpY, 0);
			
		}
		
		floorPosition = coordinates;
		
	}
	
	void MoveCharacter(){
		
		character.position = new Vector3(floorPosition.x, character.position.y - ySpeed , floorPosition.z);
		
		// Falling below the path point counts as landing: vertical speed and jump state reset.
		if(character.position.y < floorPosition.y) 
		{
			ySpeed=0;
			jumpState=0;
			character.position = new Vector3(floorPosition.x,floorPosition.y ,floorPosition.z);
		}
	
	}
}
