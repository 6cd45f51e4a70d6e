// Engine stand-in: UnityEngine.AI (NavMeshAgent, NavMeshPath). There is no navmesh: every path
// is the straight line to the target, and the agent moves its transform straight toward its
// destination at `speed` each frame (Update, run by the frame loop) while not stopped, facing
// the way it moves. Unity's NavMeshAgent is a Behaviour; here it derives from MonoBehaviour
// because the stand-in's frame loop runs the Update of MonoBehaviours only.
namespace UnityEngine.AI
{
	public sealed class NavMeshPath
	{
	}

	public class NavMeshAgent : MonoBehaviour
	{
		private Vector3 m_Destination;
		private bool m_HasPath;

		public float speed = 3.5f;
		public bool isStopped { get; set; }

		public Vector3 nextPosition
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public float remainingDistance
		{
			get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; }
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			return true;
		}

		public bool SetDestination(Vector3 target)
		{
			m_Destination = target;
			m_HasPath = true;
			return true;
		}

		void Update()
		{
			if (!m_HasPath || isStopped)
			{
				return;
			}
			Vector3 pos = transform.position;
			Vector3 dir = m_Destination - pos;
			if (dir.x != 0f || dir.z != 0f)
			{
				transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0f, dir.z));
			}
			transform.position = Vector3.MoveTowards(pos, m_Destination, speed * Time.deltaTime);
		}
	}
}
