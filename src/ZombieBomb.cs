/*
 * Timed bomb. Start runs Bomb, which flashes the material red and white every 0.12 s while
 * counting time down. When time runs out it spawns the explosion prefab at the bomb, attaches
 * ExplosionDmg with one damage info naming target and one naming applier, and destroys itself.
 * FixedUpdate spins the bomb about its local x axis faster as it moves faster.
 */
using UnityEngine;
using System.Collections;

public class ZombieBomb : MonoBehaviour
{
    [HideInInspector]
    public float dmg;
    [HideInInspector]
    public GameObject target;
    [HideInInspector]
    public GameObject applier;
    public LayerMask dmgMask;
    public GameObject explosionPrefab;
    //爆炸时间
    public float time;
    private bool redColor;//闪烁开关

    void Start()
    {
        StartCoroutine(Bomb());
    }

    void FixedUpdate()
    {
        float sp = this.rigidbody.velocity.sqrMagnitude * 0.2f;
        if (sp > 0.1f)
        {
            this.transform.RotateAroundLocal(Vector3.right, sp * Time.deltaTime);
        }
    }

    IEnumerator Bomb() 
    {
        while (time > 0)      //闪烁
        {
            yield return new WaitForSeconds(0.12f);
            renderer.material.color = redColor ? Color.red : Color.white;
            redColor = !redColor;
            // With time 1.0 the loop runs nine ticks, about 1.08 s, because time must drop to
            // -0.08 before the test fails.
            time -= 0.12f;
        }
        //爆炸特效
        GameObject explosion = (GameObject)Instantiate(explosionPrefab);
        explosion.transform.position = this.transform.position;
        ExplosionDmg script = explosion.AddComponent<ExplosionDmg>();
        script.dmgObjectLayer = dmgMask;
        script.dmgInfo = new BuffDmgInfo(dmg, 1, target, DamageType.Other);
        script.playerDmgInfo = new BuffDmgInfo(dmg, 1, applier, DamageType.Other);
        Destroy(this.gameObject);
    }
}
