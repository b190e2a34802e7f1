/*
 * Chase behaviour, plus a small ring buffer used to smooth headings. While chasing, one coroutine
 * recomputes a NavMesh path to the target every 0.2 s. Another, every 0.4 s, blends in the
 * headings of nearby chasing zombies and pushes away from very close ones, storing the result in
 * alignmentAdjustDir. Update steers toward the next useful path corner, or straight at the target
 * within 3 units; it adds that adjustment, averages with recent headings and always moves forward.
 * The state hands off to Attacking when the target is within attack range and roughly ahead, and
 * to Wondering when there is no target.
 */
using UnityEngine;
using System.Collections;

public class FaceDirQueue
{
	private Vector3[] faceDirQueue;
	private int front;
	private int rear;
	
	public FaceDirQueue(int length = 4)
	{
		// One spare slot lets a full queue (rear just behind front) be told apart from an empty
		// one (front equals rear). The default length 4 gives 5 slots holding 4 directions.
		faceDirQueue = new Vector3[length + 1];
		Clear();
	}
	
	public void Clear()
	{
		front = 0;
		rear = 0;
	}
	
	public void AddDir(Vector3 dir)
	{
		faceDirQueue[rear] = dir;
		rear = (rear + 1) % faceDirQueue.Length;
		// When full, advancing front drops the oldest direction.
		if(front == rear)
			front = (front + 1) % faceDirQueue.Length;
	}
	
	public Vector3 AvgDir()
	{
		Vector3 ret = Vector3.zero;
		int vectorCount = 0;
		int p = front;
		while(p != rear)
		{
			ret += faceDirQueue[p];
			vectorCount++;
			p = (p + 1) % faceDirQueue.Length;
		}
		// This is a plain, unnormalized mean of the held vectors. Update adds a direction right
		// before averaging, so at least one vector is counted there.
		return ret/vectorCount;
	}
}

public class ZombieAIBaseChaseState : ZombieAIState
{
	protected float atkDist;
	
	protected NavMeshPath path;
	
	protected bool avoidPeer;
	
	public float avoidDist = 3f;
	protected float chaseRange = 8f;
	public float ChaseRange
	{
		get{
			return chaseRange;
		}
		set{
			chaseRange = value;
		}
	}
	
	protected Vector3 alignmentAdjustDir = Vector3.zero;
	
	protected FaceDirQueue faceDirQueue = new FaceDirQueue(4);
	
	protected virtual void Awake()
	{
		Init(ZombieState.Chasing);
		path = new NavMeshPath();
	}
	
	protected virtual void OnEnable()
	{
		faceDirQueue.Clear();
		
		atkDist = GetComponent<EnemyStatus>().data.AtkRange;
		
		animation.CrossFade(aiController.runAnim.name, 0.1f);
		GetComponent<EnemyStatus>().TargetSpeed = GetComponent<EnemyStatus>().data.MSpeed;
		
		StartCoroutine(RePath());
		StartCoroutine(PeerAlignment());
	}
	
	protected virtual void OnDisable()
	{
		animation.Blend(aiController.runAnim.name, 0f);
	}
	
	protected override void OnStateDecision()
	{
		if(Controller.Target == null)
			Controller.SetState(ZombieState.Wondering);
		else
		{
			// Both conditions must hold: inside attack range, and the target direction within
			// about 25 degrees of forward.
			if(atkDist > Controller.Target.Distance && Vector3.Dot (Controller.Target.toDir, transform.forward) > 0.9f)
				Controller.SetState(ZombieState.Attacking);
		}
	}
	
