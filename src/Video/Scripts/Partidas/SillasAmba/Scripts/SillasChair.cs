/*
 * Update runs a state machine that flies, lands and relaunches a chair. Moving bobs the chair on a
 * sine wave around baseHeight and periodically rerolls the MoveController's top speed.
 * StartLanding disables the controller and sets up a timed descent. Landing brings the chair down
 * over speedFalling seconds, then snaps it to the ground, spawns the effect and plays a random
 * landing sound. StartFlying reverses that motion and hands control back to the controller.
 */
using UnityEngine;

public class SillasChair : MonoBehaviour
{
		public AudioManager audioManager;
		public AudioClip[] landingSounds;
		public AudioClip[] takeOffSounds;
		
		private float frecuency = 2f;
		private float minFrecuency= 0.9f;
		private float maxFrecuency= 0.9f;
		private float speedFalling= 0.25f;
		/// <summary>
		/// One timer shared by all states. It is the phase within the bob period in Moving, a
		/// countdown in Landing and a count-up in StartFlying.
		/// </summary>
		private float delta;
		
		private float maxHeight;
		
		public float minSpeed= 20f;
		public float maxSpeed = 100f;
		
		private float baseHeight = 35f;
		private float ondulationHeight = 5f;
		
 		public Sillas_AIState State = Sillas_AIState.Waiting;
		
		public string owner;
		
		private MoveController moveController;
		private short myOffset= 4;
		
		private Vector3 tempPos= Vector3.zero;
		
		public bool real= true;
		
		public GameObject LandingEffect;
	// Use this for initialization
		void Start ()
		{
				moveController = (MoveController)gameObject.GetComponent(typeof(MoveController));
				moveController.runTopSpeed= maxSpeed;
		}
	
		// Update is called once per frame
		void Update ()
		{
				
				switch(State){
					
					case Sillas_AIState.Moving:
					    
						// Each time a period ends, the timer resets, a new period is drawn and a
						// new top speed is chosen, so the chair completes one sine cycle per
						// period.
						if(delta > frecuency){
							delta = 0f;
							frecuency = UnityEngine.Random.Range(minFrecuency, maxFrecuency);
							moveController.runTopSpeed = UnityEngine.Random.Range(minSpeed, maxSpeed);
						}
						delta += Time.deltaTime;
						
						
						
						tempPos= transform.position;
						// With frecuency 2 and delta 0.5, sin(π/2) = 1, so y = 35 + 5 = 40. Over a
						// cycle the height ranges from 30 to 40.
						tempPos.y = baseHeight + Mathf.Sin(2*Mathf.PI * delta / frecuency) * ondulationHeight;
						transform.position= tempPos;
						
						
					break;
					
					case Sillas_AIState.StartLanding:
					
						moveController.enableMoveController= false;
						// The timer is reused as a countdown that starts at speedFalling, which is
						// 0.25 s.
						delta= speedFalling;
						// Height is measured above myOffset. A chair at y 38 gives maxHeight 34.
						maxHeight= (transform.position.y - myOffset);
						State= Sillas_AIState.Landing;
					break;
								
					case Sillas_AIState.Landing:
						
						delta-= Time.deltaTime;
						
						if(delta <= 0f){
							delta= 0f;
							// Once the countdown reaches 0, the chair jumps from myOffset to the
							// ground, and delta is left at 0 for the next StartFlying.
							transform.position= new Vector3(tempPos.x, 0f, tempPos.z);
							State= Sillas_AIState.Waiting;
							
							Instantiate(LandingEffect, transform.position, Quaternion.identity);
							// Random.Range on ints excludes its upper bound, so the index is
							// always valid. The array needs at least one clip.
							audioManager.Play(landingSounds[Random.Range(0, landingSounds.Length)], transform);
						}else{
							tempPos= transform.position;
							// The chair descends linearly from its starting height to myOffset. At
							// delta 0.125 it sits at 34 × 0.5 + 4 = 21.
							transform.position= new Vector3(tempPos.x, (maxHeight * (delta/ speedFalling)) + myOffset, tempPos.z);
						}
						
						
						
						
					break;
					
					case Sillas_AIState.Waiting:
					
					break;
					
					case Sillas_AIState.StartFlying:
						// The chair climbs back from myOffset to the maxHeight recorded at the
						// last landing. It keeps the x and z it had when it landed.
						delta+= Time.deltaTime;
						
						if(delta >= speedFalling){
							moveController.enableMoveController= true;
							State= Sillas_AIState.Moving;
							audioManager.Play(takeOffSounds[Random.Range(0, takeOffSounds.Length)], transform);
						}else{
							transform.position= new Vector3(tempPos.x, (maxHeight * (delta/ speedFalling)) + myOffset, tempPos.z);
						}
					break;
				}
		}
}
