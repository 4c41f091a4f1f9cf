/*
 * Waits 3 seconds after start, then moves the object along its local y axis by speed each physics
 * step. The default of -0.02 moves it downward.
 */
using UnityEngine;

public class MoveObstacle : MonoBehaviour {

    public float speed = -0.02f;
    bool canMove;

    // Use this for initialization
    void Start () {
        canMove = false;
        Invoke("StartMoving", 3);
	}

    void FixedUpdate()
    {
        if(canMove)
        {
            transform.Translate(0, speed, 0);
        }
    }

    void StartMoving()
    {
        canMove = true;
    }
}
