/*
 * Ranged attack state: the zombie stands still and keeps re-aiming through the repeated
 * PredictFaceDir call. At each attack start it plays the throw animation and launches a bomb
 * toward the target.
 */
using UnityEngine;
using System.Collections;

public class ZombieAIThrowAttackState : ZombieAIBaseAtkState
{
    public GameObject bombPrefab;

    protected override void OnEnable()
    {
        base.OnEnable();

        //配合动画配置不能让刚体产生任何移动
        rigidbody.isKinematic = true;

        // Re-aims every 0.1 s until OnDisable cancels the call.
        InvokeRepeating("PredictFaceDir", 0, 0.1f);
    }

    protected override void OnDisable()
    {
        animation.Blend(aiController.attackAnim.name, 0);

        rigidbody.isKinematic = false;
        CancelInvoke("PredictFaceDir");

        base.OnDisable();
    }

    protected override void OnStartAttack()
    {
        base.OnStartAttack();

        StartCoroutine(ThrowBomb());
    }

    private IEnumerator ThrowBomb()
    {
        animation.CrossFade(aiController.attackAnim.name, 0.1f, PlayMode.StopAll);
        yield return new WaitForSeconds(0.5f);
        if (Controller.Target == null)
        {
            yield break;
        }
        aiController.PlayZombieSound(aiController.attackSound);
        var bomb = Instantiate(bombPrefab, 
                               transform.TransformPoint(0.186f, 2.9f, 1.42f),
                               transform.rotation) as GameObject;
        // Flight time is taken as distance divided by 8.
        var time = Controller.Target.Distance * 0.125f;
        // Vertical speed is 4t - 2.9/t, so t = 1 (8 units away) gives 1.1 and t = 2 gives 6.55.
        // Horizontal speed is random between 6 and 8.
        bomb.rigidbody.velocity = Controller.Target.toDir * Random.Range(6f, 8f) + 
            Vector3.up * (4f * time - 2.9f / time);
        var script = bomb.GetComponent<ZombieBomb>();
        script.dmg = AtkDmg;
        if (Controller.Target != null)
        {
            script.target = Controller.Target.targetTransform.gameObject;
        }
        script.applier = gameObject;
        yield return new WaitForSeconds(aiController.attackAnim.length - 0.5f);
        // Clears animateAtk once the rest of the attack animation has played.
        animateAtk = false;
    }
}
