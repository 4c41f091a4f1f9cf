/*
 * Waits 180 physics steps, then moves the object along its local z axis by speed each step. Once
 * its world x reaches 150, it divides its scale by 1.2 every step.
 */
using UnityEngine;

public class BowlMover : MonoBehaviour {

    public float speed;
    public int ticks;

	// Use this for initialization
	void Start () {
        ticks = 0;
	}

    private void FixedUpdate()
    {
        ticks++;
        if(ticks > 180 && transform.position.x < 150)
        {
            transform.Translate(0, 0, speed);
        }
        else if(transform.position.x >= 150)
        {
            transform.localScale = transform.localScale/1.2f;
        }
    }
}
