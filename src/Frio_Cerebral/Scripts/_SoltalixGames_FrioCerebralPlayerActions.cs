/*
 * Drives one player in a Wiimote ice-cream eating contest. Update reads the controller: each
 * up-and-down swing eats a bite, which turns the face material bluer, raises the score and shrinks
 * the ice cream. The endless BackToNormalHeat coroutine pulls the face colour back toward neutral
 * grey and starts a brain freeze once red falls below the game state's limit. A freeze blocks
 * eating until the BrainFreeze poll sees red back at 0.3, and shaking or button presses speed up
 * the warming. The face's blue channel also drives the thermometer.
 */
using UnityEngine;
using System.Collections;

public class FrioCerebralPlayerActions : MonoBehaviour {
	//variables to reference when going to instantiated..
	public Transform myThermometer;
	public Material playerFace;	
	public Transform playerIceCream;
	public int score;
	[HideInInspector]
	public bool brainFreeze;
	[HideInInspector]
	public float originalWarmRate;
	
	private FrioCerebralGameState FCGameState;
	private WiiRemote playerWiimote;
	/// <summary>
	/// Arming flag for the swing. A bite needs y acceleration above powerNeededToEat while unarmed,
	/// and the flag clears only when y drops below the negative threshold, so each full swing gives
	/// one bite.
	/// </summary>
	private bool up;
	private float currentRed;
	private float currentGreen;
	private float currentBlue;
	private FrioCerebralAI FCIA;
	private Animation childAnimations;
	private bool finalAnimationIsPlaying = false;
	private Color originalFaceColor;
	private FrioCerebralSnowHeadReference FCSHR;
	
	private bool playingEatSound = false;
	private AudioSource source;
	
	private bool gameIsFinish = false;
	
	private CommonThermometerController commonTC;
	
	//Variables to change inside the prefab..
	public int playerNumber = 1;
	public float forceNeededToWarm = 1.0f;
	[HideInInspector]
	public float warmRateWithShake = 0.03f;
	[HideInInspector]
	public float warmRate = 0.002f;
	/// <summary>
	/// Neutral grey that BackToNormalHeat pulls each colour channel toward.
	/// </summary>
	private float originalRed = 0.314f;
	private float originalGreen = 0.314f;
	private float originalBlue = 0.314f;
	/// <summary>
	/// Per-bite colour change: red drops by this value, green by 0.6 of it (0.012) and blue rises
	/// by it.
	/// </summary>
	private float changeOfColorRate = 0.02f;
	/// <summary>
	/// Wiimote z acceleration must stay within plus or minus this value for a nunchuk shake to
	/// count as warming.
	/// </summary>
	private float wiimoteCoolDownRange = 0.03f;
	//Variables to be used internally..
	private bool firstSip = true;
	/// <summary>
	/// Stops ChangeWarmRate from being started again while a boost is still running.
	/// </summary>
	private bool changedWarmrate = false;
	
	void Start() {
		FCGameState = GameObject.Find("FrioCerebralGameState").GetComponent(typeof(FrioCerebralGameState)) as FrioCerebralGameState;
		// Uses the game state's material for this player's character and resets its colour to
		// grey, so earlier tinting does not carry over.
		playerFace = FCGameState.playersFaces[(int)FCGameState.playersData[playerNumber-1].characterNumber];
		childAnimations = GetComponentInChildren(typeof(Animation)) as Animation;
		childAnimations["idle"].wrapMode = WrapMode.Loop;
		childAnimations.Play("idle");
		playerFace.color = new Color(originalRed, originalGreen, originalBlue, 1.0f);
		originalFaceColor = playerFace.color;
		currentRed = originalFaceColor.r;
		currentGreen = originalFaceColor.g;
		currentBlue = originalFaceColor.b;
		originalWarmRate = warmRate;
		brainFreeze = false;
		// Starts the self-restarting colour drift that runs for this object's lifetime.
		StartCoroutine(BackToNormalHeat(FCGameState.warmSpeed));
		FCSHR = GetComponentInChildren(typeof(FrioCerebralSnowHeadReference)) as FrioCerebralSnowHeadReference;
		commonTC = myThermometer.GetComponent(typeof(CommonThermometerController)) as CommonThermometerController;
	}
	
