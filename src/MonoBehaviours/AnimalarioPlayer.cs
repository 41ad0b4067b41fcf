/*
 * Drives one player's three rotating cryptex pieces (head, body, tail) and checks them against the
 * manager's target cryptex. Awake fills the cryptex array from the three inspector fields and
 * links each piece back to this player and to the scene's AnimalarioManager. It also caches the
 * manager's audio clips and audio manager, so that manager must already exist when Awake runs. The
 * rotate methods spin only the piece at the current index through a coroutine, and
 * isCryptexRunning blocks a new spin while one is under way. When every piece is within 0.2 of its
 * target angle and the manager is running, a delayed recheck plays a sound and calls
 * manager.NextFigure.
 */
using UnityEngine;
using System.Collections;

public class AnimalarioPlayer : MonoBehaviour {
	
	public int playerNumber; // player number
	public int score;	// player score
	
	public AnimalarioCryptex head;
	public AnimalarioCryptex body;
	public AnimalarioCryptex tail;
	
	/// <summary>
	/// Filled in Awake in head, body, tail order; the private index (0 to 2) picks which entry the
	/// rotate coroutines turn.
	/// </summary>
	[HideInInspector] public AnimalarioCryptex[] cryptex = new AnimalarioCryptex[3];
	
	public Transform character;
	public AudioClip walkSlowAudio;
	public AudioClip walkNormalAudio;
	public AudioClip walkFastAudio;
	
	public ParticleEmitter particles;
	
	[HideInInspector] public AnimalarioManager manager;
	
	/// <summary>
	/// Passed as the trailing wait of the rotate coroutines, which clear isCryptexRunning before
	/// that wait.
	/// </summary>
	[HideInInspector] public float slowSpeed = 0.2f;
	[HideInInspector] public float normalSpeed = 0.1f;
	[HideInInspector] public float fastSpeed;
	
	/// <summary>
	/// Degrees per step; a spin takes 60/cryptexSpeed steps with integer division, so 4 gives 15
	/// steps of 4 degrees = 60 degrees, while 7 would give 8 steps = 56 degrees.
	/// </summary>
	public int cryptexSpeed = 4;
	
	/// <summary>
	/// isCharacterRunning is true during the stepping loop, and isCryptexRunning for the whole
	/// spin.
	/// </summary>
	[HideInInspector] public bool isCharacterRunning;
	[HideInInspector] public bool isCryptexRunning;
	
	public bool isHuman;
	
	/// <summary>
	/// Kept in 0..cryptex.Length-1 by ChangeToLeft and ChangeToRight.
	/// </summary>
	private byte index;
	
	private AnimalarioAudioClips audioClips;
	
	private AudioManager audioManager;	
	
	void Awake()
	{
		cryptex[0] = head;
		cryptex[1] = body;
		cryptex[2] = tail;

		manager = FindObjectOfType(typeof(AnimalarioManager)) as AnimalarioManager;
		
		audioClips = manager.audioClips;		
		audioManager = manager.audioManager;
		
		for(byte i=0; i<cryptex.Length; i++)
		{
			cryptex[i].currentPlayer = this;
			cryptex[i].manager = manager;
		}
	}
	
	/// <summary>
	/// A piece matches when the distance between its currentAngle vector and the manager's matching
	/// piece is below 0.2.
	/// </summary>
	public bool CheckCryptex(int index)
	{
		if((cryptex[index].currentAngle - manager.mainCryptex[index].currentAngle).magnitude < 0.2)	
			return true;
		return false;
	}
	
	/// <summary>
	/// The nested ifs act as one AND over all three pieces, rechecked 0.1 s after CheckCryptex saw
	/// a match, so the figure advances only if the match still holds and the manager is still
	/// running.
	/// </summary>
	IEnumerator DoWaitCheckCryptex()
	{
		yield return new WaitForSeconds(0.1f);
		
		if((cryptex[0].currentAngle - manager.mainCryptex[0].currentAngle).magnitude < 0.2)		
		if((cryptex[1].currentAngle - manager.mainCryptex[1].currentAngle).magnitude < 0.2)	
		if((cryptex[2].currentAngle - manager.mainCryptex[2].currentAngle).magnitude < 0.2 && manager.isRunning)
		{			
			audioManager.Play(audioClips.audioClipsRandom[Mathf.RoundToInt(Random.value*5)], transform);
			
			manager.NextFigure(this);
		}
	}
	
	/// <summary>
	/// Only starts the delayed recheck; each call that finds all three matching starts its own
	/// coroutine.
	/// </summary>
	public void CheckCryptex()
	{
		Vector3 part1 = cryptex[0].currentAngle - manager.mainCryptex[0].currentAngle;
		
		if(part1.magnitude < 0.2)
		{
			Vector3 part2 = cryptex[1].currentAngle - manager.mainCryptex[1].currentAngle;
			if(part2.magnitude < 0.2)
			{
				Vector3 part3 = cryptex[2].currentAngle - manager.mainCryptex[2].currentAngle;
				if(part3.magnitude < 0.2 && manager.isRunning)
				{
					StartCoroutine(DoWaitCheckCryptex());
				}
			}
		}
	}
	
