/*
 * Throws a teddy bear decoy. The skill plays skill_5011, hides the gun and freezes the character.
 * A coroutine launches the decoy after 0.264 seconds, then ends the animation and restores the gun
 * and movement 0.367 seconds later. Separately, UpdateSkill runs a timer of the decoy's duration
 * plus 0.3 seconds and clears active when it drops below zero. In network game modes the decoy
 * gets a network view whose ID derives from the thrower's.
 */
using UnityEngine;
using System.Collections;

public class TeddyDecoySkill : SkillBase
{
	private float duration;
	private GameObject teddyPrefab;
	
	private float timeLeft;
	
	public TeddyDecoySkill(int level, SkillData skillData,SpecialSkillsController controller)
		:base(level, skillData, controller)
	{
	}
	
	public override float DurationPercentage 
	{
		get 
		{
			// timeLeft starts at duration + 0.3, so this begins just below zero: with duration 10
			// it starts at 1 - 10.3/10 = -0.03.
			return 1 - timeLeft / duration;
		}
	}
	
	protected override void InitialParameters()
	{
		duration = param[0];
		
		teddyPrefab = Resources.Load("Skill/TeddyBearDecoy") as GameObject;
	}
	
	public override void StartSkill()
	{
		AnimationState animState = controller.animation["skill_5011"];
		animState.layer = (int)AnimationLayer.Skill;
		animState.time = 0;
		controller.animation.Blend("skill_5011", 1, 0.1f);

		foreach(Transform t in controller.GetComponent<Weapon>().gunTransforms)
		{
			if(t)
			{
				Renderer[] renderers = t.GetComponentsInChildren<Renderer>();
				foreach(Renderer r in renderers)
				{
					r.enabled = false;
				}
			}
		}
		
		controller.rigidbody.isKinematic = true;
		controller.GetComponent<PlayerMovementMoter>().IsActive = false;
		// The skill stays active 0.3 seconds longer than the decoy's duration: 10.3 seconds for a
		// duration of 10.
		timeLeft = duration + 0.3f;
	
		controller.StartCoroutine(WaitForThrowAnimation());
	
		active = true;
		avaliable = false;
	}
	
    public override void UpdateSkill()
	{
		base.UpdateSkill();
		
		if(!active) return;
		
		if(timeLeft > 0.0f)
		{
			timeLeft -= Time.deltaTime;
			// Ends on the tick where the count first goes below zero.
			if(timeLeft < 0.0f)
				EndSkill();
		}
	}
	
	public override void EndSkill()
	{
		active = false;
	}
	
	IEnumerator WaitForThrowAnimation()
	{
		yield return new WaitForSeconds(0.264f);
		
		GameObject mine = Object.Instantiate(teddyPrefab) as GameObject;
		mine.transform.position = controller.transform.TransformPoint(new Vector3(0, 1.6f, 0.2f));
		// Launched from 1.6 units above the character's origin with an impulse of 5 along its
		// forward axis.
		mine.rigidbody.AddForce(controller.transform.TransformDirection(0, 0, 5),ForceMode.Impulse);
		
		mine.GetComponent<TeddyBear>().duration = duration;
		
		
		GameMode gameMode = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().currentGameMode;
        if(gameMode == GameMode.InterGame || gameMode == GameMode.LANGame)
		{
			WNetworkViewBase teddyNetView = mine.AddComponent<WNetworkViewBase>();
			// Offsetting by the thrower's own view ID gives each player's decoy a different ID as
			// long as the players' IDs differ.
			teddyNetView.ViewID = WNetworkViewBase.teddyBearBeginViewID + controller.GetComponent<WNetworkViewBase>().ViewID;
			Debug.Log(teddyNetView.ViewID);
		}
		
		yield return new WaitForSeconds(0.367f);
		
		// The animation end is reported before the gun and movement are restored, 0.631 seconds
		// after the skill started.
		controller.OnEndSkillAnimation();
		
		foreach(Transform t in controller.GetComponent<Weapon>().gunTransforms)
		{
			if(t)
			{
				Renderer[] renderers = t.GetComponentsInChildren<Renderer>();
				foreach(Renderer r in renderers)
				{
					if(r.name != "MuzzleFlash")
						r.enabled = true;
				}
			}
		}
		
		if(controller.GetComponent<CharacterStatus>().alive)
		{
			controller.rigidbody.isKinematic = false;
			controller.GetComponent<PlayerMovementMoter>().IsActive = true;
		}
	}
}