	void Update() {
		// Skips all input and thermometer updates while the game is paused through timeScale.
		if(Time.timeScale == 0) {
			return;
		}
		// Reloads the working channels from the material, so the drift continues from the colour
		// that bites left.
		currentRed = playerFace.color.r;
		currentGreen = playerFace.color.g;
		currentBlue = playerFace.color.b;
		// Maps blue onto the thermometer: grey 0.314 gives (0.314 - 0.3) * 360 = 5.04, and five
		// bites (blue 0.414) give 41.04.
		commonTC.DoUpdateLevel((playerFace.color.b - 0.3f) * 360f);
		if(FCGameState.readyToPlay) {
			playerWiimote = WiiInput.GetControllerState((uint)(playerNumber - 1));
			// Reads the controller only once the game state says play has begun.
			if(playerWiimote.acceleration.y > FCGameState.powerNeededToEat && !up && !brainFreeze) {
				up = true;
				EatIceCream();
			}
			if(playerWiimote.acceleration.y < -FCGameState.powerNeededToEat) {
				up = false;
			}
			// Warming input is taken only during a freeze and only when no boost is active.
			if(brainFreeze && !changedWarmrate) {
				// With a nunchuk, the nunchuk must be jerked upward while the remote is held level
				// on z.
				if(playerWiimote.deviceType == WiiDevType.Nunchuk) {
					if(playerWiimote.nunchuk.acceleration.y > forceNeededToWarm) {
						if(playerWiimote.acceleration.z < wiimoteCoolDownRange) {
							if(playerWiimote.acceleration.z > -wiimoteCoolDownRange) {
								StartCoroutine(ChangeWarmRate());
							}
						}
					}
				}
				// Without a nunchuk, pressing One or Two gives the same boost.
				if(playerWiimote.GetButtonDown(WiiButton.Two) || playerWiimote.GetButtonDown(WiiButton.One)) {
					if(playerWiimote.deviceType != WiiDevType.Nunchuk) {
						StartCoroutine(ChangeWarmRate());
					}
				}
			}
		}
		// Runs every frame once the game state passes 3, and PlayFinalAnimation plays only the
		// first time.
		if(FCGameState.currentState > 3) {
			PlayFinalAnimation();
		}
	}
	
	/// <summary>
	/// Sets warmRate to warmRateWithShake (0.03 instead of 0.002) for 0.2 seconds, so the drift
	/// steps fifteen times larger and the freeze ends sooner.
	/// </summary>
	public IEnumerator ChangeWarmRate() {
		changedWarmrate = true;
		warmRate = warmRateWithShake;
		yield return new WaitForSeconds(0.2f);
		warmRate = originalWarmRate;
		changedWarmrate = false;		
	}
	
	void PlayFinalAnimation() {
		if(!finalAnimationIsPlaying) {
			finalAnimationIsPlaying = true;
			// The loser plays "lose" and the winner plays "win" at half speed, and both then
			// cross-fade into idle.
			if(FCGameState.winner != playerNumber) {
				childAnimations.Play("lose");
				childAnimations.CrossFadeQueued("idle");
			}
			else {
				childAnimations["win"].speed = 0.5f;
				childAnimations.Play("win");
				childAnimations.CrossFadeQueued("idle");
			}
		}
	}
	
	public void EatIceCream() {
		FCGameState.faceChanger.ChangeExpressionTo((ChavoCharacters)FCGameState.playersData[playerNumber-1].characterNumber, Expressions.Comiendo1);
		Instantiate(FCGameState.eatParticles, playerIceCream.transform.position, transform.rotation);
		// The first bite after the start or after a freeze always plays a sound. Later bites start
		// a new random eat sound only after the last one finished, as tracked by playingEatSound.
		if (firstSip) {
			childAnimations.Play("eat");
			firstSip = false;
			FCGameState.audioManager.PlayRandomBox(FCGameState.audioContainer.eat, transform, 1.0f, 1.0f, false, false);
		}
		else {
			childAnimations.Play("eatFast");
			if (!playingEatSound) {
				playingEatSound = true;
				source = FCGameState.audioManager.PlayRandomBox(FCGameState.audioContainer.eat, transform, 1.0f, 1.0f, false, false);
				StartCoroutine(WaitForSoundToEnd());
			}			
		}		
		// Each bite cools the face. For example, grey goes to 0.294, 0.302 and 0.334, and about
		// two quick bites push red under a limit near 0.3.
		playerFace.color = new Color(playerFace.color.r - changeOfColorRate, playerFace.color.g - (changeOfColorRate * 0.6f), playerFace.color.b + changeOfColorRate, 1.0f);
		// The score stops at maximumScore and counts only during play. The HUD and the game
		// state's score array use the zero-based player index.
		if(score < FCGameState.maximumScore && FCGameState.readyToPlay) {
			score++;
			FCGameState.playersScore[playerNumber - 1] = score;
			FCGameState.commonHUD.DoUpdateScore(playerNumber - 1, score);
		}
		// Scales the ice cream to 1 - score/max. With a max of 50, score 10 gives 0.8 and score 50
		// gives 0. The bite after it reaches zero falls to the else branch.
		if(playerIceCream.localScale.x > 0.00f) {
			playerIceCream.localScale = new Vector3((1f-(float)score/FCGameState.maximumScore), (1f-(float)score/FCGameState.maximumScore), (1f-(float)score/FCGameState.maximumScore));
		}
		else {
			// Finish particles and the kick sound play once, but every later bite calls
			// ThereIsAWinner again.
			if (!gameIsFinish) {
				Instantiate(FCGameState.finishParticles, playerIceCream.position, playerIceCream.rotation);
				FCGameState.audioManager.Play(FCGameState.audioContainer.kick, transform);
				gameIsFinish = true;
			}
			FCGameState.ThereIsAWinner(playerNumber);
		}
	}
	