	public void AddPoints(int points)
	{
		score += points;
		// Particles spawn at the body piece, cryptex[1].
		Vector3 particlesPosition = cryptex[1].transform.position;
		Instantiate(particles, particlesPosition, Quaternion.identity);
	}
	
	public int GetScore()
	{
		return score;
	}
	
	/// <summary>
	/// All six rotate methods do nothing while a spin runs. StartCoroutine runs the coroutine up to
	/// its first yield at once, so the flag is already set when the method returns.
	/// </summary>
	public void RotateUpSlow()
    {
		if(!isCryptexRunning)
		{
			StartCoroutine(RotateUpCoroutine(slowSpeed));
			GetComponentInChildren<AnimalarioCharacterAnimation>().MovementUp();
			audioManager.Play(audioClips.audioClips[1], transform);
		}
    }
	
	public void RotateUpNormal()
	{
		if(!isCryptexRunning)
		{
			StartCoroutine(RotateUpCoroutine(normalSpeed));
			GetComponentInChildren<AnimalarioCharacterAnimation>().MovementUp();
			audioManager.Play(audioClips.audioClips[1], transform);
		}
	}
	
	public void RotateUpFast()
	{
		if(!isCryptexRunning)
		{
			StartCoroutine(RotateUpCoroutine(fastSpeed));
			GetComponentInChildren<AnimalarioCharacterAnimation>().MovementUp();
			audioManager.Play(audioClips.audioClips[1], transform);
		}
	}	
	
	public void RotateDownSlow()
    {
		if(!isCryptexRunning)
		{
			StartCoroutine(RotateDownCoroutine(slowSpeed));
			GetComponentInChildren<AnimalarioCharacterAnimation>().MovementDown();
			audioManager.Play(audioClips.audioClips[1], transform);
			// The down variants only assign the walk clip to the AudioSource; nothing here plays
			// it.
			audio.clip = walkSlowAudio;
		}
    }
	
	public void RotateDownNormal()
	{
		if(!isCryptexRunning)
		{
			StartCoroutine(RotateDownCoroutine(normalSpeed));
			GetComponentInChildren<AnimalarioCharacterAnimation>().MovementDown();
			audioManager.Play(audioClips.audioClips[1], transform);
			audio.clip = walkNormalAudio;
		}
	}
	
	public void RotateDownFast()
	{
		if(!isCryptexRunning)
		{
			StartCoroutine(RotateDownCoroutine(fastSpeed));
			GetComponentInChildren<AnimalarioCharacterAnimation>().MovementDown();
			audioManager.Play(audioClips.audioClips[1], transform);
			audio.clip = walkFastAudio;
		}
	}
	
	/// <summary>
	/// A human player can't change piece during a spin, but a CPU player can. Moving left lowers
	/// index and shifts the player 0.6 along +z.
	/// </summary>
	public void ChangeToLeft()
	{
		bool result = true;
		if(index > 0)
		{
			if(isHuman)
			result = !isCryptexRunning;
			
			if(result)
			{
				index--;
				Vector3 position = transform.position;
				position.z += 0.6f;
				transform.position = position;
			}
		}
	}
	
	/// <summary>
	/// Mirror of ChangeToLeft: index rises and the player shifts 0.6 along -z.
	/// </summary>
	public void ChangeToRight()
	{
		bool result = true;
		if(index + 1 < cryptex.Length)
		{
			if(isHuman)
			result = !isCryptexRunning;
			
			if(result)
			{
				index++;
				Vector3 position = transform.position;
				position.z -= 0.6f;
				transform.position = position;
			}
		}
	}
	
	/// <summary>
	/// Turns the selected piece about y every 0.01 s, with Vector3.down for up and Vector3.up for
	/// down. cryptex[index] is read on every step, so if a CPU player moves mid-spin, the rest of
	/// the turn goes to the new piece.
	/// </summary>
	IEnumerator RotateUpCoroutine(float timeDelay)
	{
		if(!isCryptexRunning)
		{
			isCryptexRunning = true;
			for(byte i=0; i<(60/cryptexSpeed); i++)
			{
				yield return new WaitForSeconds(0.01f);
				isCharacterRunning = true;
				cryptex[index].transform.Rotate(Vector3.down * cryptexSpeed);
			}
			
			isCharacterRunning = false;
			isCryptexRunning = false;
			
			yield return new WaitForSeconds(timeDelay);
		}
	}
	
	IEnumerator RotateDownCoroutine(float timeDelay)
	{
		if(!isCryptexRunning)
		{
			isCryptexRunning = true;
			for(byte i=0; i<(60/cryptexSpeed); i++)
			{
				yield return new WaitForSeconds(0.01f);
				isCharacterRunning = true;
				cryptex[index].transform.Rotate(Vector3.up * cryptexSpeed);
			}
			isCharacterRunning = false;
			isCryptexRunning = false;
			yield return new WaitForSeconds(timeDelay);
		}
	}
}
