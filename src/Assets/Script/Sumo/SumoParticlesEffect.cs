using UnityEngine;

//controls the cloud of smoke after the players jump
public class SumoParticlesEffect : MonoBehaviour {
	
	public  ParticleEmitter 				emitter;
	
	void Start(){

		emitter = GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
		
		// Only new emission stops after 0.8 s; the puff already emitted fades on its own.
		Invoke("DisableParticles", 0.8f);
	}
	
	void DisableParticles(){
		
		emitter.emit = false;
	
	}
}
