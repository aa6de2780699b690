/*
 * Gathers the particle systems and legacy particle emitters on its direct children in Awake and
 * starts or stops them all together.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleGroup : MonoBehaviour {
	private List<ParticleSystem> mto_ParticleSystems = new List<ParticleSystem>();
	private List<ParticleEmitter> mto_ParticleEmitters = new List<ParticleEmitter>();
	
	
	// Use this for initialization
	protected virtual void Awake() {
		// Only direct children are scanned, and only once, so grandchildren and children added
		// after Awake are not controlled.
		for(int i = 0; i < this.transform.childCount; ++i) {
			ParticleSystem o_System = this.transform.GetChild(i).GetComponent<ParticleSystem>();
			if(o_System != null) {
				this.mto_ParticleSystems.Add(o_System);
			}
			ParticleEmitter o_Emitter = this.transform.GetChild(i).GetComponent<ParticleEmitter>();
			if(o_Emitter != null) {
				this.mto_ParticleEmitters.Add(o_Emitter);
			}
		}
	}
	
	protected virtual void Start () {
	}
	
	protected virtual void OnDestroy() {
        
	}
	
	protected virtual void Update () {
        if (GameFlowManager.IsPaused()) {
            return;
        }
		
		
	}
	
	protected virtual void FixedUpdate() {
        if (GameFlowManager.IsPaused()) {
            return;
        }
		
	}


	public void Play() {
		foreach(ParticleEmitter o_Emitter in this.mto_ParticleEmitters) {
			// Legacy emitters get a single Emit call rather than a playing state; Stop later only
			// clears their emit flag.
			o_Emitter.Emit();
		}
		
		foreach(ParticleSystem o_System in this.mto_ParticleSystems) {
			o_System.Play();
		}
	}
	
	public void Stop() {
		foreach(ParticleEmitter o_Emitter in this.mto_ParticleEmitters) {
			o_Emitter.emit = false;
		}
		
		foreach(ParticleSystem o_System in this.mto_ParticleSystems) {
			o_System.Stop();
		}
	}
}
