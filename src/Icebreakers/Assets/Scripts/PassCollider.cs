/*
 * When this object collides with anything not tagged Player, collisions between that collider and
 * this object's collider are turned off.
 */
using UnityEngine;

public class PassCollider : MonoBehaviour
{

    void OnCollisionEnter(Collision other)
    {
        print("Hello");
        Debug.Log("Hit");
        if (other.gameObject.tag != "Player")
        {
            Physics.IgnoreCollision(other.collider, GetComponent<Collider>(), true);
        }
    }
}
