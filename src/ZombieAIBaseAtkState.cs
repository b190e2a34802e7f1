/*
 * Shared attack-state logic. On enable it reads range and damage from EnemyStatus, stops walking
 * and remembers where the target is. Each Update runs the state decision, turns toward
 * toTargetDir, and starts an attack once atkCd has passed since the last one and the zombie faces
 * that direction within about 25 degrees (dot above 0.9). Subclasses start their own attack in
 * OnStartAttack and must clear animateAtk when it finishes: while it is true the state neither
 * returns to Chasing nor starts another attack. toTargetDir is filled by PredictFaceDir or
 * DirectFaceDir, which subclasses schedule.
 */
using UnityEngine;

public class ZombieAIBaseAtkState : ZombieAIState {
	public float atkCd;
	
	protected Vector3 toTargetDir;
	protected Vector3 lastTargetPos;
	
	protected float timeCounter;
	protected bool animateAtk;
	
	protected float atkRange = 1f;
	public float AtkRange{
		get{
			return atkRange;
		}
		set{
			atkRange = value;
		}
	}
	
	protected float atkDmg = 5f;
	public float AtkDmg{
		get{
			return atkDmg;
		}
		set{
			atkDmg = value;
			// The setter calls the hook so subclasses can pass the new damage on to their FX
			// components.
			OnAtkDmgSet();
		}
	}
	
	protected virtual void OnAtkDmgSet(){}
	
	protected virtual void Awake()
	{
		Init(ZombieState.Attacking);
	}
	protected virtual void OnEnable()
	{
		SendMessage("OnEnterAttackState", SendMessageOptions.DontRequireReceiver);
		
		animation.CrossFade(aiController.idleAnim.name);
		
		EnemyStatus eStatus = GetComponent<EnemyStatus>();
		AtkRange = eStatus.data.AtkRange;
		AtkDmg = eStatus.AtkDmg;
		
		animateAtk = false;
		// A zero counter means the first attack may start as soon as Time.time reaches atkCd.
		timeCounter = 0f;
		
		aiController.motionController.WalkSpeed = 0f;
		
		if(Controller.Target != null)
		{
			lastTargetPos = Controller.Target.targetTransform.position;
		}
	}
	
	protected virtual void OnDisable()
	{
		animateAtk = false;
		
		animation.Blend(aiController.idleAnim.name, 0f);
		
		SendMessage("OnEndAttackState", SendMessageOptions.DontRequireReceiver);
	}
	
	protected override void OnStateDecision()
	{
		if(Controller.Target == null)
			Controller.SetState(ZombieState.Wondering);
		else
		{
			if(!animateAtk && AtkRange < Controller.Target.Distance)
				Controller.SetState(ZombieState.Chasing);
		}
	}
	
	protected virtual void Update()
	{
		OnStateDecision();
		// The decision may just have left this state, so the rest of Update is skipped when
		// disabled.
		if(!enabled || Controller.Target == null)
			return;
		
		if(!animateAtk)
		{
			aiController.motionController.FaceDir = toTargetDir;
			if(Time.time - timeCounter >= atkCd && Vector3.Dot (toTargetDir, transform.forward) > 0.9f)
			{
				OnStartAttack();
			}
		}
	}
	
	protected virtual void OnStartAttack()
	{
		timeCounter = Time.time;
		animateAtk = true;
	}
	
	protected void PredictFaceDir()//predict the target pos, to correct the fire dir
	{
		if(Controller.Target != null)
		{
			Vector3 target = Controller.Target.targetTransform.position;
			// Target movement since the last sample is multiplied by 4 to lead the aim. At the 0.1
			// s schedule used by subclasses, 0.5 units of movement gives a 2-unit lead, about 0.4
			// s ahead.
			Vector3 dirVel = (target - lastTargetPos) * 4;
			
			toTargetDir = (target + dirVel) - transform.position;
			lastTargetPos = target;
			
			toTargetDir.y = 0f;
			toTargetDir.Normalize();
		}
	}
	
	protected void DirectFaceDir()//directly face to the target dir (all the constant y is reset to 0)
	{
		if(Controller.Target != null)
		{
			toTargetDir = Controller.Target.targetTransform.position - transform.position;
			toTargetDir.y = 0f;
			toTargetDir.Normalize();
		}
	}
}