	/// <summary>
	/// Waits the clip's length, switches the face to the second eating expression and lets the next
	/// bite start a sound.
	/// </summary>
	IEnumerator WaitForSoundToEnd() {
		yield return new WaitForSeconds(source.clip.length);
		FCGameState.faceChanger.ChangeExpressionTo((ChavoCharacters)FCGameState.playersData[playerNumber-1].characterNumber, Expressions.Comiendo2);
		playingEatSound = false;
	}
	
	/// <summary>
	/// Moves each channel one warmRate step toward the original grey; a channel already equal to
	/// grey stays put. It then waits warmSpeed seconds, checks for a brain freeze and starts a new
	/// copy of itself, so the loop never ends.
	/// </summary>
	public IEnumerator BackToNormalHeat(float warmSpeed) {
		if(playerFace.color.r > originalRed) {
			currentRed -= warmRate;
		}
		if(playerFace.color.g > originalGreen) {
			currentGreen -= warmRate;
		}
		if(playerFace.color.b > originalBlue) {
			currentBlue -= warmRate;
		}
		if(playerFace.color.r < originalRed) {
			currentRed += warmRate;
		}
		if(playerFace.color.g < originalGreen) {
			currentGreen += warmRate;
		}
		if(playerFace.color.b < originalBlue) {
			currentBlue += warmRate;
		}
		playerFace.color = new Color(currentRed, currentGreen, currentBlue, 1.0f);
		yield return new WaitForSeconds(warmSpeed);
		// Triggers a freeze only on the first drop below the limit, because brainFreeze guards
		// against repeats.
		if (playerFace.color.r < FCGameState.brainFreezeLimit && !brainFreeze) {
			OnBrainFreeze();
		}
		StartCoroutine(BackToNormalHeat(warmSpeed));//the BackToNormalHeat function has to be recursive for the color to go back
	}	
	
	/// <summary>
	/// Enters the frozen state: re-arms firstSip, plays the freeze animation and sounds, rumbles
	/// the remote, shows the snow head and spawns snow 2 units above the player. It then starts
	/// polling for the thaw.
	/// </summary>
	void OnBrainFreeze() {
		firstSip = true;
		brainFreeze = true;
		childAnimations.Play("idleFreeze");
		FCGameState.audioManager.PlayRandomBox(FCGameState.audioContainer.surprise, transform, 1.0f, 1.0f, false, false);
		FCGameState.audioManager.Play(FCGameState.audioContainer.freeze, transform);
		FCGameState.commonRemoteControl.DoWiimoteRumble(playerNumber-1, 1.0f);
		FCSHR.myHead.localScale = new Vector3(1, 1, 1);
		Instantiate(FCGameState.snowParticles, new Vector3(transform.position.x, transform.position.y + 2.0f , transform.position.z), transform.rotation);
		StartCoroutine(BrainFreeze());
	}
	
	/// <summary>
	/// Checks every 0.1 seconds and thaws once red reaches 0.3: plays the thaw sounds, goes back to
	/// idle, hides the snow head at scale 0 and re-enables eating.
	/// </summary>
	IEnumerator BrainFreeze() {
		if(playerFace.color.r < 0.3f) {
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(BrainFreeze());
		}
		else {
			FCGameState.audioManager.PlayRandomBox(FCGameState.audioContainer.defreeze, transform, 1.0f, 1.0f, false, false);
			FCGameState.audioManager.PlayRandomBox(FCGameState.audioContainer.steal, transform, 1.0f, 1.0f, false, false);
			childAnimations.Play("idle");
			FCSHR.myHead.localScale = new Vector3(0, 0, 0);			
			brainFreeze = false;
		}
	}
}