	protected void Update()
	{
		OnStateDecision();
		
		if(!avoidPeer && Controller.Target != null)
		{
			Vector3 toTargetDir = Controller.Target.toDir + alignmentAdjustDir;
			
			// corners[0] is the path start, so corners[1] is the next waypoint. Within 3 units the
			// direct target direction is kept, matching RePath, which stops updating there.
			if(path.corners.Length > 1 && Controller.Target.Distance > 3f)
			{
				// If the next corner lies behind (already passed), the one after it is used when
				// it exists. Otherwise the direct direction stays.
				if(Vector3.Dot ((path.corners[1] - transform.position).normalized, transform.forward) > 0)
					toTargetDir = new Vector3(path.corners[1].x - transform.position.x, 0f, path.corners[1].z - transform.position.z) + alignmentAdjustDir;
				else if(path.corners.Length > 2)
					toTargetDir = new Vector3(path.corners[2].x - transform.position.x, 0f, path.corners[2].z - transform.position.z) + alignmentAdjustDir;
			}
			
			// Averaging over the last four headings damps frame-to-frame jitter from path and
			// neighbour changes.
			faceDirQueue.AddDir(toTargetDir);
			aiController.motionController.FaceDir = faceDirQueue.AvgDir();
		}
		
		aiController.motionController.MoveDir = transform.forward;
	}
	
	IEnumerator RePath()//re-calculate the path in a fixed time
	{
		while(enabled)
		{
			if(Controller.Target != null && Controller.Target.Distance > 3f)
				NavMesh.CalculatePath(transform.position, Controller.Target.targetTransform.position, 1, path);
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	IEnumerator PeerAvoidance()//avoid collide with other zombies
	{
		while(enabled)
		{
			avoidPeer = false;
			//cast rays to test any dynamic objects
			Vector3 avoidDir = Vector3.zero;
			for(int i = 0; i < 5; ++i)
			{
				Vector3 dir = transform.TransformDirection(-1f + 0.5f*i,0f,1f);
				RaycastHit hitInfo;
				if(Physics.Raycast(transform.position, dir, out hitInfo, avoidDist))
				{
					GameObject hitObj = hitInfo.transform.gameObject;
					if(hitInfo.transform != transform && (hitObj.layer == gameObject.layer || hitObj.tag == "DynamicObstacle" ))
					{
						if(i == 3)
							avoidDir -= transform.forward * (avoidDist - 0.5f - hitInfo.distance);
						else
							avoidDir -= transform.TransformDirection(-0.2f + 0.1f*i,0f,0) * (avoidDist - hitInfo.distance);
						avoidPeer = true;
					}
				}
			}
			
			if(avoidPeer)
			{
				aiController.motionController.FaceDir = transform.forward + avoidDir;
			}
			
			yield return new WaitForSeconds(0.4f);
		}
	}
	
	IEnumerator PeerAlignment()//alignment and sepraration
	{
		while(enabled)
		{
			float localDisperseXDist = 0;
			Vector3 alignmentDir = transform.forward;
			int count = 1;
			
			foreach(GameObject zombieObj in GameObject.FindGameObjectsWithTag("Zombie"))
			{
				if(zombieObj == gameObject) continue;
				
				if(zombieObj.GetComponent<ZombieAIStateController>().CurrentState == ZombieState.Chasing)
				{
					float sqrDist = (transform.position - zombieObj.transform.position).sqrMagnitude;
					// A squared distance under 3 means about 1.73 units. The push along local x
					// scales with the inverse square distance: a neighbour 1 unit to the right (x
					// 1, sqrDist 1) adds -1, pushing left.
					if(sqrDist < 3f)//dispersion, adjust the move along x-axis
					{
						Vector3 otherZombieLocalPos = transform.InverseTransformPoint(zombieObj.transform.position);
						localDisperseXDist -= otherZombieLocalPos.x / sqrDist;
					}
					// Neighbours within 3 units contribute their forward direction to the shared
					// heading.
					if(sqrDist < 3f * 3f)
					{
						count ++;
						alignmentDir += zombieObj.transform.forward;
					}
				}
			}
			
			// count starts at 1 for this zombie's own forward, so this is the average heading of
			// the group.
			alignmentDir /= count;
			Vector3 disperseDir = transform.TransformDirection(localDisperseXDist,0f,0);
			// Subtracting our own forward leaves only the correction that Update adds to its
			// steering.
			alignmentAdjustDir = alignmentDir - transform.forward + disperseDir;
			
			yield return new WaitForSeconds(0.4f);
		}
	}
}
