/*
 * Controls one player's water gun, a particle emitter whose emission rate and jet speed set how
 * much water it shoots. In Playing, a human player's Wii controller drives it. Nunchuk
 * acceleration, or A presses and B releases, add up in forceAccum, which becomes avgForce every 17
 * frames and sets emission to avgForce*50. The controller's vertical orientation sets the gun's
 * pitch. Otherwise the gun aims at the tube selected in its column with random jitter and random
 * emission, and on Finish it slowly settles. Emission levels set off the drop and waterflow
 * sounds, and neither sound can replay until its clip has finished.
 */
using System;
using System.Collections;
using UnityEngine;

public class GlobosPlayer : MonoBehaviour
{
	// PUBLIC MEMBERS //
	
	public int Player;
	public GameObject waterGun;
	
	// PRIVATE MEMBERS //
	
	private float deadZone = 0.05f;
	/// <summary>
	/// Every 17th frame forceAccum becomes avgForce and is reset, so emission changes in steps
	/// rather than every frame.
	/// </summary>
	private int framesToTakeSample = 17;
	
	private float forceFactor = 0.5f;
	private float speedFactor = 3.0f;
	
	//variables para el controlar la fuerza de la emision
	private float forceAccum;
	private float avgForce;
	
	//Fuerza del chorro
	public  float maxStreamForce = 4.0f;
	/// <summary>
	/// Each frame it is lerped toward waterForce by deltaTime*speedFactor and capped at
	/// maxStreamForce, so from 4.0 it eases down toward 3.4.
	/// </summary>
	private float streamForce    = 4.0f;
	private float waterForce;

	WiiRemote remote;
		
	public GlobosActivateTube globoTarget;
	public bool isHuman = true;
	public bool openWater = true;
	
	//Variables auxiliares Para el control de Globos
	private int countTubeColumn; //Cuenta los tubos que hay
	
	// BURBUJAS //
	private ParticleEmitter emitter;
	
	// Sound
	AudioManager audioManager;
	GlobosIncidental globosIncidental;
	bool audioDrop = true;
	bool audioWaterflow = true;
	
	// CONSTRUCTOR METHOD //
	
	public GlobosPlayer()
	{
	}
	
	// PRIVATE METHODS //
	
	void Start()
	{
        //Obtenemos el componente del tubos inicial
		globoTarget = GameObject.Find("Tubes/Column"+(Player+1)).
				      GetComponent(typeof(GlobosActivateTube)) as GlobosActivateTube;


		emitter = particleEmitter;
		
		emitter.worldVelocity = Vector3.zero;
		
		emitter.localVelocity = new Vector3(0.0f,1.0f,1.0f);
		
		// The value the stream force eases toward; it drops to 1 on Finish.
		waterForce = 3.4f;
		avgForce = 0.0f;
		emitter.minEmission = 50f;
		emitter.maxEmission = 50f;
		
		emitter.minSize = 0.01f;
		emitter.maxSize = 0.1f;
		
		audioManager = GameObject.Find("AudioManager").GetComponent(typeof(AudioManager)) as AudioManager;
		globosIncidental = FindObjectOfType(typeof(GlobosIncidental)) as GlobosIncidental;
	}
	
