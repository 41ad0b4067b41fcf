/*
 * Switches together between the "Magic" animation with particles emitting and the "Idle" animation
 * with emission stopped.
 */
using UnityEngine;

public class SillasGameMaster : MonoBehaviour {
	public ParticleEmitter magic;
	// Use this for initialization
	void Start () {
		animation.Play("Magic");
	}
	
	public void PlayMagic()
	{
		animation.CrossFade("Magic");
		magic.emit = true;
	}
	
	public void StopMagic()
	{
		animation.CrossFade("Idle");
		magic.emit = false;
	}
}
