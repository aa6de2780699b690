/*
 * Each frame checks the particle system on this same object and destroys the whole game object
 * once that system is no longer alive.
 */
using UnityEngine;

public class AutoDestructShuriken : MonoBehaviour {
	private ParticleSystem mo_ParticleSystem;
	
	void Awake() {
		this.mo_ParticleSystem = this.GetComponent<ParticleSystem>();
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (this.mo_ParticleSystem.IsAlive() == false) {
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}
}
