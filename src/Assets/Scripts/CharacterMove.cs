/*
 * Controls the networked player owned by this client. It handles walk, sprint and jump, riding on
 * the ground below, carrying and throwing objects tagged Throwable, and reporting wins and losses
 * to NetworkControl. Every Unity callback here returns at once unless isLocalPlayer is true.
 * Pickup and throw first change the object's transparency, gravity and collider locally, then send
 * a message through NetworkControl. Start reads the sprint and jump permissions from the
 * MGProperties object, locks the cursor, and registers this object as the controller's
 * localPlayer.
 */
using UnityEngine;
using UnityEngine.Networking;


public class CharacterMove : NetworkBehaviour {

    /// <summary>
    /// Set true by OnCollisionStay on upward-facing Ground contacts. Cleared by a jump, or 0.2 s
    /// after leaving Ground.
    /// </summary>
    private bool canJump;
    public float walkSpeed = 8f;
    public float runSpeed = 15f;
    public float jumpForce = 8f;

    /// <summary>
    /// The Ground transform being stood on. FixedUpdate snaps the player to platformOn.position +
    /// offset each step, so the player moves with that ground.
    /// </summary>
    private Transform platformOn;
    private Vector3 offset;

    private bool interacting;
    private float diagonalModifier;
    /// <summary>
    /// Set on the first obstacle hit or finish trigger, so at most one win or lose message is sent.
    /// </summary>
    private bool lost;
    public bool sprintEnabled;
    public bool jumpEnabled;

    /// <summary>
    /// While not null, FixedUpdate holds this object 1.5 units in front of the main camera.
    /// </summary>
    public GameObject throwable;
    public float throwingForce;
    private bool carrying;

    
    // Use this for initialization
	void Start () {
        if(!isLocalPlayer)
        {
            return;
        }

        lost = false;

        // Hides the second child's mesh only on the local player's own copy.
        transform.GetChild(1).GetComponent<MeshRenderer>().enabled = false;
        GameObject prop = GameObject.FindWithTag("MGProperties");

        sprintEnabled = prop.GetComponent<MinigameProperties>().sprint;
        jumpEnabled = prop.GetComponent<MinigameProperties>().jump;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        // About 0.707: with both axes at 1, each is scaled to 0.707, so the combined step is
        // sqrt(0.5 + 0.5) = 1, the same as a straight step.
        diagonalModifier = Mathf.Sqrt(2)/2;

        canJump = true;
        interacting = false;
        carrying = false;

        GameObject n = NetworkManager.singleton.gameObject;
        n.GetComponent<NetworkControl>().localPlayer = this.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
        if (!isLocalPlayer)
        {
            return;
        }

        // interacting stays true until the axis returns to 0, so holding the key triggers one
        // pickup or throw, not one per frame.
        if (Input.GetAxis("Interact") == 1 && !interacting)
        {
            if(carrying)
            {

                carrying = false;
                Vector3 throwVector = Camera.main.transform.forward * throwingForce;
                Vector3 throwPos = throwable.transform.position;
                Color c = throwable.GetComponent<Renderer>().material.color;
                // Restores the full opacity that was halved on pickup.
                c.a = 1f;

                throwable.GetComponent<Renderer>().material.color = c;

                throwable.GetComponent<SphereCollider>().enabled = true;
                throwable.GetComponent<Rigidbody>().useGravity = true;

                NetworkIdentity id = throwable.GetComponent<NetworkIdentity>();
                NetworkInstanceId nID = id.netId;

                Throw(nID, throwVector, throwPos);
                // Clearing the reference stops FixedUpdate from pinning the object to the camera.
                throwable = null;
                

            }
            else
            {
                GameObject o = Interact(5.0F);
                if (o != null && o.tag == "Throwable" && !carrying)
                {
                    throwable = o;

                    NetworkIdentity id = throwable.GetComponent<NetworkIdentity>();
                    // The object is taken only if no client has authority over it; otherwise the
                    // reference is dropped and nothing is carried.
                    if(id.clientAuthorityOwner == null)
                    {
                        print(id);
                        carrying = true;

                        Color c = throwable.GetComponent<Renderer>().material.color;
                        c.a = 0.5f;
                        throwable.GetComponent<Renderer>().material.color = c;

                        NetworkInstanceId nID = id.netId;

                        // Gravity and collider stay off while carried, so the object neither falls
                        // nor pushes the player while FixedUpdate places it.
                        throwable.GetComponent<Rigidbody>().useGravity = false;
                        throwable.GetComponent<SphereCollider>().enabled = false;
                        Pickup(nID);
                    }
                    else
                    {
                        throwable = null;
                    }

                }
            }
            interacting = true;

        }
        else if(Input.GetAxis("Interact") == 0)
        {
            interacting = false;
        }

    }

    private void FixedUpdate()
    {
        if (!isLocalPlayer)
        {
            return;
        }

        move();
        if(platformOn != null)
        {
            // move() has already added this step's walking to offset, so the snap keeps the
            // player's own movement.
            transform.position = platformOn.position + offset;
        }
        if (throwable != null)
        {

            throwable.transform.position = Camera.main.transform.position + Camera.main.transform.forward*1.5f;

        }

    }

