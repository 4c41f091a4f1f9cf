/*
 * Moves the object back and forth along each axis whose min and max differ. Each physics step it
 * translates by that axis's speed in the current direction, and reverses once the world position
 * passes the max or min. posX, posY and posZ hold the current directions, so their starting values
 * set the first direction of travel.
 */
using UnityEngine;

public class MoveAxis : MonoBehaviour {

    public float minX;
    public float maxX;
    public float minY;
    public float maxY;
    public float minZ;
    public float maxZ;
    public bool posX;
    public bool posY;
    public bool posZ;
    public float speedX;
    public float speedY;
    public float speedZ;
    
	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        // Equal min and max turn this axis off; for example, minX = maxX = 0 leaves x alone.
        if (minX != maxX)
        {
            if (posX)
            {
                // Translate moves in local space while the bounds test world position, so on a
                // rotated object the two axes differ.
                transform.Translate(speedX, 0, 0);
                // It reverses only after passing the bound, so it can overshoot by up to one step.
                // For example, with x at 9.9, speed 0.5 and max 10, it moves to 10.4, then turns
                // back.
                if (transform.position.x > maxX)
                {
                    posX = false;
                }
            }
            else
            {
                transform.Translate(-speedX, 0, 0);
                if (transform.position.x < minX)
                {
                    posX = true;
                }
            }
        }
        // Y uses the same rule, with its own bounds, speed and direction.
        if (minY != maxY)
        {
            if (posY)
            {
                transform.Translate(0, speedY, 0);
                if (transform.position.y > maxY)
                {
                    posY = false;
                }
            }
            else
            {
                transform.Translate(0, -speedY, 0);
                if (transform.position.y < minY)
                {
                    posY = true;
                }
            }
        }
        // Z uses the same rule, with its own bounds, speed and direction.
        if (minZ != maxZ)
        {
            if (posZ)
            {
                transform.Translate(0, 0, speedZ);
                if (transform.position.z > maxZ)
                {
                    posZ = false;
                }
            }
            else
            {
                transform.Translate(0, 0, -speedZ);
                if (transform.position.z < minZ)
                {
                    posZ = true;
                }
            }
        }


    }
}
