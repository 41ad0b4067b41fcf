/*
 * Handles a thrown dart from launch to hit. Start schedules the dart's removal after one second
 * and plays a random throw sound. The first balloon trigger entered while the dart is active plays
 * effects tinted by the balloon parent's tag, rumbles and glows for the owner, scores, attaches a
 * short-lived stuck dart and a score object, and destroys the balloon. Striking a solid collider
 * first only deactivates the dart. SetPlayerNumber, which is 1-based, and setPlayerColor must run
 * before a hit.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dardos/DardosDart")]
public class DardosDart : MonoBehaviour
{
	
	public Texture[] playerTextures = new Texture[4];
	
	public GameObject DartFixed;
	public Material blueExplosion;
	public Material greenExplosion;
	public Material redExplosion;
	public Material yellowExplosion;
	public GameObject explosion;
	public GameObject explosionFX;
	public GameObject[] scoreElements;
	
	/// <summary>
	/// Cleared by the first hit or collision, so each dart scores at most once.
	/// </summary>
	private bool IsActive = true;
	public AudioClip[] SoundSFX;
	public AudioClip[] baloonSoundSFX;
	public AudioClip deactivateSound;
	
	private Color[] newColors = new Color[5];
	
	private int playerNumber;
	private DardosGameState dardosGS;
	private CommonRemoteControl remoteControl;
	
	void Awake()
	{
		dardosGS = (DardosGameState) FindObjectOfType(typeof(DardosGameState));	
		remoteControl = (CommonRemoteControl) FindObjectOfType(typeof(CommonRemoteControl));
	}
	
	void Start ()
	{
		// Destroy GameObject
		GameObject.Destroy(this.gameObject,1.0f);
		dardosGS.audioManager.PlayRandomBox(SoundSFX, transform, 0.5f, 1.0f, false, false);
	}

	void OnTriggerEnter (Collider other)
	{
		if(IsActive)
		{
			IsActive = false;
			//Create Fx
			GameObject _explosion = (GameObject) Instantiate(explosion, other.gameObject.transform.position, Quaternion.identity);
			GameObject ExpFX = (GameObject) Instantiate(explosionFX , other.gameObject.transform.position, Quaternion.Euler(new Vector3(-90,0,0)));
			
			// Check if the ballon is a colored ballon
			if(other.transform.parent.tag == "BalloonGreen")
			{
				ExpFX.renderer.material = greenExplosion;
				// playerNumber is 1-based, while the remote and HUD indices are 0-based.
				remoteControl.DoMinWiimoteRumble(playerNumber-1);
				dardosGS.dardosGUI.commonHUD.DoAnimateGlow(playerNumber-1);
			}
			else if(other.transform.parent.tag == "BalloonBlue")
			{
				ExpFX.renderer.material = blueExplosion;
				remoteControl.DoMinWiimoteRumble(playerNumber-1);
				dardosGS.dardosGUI.commonHUD.DoAnimateGlow(playerNumber-1);
			}
			else if(other.transform.parent.tag == "BalloonRed")
			{
				ExpFX.renderer.material = redExplosion;
				remoteControl.DoMinWiimoteRumble(playerNumber-1);
				dardosGS.dardosGUI.commonHUD.DoAnimateGlow(playerNumber-1);
			}
			else if(other.transform.parent.tag == "BalloonYellow")
			{
				ExpFX.renderer.material = yellowExplosion;
				remoteControl.DoMinWiimoteRumble(playerNumber-1);
				dardosGS.dardosGUI.commonHUD.DoAnimateGlow(playerNumber-1);
			}
			
			// Check if the ballon is a target
			if(other.transform.parent.tag == "Target")
			{
				// A Target parent also gets a stronger half-second rumble and spawns a replacement
				// through dardosNewSB.
				dardosGS.dardosGUI.commonHUD.DoAnimateGlow(playerNumber-1);
				remoteControl.DoWiimoteRumble(playerNumber-1, 0.5f);
				dardosGS.dardosNewSB.CreateBallon();
			}
			
			// Sound of balloon explosion
			dardosGS.audioManager.PlayRandomBox(dardosGS.explodeSound, transform, 1.0f, 1.0f, false, false);
			
			ParticleAnimator explo = (ParticleAnimator) _explosion.GetComponent(typeof(ParticleAnimator));
			explo.colorAnimation = newColors;			
			GameObject GameState = GameObject.Find("GameState");
			// A plain hit scores 1. A balloon whose value equals playerNumber scores 3 with extra
			// index 1. A value of 5 overrides either case with 5 points and extra index 2.
			int extraPoints = 0;
			int howManyPoints = 1;
			// find ballon script to check its content
			DardosBalloon BallonScript = (DardosBalloon) other.gameObject.GetComponent(typeof(DardosBalloon));
			//If balloon match player color, add extra points
			if(BallonScript.GetValue() == playerNumber)
			{
				howManyPoints *= 3;
				extraPoints = 1;
			}
			//Make a little flag to know the kind of explosion
			if(BallonScript.GetValue() == 5)
			{
				howManyPoints = 5;
				extraPoints = 2;
			}
			//Find gamestate script
			DardosGameState GameStateScript = (DardosGameState) GameState.GetComponent(typeof(DardosGameState));
			//Update Score
			GameStateScript.UpdateScore(playerNumber-1, howManyPoints);
			
			// Create and destroy little particle dart on ballon hit zone 
			DartFixed = (GameObject) Instantiate(DartFixed, other.transform.parent.transform.position, Quaternion.identity);
			// DartFixed now holds the spawned copy. The copy is parented to the balloon parent's
			// own parent, scaled up, textured for the player and removed after 2 seconds.
			DartFixed.transform.parent = other.transform.parent.transform.parent;
			DartFixed.transform.localScale = new Vector3(4,4,4);
			DartFixed.renderer.material.mainTexture = playerTextures[playerNumber-1];
			Object.Destroy(DartFixed, 2);
			Object.Destroy(other.transform.parent.gameObject);
			
			Object.Destroy(_explosion, 0.25f);
			
			// scoreElements holds three prefabs per player; player 2 hitting their own colour uses
			// index 1 + 3 = 4.
			ShowPoints(extraPoints + ((playerNumber-1)*3), other.transform);
			dardosGS.audioManager.PlayRandomBox(baloonSoundSFX, transform, 0.5f, 1.0f, false, false);
			// Shortens the dart's lifetime to 0.5 seconds after a hit, down from the 1 second set
			// in Start.
			Object.Destroy(this.gameObject, 0.5f);
		}
		
	}
	
	//Intercept collisions to know if a dart hits the ground
	void OnCollisionEnter (Collision collision)
	{
		if(IsActive)
		{
			Deactivate();
		}
	}
	
	/// <summary>
	/// DardosBoard calls this on collision without checking IsActive, so the sound plays on each
	/// call.
	/// </summary>
	public void Deactivate()
	{
		// Only deactive one time for dart
		IsActive = false;
		dardosGS.audioManager.Play(deactivateSound, transform);
	}
	
	//Paint the explosion particles with PlayerColor
	public void setPlayerColor(Color playerColor)
	{
	    // Fills all five entries that the explosion's ParticleAnimator colorAnimation takes, so
	    // the whole animation uses the player colour.
	    for (int i=0; i < 5; i++)
	    {
	    	newColors[i] = playerColor;
		}
	}
	
	// Set the player number and the texture of the children to match with player
	public void SetPlayerNumber(int number)
	{
		playerNumber = number;
		foreach(Transform child in transform)
		{
			// Every child renderer of the dart gets the player's texture at index number - 1.
			child.renderer.material.mainTexture = playerTextures[(number-1)];
		}
	}
	
	private void ShowPoints(int valuePoints, Transform newPos)
	{
		GameObject _board = (GameObject) Instantiate(scoreElements[valuePoints], newPos.position, Quaternion.identity);
		// The score object goes under the balloon parent's own parent, shrunk to 0.03 scale.
		_board.transform.parent = newPos.parent.transform.parent;
		_board.transform.localScale = new Vector3(0.03f,0.03f,0.03f);
		_board.transform.eulerAngles = new Vector3(90, 0, 180);
	}
}