    void move()
    {
        float curSpeed;
        if (Input.GetAxis("Sprint") == 1 && sprintEnabled)
        {

            curSpeed = runSpeed;
            // Each step moves the field of view halfway toward 65 (sprint) or 60. For example,
            // sprinting from 60 gives 62.5, then 63.75, easing toward 65.
            Camera.main.fieldOfView = (Camera.main.fieldOfView + 65f) / 2;
        }
        else
        {
            curSpeed = walkSpeed;
            Camera.main.fieldOfView = (Camera.main.fieldOfView + 60f) / 2;
        }

        float moveHorizontal = Input.GetAxis("Strafe");
        float moveVertical = Input.GetAxis("Walk");

        if (moveHorizontal != 0 && moveVertical != 0)
        {
            //player is moving diagonally - reduce movement
            curSpeed *= diagonalModifier;
        }

        // Called from FixedUpdate, so Time.deltaTime is the fixed timestep.
        float diffx = moveHorizontal * Time.deltaTime * curSpeed;
        float diffz = moveVertical * Time.deltaTime * curSpeed;

        Vector3 oldPos = transform.position;
        transform.Translate(diffx, 0, diffz);

        if (platformOn != null)
        {
            // Keeps the offset from the platform in step with walking; otherwise FixedUpdate would
            // pull the player back to the old spot.
            offset += (transform.position - oldPos);
        }

        if (Input.GetAxis("Jump") == 1 && canJump && jumpEnabled)
        {
            // Replaces the whole velocity, so any fall or horizontal speed is dropped when
            // jumping.
            GetComponent<Rigidbody>().velocity = new Vector3(0, jumpForce, 0);
            canJump = false;
        }

    }

    void OnCollisionEnter(Collision col)
    {
        if (!isLocalPlayer)
        {
            return;
        }

        if (col.gameObject.tag == "Obstacle" && !lost)
        {
            lost = true;
            NetworkControl nC = NetworkManager.singleton.GetComponent<NetworkControl>();
            nC.SendLoseMessage();

            GameObject g = GameObject.FindWithTag("LoserSpawn");
            transform.position = g.transform.position;
            // Zeroing velocity stops momentum from carrying over to the LoserSpawn point.
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

    void OnTriggerEnter(Collider trig)
    {
        if (!isLocalPlayer)
        {
            return;
        }

        if (trig.gameObject.tag == "SceneChanger")
        {
            NetworkControl nC = NetworkManager.singleton.GetComponent<NetworkControl>();
            // The target scene comes from the DebugGoToScene component on the trigger.
            nC.SwitchSceneTo(trig.gameObject.GetComponent<DebugGoToScene>().sceneName);
        }
        else if (trig.gameObject.tag == "Obstacle")
        {
            if (!lost)
            {
                lost = true;
                NetworkControl nC = NetworkManager.singleton.GetComponent<NetworkControl>();
                nC.SendLoseMessage();
                GameObject g = GameObject.FindWithTag("LoserSpawn");
                transform.position = g.transform.position;
            }
        }
        else if (trig.gameObject.tag == "CFFinish")
        {
            // Reaching CFFinish reports a loss, while ROTBFinish below reports a win. Both set
            // lost, so no later message follows.
            if (!lost)
            {
                lost = true;
                NetworkControl nC = NetworkManager.singleton.GetComponent<NetworkControl>();
                nC.SendLoseMessage();
            }
        }
        else if (trig.gameObject.tag == "ROTBFinish")
        {
            if (!lost)
            {
                lost = true;
                NetworkControl nC = NetworkManager.singleton.GetComponent<NetworkControl>();
                nC.SendWinMessage();
            }
        }
    }

    void OnCollisionStay(Collision col)
    {
        if (!isLocalPlayer)
        {
            return;
        }

        if (col.gameObject.tag == "Ground")
        {
            // A dot product above 0.5 means the normal is within 60 degrees of up, so touching a
            // wall does not count as standing.
            if (Vector3.Dot(col.contacts[0].normal, Vector3.up) > .5f)
            {
                canJump = true;
                platformOn = col.transform;
                offset = transform.position - platformOn.position;
            }
        }
    }

    void OnCollisionExit(Collision col)
    {
        if (!isLocalPlayer)
        {
            return;
        }

        if (col.gameObject.tag == "Ground")
        {
            // canJump stays true for 0.2 s after leaving the ground. If the delayed clear fires
            // after landing again, the next OnCollisionStay sets canJump back.
            Invoke("DisableJump", 0.2f);
            platformOn = null;
        }
    }

    void DisableJump()
    {
        canJump = false;
    }

    GameObject Interact(float maxDistance)
    {
        RaycastHit rc;
        Ray r = new Ray(Camera.main.transform.position, Camera.main.transform.forward);
        // Returns null when nothing is hit within maxDistance of the camera along its view
        // direction.
        if (!Physics.Raycast(r, out rc, maxDistance))
        {
            return null;
        }

        return rc.collider.gameObject;
    }

    void Pickup(NetworkInstanceId nID)
    {
        if(isLocalPlayer)
        {
            NetworkControl nC = NetworkManager.singleton.GetComponent<NetworkControl>();
            nC.SendPickupMessage(nID);

        }

    }

    void Throw(NetworkInstanceId nID, Vector3 throwVec, Vector3 throwPos)
    {
        if (isLocalPlayer)
        {
            NetworkControl nC = NetworkManager.singleton.GetComponent<NetworkControl>();
            nC.SendThrowMessage(nID, throwVec, throwPos);

        }
    }

    /// <summary>
    /// Lets CamLook tell whether this player belongs to the local client.
    /// </summary>
    public bool isMe()
    {
        return isLocalPlayer;
    }
}
