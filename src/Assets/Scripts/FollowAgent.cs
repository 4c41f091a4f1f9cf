/*
 * Chases players on the host only. Each frame the NavMeshAgent speeds up toward 15, picks the
 * Player-tagged object with the shortest navmesh path, and heads toward it while facing it. On
 * other peers Update returns at once.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;

public class FollowAgent : MonoBehaviour {

    public GameObject target;

    private NavMeshAgent agent;
    private GameObject close;
    private float maxSpeed;
    private Vector3 destination;

    // Use this for initialization
    void Start () {
        agent = GetComponent<NavMeshAgent>();
        destination = agent.destination;
        maxSpeed = 15f;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if(!NetworkManager.singleton.GetComponent<NetworkControl>().isHosting())
        {
            return;
        }

        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        if(agent.speed < maxSpeed)
        {
            // Speed rises by 1/6 per second, so it goes from 9 to 15 in 36 s. It can end slightly
            // above 15 on the last step.
            agent.speed += Time.deltaTime / 6;
        }
        NavMeshPath path = FindClosestEnemy();

        // target is replaced only when a valid path is found, so a target from an earlier frame
        // stays when none is found this frame.
        if (target != null) {
            agent.SetPath(path);
            destination = target.transform.position;
            agent.SetDestination(destination);
            transform.LookAt(target.transform);
        }
	}

    private NavMeshPath FindClosestEnemy() 
    {
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag("Player");
        NavMeshPath closest = null;
        // Starting at infinity means the first valid path always becomes the closest.
        float curPathDist = Mathf.Infinity;
        Vector3 position = transform.position;
        foreach (GameObject go in gos) 
        {
            NavMeshPath currentPath = new NavMeshPath();
            bool pathValid = agent.CalculatePath(go.transform.position, currentPath);
            if(pathValid)
            {
                // Each path is assigned to the agent so remainingDistance can measure its length.
                // The agent is left on the last valid path until Update sets the chosen one.
                agent.path = currentPath;
                float curPathLen = agent.remainingDistance;

                if (curPathLen < curPathDist) {
                    closest = currentPath;
                    target = go;
                    curPathDist = curPathLen;
                }
            }
        }
        return closest;
    }

}
