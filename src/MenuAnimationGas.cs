/*
 * Particle effect with a fixed lifetime: emission stops after 2 s so live particles can fade, and
 * the object destroys itself at 5 s.
 */
using UnityEngine;

public class MenuAnimationGas : MonoBehaviour {

	const float DESTROY_TIME = 5;

	ParticleEmitter emitter;
	float time;
	void Start () {
		time = 0;
		emitter = GetComponent<ParticleEmitter> ();
	}

	void Update () {
		time += Time.deltaTime;
		if (time > DESTROY_TIME - 3f) {
			emitter.minEmission = emitter.maxEmission = 0;
		}
		if (time > DESTROY_TIME) {
			Destroy (gameObject);
		}
	}
}
