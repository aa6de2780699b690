/*
 * Destroys its game object once the particle system assigned to the public field stops being
 * alive.
 */
using UnityEngine;

public class ShurikenAutodestruct : MonoBehaviour {
	public ParticleSystem mo_ParticleSystem;
	
	void Update() {
		if (mo_ParticleSystem.IsAlive() == false) {
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
