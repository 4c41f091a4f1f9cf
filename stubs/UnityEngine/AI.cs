// A stand-in for the Unity engine: the nav agent, with no nav mesh (every path is straight).
namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        public NavMeshPath path = new NavMeshPath();

        // Along the path, from the agent
        public float remainingDistance
        {
            get
            {
                float distance = 0;
                Vector3 from = transform.position;
                for (int i = 1; i < path.corners.Length; ++i)
                {
                    distance += (path.corners[i] - from).magnitude;
                    from = path.corners[i];
                }
                return distance;
            }
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            // This stub always builds a straight two-corner path from the agent and returns true,
            // whereas Unity plans the path over the baked nav mesh and can fail.
            path.corners = new Vector3[] { transform.position, targetPosition };
            return true;
        }

        public bool SetPath(NavMeshPath path)
        {
            this.path = path;
            destination = path.corners[path.corners.Length - 1];
            return true;
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        void Awake()
        {
            destination = transform.position;
        }

        void Update()
        {
            Vector3 way = destination - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = way.magnitude <= step ? destination : transform.position + way.normalized * step;
        }
    }
}
