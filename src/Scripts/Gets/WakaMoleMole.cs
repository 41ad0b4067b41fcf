/*
 * Controls one mole in the whack-a-mole game. Each frame Update first checks the mole's own Idle
 * state, then follows manager.state: during Running it cycles Showed, Waiting, Hided, Waiting,
 * using timers from SetTimeDelay and waiting for each animation to end before moving on. While
 * hidden and waiting, the mole is parked 10 units back on z, and on rising it may turn golden.
 * Trigger contacts with objects tagged Player score a hit through MoleHit, or during Finish and
 * Ending knock the mole down for good. The mole reads state from the manager and calls the audio
 * container, the shared HUD and the remote control.
 */
using UnityEngine;

[AddComponentMenu("Scripts/WakaMole/WakaMoleMole")]
public class WakaMoleMole : MonoBehaviour
{
	public enum MoleState
	{
		/// <summary>
		/// Explicit values 100 to 104; the code only compares states, so the numbers carry no
		/// meaning of their own.
		/// </summary>
		Showed = 100,
		Hided = 101,
		Waiting = 102,
		Idle = 103,
		AlwaysHided = 104
	}

	[HideInInspector]
	public bool hit;
	[HideInInspector]
	public bool showed = true;

	public bool mainMole;
	public SkinnedMeshRenderer mesh;
	public Material[] moleMaterial;
	public Material goldMaterial;

	WakamoleAudioContainer audioContainer;
	MoleState moleState;
	public Animation moleAnimation;
	public Transform mole;
	WakamolePlayer posibleHit;
	Vector3 molePosition;
	/// <summary>
	/// Place the mole is moved to while it waits hidden: its start position moved 10 units back on
	/// z.
	/// </summary>
	Vector3 moleOffsetPosition;
	WakamoleManager manager;
	bool idleMode;
	bool goldenMole;

	float timeDelay;
	float timeSleep;

	void Awake()
	{
		mesh.material = moleMaterial[Random.Range(0, moleMaterial.Length)];
		audioContainer = FindObjectOfType(typeof(WakamoleAudioContainer)) as WakamoleAudioContainer;
		manager = (GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(WakamoleManager))) as WakamoleManager;

		// Random.Range on ints leaves out the upper bound, so this picks 1 to 8, and 2, 4, 6 or 8
		// starts the mole in Waiting: an even chance.
		if(Random.Range(1, 9) % 2 == 0)
		{
			moleState = MoleState.Waiting;
		}
		else
		{
			moleState = MoleState.Showed;
		}

