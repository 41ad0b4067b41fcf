/*
 * Runs a character animation state machine keyed by an integer state. States 0 to 3 form the
 * intro: they wait for the current clip, tell HudManager Ready, then play Call, Hit and HitEnd
 * while moving the table bottles and starting the game. States 4 and 5 replay Hit and HitEnd with
 * another bottle move, and states 6 to 8 play Scare, CallLeft or CallRight once. Every path ends
 * in state 9, which keeps requesting Idle. Other scripts drive the machine through SetState.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Aros/ArosGameMaster")]
public class ArosGameMaster : MonoBehaviour {
	private int state;
	
	public ArosGameState gameState;
	public HudManager gameHUD;
	public ArosTable gameTable;
	public AudioClip[] masterVoices;
	public ArosCamera mainCamera;
	
	void Update () {
		switch (state) {
			case 0:
				if (!animation.isPlaying) {
					gameHUD.Ready();

					state++;
				}
				
				break;
			case 1:
				playAnimation(3);
				
				state++;
				break;
			case 2:
				if (!animation.isPlaying) {
					playAnimation(1);
					state++;
				}
				break;
			case 3:
				if (!animation.isPlaying) {
					playAnimation(2);

					gameTable.MoveBottles();
					
					//Comenzar juego
					gameState.startGame();
					state = 9;
				}
				break;
			case 4:
				playAnimation(1);
				state++;
				break;
			case 5:
				if (!animation.isPlaying) {
					playAnimation(2);
					state = 9;
					
					gameTable.MoveBottles();
				}
				break;
			case 6:
				playAnimation(6);
				
				state = 9;
				
				break;
			case 7:				//izquierda
				playAnimation(4);
				
				state = 9;
				
				break;
			case 8:				//derecha
				playAnimation(5);
				
				state = 9;

				break;
			case 9:				//idle
				playAnimation(0);
				
				break;
		}
	}
	
	/// <summary>
	/// Requests made in states 4 or 5 are dropped, so the Hit/HitEnd bottle move always finishes
	/// and reaches 9.
	/// </summary>
	public void SetState(int newState) {
		if(state!=4 && state!=5) {
			state = newState;
		}
	}

	/// <summary>
	/// Hit and HitEnd are never interrupted, and Scare is not interrupted once the state is above
	/// 6. In idle state a playing clip is left to finish; in any other state it is stopped before
	/// the crossfade.
	/// </summary>
	void playAnimation (int animClip) {
		if(animation.IsPlaying("Hit") || animation.IsPlaying("HitEnd"))
			return;

		if((animation.IsPlaying("Scare") && state > 6))
			return;
		
		if(animation.isPlaying) {
			if(state == 9)
				return;
			else animation.Stop();
		}

		//Paso el numero a su valor de String de la animacion y el cual se va a reproducir
		string clip = "";
		
		// Maps the index to a clip name; index 6 also shakes the camera.
		switch(animClip) {
			case 0:
				clip = "Idle";
			break;
			case 1:
				clip = "Hit";
			break;
			case 2:
				clip = "HitEnd";
			break;
			case 3:
				clip = "Call";
			break;
			case 4:
				clip = "CallLeft";
			break;
			case 5:
				clip = "CallRight";
			break;
			case 6:
				clip = "Scare";
				mainCamera.ShakeCamera();
			break;
		}
		
		animation.CrossFade(clip);
	}
}
