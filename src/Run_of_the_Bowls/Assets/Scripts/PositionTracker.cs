/*
 * Keeps an object inside optional per-axis bounds and reports its first escape as a loss. For
 * objects tagged Player, Start copies the teleport point, six limits, six enable flags and the
 * return flag from the MinigameProperties on the object named PropertySetter; other objects keep
 * their inspector values. Each frame every enabled bound is checked. Crossing one moves the object
 * to the teleport point, stops its Rigidbody and calls SendLoseMessage, which notifies
 * NetworkControl once and only from the local player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class PositionTracker : MonoBehaviour
{
    public GameObject p;
    public MinigameProperties p_s;
    
    public float x_transport, y_transport, z_transport;
    public float x_upper_limit, y_upper_limit, z_upper_limit;
    public float x_lower_limit, y_lower_limit, z_lower_limit;
    /// <summary>
    /// Each flag enables one bound; a limit is compared only while its flag is true.
    /// </summary>
    public bool is_x_upper_limit, is_y_upper_limit, is_z_upper_limit;
    public bool is_x_lower_limit, is_y_lower_limit, is_z_lower_limit;
    public bool returnOriginalLocation;

    /// <summary>
    /// Set on the first reported loss and never cleared, so each tracker sends at most one lose
    /// message.
    /// </summary>
    private bool lost;

    void Start()
    {
        //set default to false;
        lost = false;

        // GameObject.Find returns null when no PropertySetter exists, and the next line then
        // throws.
        p = GameObject.Find("PropertySetter");
        p_s = p.GetComponent<MinigameProperties>();
        if (gameObject.tag == "Player")
        {
            x_transport = p_s.x_transport;
            y_transport = p_s.y_transport;
            z_transport = p_s.z_transport;

            x_upper_limit = p_s.x_upper_limit;
            y_upper_limit = p_s.y_upper_limit;
            z_upper_limit = p_s.z_upper_limit;

            x_lower_limit = p_s.x_lower_limit;
            y_lower_limit = p_s.y_lower_limit;
            z_lower_limit = p_s.z_lower_limit;

            is_x_upper_limit = p_s.is_x_upper_limit;
            is_y_upper_limit = p_s.is_y_upper_limit;
            is_z_upper_limit = p_s.is_z_upper_limit;

            is_x_lower_limit = p_s.is_x_lower_limit;
            is_y_lower_limit = p_s.is_y_lower_limit;
            is_z_lower_limit = p_s.is_z_lower_limit;

            returnOriginalLocation = p_s.return_original_position;
        }

    }

    // Update is called once per frame
    void Update()
    {
        // All six checks share this shape. When returnOriginalLocation is false, the first
        // crossing turns every bound off, so the object is teleported once, is never checked
        // again, and later checks in the same frame are skipped. When it is true, the bounds stay
        // on and the object is sent back each time it leaves, while lost still allows only one
        // lose message.
        if (is_x_upper_limit)
        {
            if (transform.position.x > x_upper_limit)
            {
                if(returnOriginalLocation == false)
                {
                    is_x_upper_limit = false;
                    is_y_upper_limit = false;
                    is_z_upper_limit = false;

                    is_x_lower_limit = false;
                    is_y_lower_limit = false;
                    is_z_lower_limit = false;
                }
                
                transform.position = new Vector3(x_transport, y_transport, z_transport);
                // Velocity is zeroed after the move so the body does not keep its escaping speed
                // from the teleport point. This needs a Rigidbody on the object.
                GetComponent<Rigidbody>().velocity = Vector3.zero;

                SendLoseMessage();
            }
        }
        if (is_x_lower_limit)
        {
            if (transform.position.x < x_lower_limit)
            {
                if (returnOriginalLocation == false)
                {
                    is_x_upper_limit = false;
                    is_y_upper_limit = false;
                    is_z_upper_limit = false;

                    is_x_lower_limit = false;
                    is_y_lower_limit = false;
                    is_z_lower_limit = false;
                }

                transform.position = new Vector3(x_transport, y_transport, z_transport);
                GetComponent<Rigidbody>().velocity = Vector3.zero;

                SendLoseMessage();
            }
        }
        if (is_y_upper_limit)
        {
            if (transform.position.y > y_upper_limit)
            {
                if (returnOriginalLocation == false)
                {
                    is_x_upper_limit = false;
                    is_y_upper_limit = false;
                    is_z_upper_limit = false;

                    is_x_lower_limit = false;
                    is_y_lower_limit = false;
                    is_z_lower_limit = false;
                }

                transform.position = new Vector3(x_transport, y_transport, z_transport);
                GetComponent<Rigidbody>().velocity = Vector3.zero;

                SendLoseMessage();
            }
        }
        if (is_y_lower_limit)
        {
            if (transform.position.y < y_lower_limit)
            {
                if (returnOriginalLocation == false)
                {
                    is_x_upper_limit = false;
                    is_y_upper_limit = false;
                    is_z_upper_limit = false;

                    is_x_lower_limit = false;
                    is_y_lower_limit = false;
                    is_z_lower_limit = false;
                }

                transform.position = new Vector3(x_transport, y_transport, z_transport);
                GetComponent<Rigidbody>().velocity = Vector3.zero;

                SendLoseMessage();
            }
        }
        if (is_z_upper_limit)
        {
            if (transform.position.z > z_upper_limit)
            {
                if (returnOriginalLocation == false)
                {
                    is_x_upper_limit = false;
                    is_y_upper_limit = false;
                    is_z_upper_limit = false;

                    is_x_lower_limit = false;
                    is_y_lower_limit = false;
                    is_z_lower_limit = false;
                }

                transform.position = new Vector3(x_transport, y_transport, z_transport);
                GetComponent<Rigidbody>().velocity = Vector3.zero;

                SendLoseMessage();
            }
        }
        if (is_z_lower_limit)
        {
            if (transform.position.z < z_lower_limit)
            {
                if (returnOriginalLocation == false)
                {
                    is_x_upper_limit = false;
                    is_y_upper_limit = false;
                    is_z_upper_limit = false;

                    is_x_lower_limit = false;
                    is_y_lower_limit = false;
                    is_z_lower_limit = false;
                }

                transform.position = new Vector3(x_transport, y_transport, z_transport);
                GetComponent<Rigidbody>().velocity = Vector3.zero;

                SendLoseMessage();
            }
        }
    }

    private void SendLoseMessage()
    {
        // Every copy of a networked player runs Update and teleports, but only the copy owned by
        // this client reports, and only once. The object needs a NetworkIdentity.
        if (!lost && GetComponent<NetworkIdentity>().isLocalPlayer)
        {
            lost = true;
            // Reaches NetworkControl through the NetworkManager singleton's GameObject, which must
            // carry that component. The loss is sent under this client's registered name.
            NetworkManager.singleton.GetComponent<NetworkControl>().SendLoseMessage();
        }
    }
}