		molePosition = mole.position;
		moleOffsetPosition = molePosition;
		moleOffsetPosition.z -= 10f;
	}

	void Start()
	{
		if(mainMole)
		{
		    PlayAnIdleAnimation (false);
			audioContainer.PlayMoleLaughSound(transform);
			idleMode = true;
		}
		else
		{
			// Other moles wait the length of Idle2 before their entrance, then play Entrada and go
			// idle once it ends.
			Invoke ("EntraceStep1", moleAnimation["Idle2"].length);
		}
		
		// A zero delay lets the first Waiting check pass as soon as game time moves on.
		SetTimeDelay(0f, 0f);
	}

	void EntraceStep1()
	{
		moleAnimation.CrossFade("Entrada");
		moleAnimation.wrapMode = WrapMode.Default;
		moleState = MoleState.Showed;
		Invoke ("EntraceStep2", moleAnimation["Entrada"].length);
	}

	void EntraceStep2()
	{
		PlayAnIdleAnimation (false);
		idleMode = true;
	}

	void Update()
	{


		// Idle is set only at Finish; from then on the mole loops Idle2 and skips the manager
		// state below.
		if(moleState == MoleState.Idle && !moleAnimation.isPlaying)
		{
			moleAnimation.CrossFade("Idle2");
			return;
		}


		switch (manager.state)
		{
			case WakamoleManager.State.Initialization:
				if(!moleAnimation.isPlaying && idleMode)
				{
					PlayAnIdleAnimation (true);
					moleAnimation.wrapMode = WrapMode.Default;
				}
				break;
			case WakamoleManager.State.Running:
				switch(moleState)
				{
					case MoleState.Hided:
						// Once Salida has played, the mole counts as down and waits 1 to 4 seconds
						// before trying to rise.
						if(!moleAnimation.isPlaying)
						{
							showed = false;
							SetTimeDelay(1f, 4f);
							moleState = MoleState.Waiting;
						}
						break;
					case MoleState.Showed:
						// Once Entrada or Golpe has finished the mole is reset as up, loops an
						// idle for 3 to 5 seconds, then goes down.
						if(!moleAnimation.isPlaying)
						{
							hit = false;
							showed = true;
							SetTimeDelay(3f, 5f);
							PlayAnIdleAnimation(true);
							moleState = MoleState.Waiting;
						}
						break;
					case MoleState.Waiting:
						if(Time.time - timeSleep > timeDelay)
						{
							if(showed)
							{
								if(goldenMole)
								{
									audioContainer.PlayGoldenMoleSound(transform);
								}
								moleAnimation.CrossFade("Salida");
								moleAnimation.wrapMode = WrapMode.Default;
								moleState = MoleState.Hided;
							}
							else 
							{
								// The material is chosen again each time the mole tries to rise,
								// so golden status is decided per rise.
								ChangingMole();
								
								// A player still in the trigger blocks the rise, and the mole
								// tries again after 1 to 3 seconds.
								if(posibleHit)
								{
									SetTimeDelay(1f, 3f);
									moleState = MoleState.Waiting;
								}
								else
								{
									mole.position = molePosition;
									moleAnimation.CrossFade("Entrada");
									moleAnimation.wrapMode = WrapMode.Default;
									moleState = MoleState.Showed;
								}
							}
						}
						else if(!moleAnimation.isPlaying)
						{
							// Moved back on z only once the last animation has finished, so Salida
							// or Golpe play out in place first.
							mole.position = moleOffsetPosition;
						}
						break;
					case MoleState.AlwaysHided:
						break;
				}
				break;
			case WakamoleManager.State.Finish:
				moleAnimation.wrapMode = WrapMode.Default;
				
				// At Finish a mole that is down rises once with Entrada and then stays Idle; a
				// mole knocked into AlwaysHided stays down.
				if(!moleAnimation.isPlaying && moleState != MoleState.Idle && moleState != MoleState.AlwaysHided)
				{
					if(!showed)
					{
						moleAnimation.CrossFade("Entrada");
					}
					
					hit = false;
					showed = true;
					moleState = MoleState.Idle;
				}
				break;
		}		
	}

	void SetTimeDelay(float minTime, float maxTime)
	{
		timeDelay = Random.Range(minTime, maxTime);
		timeSleep = Time.time;
	}

	void PlayAnIdleAnimation(bool loop)
	{
		// The int overload leaves out 3, so this picks Idle1 or Idle2 with even odds.
		int rnd = Random.Range(1, 3);
		switch(rnd)
		{
			case 1:
				moleAnimation.CrossFade("Idle1");				
				break;
			case 2:
				moleAnimation.CrossFade("Idle2");
				break;
		}
			
		if(loop)
		{
			moleAnimation.wrapMode = WrapMode.Loop;	
		}
		else
		{
			moleAnimation.wrapMode = WrapMode.Once;	
		}		
	}

	void OnTriggerEnter(Collider collider)
	{
		// Only a mole that is up and not yet hit reacts to a player entering the trigger.
		if(collider.gameObject.tag == "Player" && !hit && showed)
		{
			if(manager.state == WakamoleManager.State.Running)
			{
			    MoleHit((collider.gameObject.GetComponent(typeof(WakamolePlayer))) as WakamolePlayer);
			}
			else if(manager.state == WakamoleManager.State.Finish || manager.state == WakamoleManager.State.Ending)
			{
				// After play has ended a hit sends the mole down for good, with no score.
				hit = true;
				showed = false;
				moleAnimation.CrossFade("Golpe");
				moleAnimation.wrapMode = WrapMode.Default;
				moleState = MoleState.AlwaysHided;
			}
		}

		if(collider.gameObject.tag == "Player")
		{

			// Kept even when nothing is scored, so a player standing over the hole stops the mole
			// from rising.
			posibleHit = (collider.gameObject.GetComponent(typeof(WakamolePlayer))) as WakamolePlayer;
		}
	}

	void OnTriggerExit(Collider collider)
	{
		if(collider.gameObject.tag == "Player")
		{
			posibleHit = null;
		}
	}

	void ChangingMole()
	{
		float rndMat = Random.Range(0f, 100f);

		// About a 5% chance per rise of a golden mole.
		if(rndMat > 95f)
		{
			mesh.material = goldMaterial;
			goldenMole = true;
		}
		else
		{
			mesh.material = moleMaterial[Random.Range(0, moleMaterial.Length)];
			goldenMole = false;
		}
	}

	void MoleHit(WakamolePlayer player)
	{
		audioContainer.PlayMoleSound(transform);
		Instantiate(manager.moleParticles, player.transform.position, Quaternion.identity);
		hit = true;
		showed = false;
		if(goldenMole)
		{
			audioContainer.PlaySurpriseSound(transform);
			// A golden mole is worth 3 points, a normal one 1.
			player.playerScore += 3;
		}
		else
		{
			player.playerScore++;
		}
		
		if(player.GetComponent(typeof(WakamoleHumanPlayer)))
		{
			CommonRemoteControl commonControl = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
			if(goldenMole)
			{
				// Player numbers start at 1, while rumble and glow take a zero-based index.
				commonControl.DoWiimoteRumble(player.playerNumber - 1, 0.6f);
			}
			else
			{
				commonControl.DoWiimoteRumble(player.playerNumber - 1, 0.3f);
			}
		}
		
		manager.commonHUD.DoAnimateGlow(player.playerNumber - 1);
		moleAnimation.CrossFade("Golpe");
		moleAnimation.wrapMode = WrapMode.Default;
		// The mole stays down 5 to 10 seconds; as showed is now false, the next Waiting check
		// makes it rise again.
		SetTimeDelay(5f, 10f);
		moleState = MoleState.Waiting;
	}
}
