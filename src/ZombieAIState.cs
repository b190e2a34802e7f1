/*
 * Base for every AI state component. Init records which ZombieState the component stands for and
 * registers it with the ZombieAIStateController. Controller fetches the EnemyController once and
 * caches it for state switches. Subclasses override OnStateDecision to choose their transitions.
 */
using UnityEngine;

[RequireComponent (typeof(ZombieAIStateController))]
public class ZombieAIState : MonoBehaviour {
	protected ZombieState state;
	public ZombieState State{
		get{
			return state;
		}
	}
	
	protected ZombieAIStateController aiController;
	private EnemyController controller;
	protected EnemyController Controller{
		get{
			if(controller == null)
			{
				controller = GetComponent<EnemyController>();
			}
			return controller;
		}
	}

	protected void Init(ZombieState s)
	{
		state = s;
		aiController = GetComponent<ZombieAIStateController>();
		// Init must run in each subclass's Awake so the controller knows the state before it
		// switches to it.
		aiController.RegisterState(this);
	}
	
	protected void ChangeState(ZombieState newState)
	{
		Controller.SetState(newState);
	}
	
	protected virtual void OnStateDecision(){}
}
