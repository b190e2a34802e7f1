/*
 * Destroys an effect object once its effect ends. The wait starts at defaultDelayTime, and a
 * ParticleSystem duration overrides an emitter's maxEnergy. A sound clip can only lengthen the
 * wait: a duration of 2 with a 3.5 s clip waits 3.5 s.
 */
using UnityEngine;
using System.Collections;

public class FXAutoDestroy : MonoBehaviour {
	public float defaultDelayTime = 3.0f;
	// Use this for initialization
	IEnumerator Start () {
		float timeOut = defaultDelayTime;
		ParticleEmitter emitter = GetComponent<ParticleEmitter>();
		if (emitter)
		{
			timeOut = emitter.maxEnergy;
		}
		
		ParticleSystem particle = GetComponent<ParticleSystem>();
		if (particle)
		{
			timeOut = particle.duration;
		}
		
		SoundFXController soundFx = GetComponent<SoundFXController>();
		if (soundFx && soundFx.clip)
		{
			timeOut = Mathf.Max(timeOut, soundFx.clip.length);
		}
		
		yield return new WaitForSeconds(timeOut);
		Destroy(gameObject);
	}
}
