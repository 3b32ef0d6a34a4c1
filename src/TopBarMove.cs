/*
 * Slides its object linearly between the positions of two marker objects over durationTime
 * seconds. StartMove snaps the object to the starting marker and sets canMove. Each Update then
 * advances elapseTime and interpolates; once the duration is reached, it clears the main scene's
 * TopBarMoving flag. Move type 1 runs from endOBJ to startOBJ, and any other value runs from
 * startOBJ to endOBJ.
 */
using UnityEngine;

public class TopBarMove : MonoBehaviour {
    public static class MoveType { public const int MoveOut = 0, MoveIn = 1; }
    public GameObject startOBJ;
    public GameObject endOBJ;
    public float durationTime;
    public float elapseTime;
    public int moveType;
    public bool canMove;
    void Start()
    {

    }
    void Update()
    {
        if (canMove)
        {
            elapseTime += Time.deltaTime;
            Move();
            if (elapseTime >= durationTime)
            {
                MainUI.GetInstance().mainScene.TopBarMoving = false;
                canMove = false;
            }
        }
    }
    public void StartMove(int moveType)
    {
        canMove = true;
        elapseTime = 0;
        this.moveType = moveType;
        if (moveType == 1)//move from end to start
        {
            transform.position = endOBJ.transform.position;
        }
        else
        {
            transform.position = startOBJ.transform.position; 
        }
    }

    private void Move()
    {
        if (moveType == 1)
        {
            Vector3 start = endOBJ.transform.position;
            Vector3 end = startOBJ.transform.position;
            // InverseLerp clamps t to 1, so the final frame lands exactly on the target; with
            // durationTime 0 it returns 0, and the object stays at its start.
            float t = Mathf.InverseLerp(0, durationTime, elapseTime);
            transform.position = Vector3.Lerp(start, end, t);
        }
        else
        {
            Vector3 start = startOBJ.transform.position;
            Vector3 end = endOBJ.transform.position;
            float t = Mathf.InverseLerp(0, durationTime, elapseTime);
            transform.position = Vector3.Lerp(start, end, t);
        }
    }
}
