/*
 * Makes a spinning gold pickup that hops sideways when spawned, blinks during its last two seconds
 * and then disappears, or flies to a player to be collected. Eating it hands the stored amount to
 * the player's PlayerController before the usual pickup effect and removal.
 */
using UnityEngine;
using System.Collections;

public class Gold : EatableItem {
    public float rotateSpeed = 180f;
    public float existTime = 5;
    public float bumpTime = 0.5f;
    Vector3 startPosition;
    float startTime;

    [HideInInspector]
    public int gold = 10;

    
    void Start() {
        startTime = Time.time;
        startPosition = transform.root.position;
        StartCoroutine("Bumping");
        StartCoroutine(Disapearing());
    }
    void Update() {
        transform.RotateAroundLocal(Vector3.up, rotateSpeed * Time.deltaTime);
    }

    public void AutoCollecting(Transform player) {
        // Bumping was started by name so it can be stopped here before the flight takes over.
        StopCoroutine("Bumping");
        StartCoroutine(FlyTowards(player));
    }

    protected override void OnEaten(GameObject eater) {
        // 돈을 플레이어에게 인식시킨다.
        eater.GetComponent<PlayerController>().OnTryCollectGold(gold);
        base.OnEaten(eater);
    }


    IEnumerator Bumping() {
        while(true) {
            float timeLen = Time.time - startTime;

            // Moves the root along a half-sine arc 1 unit high while shifting x by the elapsed
            // time; e.g. with bumpTime 0.5 it peaks at 0.25 s, 0.25 units along, then snaps back
            // to the starting height.
            if(timeLen < bumpTime) {
                transform.root.position = 
                    startPosition + new Vector3(timeLen, Mathf.Sin(timeLen * 3.14f / bumpTime), 0);
            } else {
                transform.root.position = new Vector3(transform.root.position.x, startPosition.y, transform.root.position.z);
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator Disapearing() {

        // With existTime 5 the coin shows steadily for 3 s, blinks every 0.1 s for 2 s, and then
        // its root is destroyed.
        yield return new WaitForSeconds(existTime - 2);
        StartCoroutine(Blinking());
        yield return new WaitForSeconds(2);
        if(gameObject) {
            Destroy(transform.root.gameObject);
        }
    }

    IEnumerator Blinking() {
        // Stops once the renderer is gone.
        while(renderer) {
            renderer.enabled = !renderer.enabled;
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator FlyTowards(Transform target) {
        while(enabled) {
            Vector3 delta = target.position - transform.parent.position;
            float deltaMag = delta.magnitude;
            if(deltaMag <= 1) {
                transform.parent.position = target.position;
                break;
            }

            // Moves 0.5 units per frame, so the speed depends on frame rate; from 10 units away it
            // needs 18 frames to come within 1 unit and then snaps to the target.
            transform.parent.position += delta / deltaMag * 0.5f;
            yield return new WaitForEndOfFrame();
        }
    }
}
