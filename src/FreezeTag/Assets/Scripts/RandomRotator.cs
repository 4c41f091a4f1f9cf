/*
 * Spins its object using a random walk of per-axis speeds. Each fixed step may widen the speed
 * limit, may nudge and clamp each axis speed, and then applies the rotation. Every 6000 steps it
 * lowers random_tolerance, so changes happen more often as time passes.
 */
using UnityEngine;

public class RandomRotator : MonoBehaviour
{
    public float speed_x, speed_y, speed_z;
    public float increment;
    public float random_tolerance;
    public float limit;

    public int timer;
    // Use this for initialization
    void Start()
    {
        limit = 0.10f;
        increment = 0.005f;
        timer = 0;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        ChangeRotation();
        Rotate();
        ToleranceLowerer();
    }

    private void ChangeRotation()
    {
        // Each roll passes with a probability of about 1 - random_tolerance, so at 0.9 roughly one
        // step in ten passes. The limit has no upper cap.
        if (Random.Range(0.0f, 1.0f) > random_tolerance)
        {
            limit += .01f;
        }


        if (Random.Range(0.0f, 1.0f) > random_tolerance)
        {
            // With the increment set in Start, this adds up to ±0.005 and then clamps the speed to
            // ±limit.
            speed_x += Random.Range(-increment, increment);

            if (speed_x > limit)
            {
                speed_x = limit;
            }
            else if (speed_x < -limit)
            {
                speed_x = -limit;
            }
        }

        if (Random.Range(0.0f, 1.0f) > random_tolerance)
        {
            speed_y += Random.Range(-increment, increment);

            if (speed_y > limit)
            {
                speed_y = limit;
            }
            else if (speed_y < -limit)
            {
                speed_y = -limit;
            }
        }

        if (Random.Range(0.0f, 1.0f) > random_tolerance)
        {
            speed_z += Random.Range(-increment, increment);

            if (speed_z > limit)
            {
                speed_z = limit;
            }
            else if (speed_z < -limit)
            {
                speed_z = -limit;
            }
        }
    }

    private void Rotate()
    {
        transform.Rotate(speed_x, speed_y, speed_z);
    }

    private void ToleranceLowerer()//increase the speed through time
    {
        timer++;
        // 6000 fixed steps is about two minutes at Unity's default 0.02 s fixed step.
        if (timer % 6000 == 0)
        {
            random_tolerance -= 0.01f;
        }

    }
}
