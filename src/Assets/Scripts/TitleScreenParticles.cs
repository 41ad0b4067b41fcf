/*
 * Switches emission on or off together for every emitter in the emitters array.
 */
using UnityEngine;

public class TitleScreenParticles : MonoBehaviour {
	public ParticleEmitter[] emitters;
	
	public void ParticlesActivation(bool flag){
		for(byte i=0;i<emitters.Length;i++){
			emitters[i].emit = flag;
		}		
	}
}