	void Update()
	{	
		// Nothing runs during the intro or while time is paused and deltaTime is zero.
		if(GlobosGameState.current.globosState == GlobosState.Intro || Time.deltaTime <= 0.0f)
			return;
		
		// Jugamos a apuntar
		if(isHuman && GlobosGameState.current.globosState == GlobosState.Playing)
		{

			remote = WiiInput.GetControllerState((uint)Player);
			
			//CASO MIMBLEWIMBLE
			if( remote.deviceType == WiiDevType.Nunchuck )
			{
				Vector2 orientation = remote.verticalOrientation;
				
				forceAccum += remote.nunchuk.accelerationSpeed;
				
				if( Time.frameCount%framesToTakeSample==0 )
				{
					// Acceleration that adds up to 4 over 17 frames gives avgForce 2 and emission
					// 100.
					avgForce = forceAccum*forceFactor;
					forceAccum = 0f;
				}
				emitter.minEmission = avgForce*50;
				emitter.maxEmission = avgForce*50;
				
				streamForce = Mathf.Min(Mathf.Lerp( streamForce, waterForce, Time.deltaTime*speedFactor), maxStreamForce ); 
				
				float vel_y = streamForce;
				float vel_z = streamForce;
				
				// Equal y and z speeds send the jet up and forward at 45 degrees in local space.
				emitter.localVelocity = new Vector3(0,vel_y,vel_z);
			
			
				if( orientation.y > deadZone )
				{
					// Pitch is 60 - 90*y, so y of 0.5 gives 15 degrees; readings at or below
					// deadZone leave the gun where it is.
					waterGun.transform.rotation = Quaternion.Euler( 60f + -90f*orientation.y, 0f, 0f );
				}
			}
			
			//CASO MANDO
			if( remote.deviceType == WiiDevType.Core )
			{
				Vector2 orientation = remote.verticalOrientation;
				
				if( remote.GetButtonDown(WiiButton.A) )
				{
					// A press and a B release each add 2.5; two of them in one 17-frame window
					// give avgForce 2.5 and emission 125, which is inside the drop-sound range.
					forceAccum += 2.5f;
				}
				if( remote.GetButtonUp(WiiButton.B) )
				{
					forceAccum += 2.5f;
				}
				if( Time.frameCount%framesToTakeSample==0 )
				{
					avgForce = forceAccum*forceFactor;
					forceAccum = 0f;
				}
				emitter.minEmission = avgForce*50;
				emitter.maxEmission = avgForce*50;
				
				streamForce = Mathf.Min(Mathf.Lerp( streamForce, waterForce, Time.deltaTime*speedFactor), maxStreamForce ); 
				
				float vel_y = streamForce;
				float vel_z = streamForce;
				
				emitter.localVelocity = new Vector3(0,vel_y,vel_z);
			
				if( orientation.y > deadZone )
				{
					waterGun.transform.rotation = Quaternion.Euler( 60f + -90f*orientation.y, 0f, 0f );
				}
			}
		}
		else
		{
			
			//¿Hacia que tubo va mirando?
			switch(globoTarget.currentSelectedTube)
			{
			// This branch also runs for human players outside Playing, for example on Finish. The
			// base pitch is 47, 38, 29 or 20 degrees for tubes 0 to 3, plus a random integer
			// offset, and it is blended 5% from the player's own rotation.
			case 0:
					waterGun.transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(47 + UnityEngine.Random.RandomRange(-20,20),0,0), 0.05f);
					break;
			case 1:
					waterGun.transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(38 + UnityEngine.Random.RandomRange(-20,20),0,0), 0.05f);
					break;
			case 2:
					waterGun.transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(29 + UnityEngine.Random.RandomRange(-20,20),0,0), 0.05f);
					break;
			case 3:
					waterGun.transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(20 + UnityEngine.Random.RandomRange(-20,20),0,0), 0.05f);
					break;
			}
			
			if( Time.frameCount%framesToTakeSample==0 )
			{
				// Min and max are drawn separately, each from 0 up to 355.
				emitter.minEmission = UnityEngine.Random.RandomRange(0.0f, 7.1f) * 50;
				emitter.maxEmission = UnityEngine.Random.RandomRange(0.0f, 7.1f) * 50;
			}
			
			
			streamForce = Mathf.Min(Mathf.Lerp( streamForce, waterForce, Time.deltaTime*speedFactor), maxStreamForce ); 
				
			float vel_y = streamForce;
			float vel_z = streamForce;
				
			emitter.localVelocity = new Vector3(0,vel_y,vel_z);
			
			if( GlobosGameState.current.globosState == GlobosState.Finish )
			{
				// On Finish this overrides the aim and emission set above: the gun eases toward 55
				// degrees and the stream weakens toward force 1.
				waterGun.transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(1*55,0,0), 0.005f);
				
				waterForce = 1.0f;
				emitter.minEmission = 50;
				emitter.maxEmission = 50;
			}
		}
		
		// The drop sound plays for emission from 100 up to but not including 170, and waterflow
		// plays above 170, so exactly 170 plays neither.
		if(emitter.maxEmission >= 100  && emitter.maxEmission < 170 && audioDrop)
		{
			audioDrop = false;
			AudioSource sourceA = audioManager.PlayRandomBox(globosIncidental.globoDrops, gameObject.transform, 1.0f, 1.0f, false, false);
			StartCoroutine(WaitForSoundToDrop(sourceA));
		}
		
		if(emitter.maxEmission > 170 && audioWaterflow)
		{
			audioWaterflow = false;
			AudioSource sourceB = audioManager.Play(globosIncidental.Waterflow, gameObject.transform, 1.0f, 1.0f, false, false);
			StartCoroutine(WaitForSoundToWaterflow(sourceB));
		}
	}
	
	IEnumerator WaitForSoundToDrop(AudioSource sourceA)
	{
		// Keeps audioDrop false for the clip's length so the drop sound does not overlap itself.
		yield return new WaitForSeconds(sourceA.clip.length);
		audioDrop = true;
	}
	
	IEnumerator WaitForSoundToWaterflow(AudioSource sourceB)
	{
		yield return new WaitForSeconds(sourceB.clip.length);
		audioWaterflow = true;
	}
}
